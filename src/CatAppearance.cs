/*
 * Reskins the cat and its accessories. A name-keyed table maps the seven base climb, dead and jump
 * frame names to the frames of the selected CatType, and is applied after animation each frame.
 * The hat and glasses renderers show sprites indexed by enum value. The show methods reapply the
 * stored hat or glasses choice, while the hide methods disable the renderer without changing that
 * choice.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CatClass
{
    public CatType type;
    public Sprite[] climbFrames;
    public Sprite deadFrame;
    public Sprite[] jumpFrames;
}

public class CatAppearance : MonoBehaviour {

	public SpriteRenderer catRenderer;
	public CatType currentCat;
    public List<CatClass> cats = new List<CatClass>();
    Dictionary<string, Sprite> _catFrames = new Dictionary<string, Sprite>();

    public Sprite[] hatSprites;
    public SpriteRenderer hatRenderer;
    public Sprite[] glassesSprites;
    public SpriteRenderer glassesRenderer;

    const string CAT_CLIMB1 = "cat01_climb1.png";
    const string CAT_CLIMB2 = "cat01_climb2.png";
    const string CAT_CLIMB3 = "cat01_climb3.png";
    const string CAT_DEAD = "cat01_dead.png";
    const string CAT_JUMP1 = "cat01_jump1.png";
    const string CAT_JUMP2 = "cat01_jump2.png";
    const string CAT_JUMP3 = "cat01_jump3.png";

    #region local variables
    private HatType _currentHat = HatType.Hat_None;
    private GlassesType _currentGlasses = GlassesType.Glasses_None;
    #endregion

	// Use this for initialization
	void Start () {
        // Add throws on an existing key, so Start must run before SetCat, which writes through the
        // indexer.
        _catFrames.Add(CAT_CLIMB1, cats[0].climbFrames[0]);
        _catFrames.Add(CAT_CLIMB2, cats[0].climbFrames[1]);
        _catFrames.Add(CAT_CLIMB3, cats[0].climbFrames[2]);
        _catFrames.Add(CAT_DEAD, cats[0].deadFrame);
        _catFrames.Add(CAT_JUMP1, cats[0].jumpFrames[0]);
        _catFrames.Add(CAT_JUMP2, cats[0].jumpFrames[1]);
        _catFrames.Add(CAT_JUMP3, cats[0].jumpFrames[2]);
	}

    public void SetCat(CatType _newCatType)
    {
        currentCat = _newCatType;
		_catFrames[CAT_CLIMB1] = cats[(int)currentCat].climbFrames[0];
		_catFrames[CAT_CLIMB2] = cats[(int)currentCat].climbFrames[1];
		_catFrames[CAT_CLIMB3] = cats[(int)currentCat].climbFrames[2];
		_catFrames[CAT_DEAD] = cats[(int)currentCat].deadFrame;
		_catFrames[CAT_JUMP1] = cats[(int)currentCat].jumpFrames[0];
		_catFrames[CAT_JUMP2] = cats[(int)currentCat].jumpFrames[1];
		_catFrames[CAT_JUMP3] = cats[(int)currentCat].jumpFrames[2];
    }

    public void SetHat(HatType _newHat)
    {
        _currentHat = _newHat;
        switch (_currentHat)
        {
            case HatType.Hat_None:
                hatRenderer.enabled = false;
                break;
            default:
                hatRenderer.enabled = true;
                // The array is indexed by the enum's integer value, so each value other than
                // Hat_None needs a sprite at that position.
                hatRenderer.sprite = hatSprites[(int)_currentHat];
                break;
        }
    }

    public void SetGlasses(GlassesType _newGlasses)
    {
        _currentGlasses = _newGlasses;
        switch (_currentGlasses)
        {
            case GlassesType.Glasses_None:
                glassesRenderer.enabled = false;
                break;
            default:
                glassesRenderer.enabled = true;
                // Glasses use the same enum-value indexing into glassesSprites as hats do.
                glassesRenderer.sprite = glassesSprites[(int)_currentGlasses];
                break;
        }
    }
	void LateUpdate () {
		// For Cat1 the animated sprite is left as is; for other types the sprite's name must be
		// one of the seven keys, or the lookup throws.
		if (catRenderer != null && catRenderer.sprite != null && currentCat != CatType.Cat1) {
			catRenderer.sprite = _catFrames[catRenderer.sprite.name];
		}
	}

    public void HideHat()
    {
        hatRenderer.enabled = false;
    }

    public void ShowHat()
    {
        // Reapplying the stored choice keeps a Hat_None selection hidden instead of simply
        // enabling the renderer.
        SetHat(_currentHat);
    }

    public void ShowGlasses()
    {
        SetGlasses(_currentGlasses);
    }

    public void HideGlasses()
    {
        glassesRenderer.enabled = false;
    }
}
