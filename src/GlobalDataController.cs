/*
 * Holds game state shared across scenes in a lazily created singleton. It is a plain object rather
 * than a component, so its values persist through scene loads: the game-over flag, the step time
 * fTime, the map and the saved-score fields. GetPosByDir turns a direction code into one step.
 */
using UnityEngine;

public class GlobalDataController
{
	public bool isGameOver;
	
	private GlobalDataController(){}
	
	private static GlobalDataController m_instance = null;
	
	public float fTime{get;set;}
	
	public GameObject gMap{get;set;}

	public static GlobalDataController GetInstance()
	{
		if(m_instance == null)
		{
			m_instance = new GlobalDataController();
		}
		return m_instance;
	}
	
	public int iHighScore{get;set;}
	public int iSecondScore{get;set;}
	public int iThirdScore{get;set;}
	
	/// <summary>
	/// 0 gives (-0.6, 0, 0), 1 gives (0, 0.6, 0) and 2 gives (0.6, 0, 0); any other value gives a
	/// zero vector.
	/// </summary>
	public Vector3 GetPosByDir(int dir)
	{
		Vector3 tempPos = new Vector3(0,0,0);
		
		if(dir == 0)
		{
			tempPos.x = -1;
		}
		if(dir == 1)
		{
			tempPos.y = 1;
		}
		if(dir == 2)
		{
			tempPos.x = 1;
		}
		
		return (tempPos * 0.6f);
	}
	
	/// <summary>
	/// Calls a Java method on the current Android activity with the given arguments, so it works
	/// only on Android.
	/// </summary>
	public void CallFuncForAndroid(string func, params object[] args)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        	{
           		using(AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
			        activity.Call(func, args);
			}
       		}  
	}
}
