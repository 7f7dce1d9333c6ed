/*
 * Builds one recoloured copy of the sea sprite for each entry in GameController.seaAndSkyPalette,
 * and SetSeaTexture swaps the SpriteRenderer to any of them. The first three distinct colours
 * found in the sprite become each palette's sea1, sea2 and sea3. Slot 0 keeps the original sprite.
 * SetSeaTexture needs CreateTextures to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeaTextures : MonoBehaviour
{
    public Sprite originalSeaSprite;
	GameController _gameController;
	Sprite[] _seaSprites;
    
    public void CreateTextures()
    {
    	Texture2D _originalTexture = originalSeaSprite.texture;
    	_gameController = GameScene.instance.gameController;
		List<Color32> colourPalette = new List<Color32>();
		
    	DebugLog.Log("texture "+_originalTexture.width+originalSeaSprite.textureRect+originalSeaSprite.textureRectOffset);
    	
    	// textureRect is already the trimmed area in the atlas; textureRectOffset is relative to the
    	// sprite's own rect, so it is not added.
    	int offsetY = (int)originalSeaSprite.textureRect.y;
    	int offsetX = (int)originalSeaSprite.textureRect.x;
    	
    	int w = (int)originalSeaSprite.textureRect.width;
		int h = (int)originalSeaSprite.textureRect.height;
		Color32[] colorsOriginal = new Color32[w*h];
		int idx = 0;
		// Pixels are read row by row from the bottom of the sprite's atlas area, the order
		// SetPixels32 uses, so colorsOriginal lines up with the new w × h texture. GetPixel needs
		// the texture to be readable.
		for (int row = offsetY; row < offsetY+h; row++)
		{
			for (int col = offsetX; col < offsetX+w; col++)
			{
				Color32 colorSet = _originalTexture.GetPixel(col, row);
				// Colours are kept in first-seen order, so which colour maps to sea1 depends on
				// which appears first from the bottom-left.
				if(!colourPalette.Contains(colorSet))
				{   colourPalette.Add(colorSet);
				}
				colorsOriginal[idx] = colorSet;
				idx++;
			}	
		}
		DebugLog.Log("colourPalette "+colourPalette.Count);
		
        _seaSprites = new Sprite[_gameController.seaAndSkyPalette.Length];
		_seaSprites[0] = this.originalSeaSprite;
		
		for (int i = 1; i < _gameController.seaAndSkyPalette.Length; i++)
		{
			Color32[] colorsSet = new Color32[w*h];
			SeaAndSkyPalette _seaAndSkyPalette = _gameController.seaAndSkyPalette[i];
			
			Texture2D _generatedTexture = new Texture2D(w, h);
			_generatedTexture.filterMode = FilterMode.Point;
			_generatedTexture.wrapMode = TextureWrapMode.Clamp;
			
			for (int j = 0; j < colorsOriginal.Length; j++)
			{
				// A sprite with fewer than three colours still works, because every pixel matches
				// an earlier entry before a missing one is indexed. Colours after the third are
				// copied unchanged.
				if(colorsOriginal[j].Equals(colourPalette[0]))
					colorsSet[j] = _seaAndSkyPalette.sea1;
                else if(colorsOriginal[j].Equals(colourPalette[1]))
                	colorsSet[j] = _seaAndSkyPalette.sea2;
                else if(colorsOriginal[j].Equals(colourPalette[2]))
                	colorsSet[j] = _seaAndSkyPalette.sea3;
				else
					colorsSet[j] = colorsOriginal[j];
			}

			
			_generatedTexture.SetPixels32(colorsSet);
			_generatedTexture.Apply();
			
			_seaSprites[i] = Sprite.Create(_generatedTexture, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100);
			_seaSprites[i].name = "SeaTexure "+i;
		}
		DebugLog.Log("Created Sea textures "+_seaSprites.Length);
    }
    
    public void SetSeaTexture(int idx)
    {
    	DebugLog.Log("SetSeaTexture "+idx);
    	GetComponent<SpriteRenderer>().sprite = _seaSprites[idx];
    }
	
}
