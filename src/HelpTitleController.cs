using UnityEngine;

/// <summary>
/// Slides the title help panel 8.5 units left when it is tapped.
/// </summary>
public class HelpTitleController : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	void OnMouseUp()
	{
		iTween.MoveBy(gameObject, new Vector3(-8.5f,0,0), 0.2f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
