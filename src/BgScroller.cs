/*
 * Scrolls the background downward while the menu state is InGame, by a step proportional to the
 * cat's current speed, and can snap back to the position recorded in Start.
 */
using UnityEngine;

public class BgScroller : MonoBehaviour {

    public float scrollSpeed = 0.023f;
    public CatController catController;
    private Vector3 _startPosition;

    private void Start()
    {
        _startPosition = transform.position;
    }
	// Update is called once per frame
	private void Update () {

        if (GameScene.instance.currMenuState != MenuState.InGame)
        {
            return;
        }

        if (catController.currSpeed > 0f)
		{
            Vector3 newPosition = transform.position;
            // The per-frame step is not scaled by deltaTime: at currSpeed 5 the background moves 5
            // × 0.01 × 0.023 = 0.00115 units each frame.
            newPosition.y -= (catController.currSpeed * 0.01f) * scrollSpeed;
            transform.position = newPosition;

        }
	}

    public void ResetPosition()
    {
        transform.position = _startPosition;
    }
}
