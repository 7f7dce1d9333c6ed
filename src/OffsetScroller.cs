/*
 * Scrolls this renderer's material texture vertically with the cat's run distance while the cat is
 * moving, and puts the starting offset back when disabled.
 */
using UnityEngine;

public class OffsetScroller : MonoBehaviour
{   
    public float scrollSpeed;
    private Vector2 savedOffset;
    private CatController catController;
    public float tileSizeZ;
    private Vector3 startPosition;

    void Start () 
    {
        savedOffset = renderer.sharedMaterial.mainTextureOffset;
        startPosition = transform.position;
        catController = FindObjectOfType<CatController>();
    }

    void Update () 
    {
        if(catController.currSpeed>0)
        {
            float distance = catController.runDistance;
            // Mathf.Repeat keeps only the fraction, so a distance of 3.25 gives 0.25 and the
            // texture wraps every unit.
            float offsetY = Mathf.Repeat(distance, 1);
            Vector2 offset = new Vector2(savedOffset.x, offsetY);
            // This changes sharedMaterial, so every renderer using that material scrolls with it.
            renderer.sharedMaterial.mainTextureOffset = offset;
        }
    }

    void OnDisable()
    {
        renderer.sharedMaterial.mainTextureOffset = savedOffset;
    }
}
