using UnityEngine;

public class CameraController : MonoBehaviour
{
	private tk2dCamera mainCamera;
	
	public bool isGameCenter;
	
	// Use this for initialization
	void Awake ()
	{
		mainCamera = gameObject.GetComponent<tk2dCamera>();
		// A width-to-height ratio of at least 2:3 (for example 768x1024, 0.75) fits height;
		// narrower screens such as 640x1136 fit width.
		if(camera.pixelWidth/(float)camera.pixelHeight >= 2f/3f)
		{
			mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;
		}else{
			mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitWidth;
		}		
	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
