/*
 * One stage of the path: holds up to four neighbour links and runs its own crumbling countdown.
 * gStages is indexed by direction, and ChildStageIndex and ParentStageIndex record which slot
 * holds the next and previous stage, with -1 meaning none. StartReady shows the warning sprite
 * and, after fReadyTime, starts the same countdown on the child. Later it plays the death
 * animation, sets bIsDestory and destroys the stage, first asking the map for a new stage unless
 * the game is over. GetAvaibleIndex chooses where the map attaches the next stage.
 */
using UnityEngine;
using System.Collections;

public class StageController : MonoBehaviour
{
    /// <summary>
    /// Field initializers read fTime when the component is created, so a later change to fTime only
    /// affects stages created afterwards; with fTime 0.25, ready is 0.25 s, notice 0.5 s and death
    /// 0.25 s.
    /// </summary>
    float fReadyTime = GlobalDataController.GetInstance().fTime;
    float fNoticeTime = 2f * GlobalDataController.GetInstance().fTime;
    float fDeathTime = GlobalDataController.GetInstance().fTime;
    tk2dSpriteAnimator saStageAnimator;

    float fMaxDisX = 2.4f;

    public int ChildStageIndex, ParentStageIndex;
    public GameObject[] gStages = new GameObject[4];

    public AudioClip acSE_StoneBreak, acSE_StoneMake;
    public GameObject gMap;
    public bool bIsDestory;
    float fStart;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        saStageAnimator = GetComponent <tk2dSpriteAnimator> ();
        ChildStageIndex = -1;
        ParentStageIndex = -1;
        bIsDestory = false;
    }

    /// <summary>
    /// fNoticeTime is left unchanged.
    /// </summary>
    public void SetTime(float ready, float death)
    {
        fReadyTime = ready;
        fDeathTime = death;
    }

    public void StartReady()
    {
        fStart = Time.time;
        StartCoroutine(ReadyDeath());
    }

    IEnumerator ReadyDeath()
    {
        ChangeSprite("main_stage_3");
        yield return new WaitForSeconds(fReadyTime);
        if (ChildStageIndex != -1 && !GlobalDataController.GetInstance().isGameOver) {
            gStages[ChildStageIndex].GetComponent<StageController>().StartReady();
        }
        // Timeline for fTime 0.25: the child starts at 0.25 s, bIsDestory is set at 0.65 s and the
        // object is destroyed at 0.9 s after StartReady.
        yield return new WaitForSeconds(fNoticeTime - 0.1f);
        StartCoroutine(Death());
    }

    IEnumerator Death()
    {
        saStageAnimator.Play("Death");
        ChangeSprite("main_stage_5");
        bIsDestory = true;
        yield return new WaitForSeconds(fDeathTime);
        if (!GlobalDataController.GetInstance().isGameOver) {
            GlobalDataController.GetInstance().gMap.GetComponent<MapController>().InsertStage();
        }
        EffectMusicController.Instance.Play(acSE_StoneBreak);
        Destroy(gameObject);
    }

    public void SetChildStage(int index, GameObject go)
    {
        ChildStageIndex = index;
        gStages[index] = go;
    }

    public void SetParentStage(int index, GameObject go)
    {
        ParentStageIndex = index;
        gStages[index] = go;
    }

    public GameObject GetChildStage()
    {
        if (ChildStageIndex != -1) {
            return gStages[ChildStageIndex];
        } else {
            return null;
        }
    }

    public GameObject GetParentStage()
    {
        if (ParentStageIndex != -1) {
            return gStages[ParentStageIndex];
        } else {
            return null;
        }
    }

    /// <summary>
    /// Draws 0 to 2 until the slot is empty, the neighbour's x stays within ±2.4 and CheckOverlap
    /// accepts it; slot 3 is never chosen.
    /// </summary>
    public int GetAvaibleIndex()
    {
        int iTemp = 0;
        do {
            iTemp = Random.Range(0, 3);
        } while (gStages[iTemp] || !CheckBound(iTemp) || !CheckOverlap(iTemp));
        return iTemp;
    }

    bool CheckBound(int i)
    {
        float fX = GlobalDataController.GetInstance().GetPosByDir(i).x;
        fX += this.transform.localPosition.x;
        if (fX >= -fMaxDisX && fX <= fMaxDisX)
            return true;
        return false;
    }

    /// <summary>
    /// Rejects the direction equal to the slot where this stage's parent keeps its own parent link;
    /// needs this stage to have a parent.
    /// </summary>
    bool CheckOverlap(int i)
    {
        GameObject gTemp = GetParentStage();
        int iTemp = gTemp.GetComponent <StageController> ().ParentStageIndex;
        if (iTemp == i)
            return false;
        return true;
    }

    void ChangeSprite(string name)
    {
        tk2dSprite sStage = GetComponent <tk2dSprite> ();
        sStage.spriteId = sStage.GetSpriteIdByName(name);
    }

    public void PlayCreateAnimation()
    {
        EffectMusicController.Instance.Play(acSE_StoneMake);
        saStageAnimator.Play("Create");
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
