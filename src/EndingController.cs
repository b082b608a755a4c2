/*
 * Runs the result screen. OnEndingEnter, after a 0.3 second wait, or ShowEnding merges iResult
 * into the three saved top scores and shows them. It then slides the panel down 12 units and
 * switches to the result music. Share captures the screen to a PNG file and passes it with a
 * message to ShareController. Restart and back-to-title load scene 1 or 0 and clear the shared
 * game-over flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndingController : MonoBehaviour
{
	public tk2dUIItem ReStartGameBtn;
	public tk2dUIItem BackTitleBtn;
	public tk2dUIItem ShareBtn;

	public int iResult = 0;
	
	public GameObject gHigh;
	public GameObject gResult;
	
	public GameObject gNum1;
	public GameObject gNum2;
	public GameObject gNum3;
	
	public GameObject gNewRecordSprite;
	public GameObject gNewRecordParticle;
	
	public AudioClip acBGM_Result;

	void OnEnable()
	{
		ReStartGameBtn.OnClick += ReStartGame;
		BackTitleBtn.OnClick += BackTitle;
		ShareBtn.OnClick += ShareContent;
	}
	
	void OnDisable()
	{
		ReStartGameBtn.OnClick -= ReStartGame;
		BackTitleBtn.OnClick -= BackTitle;
		ShareBtn.OnClick -= ShareContent;
	}
	
	private void ShareContent()
	{
		StartCoroutine(GetCapture());
	}
	
	IEnumerator GetCapture()
	{
                // ReadPixels needs the frame to be fully rendered, so the capture waits for the
                // end of the frame.
                yield return new WaitForEndOfFrame();
                int width = Screen.width;
		int height = Screen.height;
                // The texture matches the screen size and uses RGB24, so alpha is not kept.
                Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
                // Read screen contents into the texture
                tex.ReadPixels (new Rect(0,0,width,height), 0, 0, true);

                byte[]  imagebytes = tex.EncodeToPNG();
                Destroy(tex);
                // Each share overwrites the same file in persistent storage.
                System.IO.File.WriteAllBytes(Application.persistentDataPath + "/corridor.png", imagebytes);
		
		ShareController.Instance.ShareContent("#别停下来#用你的手指来逃脱死亡吧！", Application.persistentDataPath + "/corridor.png");
	}

	private void ReStartGame()
	{
		EffectMusicController.Instance.PlayButtonAudio();
                Application.LoadLevel(1);
		// GlobalDataController is a plain object that survives scene loads, so its game-over flag
		// must be reset here.
		GlobalDataController.GetInstance().isGameOver = false;
	}

	private void BackTitle()
	{
		EffectMusicController.Instance.PlayButtonAudio();
                Application.LoadLevel(0);
		GlobalDataController.GetInstance().isGameOver = false;
	}
	
	public IEnumerator OnEndingEnter()
	{
		yield return new WaitForSeconds(0.3f);
		CalculatorScore();
		iTween.MoveBy(gameObject, new Vector3(0, -12, 0), 1);
		BackgroundMusicController.Instance.Play(acBGM_Result);
	}
	
	public void ShowEnding()
	{
		CalculatorScore();
		iTween.MoveBy(gameObject, new Vector3(0, -12, 0), 1.5f);
		BackgroundMusicController.Instance.Play(acBGM_Result);
	}
	
	private void ShowScore(int[] ranks)
	{
		gResult.GetComponent<tk2dTextMesh>().text = "" + iResult + "m";
		gHigh.GetComponent<tk2dTextMesh>().text = "" + ranks[0] + "m";
		gNum1.GetComponent<tk2dTextMesh>().text = ranks[0] + "m";
		gNum2.GetComponent<tk2dTextMesh>().text = ranks[1] + "m";
		gNum3.GetComponent<tk2dTextMesh>().text = ranks[2] + "m";
	}

	/// <summary>
	/// Example: saved scores 50, 30 and 10 with a result of 40 give {50, 30, 10, 40}, which sorts
	/// to {50, 40, 30, 10}; the top three are saved and 10 drops out. A new record needs a result
	/// strictly greater than the old best, so a tie does not count.
	/// </summary>
	private void CalculatorScore()
	{
		int iFirst = PlayerPrefs.GetInt("HighScore", 0);
		int iSecond = PlayerPrefs.GetInt("SecondScore", 0);
		int iThird = PlayerPrefs.GetInt("ThirdScore", 0);
		
		int[] ranks = {iFirst, iSecond, iThird, iResult};
		
		int[] newRanks = SortRanks(ranks);
		
		PlayerPrefs.SetInt("HighScore", newRanks[0]);
		PlayerPrefs.SetInt("SecondScore", newRanks[1]);
		PlayerPrefs.SetInt("ThirdScore", newRanks[2]);
		ShowScore(newRanks);
		
		if(iResult > iFirst)
		{
			ShowNewRecord();
		}
	}
	
	private void ReportScore(int score)
	{
		
	}
	
	private void ShowNewRecord()
	{
		gNewRecordSprite.SetActive(true);
		gNewRecordParticle.particleSystem.Play(true);
	}
	
	/// <summary>
	/// Sorts the array in place in descending order by swapping any later larger value forward, and
	/// returns the same array. Equal values are never swapped.
	/// </summary>
	private int[] SortRanks(int[] ranks)
	{
		for (int i = 0; i < ranks.Length; i++)
		{
			for (int j = i + 1; j < ranks.Length; j++)
			{
				if (ranks[i] < ranks[j])
				{
					int temp = ranks[i];
					ranks[i] = ranks[j];
					ranks[j] = temp;
				}
			}
		}
		
		return ranks;
	}
	
	// Use this for initialization
	void Start ()
	{
		// The new-record sprite starts hidden and is shown only by ShowNewRecord.
		gNewRecordSprite.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
