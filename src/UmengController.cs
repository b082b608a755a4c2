using UnityEngine;

public class UmengController:MonoBehaviour
{
	// Use this for initialization
	void Start () {

		string OEMID = null;
		string AppKey = "YOUR_UMENG_APP_KEY";  

		OEMID = "androidmarket"; 

		// Analytics must be started before any level event, so this precedes StartLevel.
		Umeng.Analytics.StartWithAppKeyAndChannelId(AppKey, OEMID);

		// Marks the "Game" level begun so play sessions can be measured.
		Umeng.GA.StartLevel("Game");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
