/*
 * Holds the inspector references for one item row; ItemsScreen reads hatType on the hat tab and
 * glassesType on the glasses tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsScreenContent : MonoBehaviour 
{
    public StoreItem item;
    public Button buyButton;
    public Image hatImage;
    public Image questionMark;
    public Button equipButton;
    public Image equipButtonImage;
    public Text price;
    public HatType hatType;
    public GlassesType glassesType;
    public Material grayScaleMaterial;
}
