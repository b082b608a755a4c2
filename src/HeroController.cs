/*
 * Moves the hero one stage per input along a chain of linked StageController objects, and handles
 * falling and reviving. Move starts a 0.05 s iTween step and an effect flash, and CheckLost at
 * once looks up the neighbour in that direction. An occupied slot becomes the current stage; an
 * empty one ends the game with a fall. Update also ends the game when the current stage is marked
 * destroyed. ReviveHero returns the hero to a point that Start fixes three child links ahead, then
 * restarts the crumbling chain.
 */
using UnityEngine;
using System.Collections;

public class HeroController : MonoBehaviour
{
    public GameObject gCurStage, gPreStage, gFutStage;
    GameObject gGame, gRevive;
    bool bIsMove, bIsLost;
    public GameObject gEffect;
    Vector3 originHeroPos, reviveHeroPos;
    /// <summary>
    /// Flash offsets indexed by direction; with three entries, Move only takes directions 0 to 2.
    /// </summary>
    Vector3[] vEffectPos = new Vector3[]{ new Vector3(0.3897f, -0.4015f, 0), new Vector3(0.0007f, -0.7394f, 0), new Vector3(-0.3124f, -0.3894f, 0) };
    public AudioClip acSE_Fall, acSE_Magma;
    GameObject gMap;
    public GameObject gReviveStage;

    void Start()
    {
        gEffect.SetActive(false);
        originHeroPos = transform.localPosition;
        gReviveStage = gCurStage;
        getReviveHeroPos(3); //3------steps
    }

    /// <summary>
    /// Adds the offset of each child link to the current position while walking gReviveStage
    /// forward, so position and stage stay matched; needs count child links after the start stage.
    /// </summary>
    void getReviveHeroPos(int count)
    {
        reviveHeroPos = transform.localPosition;
        for (int i = 0; i < count; i++) {
            reviveHeroPos += GlobalDataController.GetInstance().
                GetPosByDir (gReviveStage.GetComponent<StageController> ().ChildStageIndex
                );
            gReviveStage = gReviveStage.GetComponent<StageController> ().GetChildStage ();
        }
    }

    void GetNextReviveStage()
    {
        reviveHeroPos += GlobalDataController.GetInstance().
            GetPosByDir (gReviveStage.GetComponent<StageController> ().ChildStageIndex
            );
        gReviveStage = gReviveStage.GetComponent<StageController> ().GetChildStage ();
    }

    /// <summary>
    /// Unity's bool conversion treats a destroyed object as false, so one is stored as plain null;
    /// the other setters do the same.
    /// </summary>
    public void SetMap(GameObject go)
    {
        if (go) {
            gMap = go;
        } else {
            gMap = null;
        }
    }

    public void SetRevive(GameObject go)
    {
        if (go) {
            gRevive = go;
        } else {
            gRevive = null;
        }
    }

    public void SetGame(GameObject go)
    {
        if (go) {
            gGame = go;
        } else {
            gGame = null;
        }
    }

    public void SetCurStage(GameObject go)
    {
        if (go) {
            gCurStage = go;
            SetFutStage (go.GetComponent<StageController> ().GetParentStage ());
            gPreStage = go.GetComponent<StageController> ().GetChildStage ();
        } else {
            gCurStage = null;
        }
    }

    public void SetFutStage(GameObject go)
    {
        if (go) {
            gFutStage = go;
        } else {
            gFutStage = null;
        }
    }

    public bool Move(int dir)
    {
        // Refused while a step is running or after game over; bIsMove is cleared only by
        // EnableMove, which iTween calls when the step completes.
        if (bIsMove || GlobalDataController.GetInstance ().isGameOver)
            return false;
        bIsMove = true;
        Vector3 vTemp = GlobalDataController.GetInstance ().GetPosByDir (dir);
        originHeroPos = transform.localPosition;
        iTween.MoveBy (gameObject, iTween.Hash ("amount", vTemp, "time", 0.05f, "oncomplete", "EnableMove", "oncompletetarget", gameObject));
        StartCoroutine (PlayEffectAnimation (dir));
        CheckLost (dir);
        return true;
    }

