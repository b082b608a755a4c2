/*
 * Builds and extends the path of stages the hero walks on. InitMap lays nine stages in a straight
 * line, each linked to the next as child in slot 1 and back as parent in slot 3. New stages are
 * always attached past gTopStage, the newest stage, in a direction from GetDirection whose rule
 * depends on how many attaches came before. gHeadStage is the first stage built, where the
 * crumbling countdown starts.
 */
using UnityEngine;
using System.Collections;

public class MapController : MonoBehaviour
{
    public GameObject gStagePrefab, gTopStage;
    GameObject gHeadStage;
    const int STAGE_COUNT = 9;
    int iInsertCount;

    void Awake()
    {
        InitMap();
    }

    // Use this for initialization
    void Start()
    {

    }

    void InitMap()
    {
        for (int i = 0; i < STAGE_COUNT; i++) {
            // Stages step 0.6 up in y from -1.2 and 0.000001 further in z, so the ninth sits at y
            // 3.6.
            GameObject gTemp = CreateStage (new Vector3 (0f, -1.2f + i * 0.6f, 4.5f + i * 0.000001f));
            if (i == 0) {
                gHeadStage = gTemp;
            }
            if (i != 0) {
                gTopStage.GetComponent<StageController> ().SetChildStage (1, gTemp);
                gTemp.GetComponent<StageController> ().SetParentStage (3, gTopStage);
            }
            gTopStage = gTemp;
        }
    }

    /// <summary>
    /// Walks index - 1 child links from the head: index 1, or any index below 1, returns the head.
    /// </summary>
    public GameObject GetHeroAtStage(int index)
    {
        GameObject gTemp = gHeadStage;
        for (int i = 0; i < index - 1; i++) {
            gTemp = gTemp.GetComponent<StageController> ().GetChildStage ();
        }
        return gTemp;
    }

    public void StartStagesDeath()
    {
        gHeadStage.GetComponent<StageController> ().StartReady ();
        // One new stage is attached 0.4 s after the countdown begins.
        StartCoroutine (StartInsertStage ());
    }

    IEnumerator StartInsertStage()
    {
        yield return new WaitForSeconds(0.4f);
        InsertStage();
    }

    public void InsertStages(int count)
    {
        for(int i = 0; i< count; i++)
        {
            InsertStage();
        }
    }

    public void InsertStage()
    {
        int iDir = GetDirection ();
        Vector3 vTemp = GlobalDataController.GetInstance().GetPosByDir(iDir);
        vTemp.z += 0.000001f;
        GameObject gTemp = CreateStage (gTopStage.transform.localPosition + vTemp);
        gTemp.GetComponent<StageController> ().PlayCreateAnimation ();
        gTopStage.GetComponent<StageController> ().SetChildStage (iDir, gTemp);
        // Back-link slot for the new stage: directions 0 and 2 are opposites and 1 pairs with 3.
        // Example: a stage placed in direction 0 stores its parent at slot 2.
        int iDirTemp;
        if (iDir == 1) {
            iDirTemp = 3;
        } else {
            iDirTemp = 2 - iDir;
        }
        gTemp.GetComponent <StageController> ().SetParentStage (iDirTemp, gTopStage);
        gTopStage = gTemp;
    }

    /// <summary>
    /// Places an existing stage object past the top and links it, the same way InsertStage places a
    /// new one.
    /// </summary>
    public void ChangeStage(GameObject gStage)
    {
        int iDir = GetDirection ();
        Vector3 vTemp = GlobalDataController.GetInstance().GetPosByDir(iDir);
        vTemp.z += 0.000001f;
        gStage.transform.localPosition =  gTopStage.transform.localPosition + vTemp;
        gStage.GetComponent<StageController> ().PlayCreateAnimation ();
        gTopStage.GetComponent<StageController> ().SetChildStage (iDir, gStage);
        int iDirTemp;
        if (iDir == 1) {
            iDirTemp = 3;
        } else {
            iDirTemp = 2 - iDir;
        }
        gStage.GetComponent <StageController> ().SetParentStage (iDirTemp, gTopStage);
        gTopStage = gStage;
    }

    int GetDirection()
    {
        int iRes = 0;
        if (iInsertCount == 0) {
            // Random.Range(0,3) returns 0 to 2: the first insert goes right (dir 2) two times in
            // three, else left.
            int a = Random.Range(0,3);
            if (a <= 1)
                iRes = 2;
        }
        // Second attach: direction 1 two times in three, else 2 - ParentStageIndex, which for a
        // sideways back link gives the direction the top was placed in; a parent at slot 0 repeats
        // direction 2.
        if (iInsertCount == 1) {
            int a = Random.Range(0,3);
            if (a <= 1) {
                iRes = 1;
            } else {
                iRes = 2 - gTopStage.GetComponent <StageController> ().ParentStageIndex;
            }
        }
        // From the third attach on, the top stage picks a free direction within the horizontal
        // bound.
        if (iInsertCount >= 2) {
            iRes = gTopStage.GetComponent <StageController> ().GetAvaibleIndex ();
        }
        iInsertCount++;
        return iRes;
    }

    GameObject CreateStage(Vector3 pos)
    {
        GameObject gTemp = Instantiate (gStagePrefab) as GameObject;
        gTemp.transform.parent = transform;
        gTemp.transform.localPosition = pos;
        return gTemp;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
