/*
 * Pause panel handlers, attached while the panel is enabled and detached when disabled. Both
 * buttons restore Time.timeScale to 1, which otherwise persists; returning to the title also
 * clears the game-over flag before loading scene 0.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
	public tk2dUIItem BackGameBtn, BackTitleBtn;

	void OnEnable()
	{
        BackGameBtn.OnClick += BackGame;
        BackTitleBtn.OnClick += BackTitle;
	}

	void OnDisable()
	{
        BackGameBtn.OnClick -= BackGame;
        BackTitleBtn.OnClick -= BackTitle;
	}

	void BackGame()
	{
        EffectMusicController.Instance.PlayButtonAudio ();
		Time.timeScale = 1f;
		gameObject.SetActive(false);
	}

	void BackTitle()
	{
        EffectMusicController.Instance.PlayButtonAudio ();
		Time.timeScale = 1f;
        GlobalDataController.GetInstance().isGameOver = false;

        Application.LoadLevel (0);
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
