/*
 * On start, moves the left edge of rectTransform right by the part of the source width left over
 * after fitting whole copies of the image's preferred width.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextBoundResize : MonoBehaviour {
    public Image image;
    public RectTransform sourceRectTransform;
    public RectTransform rectTransform;

	// Use this for initialization
	void Start () 
    {
        if (sourceRectTransform.rect.width > image.preferredWidth)
        {
            int multiplyingFactor = (int)Mathf.Abs(sourceRectTransform.rect.width / image.preferredWidth);
            float nearestMultipleofWidth = image.preferredWidth * multiplyingFactor;
            // For a width of 250 and a preferred width of 100, the factor is 2 and 200 fits, so
            // the left offset becomes 50.
            float paddingX = sourceRectTransform.rect.width - nearestMultipleofWidth;
            rectTransform.offsetMin = new Vector2(Mathf.Round(paddingX), rectTransform.offsetMin.y);

        }
	}
}
