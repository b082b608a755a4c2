/*
 * Keeps one looping music player alive across scene loads. Instance finds or creates it, and Awake
 * keeps the first copy and destroys any later one. Play changes the clip only when a different one
 * is asked for. ChangePositionAndLoud moves the player to the main camera and sets the volume from
 * the saved music setting and the current scene. CheckBGMusicState reapplies that setting using
 * the remembered volume.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour
{
	private static BackgroundMusicController instance;
	public  static BackgroundMusicController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(BackgroundMusicController)) as BackgroundMusicController;
				if(instance == null)
				{
					instance = new GameObject("BackgroundMusicController").AddComponent<BackgroundMusicController>();
				}
			}
			return instance;
		}
	}
	
	private AudioSource audioSrc;
	float volume = 0;
	
	void Awake()
	{
		Debug.Log("awake+++++++BackgroundMusicController");
		// Duplicates return before Setup, so only the kept instance configures audio.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else if(instance != this )
		{
			Destroy(gameObject);
			return;
		}
		
		Setup();
	}
	
	void Setup()
	{
		// An existing AudioSource is reused as is; only a newly added one gets looping, no
		// play-on-awake and the initial volume check.
		if(audioSrc == null)
		{
			audioSrc = gameObject.GetComponent<AudioSource>();
		}
		if(audioSrc == null)
		{
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			audioSrc.loop = true;
			CheckBGMusicState();
		}
	}

	/// <summary>
	/// Asking for the clip that is already playing leaves it running, so the music does not
	/// restart.
	/// </summary>
	public void Play(AudioClip clip)
	{
		if(!audio.isPlaying)
		{
			ChangePositionAndLoud();
			audioSrc.clip = clip;
			audioSrc.Play();
		}else
		{
			ChangePositionAndLoud();
			if(audio.clip != clip)
			{
				audioSrc.Stop();
				audioSrc.clip = clip;
				audioSrc.Play();
			}
		}
	}
	
	/// <summary>
	/// Follows the camera so the music is heard at the listener, and plays quieter in the game scene,
	/// Game (0.4), than elsewhere (0.8). The volume is remembered so CheckBGMusicState can restore it.
	/// </summary>
	public void ChangePositionAndLoud()
	{
		GameObject gCamera = GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position = gCamera.transform.position;
		
		// With music off, the volume is left unchanged here; muting is done by CheckBGMusicState.
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn)
		{
			if(Application.loadedLevelName == "Game")
			{
				audioSrc.volume = 0.4f;
			}else{
				audioSrc.volume = 0.8f;
			}
			
			volume = audioSrc.volume;
		}
	}
	
	public void ChangePosition()
	{
		GameObject gCamera = GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position = gCamera.transform.position;
	}
	
	public void CheckBGMusicState()
	{
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn)
		{
			// A volume of 0 means no volume has been remembered yet, so the default 0.8 is used.
			if(volume == 0)
			{
				audioSrc.volume = 0.8f;
			}else{
				audioSrc.volume = volume;
			}
		}else{
			audioSrc.volume = 0.0f;
		}
	}
}
