/*
 * Keeps the music, sound-effect and review settings in memory and in PlayerPrefs. The Instance
 * property creates the single object on first access and loads the three values, writing defaults
 * (music and effects on, review off) for any key not yet saved. The toggles flip a value, save it,
 * and tell the matching audio controller to re-check its state.
 */
using UnityEngine;

public class PlayerPrefsController
{
    const string Game_BGMusicState = "Game_BGMusicState";
    const string Game_SoundEffectState = "Game_SoundEffectState";
    const string Game_ReviewState = "Game_ReviewState";

    public AudioState bgMusicState;
    public AudioState soundEffectState;
    public ReviewState reviewState;

    /// <summary>
    /// Not a MonoBehaviour, so it is created with new and belongs to no scene.
    /// </summary>
    static PlayerPrefsController instance;
    public static PlayerPrefsController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerPrefsController();
                instance.GetAllPrefs();
            }
            return instance;
        }
    }

    void GetAllPrefs()
    {
        // Writing the default at once means every key exists after the first load.
        if (PlayerPrefs.HasKey(Game_BGMusicState))
        {
            bgMusicState = (AudioState)PlayerPrefs.GetInt(Game_BGMusicState);
        }
        else
        {
            bgMusicState = AudioState.turnOn;
            PlayerPrefs.SetInt(Game_BGMusicState, (int)bgMusicState);
        }

        if (PlayerPrefs.HasKey(Game_SoundEffectState))
        {
            soundEffectState = (AudioState)PlayerPrefs.GetInt(Game_SoundEffectState);
        }
        else
        {
            soundEffectState = AudioState.turnOn;
            PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);
        }

        if (PlayerPrefs.HasKey(Game_ReviewState))
        {
            reviewState = (ReviewState)PlayerPrefs.GetInt(Game_ReviewState);
        }
        else
        {
            reviewState = ReviewState.Off;
            PlayerPrefs.SetInt(Game_ReviewState, (int)reviewState);
        }
    }

    public void ChangeBgMusicState()
    {
        if (bgMusicState == AudioState.turnOn)
        {
            bgMusicState = AudioState.turnOff;
        }
        else
        {
            bgMusicState = AudioState.turnOn;
        }
        PlayerPrefs.SetInt(Game_BGMusicState, (int)bgMusicState);
        BackgroundMusicController.Instance.CheckBGMusicState();
    }

    public void ChangeSoundEffectState()
    {
        if (soundEffectState == AudioState.turnOn)
        {
            soundEffectState = AudioState.turnOff;
        }
        else
        {
            soundEffectState = AudioState.turnOn;
        }
        Debug.Log(soundEffectState);
        PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);
        EffectMusicController.Instance.CheckSoundEffectState();
    }

    /// <summary>
    /// One-way: it only moves the state from Off to On and saves it; once On, calls do nothing.
    /// </summary>
    public void ChangeReviewState()
    {

        if (reviewState == ReviewState.Off )
        {
            reviewState = ReviewState.On;
            PlayerPrefs.SetInt(Game_ReviewState, (int)reviewState);
        }
    }
}
