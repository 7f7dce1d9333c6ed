/*
 * Loads the language file chosen in the inspector once, when the component starts.
 */
using UnityEngine;

public class LanguageController : MonoBehaviour
{
	public Language currentLanguage = Language.English;

	// Use this for initialization
	void Start ()
	{
		LanguageManager.LoadLanguageFile(currentLanguage);
	}
}
