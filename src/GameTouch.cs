using UnityEngine;

/// <summary>
/// One touch as TouchHandler hands it on: where it began on the screen.
/// </summary>
public class GameTouch
{
    public Vector2 position;

    public GameTouch(Vector2 _position)
    {
        position = _position;
    }
}
