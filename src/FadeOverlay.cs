/*
 * Plays full-screen fade-in, fade-out and flash animations on a GameObject that stays inactive
 * between them, and relays the end of each animation as an event. The fade-in leaves the object
 * active, which DoFadeOut needs, because it plays without activating the object.
 */
using UnityEngine;

public class FadeOverlay : MonoBehaviour {
	public delegate void FadeInComplete ();
	public event FadeInComplete OnFadeInComplete;
	public delegate void FadeOutComplete ();
	public event FadeOutComplete OnFadeOutComplete;
	public delegate void FlashComplete ();
	public event FlashComplete OnFlashComplete;

	private Animator _anim;

	void Awake () {
		Init();
		gameObject.SetActive(false);
	}

	public void DoFadeIn () {
		gameObject.SetActive(true);
		_anim.Play("FadeIn", -1, 0f);
	}

	public void DoFadeOut () {
		_anim.Play("FadeOut", -1, 0f);
	}
	

	void Init () {
		if (_anim == null) {
			_anim = this.GetComponent<Animator>();
		}
	}

	public void DoFlash () {
		// Init is repeated here so the Animator is fetched even if Awake has not run yet.
		Init();
		gameObject.SetActive(true);
		_anim.Play("Flash", -1, 0f);
	}
	
	void FadeInCompleteEvent () {
		DebugLog.Log("FadeInCompleteEvent");
		if (OnFadeInComplete != null) {
			OnFadeInComplete();
		}
	}

	void FadeOutCompleteEvent () {
		DebugLog.Log("FadeOutCompleteEvent");
		// Deactivated before listeners run, so a listener that calls DoFadeIn again keeps it active.
		gameObject.SetActive(false);

		if (OnFadeOutComplete != null) {
			OnFadeOutComplete();
		}
	}

	void FlashCompleteEvent () {
		if (OnFlashComplete != null) {
			OnFlashComplete();
		}
		// Unlike fade-out, listeners run first and the object is hidden afterwards.
		gameObject.SetActive(false);
	}
}
