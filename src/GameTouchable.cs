using UnityEngine;

/// <summary>
/// Base of behaviours that take touches; TouchHandler calls OnTouchBegan on every active one.
/// </summary>
public class GameTouchable : MonoBehaviour
{
    public virtual void OnTouchBegan(GameTouch touch){}
}
