/*
 * Title screen: wires six buttons while enabled, shows the saved high score, starts the title
 * music and sets the speaker icon. Start hides the leaderboard and feedback buttons and shifts the
 * start and share buttons. Starting loads the Game scene, help slides its panel 8.5 units right,
 * and share copies a bundled image to a writable path before passing it to ShareController.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class TitleController : MonoBehaviour
{
    public tk2dUIItem StartBtn, WorldRankBtn, SoundBtn, ShareBtn, FeedBackBtn, HelpBtn;
    public GameObject gHighScore, gHelp;
    public GameObject gSoundImg;

    public AudioClip acBGM_Title;

    void OnEnable()
    {
        StartBtn.OnClick += StartGame;
        HelpBtn.OnClick += ShowHelp;
        SoundBtn.OnClick += SoundSwitch;
        WorldRankBtn.OnClick += ShowLeaderboard;
        ShareBtn.OnClick += ShareContent;
        FeedBackBtn.OnClick += ShowFeedBack;
    }

    void OnDisable()
    {
        StartBtn.OnClick -= StartGame;
        HelpBtn.OnClick -= ShowHelp;
        SoundBtn.OnClick -= SoundSwitch;
        WorldRankBtn.OnClick -= ShowLeaderboard;
        ShareBtn.OnClick -= ShareContent;
        FeedBackBtn.OnClick -= ShowFeedBack;
    }

    void ShowReview()
    {
    }

    void ShowFeedBack()
    {
    }

    void ShareContent()
    {
        StartCoroutine (ShareContentFromAndroid ());
    }

    IEnumerator ShareContentFromAndroid() {
        string imagePath = Application.persistentDataPath;
        imagePath += "/shareImage.png";

        // On Android, streaming assets sit inside the package and cannot be read with File, so the
        // image is loaded with WWW, re-encoded as PNG and written to persistentDataPath.
        WWW www = new WWW(Application.streamingAssetsPath + "/shareImage.png");
        yield return www;
        byte[] imagebytes = www.texture.EncodeToPNG();
        www.Dispose();
        File.WriteAllBytes(imagePath, imagebytes);
        ShareController.Instance.ShareContent("#别停下来#用你的手指来逃脱死亡吧！", imagePath);
    }

    void ShowLeaderboard()
    {
    }

    /// <summary>
    /// Music and effects are flipped separately, so if they already differ they keep differing; the
    /// icon follows music only.
    /// </summary>
    void SoundSwitch()
    {
        EffectMusicController.Instance.PlayButtonAudio();
        PlayerPrefsController.Instance.ChangeBgMusicState();
        PlayerPrefsController.Instance.ChangeSoundEffectState();
        CheckSound ();
    }

    void CheckSound()
    {
        if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOff) {
            gSoundImg.GetComponent <tk2dSlicedSprite> ().SetSprite ("speaker_2");
        } else {
            gSoundImg.GetComponent <tk2dSlicedSprite> ().SetSprite ("speaker_1");
        }
    }


    void StartGame()
    {
        EffectMusicController.Instance.PlayButtonAudio();
        Application.LoadLevel("Game");
    }

    void ShowHelp()
    {
        EffectMusicController.Instance.PlayButtonAudio();
        iTween.MoveBy(gHelp.gameObject, new Vector3 (8.5f, 0, 0), 0.2f);
    }

    void Start()
    {
        //ban the leaderboard here.
        WorldRankBtn.gameObject.SetActive (false);
        StartBtn.transform.localPosition += new Vector3 (1.55f, 0, 0);
        FeedBackBtn.gameObject.SetActive (false);
        ShareBtn.transform.localPosition += new Vector3(0.6f, 0, 0);
        // A missing HighScore key shows best 0m.
        gHighScore.GetComponent<tk2dTextMesh>().text = "best " + PlayerPrefs.GetInt("HighScore", 0) + "m";
        BackgroundMusicController.Instance.Play(acBGM_Title);
        CheckSound();
    }

    void Update()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
            {
                Application.Quit();
            }
        }
    }
}
