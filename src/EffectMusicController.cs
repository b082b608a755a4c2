/*
 * Keeps one persistent player for short sound effects, using the same find-or-create and
 * keep-first pattern as the music player. Play and PlayButtonAudio move it to the main camera and
 * use PlayOneShot, so overlapping sounds layer instead of cutting each other off.
 * CheckSoundEffectState sets the volume to 0.5 or to 0 from the saved setting.
 */
using UnityEngine;

public class EffectMusicController : MonoBehaviour
{
	private static EffectMusicController instance;
	public  static EffectMusicController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(EffectMusicController)) as EffectMusicController;
				if(instance == null)
				{
					instance = new GameObject("AudioController").AddComponent<EffectMusicController>();
				}
			}
			return instance;
		}
	}
	
	private GameObject cameraTemp;
	private AudioSource audioSrc;
	
	private AudioClip buttonAudioClip;
	
	void Awake()
	{
		cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			// The button clip is loaded only by the instance that is kept.
			buttonAudioClip = (AudioClip)Resources.Load("button_click");
		}else if(instance != this )
		{
			Destroy(gameObject);
			return;
		}
		
		Setup();
	}
	
	void Setup()
	{
		if(audioSrc == null)
		{
			audioSrc = gameObject.GetComponent<AudioSource>();
		}
		if(audioSrc == null)
		{
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			CheckSoundEffectState();
		}
	}

	public void Play(AudioClip clip)
	{
		if(camera == null)
		{
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}

		gameObject.transform.position = cameraTemp.transform.position;
		// PlayOneShot does not replace the source's clip, so several effects can sound at once.
		audioSrc.PlayOneShot(clip);
	}
	
	public void Stop()
	{
		audioSrc.Stop();
	}
	
	public void PlayButtonAudio()
	{
		if(camera == null)
		{
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}
		
		gameObject.transform.position = cameraTemp.transform.position;
		audioSrc.PlayOneShot(buttonAudioClip);
	}
	
	/// <summary>
	/// Needs audioSrc to be set, so it must run after Setup.
	/// </summary>
	public void CheckSoundEffectState()
	{
		if(PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn)
		{
			audioSrc.volume = 0.5f;
		}else{
			audioSrc.volume = 0.0f;
		}
	}
}
