/*
 * Keeps a pool of inactive trunk objects and hands one out at the spawner's position when asked.
 * Start creates eight inactive copies of every prefab, each a child of gameScene. Spawn activates
 * a pooled object picked at random, or the first inactive one when the random pick is already
 * active. It then places the object so that its centre sits half the sprite's width inward from
 * the spawner, on the side given by side. Hide sets every pooled object back to inactive.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeTrunkSpawner : MonoBehaviour {
    public GameObject[] trunkPrefabs;
    public GameObject gameScene;
    public SpawnBranch side;
    /// <summary>
    /// Holds every instantiated trunk; an object counts as free while it is inactive.
    /// </summary>
    List<GameObject> _trunkObjectPool = new List<GameObject>();
	// Use this for initialization
	void Start () 
    {
        // Pre-load and instantiate all the trunk prefabs
        for (int k = 0; k < trunkPrefabs.Length; k++) 
        {
            for (int i = 0; i < 8; i++)
            {
                Vector3 pos = transform.position;
                pos.z = 0.00f;
                GameObject treeObj = Instantiate(trunkPrefabs[k], pos, Quaternion.identity) as GameObject;
                treeObj.transform.parent = gameScene.transform;
                treeObj.SetActive(false);
                _trunkObjectPool.Add(treeObj);
            }
        }
	}

    public GameObject Spawn()
    {
        if (_trunkObjectPool.Count > 0)
        {
            // Integer Random.Range leaves out its maximum, so with 16 pooled objects this picks 0
            // to 14, and the last object is reached only by the scan below.
            int random = UnityEngine.Random.Range(0, (_trunkObjectPool.Count - 1));
            if (random < _trunkObjectPool.Count && !_trunkObjectPool[random].activeSelf)
            {
                _trunkObjectPool[random].SetActive(true);

                Vector3 pos = transform.position;
                if (this.side == SpawnBranch.Right)
                {
                    // Shifting by half the sprite width, for example 1 unit for a sprite 2 units
                    // wide, moves the trunk's centre left for a right-side spawner and right
                    // otherwise.
                    pos.x -= _trunkObjectPool[random].GetComponent<SpriteRenderer>().bounds.size.x * 0.5f;
                }
                else
                {
                    pos.x += _trunkObjectPool[random].GetComponent<SpriteRenderer>().bounds.size.x * 0.5f;
                }
                pos.z = 0.00f;
                _trunkObjectPool[random].transform.position = pos;

                return _trunkObjectPool[random];
            }
            else
            { 
                // Falls back to the first inactive object in pool order.
                for (int i = 0; i < _trunkObjectPool.Count; i++) 
                {
                    if (!_trunkObjectPool[i].activeSelf)
                    {
                        _trunkObjectPool[i].SetActive(true);
                Vector3 pos = transform.position;
                if (this.side == SpawnBranch.Right)
                {
                    pos.x -= _trunkObjectPool[i].GetComponent<SpriteRenderer>().bounds.size.x * 0.5f;
                }
                else
                {
                    pos.x += _trunkObjectPool[i].GetComponent<SpriteRenderer>().bounds.size.x * 0.5f;
                }
                        pos.z = 0.00f;
                        _trunkObjectPool[i].transform.position = pos;
                        return _trunkObjectPool[i];
                    }
                }
            }
        }
        // Null means the pool is empty or every trunk is already active.
        return null;
    }

    public void Hide()
    {
        for (int i = 0; i < _trunkObjectPool.Count; i++) 
        {
            _trunkObjectPool[i].SetActive(false);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
