/*
 * Moves one bird through its parent transform. While falling, the bird drops at a speed drawn at
 * random on each enable. Once hit, it becomes a tumbling physics body whose velocity is also
 * copied onto the parent. PlayDead, called when the cat touches the bird, counts a feather, plays
 * the death animation and a sound, and pushes the bird away in the cat's jump direction.
 */
using UnityEngine;

public class BirdController : MonoBehaviour {

    Vector2 startPosition;
    private enum BirdState
    {
        Fall,
        Dead
    }
    public CatController catController;
    private Animator anim;
    private BirdState _state;
    private Vector2 _jumpVel;
    float _scrollSpeed = 0.023f;
    public float minSpeed = 0.023f;
    public float maxSpeed = 3.023f;

    public Transform parentTransform;

    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        _state = BirdState.Fall;
        startPosition = transform.localPosition;
    }
    private void OnEnable()
    {
        // initialize
        rigidbody2D.isKinematic = true;
        rigidbody2D.angularVelocity = 0f;
        rigidbody2D.velocity = Vector2.zero;
        transform.rotation = Quaternion.identity;
        // Unity calls OnEnable before Start, so on the first enable startPosition is still the
        // default zero vector.
        transform.localPosition = startPosition;
        _state = BirdState.Fall;
        // Speed is in units per second, between 0.023 and 3.023 with the default limits, so each
        // reuse of a pooled bird falls at its own rate.
        _scrollSpeed = Random.Range(minSpeed, maxSpeed);
    }
    // Update is called once per frame
    void Update()
    {
        // Birds keep moving through the game-over and revive states, unlike the background and the
        // spawner, which stop outside InGame.
        if (GameScene.instance.currMenuState == MenuState.InGame || GameScene.instance.currMenuState == MenuState.InGame_ToGameOver || GameScene.instance.currMenuState == MenuState.GameOver ||
           GameScene.instance.currMenuState == MenuState.InGame_ToRevive || GameScene.instance.currMenuState == MenuState.Revive || GameScene.instance.currMenuState == MenuState.Revive_ToGame ||
            GameScene.instance.currMenuState == MenuState.Revive_ToGameOver)
        {
            switch (_state)
            {
                case BirdState.Fall:
                    Vector3 newPosition = parentTransform.position;
                    newPosition.y -= Time.deltaTime * _scrollSpeed;
                    parentTransform.position = newPosition;
                    break;
                case BirdState.Dead:
                    Vector3 _newPos = parentTransform.position;
                    // Velocity times 0.2 is added each frame without deltaTime; for example, a
                    // velocity x of 3 shifts the parent 0.6 units per frame.
                    _newPos.y += rigidbody2D.velocity.y * 0.2f;
                    _newPos.x += rigidbody2D.velocity.x * 0.2f;
                    parentTransform.position = _newPos;
                    break;
                default:
                    break;
            }
        }
    }

    public void PlayDead()
    {
        // The state check makes a bird count a feather and play a sound only once, however many
        // trigger contacts follow.
        if (_state != BirdState.Dead)
        {
            _state = BirdState.Dead;
            GameScene.instance.gameController.IncrementFeatherCollected();
            anim.Play("Dead", -1, 0f);
            rigidbody2D.velocity = Vector2.zero;
            rigidbody2D.angularVelocity = 0f;
            rigidbody2D.isKinematic = false;
            rigidbody2D.AddTorque(Random.Range(-2f, 2f), ForceMode2D.Impulse);
            // The bird is pushed the way the cat is travelling: rightward when it jumps to the
            // right, and leftward in every other cat state.
            if (catController.catState == CatController.CatState.JumpingToTheRight)
            {
                rigidbody2D.AddForce(new Vector2(Random.Range(2.2f, 4f), 0), ForceMode2D.Impulse);
            }
            else {
                rigidbody2D.AddForce(new Vector2(Random.Range(-2.2f, -4f), 0), ForceMode2D.Impulse);
            }

            // The int Range upper bound is exclusive, so +1 lets HitBird3 be chosen; the three
            // sound ids must be consecutive.
            SoundId randomSound = (SoundId)UnityEngine.Random.Range((int)SoundId.HitBird1, (int)SoundId.HitBird3 + 1);
            AudioManager.instance.PlaySfx(randomSound, 1f, 1f);
            DebugLog.Log("PlayDead");
        }
    }
}
