/*
 * Runs a play session. Each frame in the InGame menu state it advances game time and refreshes the
 * distance label. It counts a spawn gap down by the cat's speed, then tries to place a trunk on
 * the left or right, and performs any jump queued by a touch. StartNewGame calls ResetGame, then
 * restarts trunk pacing, the revive count and the palette. ResetGameForRevive keeps the run but
 * clears trunks and birds. Game over, pause and resume switch GameScene's menu state, which gates
 * both Update and touch handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : GameTouchable {
	
	/// <summary>
	/// These are the starting and lowest trunk gaps, in the units of catController.currSpeed
	/// subtracted each frame. After each spawn attempt the gap shrinks by deltaTime × 484, which is
	/// about 8.07 at 60 fps, so going from 355 down to 55 takes about 38 attempts.
	/// </summary>
	const float _spawnTrunkDelayTime = 355.0f;
	const float _minSpawnTrunkDelayTime = 55.0f;

	
	public CatController catController;
	public float delayBeforeFirstTrunk = 0.8f;
	public float minDistanceForBranch = 3f;
	public float minDistanceForJumpingBranch = 6f;
	public TreeTrunkSpawner leftTrunkSpawner;
	public TreeTrunkSpawner rightTrunkSpawner;
	bool _doJump;
	float _gameTime;
	float _distanceSpawn;
	float _currDistanceSpawn;
	float _minChanceForEmpty = 100.0f;
	
	GameObject _lastSpawnedTrunk;
	
	//INGAME UI
	public Text distanceText;
	public Text featherText;
	public BirdSpawner birdSpawner;
	uint _feathersCollected;
	int _sameBranchAmount = 0;
	public GameObject[] worldObjects;
	public OffsetGameObject bushPosition;
	public OffsetGameObject seaPosition;
	public SeaAndSkyPalette[] seaAndSkyPalette;
	public SeaTextures seaGameObject;
	
	SpawnBranch _lastSpawnBranch;
	
	public GameObject fingerTap;
	
	static GameController _instance;
	
	int _cloudLayer;
	int _birdLayer;
    int _branchLayer;
    int _catLayer;

	
	public float gameTime
	{
		get{return _gameTime;}
	}
	
	public static GameController instance
	{
		get{return _instance;}
	}

    public int cloudLayer
    {
        get{ return _cloudLayer;}
    }

    public int birdLayer
    {
        get{ return _birdLayer;}
    }

    public int branchLayer
    {
        get{ return _branchLayer;}
    }

    public int catLayer
    {
        get{ return _catLayer;}
    }
	
	void Awake()
	{
		_instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
        _cloudLayer = LayerMask.NameToLayer("Cloud");
		_birdLayer = LayerMask.NameToLayer("Bird");
        _branchLayer = LayerMask.NameToLayer("Branch");
        _catLayer = LayerMask.NameToLayer("Cat");
	}
	
	public void ResetGame()
	{
		_doJump = false;
		_gameTime = 0.0f;
		
		_feathersCollected = 0;
		_sameBranchAmount = 0;
		
		_lastSpawnBranch = SpawnBranch.None;
		
		_scoreUpdateTime = 0;
		
		UpdateFeatherText();
		UpdateDistanceText(0);
		
		// With a non-negative speed, zero puts the first spawn attempt on the first frame past
		// delayBeforeFirstTrunk.
		_distanceSpawn = 0;
		
		birdSpawner.ResetBirds();
		
		leftTrunkSpawner.Hide();
		rightTrunkSpawner.Hide();
		
		Camera.main.GetComponent<CameraFollower>().ResetPosition();
		
        for (int i = 0; i < worldObjects.Length; i++)
        {
        	GameObject go = worldObjects[i];
        	if (go.GetComponent<OffsetGameObject>() != null)
        		go.GetComponent<OffsetGameObject>().ResetPosition();
        	else if (go.GetComponent<BgScroller>() != null)
        		go.GetComponent<BgScroller>().ResetPosition();
        }
		catController.Reset();
		UserProfileManager.instance.currentPlay.Reset();
		
	}
	
	public void StartNewGame()
	{
		ResetGame();
		_currentReviveAttempt = 0;
		
		_minChanceForEmpty = 100.0f;
		_currDistanceSpawn = _spawnTrunkDelayTime;
		catController.StartCatRunning();
		
		GameScene.instance.gameUI.OnEnter();
		
		//setup view
		Vector3 bushPos = bushPosition.transform.position;
		bushPos -= bushPosition.offset;
		bushPosition.transform.position = bushPos;
		
		Vector3 seaPos = seaPosition.transform.position;
		seaPos -= seaPosition.offset;
		seaPos.y += 0.7f;
		seaPosition.transform.position = seaPos;
		
		AudioManager.instance.PlayBgTrack(AudioTrack.InGame);
		
		fingerTap.SetActive(true);

        UpdateCameraBackGroundColour();
	}

    int _currColourIdx;
    int _preCurrColourIdx;
    float _gamesPlayed;

    public void UpdateCameraBackGroundColour()
    {
        // Cat13 always uses palette 3 with white text and does not advance the rotation count or
        // change its index, so other cats go on from their own palette.
        if (UserProfileManager.instance.GetCatType() == CatType.Cat13)
        {
            int _zombieColourIdx = 3;
            if (_preCurrColourIdx != _zombieColourIdx)
            {
                Camera.main.backgroundColor = seaAndSkyPalette[_zombieColourIdx].sky;
                seaGameObject.SetSeaTexture(_zombieColourIdx);
                distanceText.color = Color.white;
                featherText.color = Color.white;
            }
            _preCurrColourIdx = _zombieColourIdx;
            return;
        }

        // The palette advances on every third non-Cat13 call, since the count must pass 2. The
        // index wraps once it reaches Length - 1, so rotation never picks the last entry; with 5
        // palettes it cycles 0, 1, 2, 3.
        _gamesPlayed++;
        distanceText.color = Color.black;
        featherText.color = Color.black;
        if (_gamesPlayed > 2)
        {
            _currColourIdx++;
            if (_currColourIdx >= seaAndSkyPalette.Length - 1)
            {   _currColourIdx = 0;
            }
            _gamesPlayed = 0;
        }

        // Camera and sea are repainted only when the index differs from the one last shown, so a
        // first call at index 0 repaints nothing.
        if (_preCurrColourIdx != _currColourIdx)
        {
            Camera.main.backgroundColor = seaAndSkyPalette[_currColourIdx].sky;
            seaGameObject.SetSeaTexture(_currColourIdx);
        }
        _preCurrColourIdx = _currColourIdx;
    }
	
	SpawnBranch _lastSpawnSide;
	
	float _scoreUpdateTime;
	
	// Update is called once per frame
	void Update () 
	{
		// Outside InGame, including Pause and the revive and game-over states, time, spawning and
		// jumps all wait.
		if(GameScene.instance.currMenuState != MenuState.InGame)
			return;
		
		_gameTime += Time.deltaTime;
		
		if(_gameTime > delayBeforeFirstTrunk && catController.IsAlive == true)
		{
			_scoreUpdateTime += Time.deltaTime;
			// Limits the distance label to about ten updates a second.
			if(_scoreUpdateTime >= 0.1f)
			{
				UpdateDistanceText(catController.runDistance);
				_scoreUpdateTime = 0;
			}
			
			_distanceSpawn -= catController.currSpeed;
			if(_distanceSpawn <= 0)
			{
				// A 30% chance allows an empty slot, so rnd is 0 with probability 0.3 × 1/3 = 10%,
				// and left and right get 45% each.
				int min = Random.Range(0, 100) < 30 ? 0 : 1;
				int rnd = Random.Range(min, 3); //0: no trunk, 1: left trunk, 2: right trunk
				
				GameObject justSpawned = null;
				
				// With rn at 0 or 1, a known last side forces the opposite side half the time when
				// the repeat count is 0, and always after one repeat. As a result, accepted trunks
				// never run three in a row on one side. This forcing can also turn an empty slot
				// into a trunk.
				int rn = Random.Range(0, 2);
				if(_sameBranchAmount >= rn)
				{
					if(_lastSpawnBranch == SpawnBranch.Left)
						rnd = 2;
					else if(_lastSpawnBranch == SpawnBranch.Right)
						rnd = 1;	
				}
				
				if(rnd == 2)
				{
					justSpawned = rightTrunkSpawner.Spawn();
				}
				else if(rnd == 1)
				{	
					justSpawned = leftTrunkSpawner.Spawn();
				}
				
				if(justSpawned != null)
				{	
					bool _ok = true;
					
					if(_lastSpawnedTrunk != null)
					{
						if(_lastSpawnedTrunk.activeSelf == false)
							_lastSpawnedTrunk = null;	
					}
					
					if(_lastSpawnedTrunk != null)
					{	
						if(_lastSpawnedTrunk.activeSelf == true)
						{
							// A trunk opposite the last accepted side must be at least
							// minDistanceForJumpingBranch away in y, and any trunk at least
							// minDistanceForBranch. For example, with the last trunk on the left
							// at y 10, a right trunk at 14.5 is rejected (4.5 < 6), and a left
							// trunk at 12 is rejected (2 < 3).
							if(((rnd == 2 && _lastSpawnBranch == SpawnBranch.Left) ||
								(rnd == 1 && _lastSpawnBranch == SpawnBranch.Right)))
							{
								float yDiff = Mathf.Abs(justSpawned.transform.position.y - _lastSpawnedTrunk.transform.position.y);
								if(yDiff < minDistanceForJumpingBranch)
								{	justSpawned.SetActive(false); _ok = false;}
							}
						}
						
						if(_ok)
						{	
							float yDiff = Mathf.Abs(justSpawned.transform.position.y - _lastSpawnedTrunk.transform.position.y);
							if(yDiff < minDistanceForBranch)
							{	justSpawned.SetActive(false); _ok = false;}
							else
								_lastSpawnedTrunk = justSpawned;
						}
					}
					else
						_lastSpawnedTrunk = justSpawned;
					
					// A rejected trunk is hidden and leaves the last side and the repeat count
					// unchanged.
					if(_ok)
					{
						// Comparing the enum as an int with rnd assumes SpawnBranch's None, Left
						// and Right are 0, 1 and 2.
						if((int)_lastSpawnBranch == rnd)
							_sameBranchAmount++;
						else
							_sameBranchAmount = 0;
						
						_lastSpawnBranch = (SpawnBranch)rnd;
					}
				}
				
				
				
				// The gap shrinks on every attempt, including empty or rejected ones, and uses
				// this frame's deltaTime, so slow frames tighten it faster.
				_currDistanceSpawn -= Time.deltaTime * 484.0f;
				_currDistanceSpawn = Mathf.Max(_currDistanceSpawn, _minSpawnTrunkDelayTime);
				_distanceSpawn = _currDistanceSpawn;
			}
		}
		
		// A jump queued by OnTouchBegan is carried out here, after spawning, whether or not the
		// cat is alive.
		if(_doJump == true)
		{
			_doJump = false;
			catController.Jump();
		}
	}
	
	//INGAME UI
	public void IncrementFeatherCollected()
	{
		_feathersCollected += 1;
		UpdateFeatherText();
	}
	
	public void UpdateDistanceText(float distance)
	{
		// The cast truncates, so 12.9 shows as 12.
		int dist = (int)distance;
		distanceText.text = string.Empty + dist;
	}
	
	public void UpdateFeatherText()
	{
		featherText.text = string.Empty + _feathersCollected;
	}
	
	//CURRENT PLAY
	public void UpdateCurrentPlay()
	{
		UserProfileManager.instance.currentPlay.score = (uint)catController.runDistance;
		UserProfileManager.instance.currentPlay.feathers = _feathersCollected;
	}
	
	int _currentReviveAttempt = 0;
	
	public void HandleGameOver()
	{
		// For example, on the first death with revive on and 12 feathers, play goes to the revive
		// state. After ResetGameForRevive raises the attempt count to 1, the next death goes to
		// game over.
		if(UserProfileManager.instance.settings.reviveOn
			&& _currentReviveAttempt < GameConfig.MAX_REVIVE
			&& UserProfileManager.instance.TotalFeathers >= GameConfig.REVIVE_AMOUNT)
		{
			//game is over, but the can still revive now. show pop up for revive system
			GameScene.instance.SetMenuState(MenuState.InGame_ToRevive);
		}
		else
		{
			GameScene.instance.SetMenuState(MenuState.InGame_ToGameOver);
		}
	}
	
	public override void OnTouchBegan(GameTouch touch)
	{
		if(GameScene.instance.currMenuState == MenuState.InGame)
		{
			_doJump = true;
			
			//hide the tap if it's still there
			if(fingerTap.activeSelf == true)
			{
				fingerTap.SetActive(false);
			}
		}
	}
	
	public void DisableInGameUI()
	{
		fingerTap.SetActive(false);
	}
	
	public void PausedButtonPressed()
	{
		DebugLog.Log("PausedButtonPressed");
		
		if(GameScene.instance.currMenuState == MenuState.InGame)
		{
			catController.PauseCat();
			AudioManager.instance.PlayButtonSound();
			
			//pause the finger
			if(fingerTap.activeSelf == true)
			{
				fingerTap.GetComponent<Animator>().speed = 0;
			}
			
			birdSpawner.PauseBirdAnimation();
	
			GameScene.instance.pauseScreen.OnEnter();
			
			GameScene.instance.SetMenuState(MenuState.Pause);
		}
	}
	
	public void ResumeGame()
	{
		if(GameScene.instance.currMenuState == MenuState.Pause)
		{
			catController.ResumeCat();
			
			//resume the finger
			if(fingerTap.activeSelf == true)
			{
				fingerTap.GetComponent<Animator>().speed = 1;
			}
			
			birdSpawner.ResumeBirdAnimation();
			
			GameScene.instance.pauseScreen.OnExit();
			
			Canvas.ForceUpdateCanvases();
			
			GameScene.instance.SetMenuState(MenuState.InGame);

		}
	}
	
	//REVIVAL
	public void ReviveCat()
	{
		AudioManager.instance.PlaySfx(SoundId.Revive);
		catController.ReviveCat();
	}
	
	public void ResetGameForRevive()
	{	
		_currentReviveAttempt++;
		birdSpawner.ResetBirds();
		
		_gameTime = 0.0f;
		
		leftTrunkSpawner.Hide();
		rightTrunkSpawner.Hide();
		// Only the countdown is refilled; _currDistanceSpawn keeps its shrunken value, so after
		// the first new trunk, spawning returns to the pre-revive pace. Run distance and feathers
		// are kept because ResetGame is not called.
		_distanceSpawn = _spawnTrunkDelayTime;
	}
	
	public void SyncCatWithUserProfile()
	{
		DebugLog.Log("SyncCatWithUserProfile "+UserProfileManager.instance.GetCatType()+" "+UserProfileManager.instance.GetHatType());
		catController.SetCatType(UserProfileManager.instance.GetCatType());
		catController.SetHatType(UserProfileManager.instance.GetHatType());
		catController.SetGlassesType(UserProfileManager.instance.GetGlassesType());
	}
}
