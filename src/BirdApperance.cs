/*
 * Reskins a bird by replacing its sprite after animation each frame. A name-keyed table maps the
 * four base frame names to the frames of the chosen BirdType, taken from the serialized birds
 * list. BirdAnimator only exposes the Animator that BirdSpawner pauses and resumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class BirdAnimator : MonoBehaviour {
    public Animator anim;
}

[System.Serializable]
public class BirdFrames
{
    public BirdType birdType;
    public Sprite[] flyFrames;
    public Sprite deadFrame;
}

public class BirdApperance : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	public BirdType currentBirdType;
    public List<BirdFrames> birds = new List<BirdFrames>();
    Dictionary<string, Sprite> _birdFrames = new Dictionary<string, Sprite>();

	const string BIRD_FLY1 = "bird01_fly1.png";
	const string BIRD_FLY2 = "bird01_fly2.png";
	const string BIRD_FLY3 = "bird01_fly3.png";
	const string BIRD_DEAD = "bird01_dead.png";

	// Use this for initialization
	void Start () {

		// SetBird can run before Start and fills the table through the indexer, so this guard
		// keeps Add from throwing on keys that already exist.
		if (_birdFrames.Count == 0) {
			_birdFrames.Add (BIRD_FLY1, birds [0].flyFrames [0]);
			_birdFrames.Add (BIRD_FLY2, birds [0].flyFrames [1]);
			_birdFrames.Add (BIRD_FLY3, birds [0].flyFrames [2]);
			_birdFrames.Add (BIRD_DEAD, birds [0].deadFrame);
		}
    }

    public void SetBird(BirdType _newBird)
	{
		currentBirdType = _newBird;
		// The enum value indexes birds, so the list needs an entry for every type used;
		// BirdSpawner picks 0 to 2.
		_birdFrames[BIRD_FLY1] = birds[(int)currentBirdType].flyFrames[0];
		_birdFrames[BIRD_FLY2] = birds[(int)currentBirdType].flyFrames[1];
		_birdFrames[BIRD_FLY3] = birds[(int)currentBirdType].flyFrames[2];
		_birdFrames[BIRD_DEAD] = birds[(int)currentBirdType].deadFrame;
    }
	void LateUpdate () {
		if (spriteRenderer != null && currentBirdType != BirdType.Bird1) {
			// The current sprite's name must be one of the four keys, or the lookup throws.
			spriteRenderer.sprite = _birdFrames [spriteRenderer.sprite.name];
		}
	}
}
