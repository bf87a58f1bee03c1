/*
 * Runs the hand-washing screen: on start it hides the main "Canvas", decides from the player's
 * last wash time whether hands can be cleaned, and sets each handContral to dirty or clean. The
 * tap button toggles the water animation and looping sound. clean() records the wash, raises the
 * 洗手 event, marks the daily task key and briefly shows the effect, once per eligible period. The
 * return button restores the canvas and destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WashHandsPanel : uiPanelBase
{


    public Transform returnBtn;
    public Transform shuiLongtou;
    public Transform shuiLiu;
    public Transform shuiT;
    public Transform cleanFx;
    public Transform shuilongtouKaig;

    GameObject ui;
    private AI aI;
    private OPContral oPContral;
    Avatar avatar;

    public bool isWorking;

    Tweener dOTween;

    public bool canClearn;

    public handContral[] handContrals;

    public override void Start()
    {
        ui = GameObject.Find("Canvas");
        ui.SetActive(false);
        avatar = (Avatar)GameManager.entityManager.Player;
        aI = avatar.OBJ.gameObject.GetComponent<AI>();
        showUIHeidScene = true;
        oPContral = aI.transform.GetComponent<OPContral>();
        base.Start();
        // Washing is allowed if the player has never washed (time 0) or if more than 3 * 3600 =
        // 10800 WTime units have passed since the last wash.
        canClearn = avatar.lastClearnHandTime == 0 || (WTime.instance.curTime - avatar.lastClearnHandTime > 3 * 3600);

        EventInterface.AddOnEvent(returnBtn, Click);
        EventInterface.AddOnEvent(shuiLongtou, Click);

        if (canClearn)
        {
            foreach (var item in handContrals)
            {
                item.SetDirty();
            }
        }
        else
        {
            foreach (var item in handContrals)
            {
                item.SetClearn();
            }
        }
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        audioManager.GetInstance().StopLoopSoundEffect();
    }

    private void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == returnBtn)
        {
            ui.SetActive(true);
            Destroy(gameObject);
        }
        else if (tr == shuiLongtou)
        {
            // Kill any running scale tween on shuiT so a fast second tap doesn't leave two tweens
            // fighting over it.
            if (dOTween != null)
            {
                dOTween.Kill();
            }

            if (!isWorking)
            {
                GameManager.GetInstance().PlayeAudioEffect("水龙头放水", true);
                dOTween = shuiT.DOScale(1, 3);
                shuiT.GetComponent<Image>().DOFade(1, 0.5f);
                shuiLiu.gameObject.SetActive(true);
                shuilongtouKaig.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
            }
            else
            {
                audioManager.GetInstance().StopLoopSoundEffect();
                shuiLiu.gameObject.SetActive(false);
                shuilongtouKaig.DOLocalRotate(new Vector3(0, 0, -25f), 0.5f);
            }
            // isWorking flips only after the branch runs, so the branch tests the state from
            // before the tap.
            isWorking = !isWorking;
        }
    }

    internal void clean()
    {
        // canClearn is cleared at once, so later calls do nothing until the panel is opened again
        // after the wait.
        if (canClearn)
        {
            avatar.lastClearnHandTime = WTime.instance.curTime;
            canClearn = false;
            print("洗干净了---");
            Util.DoEvent(avatar, eventname.洗手, 1);
            // Stores 1 under the task key joined by "|" to the current value stored at dayKey, so
            // the flag belongs to one day.
            PlayerPrefs.SetInt(MeiRiTaskManager.instance.xishouKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
            cleanFx.gameObject.SetActive(true);
            // The effect hides itself after a 2-unit timer tied to this transform.
            timerManager.GetInstance().addTimer(transform, 2, (timerID, userData) => { cleanFx.gameObject.SetActive(false); });
        }
    }
}
