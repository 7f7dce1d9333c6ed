/*
 * Drives the player cat up the tree. While alive, it accelerates toward maxSpeed, accumulates run
 * distance as its height and, on Space or Jump, follows jumpCurve across to the opposite jump
 * point. Touching a branch turns it into a falling physics body and starts game over, while
 * touching a bird kills that bird. Reviving chains across calls and fade events: ReviveCat
 * animates the cat back, the end of reviveCurve starts a fade-in, and FadeInComplete restores the
 * saved height and speed before fading out.
 */
using UnityEngine;

public class CatController : MonoBehaviour {

    /// <summary>
    /// Animator parameter hashes, filled in Start; every SetFloat and SetBool call uses them, so
    /// they must be set before Reset runs.
    /// </summary>
    int animatorIsJumpingId;
    int animatorJumpId;
    int animatorvSpeedId;
    int animatorIsDeadId;

    public float minSpeed = 4.2f;
    public float maxSpeed = 6.6f;
    public float acceleration = 0.3f;
    public float absoluteMaxSpeed = 11.6f;
    [HideInInspector]
    public float currSpeed = 0f;
    float _jump = 0;
    Vector3 startingPosition;
    public GameObject leftJumpPoint;
    public GameObject rightJumpPoint;
    private Animator _anim;
	public AnimationCurve jumpCurve;
    public enum CatState
    {
        Climbing,
        JumpingToTheLeft,
        JumpingToTheRight,
        Dead,
        Reviving,
        RevivingFlash
    }
    public enum Side
    {
		Left,
		Right
    }

    #region local variables
    private Side onSide = Side.Right;
    private CatState _catState;
    private float _jumpTime = 0f;
    [HideInInspector]
    private float _runDistance = 0f;
    /// <summary>
    /// Height at the moment of a branch hit, restored by FadeInComplete so a revived cat resumes
    /// where it fell.
    /// </summary>
    float _preRunDistance = 0f;
    public Transform catPoseTransform;
    public SpriteRenderer grassRenderer;
    /// <summary>
    /// Speed saved on a branch hit or a pause; ResumeCat and FadeInComplete restore it.
    /// </summary>
    float _savedCurrSpeed;
    public GameObject halo;
    public Transform revivePosition;
    public Transform revivePositionStart;
    public AnimationCurve reviveCurve;
    #endregion

	public float runDistance {
		get { return _runDistance; }
	}

    public Side OnSide
    {
        get
        {
            return onSide;
        }
    }

    public CatAppearance catAppearance;
    public Material catDefaultMaterial;
    public Material catGrayScaleMaterial;

    public bool IsAlive
    {
        get
        {
            // Relies on declaration order: Climbing and both jump states come before Dead, while
            // Dead, Reviving and RevivingFlash count as not alive.
            return _catState < CatState.Dead;
        }
    }

    public CatState catState
    {
        get
        {
            return _catState;
        }
    }

	// Use this for initialization
	void Start () {
        _anim = GetComponent<Animator>();
        animatorJumpId = Animator.StringToHash("JumpScale");
        animatorvSpeedId = Animator.StringToHash("vSpeed");
        animatorIsJumpingId = Animator.StringToHash("IsJumping");
        animatorIsDeadId = Animator.StringToHash("isDead");

        startingPosition = transform.position;
        GameScene.instance.fadeOverlay.OnFlashComplete += OnFlashComplete;
        // Reset uses _anim and the hash ids, so it must come after the lines above.
        Reset(); // initialize
        DebugLog.Log("_jumpState " + _catState);
        GameScene.instance.fadeOverlay.OnFadeInComplete += FadeInComplete;
        GameScene.instance.fadeOverlay.OnFadeOutComplete += FadeOutComplete;
        float originalOrthoSize = 4.8f;
        // Widens maxSpeed on taller views: an orthographic size of 5.4 gives (5.4 − 4.8) × 2 =
        // 1.2, so maxSpeed 6.6 becomes 7.8. Sizes of 4.8 or less leave it unchanged.
        if (Camera.main.orthographicSize > originalOrthoSize)
        {
            float adjustVal = Mathf.Abs(originalOrthoSize - Camera.main.orthographicSize) * 2f;
            maxSpeed += adjustVal;
        }
    }

