/*
 * Turns button presses and arrow keys into hero moves in the game scene. GameController supplies
 * the hero, map, background ground, pause dialog and distance label through the setters before
 * play. Each move plays a footstep and asks HeroController to move: 0 is left, 1 is up and 2 is
 * right. UpdateNum then raises the distance count and shortens the shared fTime. Every fifth
 * successful up move recycles one background row. All input is ignored once the game is over.
 */
using UnityEngine;

public class CtController : MonoBehaviour
{
	public tk2dUIItem UpButton;
	public tk2dUIItem LeftButton;
	public tk2dUIItem RightButton;
	public tk2dUIItem PauseButton;

	public GameObject gHero;
	private HeroController sHeroController;

	public GameObject gMap;
	private GameObject gAdditive;
	private GameObject gPauseDialog;

	private int iMoveCount;
	public int iMoveNum;

	private GameObject gNum;
	
	public AudioClip acSE_Foot_L;
	public AudioClip acSE_Foot_R;
	public AudioClip acSE_Foot_Run;
	
	public void SetNum(GameObject go)
	{
		gNum = go;
	}
	
	public void SetAdditive(GameObject go)
	{
		gAdditive = go;
	}
	
	public void SetPauseDialog(GameObject go)
	{
		gPauseDialog = go;
	}
	
	public void SetEnding(GameObject go)
	{

	}
	
	/// <summary>
	/// Handlers are added here and removed in OnDisable, so a disabled controller gets no button
	/// events and re-enabling does not add them twice.
	/// </summary>
	void OnEnable()
	{
		LeftButton.OnDown += MoveLeft;
		UpButton.OnDown += MoveUp;
		RightButton.OnDown += MoveRight;
		PauseButton.OnClick += PauseGame;
	}
	
	void OnDisable()
	{
		LeftButton.OnDown -= MoveLeft;
		UpButton.OnDown -= MoveUp;
		RightButton.OnDown -= MoveRight;
		PauseButton.OnClick -= PauseGame;
	}
	
	public void PauseGame()
	{
		if(GlobalDataController.GetInstance().isGameOver == true)
		{
			return;
		}
		
		EffectMusicController.Instance.PlayButtonAudio();
		// Setting the time scale to 0 stops scaled time, so waits based on WaitForSeconds halt
		// while the dialog is open.
		Time.timeScale = 0;
		gPauseDialog.SetActive(true);
	}
	
	void MoveLeft()
	{
		if(GlobalDataController.GetInstance().isGameOver == true)
		{
			return;
		}
		
		EffectMusicController.Instance.Play(acSE_Foot_L);
		
		sHeroController.Move(0);
		UpdateNum();
	}
	
	public void MoveUp()
	{
		if(GlobalDataController.GetInstance().isGameOver == true)
		{
			return;
		}
		
		// Only a successful up move scrolls MiddleGround down by one step of (0, 0.6) over 0.05
		// seconds, which makes the hero appear to climb.
		if(sHeroController.Move(1) == true)
		{
			EffectMusicController.Instance.Play(acSE_Foot_Run);
			iTween.MoveBy(GameObject.Find("MiddleGround"), iTween.Hash("amount", -GlobalDataController.GetInstance().GetPosByDir(1), "time", 0.05f));
		
			iMoveCount++;

			UpdateNum();
			
			// Five steps of 0.6 make 3 units, the spacing between background rows, so one row is
			// recycled for each row scrolled past.
			if(iMoveCount == 5)
			{
				Debug.Log("ChangeGameObject:" + iMoveCount);
				gAdditive.GetComponent<AdditivedController>().ChangeGameObjectsIndex();
				iMoveCount = 0;
			}
		}
	}

	private void UpdateNum()
	{
		iMoveNum++;
		gNum.GetComponent<tk2dTextMesh>().text = "" + iMoveNum + "m";
		
		// fTime drops by 0.0005 per move and has a floor of 0.2; from the starting 0.25 this takes
		// about 100 moves.
		if(GlobalDataController.GetInstance().fTime <= 0.2f)
		{
			GlobalDataController.GetInstance().fTime = 0.2f;
		}else{
			GlobalDataController.GetInstance().fTime -= 0.0005f;
		}
	}
	
	public void MoveRight()
	{
		if(GlobalDataController.GetInstance().isGameOver == true)
		{
			return;
		}

		EffectMusicController.Instance.Play(acSE_Foot_R);
		sHeroController.Move(2);
		UpdateNum();
	}

	public void StartGame()
	{
		gMap.GetComponent<MapController>().StartStagesDeath();
	}
	
	// Use this for initialization
	void Start ()
	{
		sHeroController = gHero.GetComponent<HeroController>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Up reacts when the key is pressed, but left and right react when it is released.
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			MoveUp();
		}
		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			MoveLeft();
		}
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			MoveRight();
		}
	}
}
