/*
 * Builds the scrolling background rows behind the play area. At start it makes five rows at
 * heights -3, 0, 3, 6 and 9 and one cloud. Each row is filled over time by a coroutine with bubble
 * and other sprites. Rows are kept in a first-in, first-out queue. ChangeGameObjectsIndex moves
 * the oldest row to the next free height, so the rows are reused as the view climbs. lineIndex
 * holds that next free row index and is shared by CreateOther and ChangeGameObjectsIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdditivedController : MonoBehaviour
{
	private GameObject gBubblePrefab;
	private GameObject gOtherPrefab;
	private GameObject gCloudPrefab;
	
	Queue<GameObject> gGameQueue = new Queue<GameObject>();
	
	/// <summary>
	/// Index of the next row slot; its height is -3 + 3 * index, so index 5 gives 12.
	/// </summary>
	private int lineIndex;
	
	// Use this for initialization
	void Start ()
	{
		gBubblePrefab = Resources.Load ("Bubble")as GameObject;
		gOtherPrefab = Resources.Load ("Other")as GameObject;
		gCloudPrefab = Resources.Load ("Cloud") as GameObject;
		
		InitAdditived();
	}
	
	private void InitAdditived()
	{
		// All five coroutines start in the same frame and enqueue their row before their first
		// wait, so the queue holds five rows as soon as Start returns.
		for(int i = 0;i < 5;i++)
		{
			StartCoroutine(CreateAdditived(i));
		}
		
		CreateCloud();
		
		// The five initial rows use indices 0 to 4, so the next row goes directly above them.
		lineIndex = 5;
	}
	
	public void CreateOther()
	{
		// Adds a new row instead of recycling one, so the queue grows by one.
		StartCoroutine(CreateAdditived(lineIndex));
		
		lineIndex++;
	}
	
	private void CreateCloud()
	{
		GameObject tempObj = Instantiate(gCloudPrefab) as GameObject;
		tempObj.transform.localPosition += new Vector3(0,6,-1);
	}
	
	private IEnumerator CreateAdditived(int i)
	{
		GameObject gGameTemp = new GameObject();
		gGameTemp.transform.parent = gameObject.transform;
		gGameTemp.transform.localPosition = new Vector3(0, -3 + 3 * i, 1);
		// A row enters the queue when it is made, so rows cycle from the lowest up.
		gGameQueue.Enqueue(gGameTemp);

		// Even rows get two bubbles and odd rows three: i = 0 gives 2 and i = 1 gives 3.
		int count = 2 + i % 2;
		for (int j = 0; j < count; j++)
		{
			yield return new WaitForSeconds(0.03f);
			GameObject go = CreateObject(gBubblePrefab, new Vector3(-3 + j * 3, 0, 0), gGameTemp);
			// In two-bubble rows the bubbles move to x -1 and 1, with others at -3 and 3. In
			// three-bubble rows the bubbles stay at -3, 0 and 3, with others at -1.5 and 1.5 only.
			if(count == 2)
			{
				go.transform.localPosition = new Vector3(-1 + 2 * j,0,0);
				CreateObject(gOtherPrefab, new Vector3(-3 + 6 * j,0,0), gGameTemp);
			}else if(j != 2){
				CreateObject(gOtherPrefab, new Vector3(-1.5f + 3 * j,0,0), gGameTemp);
			}

			go.GetComponent<tk2dSpriteAnimator>().Play("Bubble");
			yield return new WaitForSeconds(0.03f);
		}
	}
	
	public void ChangeGameObjectsIndex()
	{
		// Takes the lowest row, for example the one at -3, and puts it at -3 + 3 * 5 = 12 on the
		// first call; it then goes to the back of the queue.
		GameObject gGameTemp = gGameQueue.Dequeue();
		gGameTemp.transform.localPosition = new Vector3(0,-3 + 3 * lineIndex,1);
		gGameQueue.Enqueue(gGameTemp);
		lineIndex++;
	}
	
	private GameObject CreateObject(GameObject goPrefab, Vector3 pos, GameObject gParObject)
	{
		GameObject go = Instantiate(goPrefab) as GameObject;
		go.transform.parent = gParObject.transform;
		go.transform.localPosition = pos;
		
		return go;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