	// Update is called once per frame
	void Update () {

        if (GameScene.instance.currMenuState != MenuState.InGame)
        {
			return;
        }
        switch (_catState)
        {
            case CatState.JumpingToTheLeft:
            case CatState.JumpingToTheRight:
            case CatState.Climbing:
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    DebugLog.Log("Jump");
                    Jump();
                }
                // With the defaults, going from minSpeed 4.2 to maxSpeed 6.6 at 0.3 per second
                // takes 8 seconds.
                currSpeed += Time.deltaTime * acceleration;
                currSpeed = Mathf.Min(currSpeed, maxSpeed);
				    _runDistance += Time.deltaTime * (currSpeed);

                Vector3 newPosition = transform.position;
                newPosition.z = 0;
                // The cat's height is its total run distance, which Reset starts at the right jump
                // point's height.
                newPosition.y = _runDistance;
                if (_catState == CatState.JumpingToTheLeft || _catState == CatState.JumpingToTheRight)
                {
                    _jumpTime += Time.deltaTime;
					// t is a vertical offset added on top of the climb height, while x is the
					// fraction of the jump done, measured against the last key's time.
					float t = jumpCurve.Evaluate(_jumpTime);
					float x = _jumpTime / jumpCurve[jumpCurve.length - 1].time;
                    // Clamping keeps the lerp at the target point on a frame that overshoots; with
                    // a last key at 0.5 s, a jump time of 0.55 s gives x 1.1, clamped to 1.
                    x = Mathf.Min(x, 1f);
                    Vector2 jumpPosition = Vector2.zero;
                    if (_catState == CatState.JumpingToTheLeft)
                    {
                        jumpPosition = Vector2.Lerp(rightJumpPoint.transform.position, leftJumpPoint.transform.position, x);
                    }
                    else {
                        jumpPosition = Vector2.Lerp(leftJumpPoint.transform.position, rightJumpPoint.transform.position, x);
                    }
                    _jump = x;
                    newPosition.x = jumpPosition.x;
                    newPosition.y += t;
                    // On landing, the cat's side becomes the one it jumped toward, and the cat
                    // faces that way.
                    if (x >= 1)
                    {
                        if (_catState == CatState.JumpingToTheLeft)
                        {
                            onSide = Side.Left;
                        }
                        else {
                            onSide = Side.Right;
                        }
                        _catState = CatState.Climbing;
                        _jump = 0f;
                        FlipCat();
                    }
                    UpdateAnimatorValues();
                }


                transform.position = newPosition;
                break;

            case CatState.Reviving:
                _jumpTime += Time.deltaTime;
                float _maxRevive = reviveCurve[reviveCurve.length - 1].time;
                // Clamped so the final frame evaluates exactly at the last key and the lerp
                // reaches revivePosition.
                _jumpTime = Mathf.Min(_jumpTime, _maxRevive);
                float _t = reviveCurve.Evaluate(_jumpTime);
                transform.position = Vector3.Lerp(revivePositionStart.position, revivePosition.position, _t);
                if (_jumpTime >= _maxRevive)
                {
                    // Leaving Reviving stops this branch; FadeInComplete takes over when the
                    // fade-in ends.
                    _catState = CatState.RevivingFlash;
                    GameScene.instance.fadeOverlay.DoFadeIn();
                }
                break;
        }
	}
	/// <summary>
	/// Puts the cat back at the right jump point: climbing, stopped, upright and kinematic, with
	/// branch collisions turned back on. A revive keeps the current side, which FadeInComplete then
	/// uses to place the cat.
	/// </summary>
	public void Reset (bool _revive = false) {
        if (!_revive)
        {
            onSide = Side.Right;
        }
        _runDistance = rightJumpPoint.transform.position.y;
        transform.position = rightJumpPoint.transform.position;
        _catState = CatState.Climbing;
        _jump = 0f;
        currSpeed = 0f;
        halo.SetActive(false);
        GetComponent<BoxCollider2D>().isTrigger = true;
        rigidbody2D.isKinematic = true;
        rigidbody2D.angularVelocity = 0f;
        rigidbody2D.velocity = Vector2.zero;
        _anim.SetBool(animatorIsDeadId, false);
        _anim.Play("Climb", -1, 0f);
        transform.rotation = Quaternion.identity;
        Physics2D.IgnoreLayerCollision(GameScene.instance.gameController.catLayer, GameScene.instance.gameController.branchLayer, false);
        FlipCat();
        UpdateAnimatorValues();
	}

    public void StartCatRunning()
    {
        // Running starts at minSpeed rather than climbing up from zero.
        currSpeed = minSpeed;
    }

    void FlipCat()
    {
        Vector2 _scale = transform.localScale;
        if (onSide == Side.Right)
        {
            _scale.x = 1f;
        }
        else
        {
            _scale.x = -1f;
        }
        transform.localScale = _scale;
    }

    void FlipCatInAir()
    {
        Vector2 _scale = transform.localScale;
        // Faces the cat along its jump; in other states the scale is kept.
        if (_catState == CatState.JumpingToTheLeft)
        {
            _scale.x = -1f;
        }
        else if (_catState == CatState.JumpingToTheRight)
        {
            _scale.x = 1f;
        }
        transform.localScale = _scale;
    }

    public void Jump()
    {
        // Jumps only from Climbing, so a press in mid-air or after death does nothing; the cat
        // always leaps to the side opposite onSide.
        if (_catState == CatState.Climbing)
        {
            AudioManager.instance.PlaySfx(SoundId.Jump, 1f, 1f);
            if (onSide == Side.Right)
            {
                _catState = CatState.JumpingToTheLeft;
            }
            else
            {
                _catState = CatState.JumpingToTheRight;
            }
            _anim.Play("Cat Jump", -1, 0f);
            _jumpTime = 0f;
            _jump = 0f;
            UpdateAnimatorValues();
        }
    }

    void Climb()
    {
        UpdateAnimatorValues();
    }

    void UpdateAnimatorValues()
    {
        _anim.SetFloat(animatorvSpeedId, currSpeed);
        _anim.SetFloat(animatorJumpId, _jump);
        _anim.SetBool(animatorIsJumpingId, _catState != CatState.Climbing);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        GameObject _otherObj = other.gameObject;
        // The Dead check keeps a falling cat from handling another branch.
        if (_otherObj.layer == GameController.instance.branchLayer && _catState != CatState.Dead)
        {
            _savedCurrSpeed = currSpeed;
            _preRunDistance = _runDistance;
            currSpeed = 0f;
            _jumpTime = 0;
            _jump = 0;
            _anim.SetBool(animatorIsDeadId, true);
            UpdateAnimatorValues();
            rigidbody2D.isKinematic = false;
            // Turning off cat-branch collisions lets the now solid falling body pass through
            // branches instead of landing on them.
            Physics2D.IgnoreLayerCollision(GameScene.instance.gameController.catLayer, GameScene.instance.gameController.branchLayer);
            // catState is read here and in FlipCatInAir before it is set to Dead below, so the
            // fall direction follows the jump in progress.
            if (catState == CatState.JumpingToTheRight)
            {
                // The cat is knocked down with an impulse of 16 and sideways by about 3 toward the
                // jump direction; every non-right state sends it left.
                rigidbody2D.AddForce(new Vector2(Random.Range(3.2f, 3f), -16f), ForceMode2D.Impulse);
            }
            else
            {
                rigidbody2D.AddForce(new Vector2(Random.Range(-3.2f, -3f), -16f), ForceMode2D.Impulse);
            }
            rigidbody2D.AddTorque(Random.Range(-16.2f, 16f), ForceMode2D.Force);
            // The collider becomes solid so the body collides physically as it falls.
            GetComponent<BoxCollider2D>().isTrigger = false;
            GameScene.instance.gameController.UpdateCurrentPlay();
            FlipCatInAir();
            GameScene.instance.gameController.HandleGameOver();
            AudioManager.instance.PlaySfx(SoundId.HitBranch, 1f, 1f);
            AudioManager.instance.PlaySfx(SoundId.HitCat, 1f, 1f);
            _catState = CatState.Dead;
            GameScene.instance.fadeOverlay.DoFlash();
        }
        else if (_otherObj.layer == GameController.instance.birdLayer && IsAlive)
        {
            // Only a living cat kills birds, and BirdController ignores repeat hits on the same
            // bird.
            other.gameObject.GetComponent<BirdController>().PlayDead();
        }
    }

    void OnFlashComplete()
    {
    }

    public void SetCatPose()
    {
        _anim.Play("CatPose", -1, 0f);
        // Marking the cat Dead makes IsAlive false and leaves Update with no case to run, so the
        // pose stays in place.
        _catState = CatState.Dead;
        transform.position = catPoseTransform.position;
    }

    public void PauseCat()
    {
        _savedCurrSpeed = currSpeed;
        currSpeed = 0;
        rigidbody2D.isKinematic = true;
        _anim.speed = 0;
    }

    public void ResumeCat()
    {
        currSpeed = _savedCurrSpeed;

        rigidbody2D.isKinematic = true;
        _anim.speed = 1;
    }
    public void StopCat()
    {
        rigidbody2D.isKinematic = true;
    }
    public void ReviveCat()
    {
        ResumeCat();
        // ResumeCat restores the animator speed; the running speed is then held at zero until
        // FadeInComplete restores the saved value.
        currSpeed = 0f;
        _jumpTime = 0;
        _catState = CatState.Reviving;
        _anim.SetBool(animatorIsDeadId, false);
        UpdateAnimatorValues();
        _anim.Play("Revive", -1, 0f);
        // Placed at the end point first; the Reviving case in Update then lerps from
        // revivePositionStart along reviveCurve.
        transform.position = revivePosition.position;
    }

    void FadeInComplete()
    {
        if (GameScene.instance.currMenuState == MenuState.InGame)
        {
            if (_catState == CatState.RevivingFlash)
            {
                // Reset(true) keeps onSide; the saved height and speed then replace the zeroed
                // ones.
                Reset(true);
                _runDistance = _preRunDistance;
                currSpeed = _savedCurrSpeed;
                Vector3 _newPos = transform.position;
                if (onSide == Side.Right)
                {
                    _newPos = rightJumpPoint.transform.position;
                }
                else
                {
                    _newPos = leftJumpPoint.transform.position;
                }
                // x comes from the current side's jump point and y from the restored height, so
                // the cat reappears on its side of the tree at the height of the hit.
                _newPos.y = _runDistance;
                _newPos.z = 0;
                transform.position = _newPos;
                FlipCat();
                GameScene.instance.gameController.ResetGameForRevive();
                GameScene.instance.fadeOverlay.DoFadeOut();
            }
        }
    }

    void FadeOutComplete()
    {
        if (GameScene.instance.currMenuState == MenuState.InGame)
        {

        }
    }

    public void SetCatType(CatType _newCatType)
    {
        catAppearance.SetCat(_newCatType);
    }
    
    public void SetCatLockedStatus()
    {
        catAppearance.catRenderer.color = Color.white;
        catAppearance.catRenderer.material = catGrayScaleMaterial;
        catAppearance.HideHat();
    }

    public void SetCatBlackStatus()
    {
        catAppearance.catRenderer.color = Color.black;
        catAppearance.catRenderer.material = catDefaultMaterial;
        catAppearance.HideHat();
    }

    public void SetCatNormalStatus()
    {
        catAppearance.catRenderer.color = Color.white;
        catAppearance.catRenderer.material = catDefaultMaterial;
        catAppearance.ShowHat();
    }

    public void SetHatType(HatType _type)
    {
        catAppearance.SetHat(_type);
    }

    public void HideCatHat() 
    {
        catAppearance.HideHat();
    }

    public void SetGlassesType(GlassesType _type)
    {
        catAppearance.SetGlasses(_type);
    }

    public void HideCatGlasses()
    {
        catAppearance.HideGlasses();
    }
}
