/*
 * Shows the help overlay with a label whose alpha pulses in 0.1 steps between 0.1 and 1. When a
 * click or tap on it is released, it hides itself and, if a control object was set, starts the
 * game through CtController.StartGame.
 */
using UnityEngine;
using System.Collections;

public class HelpController : MonoBehaviour
{
	private GameObject gControl;
	public GameObject gHelpLabel;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(FadeLabel());
	}
	
	IEnumerator FadeLabel()
	{
		bool isSub = true;
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			
			if(isSub)
			{
				gHelpLabel.GetComponent<tk2dSprite>().color -= new Color(0,0,0,0.1f);

				if(gHelpLabel.GetComponent<tk2dSprite>().color.a <= 0.1f)
				{
					isSub = false;
				}
			}else{
				gHelpLabel.GetComponent<tk2dSprite>().color += new Color(0,0,0,.1f);
				if(gHelpLabel.GetComponent<tk2dSprite>().color.a >= 1f)
				{
					isSub = true;
				}
			}
		}
	}
	
	public void SetControl(GameObject go)
	{
		// A null argument is ignored, so any earlier control object is kept.
		if(go != null)
		{
			gControl = go;
		}
	}
	
	/// <summary>
	/// Unity sends OnMouseUp only to objects with a collider.
	/// </summary>
	void OnMouseUp()
	{
		gameObject.SetActive(false);
		
		if(gControl)
		{
			gControl.GetComponent<CtController>().StartGame();
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
