/*
 * Opens a piano minigame panel with three animated pianos, chosen with three selector buttons, and
 * hides the main Canvas while it is open. Start sets the daily task flag, shows an interstitial,
 * stops the main music and selects the dog piano. sele_Click raises the chosen selector and shows
 * only its piano, while showEFF and showEFF1 spawn effect objects at a given transform. The return
 * button restores the Canvas, raises happy by one and destroys the panel, whose OnDestroy restarts
 * the music and reports completion.
 */
using LitJson;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PianoPanel : uiPanelBase
{
    public static PianoPanel instance;

    public Transform returnBtn;

    AI aI;
    OPContral oPContral;
    Avatar avatar;
    #region UI
    private GameObject ui;
    #endregion
    #region Animation
    bool isWorking;
    Tweener dOTween;
    #endregion

    public Sprite[] allImage;

    public Transform yfTR;



    public Transform sele_niu;
    public Transform sele_dog;
    public Transform sele_niao;
    /// <summary>
    /// Resting local y shared by all three selectors, read from sele_niu in Start; sele_Click moves
    /// the previous selector back to it.
    /// </summary>
    float oldPosY;

    public Transform[] allAnimPiano;//0----dog//1----niu//2---niao

    void heidAll()
    {
        foreach (var item in allAnimPiano)
        {
            Util.SetActive(item, false);
        }
    }

    public Transform[] allEffects;

    public override void Start()
    {
        // Stores 1 under the daily key built from gangqingKey, "|" and the stored day value.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.gangqingKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
        ADManager.Instance().showInter();
        TDGManager.GetInstance().OnBegin("小游戏弹琴");
        audioManager.GetInstance().stopMainMusic();
        instance = this;
        ui = GameObject.Find("Canvas");
        ui.SetActive(false);
        avatar = (Avatar)GameManager.entityManager.Player;
        aI = avatar.OBJ.gameObject.GetComponent<AI>();

        showUIHeidScene = true;

        oPContral = aI.transform.GetComponent<OPContral>();


        base.Start();

        oldPosY = sele_niu.localPosition.y;

        EventInterface.AddOnEvent(returnBtn, Click);
        EventInterface.AddOnEvent(sele_niu, sele_Click);
        EventInterface.AddOnEvent(sele_dog, sele_Click);
        EventInterface.AddOnEvent(sele_niao, sele_Click);

        // Selecting the dog at start leaves it raised and its piano as the only one shown.
        sele_Click(sele_dog);


    }

    Transform curSeleTr;

    /// <summary>
    /// Moves the previous selector back to oldPosY at scale 0.25 and the new one to y -8.7 at scale
    /// 0.3, then hides every piano and shows only the one matching the selector.
    /// </summary>
    void sele_Click(Transform tr)
    {
        if (curSeleTr != null)
        {
            curSeleTr.DOLocalMoveY(oldPosY, 0.2f);
            curSeleTr.DOScale(0.25f, 0.2f);
        }

        curSeleTr = tr;
        curSeleTr.DOLocalMoveY(-8.7f, 0.2f);
        curSeleTr.DOScale(0.3f, 0.2f);


        audioManager.GetInstance().PlayButtonClick();

        heidAll();



        if (tr == sele_niu)
        {
            allAnimPiano[1].gameObject.SetActive(true);
        }
        else if (tr == sele_dog)
        {
            allAnimPiano[0].gameObject.SetActive(true);
        }
        else if (tr == sele_niao)
        {
            allAnimPiano[2].gameObject.SetActive(true);
        }
    }

    public void showEFF(Transform tr)
    {
        int Rower = UnityEngine.Random.Range(0, allEffects.Length);
        GameObject go = GameObject.Instantiate(allEffects[Rower].gameObject) as GameObject;

        // Parents without keeping the world position, then sets the world position to tr's so the
        // effect appears on it.
        go.transform.SetParent(transform, false);
        go.transform.position = tr.position;
        go.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
        go.SetActive(true);
    }

    public void showEFF1(Transform tr)
    {
        int Rower = UnityEngine.Random.Range(0, allImage.Length);

        GameObject go = GameObject.Instantiate(yfTR.gameObject) as GameObject;
        go.transform.SetParent(transform, false);

        go.transform.position = tr.position;
        go.transform.GetComponent<Image>().sprite = allImage[Rower];
        go.transform.GetComponent<Image>().SetNativeSize();

        go.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
        go.SetActive(true);

        // DOTween calls OnKill when the tween completes and is auto-killed, so the note is
        // destroyed after its one-second rise.
        go.transform.DOLocalMoveY(500, 1f).OnKill(delegate ()
        {
            Destroy(go);
        });
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Util.DoEvent(avatar, eventname.弹琴, 1f);
        audioManager.GetInstance().ReStartMainMusic();
        TDGManager.GetInstance().OnCompleted("小游戏弹琴");
    }

    void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == returnBtn)
        {
            ui.SetActive(true);

            avatar.happy += 1;

            // Destroying the panel runs OnDestroy, which restarts the main music.
            Destroy(gameObject);
        }
    }
}
