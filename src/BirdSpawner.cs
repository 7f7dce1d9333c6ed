/*
 * Keeps a fixed pool of four bird objects. While the cat is alive in game, it activates a random
 * batch of them each time the cat covers minDistanceToSpawnBird. Spawned birds get a random type,
 * horizontal position and facing, and are stacked upward from the spawner. ResetBirds deactivates
 * the whole pool, and the pause and resume methods freeze or restart the animators of active
 * birds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BirdSpawner : MonoBehaviour {

	public GameObject birdPrefab;
    public GameObject parentGameObject;
    private List<GameObject> _objectPool = new List<GameObject>();
    public CatController catController;
    public float minDistanceToSpawnBird = 10f;
    private float _lastDistance = 0f;

	// Use this for initialization
	void Start () {
        // initalize pool
        for (int i = 0; i < 4; i++)
        {
            Vector3 position = transform.position;
            position.z = 0;
            GameObject bird = Instantiate(birdPrefab, position, Quaternion.identity) as GameObject;
            bird.transform.parent = parentGameObject.transform;
            bird.SetActive(false);
            _objectPool.Add(bird);
        }
	}

	void Reset () {
		_lastDistance = 0;
	}
    public void Spawn()
    {
        // The int Range excludes its upper bound, so amount is 1 to 4 for the pool of four.
        int amount = Random.Range(1, _objectPool.Count + 1);
        float ypos = transform.position.y;
        for (int i = 0; i < amount; i++)
        {
            // Slots that are already active are skipped rather than replaced, so a batch can hold
            // fewer birds than amount; for example, amount 3 with slot 1 active spawns only slots
            // 0 and 2.
            if (!_objectPool[i].activeSelf)
            {
                _objectPool[i].SetActive(true);
                
                BirdType randomBird = (BirdType)Random.Range(0, 3);
                _objectPool[i].GetComponent<BirdApperance>().SetBird(randomBird);
                
                Vector3 position = transform.position;
                position.y = ypos;
                position.x = Random.Range(-0.7f, 0.7f);
                position.z = 0f;
                _objectPool[i].transform.position = position;
                Vector2 _scale = _objectPool[i].transform.localScale;
                _scale = Vector2.one;
                if (Random.Range(0, 100) < 50)
                {
                    _scale.x = -1;
                }
                _objectPool[i].transform.localScale = _scale;
                // Spacing grows only after a bird is placed: the second spawned bird sits 3 to 6.8
                // units above the first.
                ypos += UnityEngine.Random.Range(3f, 6.8f);
            }
        }//for
    }

    public void ResetBirds() {
        for (int i = 0; i < _objectPool.Count; i++) {
            _objectPool[i].SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (GameScene.instance.currMenuState != MenuState.InGame)
        {
            return;
        }
        if (!catController.IsAlive) {
            return;
        }
        // Distance is speed times time; at speed 5 and the default threshold of 10, a batch spawns
        // about every 2 seconds.
        _lastDistance += Time.deltaTime * catController.currSpeed;
        if (_lastDistance >= minDistanceToSpawnBird)
        {
            Spawn();
			// The counter is set to zero rather than reduced by the threshold, so any overshoot
			// past the threshold is dropped.
			_lastDistance = 0f;
        }
	}

    public void PauseBirdAnimation()
    {
        for (int i = 0; i < _objectPool.Count; i++)
        {
            if (_objectPool[i].activeSelf)
            {
                _objectPool[i].GetComponent<BirdAnimator>().anim.speed = 0;
            }
        }
    }

    public void ResumeBirdAnimation()
    {
        for (int i = 0; i < _objectPool.Count; i++)
        {
            if (_objectPool[i].activeSelf)
            {
                _objectPool[i].GetComponent<BirdAnimator>().anim.speed = 1;
            }
        }
    }
}
