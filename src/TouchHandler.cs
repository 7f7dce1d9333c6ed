using UnityEngine;

/// <summary>
/// Reads the device input each frame: Android's back key is announced through
/// OnBackButtonPressed, and each new touch goes to every active GameTouchable unless touches are
/// disabled.
/// </summary>
public class TouchHandler : MonoBehaviour
{
    public delegate void BackButtonPressed();
    public event BackButtonPressed OnBackButtonPressed;

    private bool _touchDisabled;

    void Update()
    {
        // Unity reports Android's back key as Escape.
        if(Input.GetKeyDown(KeyCode.Escape) && OnBackButtonPressed != null)
        {
            OnBackButtonPressed();
        }

        if(_touchDisabled)
        {
            return;
        }

        for(int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if(touch.phase == TouchPhase.Began)
            {
                GameTouch gameTouch = new GameTouch(touch.position);
                foreach(GameTouchable touchable in FindObjectsOfType<GameTouchable>())
                {
                    touchable.OnTouchBegan(gameTouch);
                }
            }
        }
    }

    public void DisableAllTouches()
    {
        SetTouchDisable(true);
    }

    public void EnableAllTouches()
    {
        SetTouchDisable(false);
    }

    public void SetTouchDisable(bool _disable)
    {
        _touchDisabled = _disable;
    }
}