    /// <summary>
    /// A null slot in the current stage's neighbour array means there is no stage in that
    /// direction, so the hero falls.
    /// </summary>
    void CheckLost(int dir)
    {
        GameObject gTemp = gCurStage.GetComponent<StageController> ().gStages [dir];
        Debug.Log (gTemp);
        if (gTemp) {
            SetCurStage (gTemp);
        } else {
            ChangeHeroZ ();	
            StartCoroutine (PlayDeathAnimation ());
            StartCoroutine (gGame.GetComponent<GameController> ().CreateEnding ());
            bIsLost = true;
            GlobalDataController.GetInstance ().isGameOver = true;
        }
    }

    IEnumerator PlayEffectAnimation(int dir)
    {
        gEffect.GetComponent <tk2dSprite> ().SetSprite (("main_effect_" + dir));
        gEffect.transform.localPosition = vEffectPos [dir];
        gEffect.SetActive (true);
        yield return new WaitForSeconds (0.2f);
        gEffect.SetActive (false);
    }

    /// <summary>
    /// After 0.3 s, sinks the hero 0.1 units and shrinks it by 0.06 every 0.03 s for about ten
    /// steps, ending near scale 0.4; ReviveHero restores scale 1.
    /// </summary>
    IEnumerator PlayDeathAnimation()
    {
        EffectMusicController.Instance.Play (acSE_Fall);
        GetComponent<tk2dSpriteAnimator> ().Play ("Death");
        yield return new WaitForSeconds (0.3f);
        float needDisTemp = 0;
        while (needDisTemp < 1) {
            yield return new WaitForSeconds (0.03f);
            transform.localPosition -= new Vector3 (0, 0.1f, 0);
            needDisTemp += 0.1f;
            transform.localScale -= new Vector3 (0.06f, 0.06f, 0.06f);
        }
        EffectMusicController.Instance.Play (acSE_Magma);
    }

    /// <summary>
    /// Follows parent links from the map's newest stage and returns the last one reached, the
    /// oldest stage still linked, or null when there is no top stage.
    /// </summary>
    public GameObject GetFirstStage()
    {
        GameObject gTemp = GlobalDataController.GetInstance ().gMap.GetComponent <MapController> ().gTopStage, gResult = null;
        while (gTemp) {
            gResult = gTemp;
            gTemp = gTemp.GetComponent<StageController> ().GetParentStage ();
        }
        return gResult;
    }

    void InitHeroOtherStage()
    {
        gCurStage = gReviveStage;
        gPreStage = gCurStage.GetComponent<StageController> ().GetChildStage ();
    }

    public void ReviveHero()
    {
        transform.localPosition = reviveHeroPos;
        InitHeroOtherStage ();
        // StageController reads fTime in its field initializers, so only stages created after
        // this, such as the three inserted below, use the 0.25 s timings.
        GlobalDataController.GetInstance ().fTime = 0.25f;
        transform.localScale = new Vector3 (1, 1, 1);
        GetComponent<tk2dSpriteAnimator> ().Play ("Move");
        GlobalDataController.GetInstance ().isGameOver = false;
        bIsLost = false;
        GlobalDataController.GetInstance ().gMap.GetComponent<MapController> ().InsertStages (3);
        GetFirstStage ().GetComponent<StageController> ().StartReady ();
    }

    /// <summary>
    /// Puts the hero 0.000003 below gPreStage's z when the current stage's child link is direction
    /// 1, and above it otherwise; this exceeds the 0.000001 z step between stages.
    /// </summary>
    void ChangeHeroZ()
    {
        if (gCurStage) {
            if (!gPreStage)
                return;
            float fTemp = gPreStage.transform.position.z;
            if (gCurStage.GetComponent<StageController>().ChildStageIndex == 1)
            {
                fTemp -= 0.000003f;
            }
            else
            {
                fTemp += 0.000003f;
            }
            transform.position = new Vector3(transform.position.x, transform.position.y, fTemp);
        }
    }

    void EnableMove()
    {
        bIsMove = false;
    }

    void Update()
    {
        // bIsLost makes this fire once; unlike a fall in CheckLost, this path also shows the
        // revive object.
        if (gCurStage != null) {
            if (gCurStage.GetComponent<StageController> ().bIsDestory && !bIsLost) {
                StartCoroutine (PlayDeathAnimation ());
                StartCoroutine (gGame.GetComponent<GameController> ().CreateEnding ());
                bIsLost = true;
                GlobalDataController.GetInstance ().isGameOver = true;
                gRevive.SetActive (true);
            }
        }
    }
}
