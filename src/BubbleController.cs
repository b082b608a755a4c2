using UnityEngine;

/// <summary>
/// Empty component that only marks bubble prefabs.
/// </summary>
public class BubbleController : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
