using UnityEngine;
using System.Collections;

/// <summary>
/// Builds the game scene from resource prefabs and opens the result screen once the run ends.
/// </summary>
public class GameController : MonoBehaviour
{

	public GameObject gMiddleGround;
	public GameObject gPauseDialog;
	public GameObject gNum;
	
	private GameObject gMap;
	private GameObject gHero;
	private GameObject gControl;
	private GameObject gAdditiveGround;
	private GameObject gHelp;
	
	private bool bIsGameOver;
	
	public AudioClip acBGM_InGame;
	
	private GameObject gEnding;
	
	public GameObject gReviveDialog;
	
	// Use this for initialization
	void Start ()
	{
		BackgroundMusicController.Instance.Play(acBGM_InGame);
		// InitGame order matters: the hero needs the map, the control needs the hero, map and
		// rows, and the help overlay needs the control.
		InitGame();
	}
	
	private void InitGame()
	{
		Application.targetFrameRate = 60;
		
		bIsGameOver = false;
		// Starting value of fTime, which CtController lowers on every move.
		GlobalDataController.GetInstance().fTime = 0.25f;
		InitMap();
		InitAdditiveGround();
		InitHero();
		InitControl();
		InitHelp();
	}
	
	private void InitHelp()
	{
		gHelp = Instantiate(Resources.Load("Help")) as GameObject;
		gHelp.transform.localPosition = new Vector3(0,0,-7);
		gHelp.GetComponent<HelpController>().SetControl(gControl);
	}
	
	private void InitMap()
	{
		gMap = Instantiate(Resources.Load("Map")) as GameObject;
		gMap.transform.parent = gMiddleGround.transform;
		gMap.transform.localPosition = new Vector3(0,0,-3);

		GlobalDataController.GetInstance().gMap = gMap;

	}
	
	private void InitAdditiveGround()
	{
		gAdditiveGround = Instantiate(Resources.Load("AdditivedGround")) as GameObject;
		gAdditiveGround.transform.parent = gMiddleGround.transform;
		gAdditiveGround.transform.localPosition = new Vector3(0,0,4);
	}
	
	private void InitHero()
	{
		gHero = Instantiate(Resources.Load("Hero")) as GameObject;
		gHero.transform.parent = gMiddleGround.transform;
		gHero.transform.localPosition = new Vector3(0,1.268f,-3);
		// The hero starts on the stage the map reports at index 4.
		gHero.GetComponent<HeroController>().SetCurStage(gMap.GetComponent<MapController>().GetHeroAtStage(4));
		gHero.GetComponent<HeroController>().SetGame(gameObject);
		gHero.GetComponent<HeroController>().SetRevive(gReviveDialog);
		gHero.GetComponent<HeroController>().SetMap(gMap);
	}
	
	private void InitControl()
	{
		gControl = Instantiate(Resources.Load("Control")) as GameObject;
		gControl.transform.localPosition = new Vector3(0,0,-5);
		gControl.GetComponent<CtController>().gHero = gHero;
		gControl.GetComponent<CtController>().gMap = gMap;
		gControl.GetComponent<CtController>().SetAdditive(gAdditiveGround);
		gControl.GetComponent<CtController>().SetPauseDialog(gPauseDialog);
		gControl.GetComponent<CtController>().SetNum(gNum);
	}
	
	public IEnumerator CreateEnding()
	{
		// The result value is copied from the move counter after a delay of 0.3 seconds. Until then
		// no result screen is set, so a death after a revive waits for its own.
		gEnding = null;
		yield return new WaitForSeconds(0.3f);
		gEnding = Instantiate(Resources.Load("Ending")) as GameObject;
		gEnding.GetComponent<EndingController>().iResult = gControl.GetComponent<CtController>().iMoveNum;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The ending plays only once the game-over flag is set and the result screen exists;
		// bIsGameOver then keeps it from starting a second time, until a revive clears the flag.
		if(GlobalDataController.GetInstance().isGameOver && !bIsGameOver && gEnding)
		{
			StartCoroutine(gEnding.GetComponent<EndingController>().OnEndingEnter());
			bIsGameOver = true;
		}
		if(!GlobalDataController.GetInstance().isGameOver)
		{
			bIsGameOver = false;
		}
		
		if(Application.platform == RuntimePlatform.Android)
		{
			// On Android the back or home key pauses the game, but only while the ending has not
			// started.
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
			{
				if(!bIsGameOver)
				{
					gControl.GetComponent<CtController>().PauseGame();
				}
			}
		}
	}
}
