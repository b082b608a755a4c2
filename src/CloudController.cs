/*
 * Moves a cloud 12 units right over 10 seconds, then resets it to x -6.5 and starts again, so it
 * loops without being destroyed.
 */
using UnityEngine;

public class CloudController : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		RandomChangeSprite();
		MoveCloud();
	}
	
	private void MoveCloud()
	{
		iTween.MoveBy(gameObject, iTween.Hash("amount", new Vector3(12, 0,0), "time", 10f,"oncomplete", "DestroySelf","oncompletetarget",gameObject));
	}
	
	private void RandomChangeSprite()
	{
		// With integer arguments Random.Range returns 0 or 1, so the sprite is swapped about half
		// the time.
		float num = Random.Range(0,2);
		
		if(num >= 1)
		{
			GetComponent<tk2dSprite>().SetSprite("main_cloud_2");
		}
	}
	
	private void DestroySelf()
	{
		RandomChangeSprite();
		transform.localPosition = new Vector3(-6.5f, 0,-2.7f);
		MoveCloud();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
