/*
 * Pulses the alpha of the gBg sprite forever: every 0.1 seconds it falls by 0.1 until it is at or
 * below 0.1, then rises by 0.1 until it reaches 1, and repeats.
 */
using UnityEngine;
using System.Collections;

public class BGController : MonoBehaviour
{
	public GameObject gBg;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(FadeBg());
	}
	
	IEnumerator FadeBg()
	{
		bool isSub = true;
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			
			if(isSub)
			{
				gBg.GetComponent<tk2dSprite>().color -= new Color(0,0,0,0.1f);

				if(gBg.GetComponent<tk2dSprite>().color.a <= 0.1f)
				{
					isSub = false;
				}
			}else{
				gBg.GetComponent<tk2dSprite>().color += new Color(0,0,0,.1f);
				if(gBg.GetComponent<tk2dSprite>().color.a >= 1f)
				{
					isSub = true;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
