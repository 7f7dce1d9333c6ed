/*
 * At start, moves the object to the bottom or top edge of the main orthographic camera's view,
 * keeping its x and z, and stores that spot for ResetPosition.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OffsetGameObject : MonoBehaviour 
{

    public Vector3 offset;
    public GameObjectAlign align;
    private Vector3 _startPosition;

    private void Start () 
    {
        Vector3 pos = transform.position;
        pos.y = 0.0f;

        if(align == GameObjectAlign.Bottom)
        {
            pos.y -= Camera.main.orthographicSize;
        }
        else
        {
            pos.y += Camera.main.orthographicSize;
        }

        //alter by sprite height
        if( this.GetComponent<SpriteRenderer>()!=null)
        {
            // Half the sprite height, scaled by local y, is added; for example, size 4.8, Bottom
            // and a 1-unit sprite at scale 1 give y = -4.8 + 0.5 = -4.3 before the offset.
            pos.y += (this.GetComponent<SpriteRenderer>().sprite.bounds.size.y/2.0f)*gameObject.transform.localScale.y;
        }

        pos+=offset;

        transform.position = pos;
        _startPosition = pos;
    }

    public void ResetPosition()
    {
        transform.position = _startPosition;
    }
}
