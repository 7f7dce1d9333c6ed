/*
 * Plays sound effects and background music through two Unity audio sources set in the scene,
 * obeying the sound and music switches in the user's settings. The instance is assigned in Awake.
 * Background music pauses when the app is backgrounded and resumes on return unless the device is
 * already playing its own music.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour 
{
	private static AudioManager _instance = null;
	
	public static AudioManager instance {
		get {
			if (_instance == null) {
				_instance = new AudioManager ();
			}
			
			return _instance;
		}
	}
	
	private AudioTrack _currentAudioTrack;
	public AudioTrack currentAudioTrack {
		get {
			return _currentAudioTrack;
		}
	}
	
	public AudioSource bgTrack;
	public List<AudioClip> sfxClips = new List<AudioClip>();
	public List<AudioClip> bgClips = new List<AudioClip>();
	
	public AudioSource sfxSource;

	private AudioManager()
	{
	}
	
 	void Awake () 
 	{
		_instance = this;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		DebugLog.Log("OnApplicationPause " + pauseStatus);
		
		if(!pauseStatus)
		{
			//we resume background music only if the device is not playing any music
			if(!DeviceUtils.instance.IsDeviceMusicPlaying())
			{
				ResumeBgTrack();
			}
		}
		else
		{
			PauseBgTrack();
		}
	}

	//----------------------------------------------------------------------------

	public void PlayButtonSound()
	{
		PlaySfx(SoundId.Button);
	}
	
	public void PlayBackButtonSound()
	{
		PlaySfx(SoundId.Back);
	}
	
	public void PlaySfx(SoundId _id,float _volume = 1.0f,float _pitch = 1.0f)
	{
		if(UserProfileManager.instance.settings.soundOn)
		{
			sfxSource.volume = _volume;
			sfxSource.pitch = _pitch;
			// The SoundId value is used as a list index, so sfxClips must be ordered to match the
			// enum.
			sfxSource.PlayOneShot(sfxClips[(int)_id]);
		}
	}
	
	//----------------------------------------------------------------------------
	
	public void PlayBgTrack(AudioTrack _track)
	{
		// These early returns leave the current track unchanged, so a later call with the same
		// track can still start it.
		if(!UserProfileManager.instance.settings.musicOn)
		{
			return;
		}

		if(DeviceUtils.instance.IsDeviceMusicPlaying())
		{
			return;
		}
		
		// Asking for the track already recorded as current does nothing, so it is not restarted.
		if(_currentAudioTrack != _track)
		{
			_currentAudioTrack = _track;
		
			bgTrack.Stop();
		
			switch(_currentAudioTrack)
			{
				case AudioTrack.Main:
					bgTrack.clip = bgClips[0];
					break;
				case AudioTrack.InGame:
					bgTrack.clip = bgClips[1];
					break;
				// None leaves the music stopped.
				case AudioTrack.None:
					return;
			}
		
			SetBgTrackVolume(0.8f);
			bgTrack.Play();
		}
	}

	public void SetBgTrackVolume(float _volume)
	{
		if(UserProfileManager.instance.settings.musicOn)
		{
			bgTrack.volume = _volume;
		}
	}
	
	public void SetBgTrackPitch(float _pitch)
	{
		if(UserProfileManager.instance.settings.musicOn)
		{
			bgTrack.pitch = _pitch;
		}
	}
	
	public void ResetBgTrackVolume()
	{
		if(UserProfileManager.instance.settings.musicOn)
		{
			// Restores the defaults that PlayBgTrack uses: volume 0.8 and pitch 1.
			SetBgTrackVolume(0.8f);
			SetBgTrackPitch(1.0f);
		}
	}

	public void StopBgTrack()
	{
		// Clearing the track lets the next PlayBgTrack call start even the same track again.
		_currentAudioTrack = AudioTrack.None;
		bgTrack.Stop();
	}
	
	public void PauseBgTrack()
	{
		if(UserProfileManager.instance.settings.musicOn && bgTrack.isPlaying)
		{
			bgTrack.Pause();
		}
	}
	
	public void ResumeBgTrack()
	{
		if(UserProfileManager.instance.settings.musicOn && !bgTrack.isPlaying)
		{
			bgTrack.Play();
		}
	}
}
