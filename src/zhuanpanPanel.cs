/*
 * Prize-wheel popup with up to three gem-paid spins per reset period, plus spins started by
 * watching a rewarded ad. init reads PlayerPrefs to decide whether the paid-spin count resets and
 * whether the ad cooldown has passed. A spin only raises the working flag and fires "ZpWorking".
 * The result comes back through "ZpWorkEnd", which grants the prize and animates a copy of its
 * icon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One wheel slot. gefttr supplies the icon sprite, itemName is "宝石", "金币" or a numeric item id,
/// and itemCount is the amount granted.
/// </summary>
[Serializable]
public class ZpGeft
{
    public Transform gefttr;
    public string itemName;
    public int itemCount;
}
public class zhuanpanPanel : uiPanelBase
{
    public Transform closeBtn, yesBtn, root, lookImage, playeBtn;
    public Action close, success;
    /// <summary>
    /// lastLook is reused. It first holds the stored ad-watch stamp, then the time elapsed since
    /// that stamp, and then the remaining cooldown that timeCB counts down.
    /// </summary>
    int lastLook;
    bool canLookAD = false;
    bool working = false;
    public ZpGeft[] allGeft;
    public Transform geftTr;
    public Transform pos, gPos;

    Avatar avatar;


    public  Transform jbBroot, bsroot, nextDay;

    int cur_play;

    int CDtime = 3*3600;   //控制3小时刷新
    void Awake()
    {
        EventInterface.AddOnEvent(closeBtn, click);
        EventInterface.AddOnEvent(yesBtn, click);
        EventInterface.AddOnEvent(playeBtn, click);
        avatar = (Avatar)GameManager.entityManager.Player;
        KBEngine.Event.registerOut("ZpWorkEnd", this, "ZpWorkEnd");
        root.localScale = Vector3.zero;
        root.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnKill(() => {
            Util.DoBtnAnim(closeBtn);
            Util.DoBtnAnim(yesBtn);
            Util.DoBtnAnim(playeBtn);
        });
        init();
    }

    void init()
    {
        DateTime t1 = new DateTime();
        t1 = DateTime.Now;
        // This packs the date as year*10000 + month*100 + day, so month 3, day 5 ends in 0305.
        int today = t1.Year * 10000 + t1.Month * 100 + t1.Day;   //存的是年月日，旧存档存的是几号
        canLookAD = false;
        lastLook = PlayerPrefs.GetInt("lastLook_zhuanpanPanel", 0);
        cur_play = PlayerPrefs.GetInt("cur_play_zhuanpanPanel", 0);

        int curDay = PlayerPrefs.GetInt("day_zhuanpanPanel", 0);
        int curHour = PlayerPrefs.GetInt("hour_zhuanpanPanel", 0);

        // The count resets only when the stored value matches neither today's day-of-month nor
        // today's packed date, so both stored formats count as today. The stored hour becomes 12
        // for a morning visit or 24 for an afternoon one.
        if (t1.Day != curDay && today != curDay)
        {
            cur_play = 0;
            PlayerPrefs.SetInt("day_zhuanpanPanel", today);
            PlayerPrefs.SetInt("cur_play_zhuanpanPanel", cur_play);
            if (t1.Hour < 12)
            {
                PlayerPrefs.SetInt("hour_zhuanpanPanel", 12);
            }
            else {
                PlayerPrefs.SetInt("hour_zhuanpanPanel", 24);
            }

            //对比上次登陆的时间和当前时间，超过了一天就完全刷新状态，回到上次登陆的时间点
            //否则就要对比小时多少 超过了12点 就刷新到满级状态 否则就看24点   12/24刷新时间sc

        }
        else if (curHour == 12 && t1.Hour >= 12)
        {
            // A count that was reset in the morning is reset once more on the first opening at or
            // after noon. The hour marker then becomes 24, so this branch does not fire again that
            // day.
            cur_play = 0;
            PlayerPrefs.SetInt("day_zhuanpanPanel", today);
            PlayerPrefs.SetInt("hour_zhuanpanPanel", 24);
            PlayerPrefs.SetInt("cur_play_zhuanpanPanel", cur_play);
        }
        else if (curHour == 12 && t1.Hour == 24)
        {
            cur_play = 0;
            PlayerPrefs.SetInt("day_zhuanpanPanel", today);
            PlayerPrefs.SetInt("hour_zhuanpanPanel", 12);
            PlayerPrefs.SetInt("cur_play_zhuanpanPanel", cur_play);
        }
        initbtn();
        print(lastLook);
        if (lastLook != 0)
        {

            // The stored stamp is written from WTime.instance.curTime in lookVedio, so this
            // difference is the time since the last ad. At CDtime (10800) or more, the ad is
            // available.
            lastLook = WTime.instance.curTime - lastLook;
            if (lastLook >= CDtime)
            {
                lookImage.gameObject.SetActive(true);
                canLookAD = true;
            }
            else
            {
                print(lastLook);
                lookImage.gameObject.SetActive(true);
                //有cd
                lastLook = CDtime - lastLook;
                // This registers timeCB, which lowers lastLook by one per call and cancels its own
                // timer at zero.
                timerManager.GetInstance().addTimer(transform, 0,1, timeCB);
            }
        }
        else
        {
            lookImage.gameObject.SetActive(true);
            canLookAD = true;
        }
        canLookAD = true;
    }

    public void ZpWorkEnd(string indexText)
    {
        working = false;
        // int.Parse throws if indexText is not an integer, and an index outside allGeft throws on
        // the array access.
        int index = int.Parse(indexText);
        ZpGeft curGft = allGeft[index];
        Vector3 lpos = Vector3.zero;
        if (curGft.itemName == "宝石")
        {
            avatar.AddGem(curGft.itemCount);
            lpos = gPos.localPosition;
        }
        else if (curGft.itemName == "金币")
        {
            avatar.AddGolds(curGft.itemCount);
            lpos = gPos.localPosition;
        }
        else
        {
            // Any other name is parsed as an item id, so a non-numeric name throws here.
            avatar.GetItenByID(int.Parse(curGft.itemName), curGft.itemCount);
            lpos = pos.localPosition;
        }

        // The copy of geftTr shares its parent and takes the slot's sprite and an "X count" label.
        // It pops, flies to lpos in 1 s, pops again, and is then destroyed.
        Transform t1 = GameObject.Instantiate(geftTr, geftTr.parent);
        t1.GetComponent<Image>().sprite = curGft.gefttr.GetComponent<Image>().sprite;
        t1.GetChild(0).GetComponent<Text>().text = "X " + curGft.itemCount;
        t1.gameObject.SetActive(true);

        Util.DoBtnAnim(t1, 0.15f, () => {
            t1.DOLocalMove(lpos, 1f).OnKill(() => {
                Util.DoBtnAnim(t1, 0.15f, () => {
                    Destroy(t1.gameObject);
                });
            });
        });
    }

    void timeCB(int timerID, object[] args)
    {
        lastLook -- ;
        if(lastLook <= 0)
        {
            timerManager.GetInstance().cancelTimer(transform, timerID);
            lookImage.gameObject.SetActive(true);
            canLookAD = true;
        }
    }

    private void OnDestroy()
    {
        base.OnDestroy();
        KBEngine.Event.deregisterOut(this);
    }

    public void show(Action c, Action s)
    {
        close = c;
        success = s;
    }
    bool canPlay()
    {
        switch (cur_play)
        {
            case 0:
                 // The price rises with cur_play: 3, then 5, then 10 gems. The result is whatever
                 // useGem returns, and a cur_play of 3 or more returns false without calling it.
                 return avatar.useGem(3);
            case 1:
                return avatar.useGem(5);
            case 2:
                return avatar.useGem(10);
            default:
                break;
        }
        return false;
    }

    void showIndex(Transform tr, int index)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            // Only the child at index stays active, so the root shows the one variant that matches
            // cur_play.
            Util.SetActive(tr.GetChild(i), i == index);
        }
    }
    void initbtn() {

        switch (cur_play)
        {
            case 0:
                jbBroot.gameObject.SetActive(true);
                bsroot.gameObject.SetActive(false);
                showIndex(jbBroot, 0);
                break;
            case 1:
                jbBroot.gameObject.SetActive(true);
                bsroot.gameObject.SetActive(false);
                showIndex(jbBroot, 1);
                break;
            case 2:
                jbBroot.gameObject.SetActive(true);
                bsroot.gameObject.SetActive(false);
                showIndex(jbBroot, 2);
                break;
            // With no paid spins left, the play button is hidden and nextDay is shown instead.
            default:
                playeBtn.gameObject.SetActive(false);
                nextDay.gameObject.SetActive(true);
                break;
        }
    }

    void click(Transform tr)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (tr == closeBtn)
        {
            if (close != null)
                close();
            Util.DoEvent(((Avatar)GameManager.entityManager.Player), eventname.点击转盘);
            Destroy(gameObject);
        }
        else if (yesBtn == tr)
        {
            if (working || !canLookAD)
                return;
            ADManager.Instance().PlayRewardedVideo(lookVedio);
        }
        else if(playeBtn == tr)
        {
            if (cur_play > 2)
                return;
            if (working)
                return;
            if (canPlay())
            {
                // The count is saved before the spin runs, so closing the panel mid-spin still
                // uses up that paid spin.
                cur_play++;
                PlayerPrefs.SetInt("cur_play_zhuanpanPanel", cur_play);
                working = true;
                KBEngine.Event.fireOut("ZpWorking");
                initbtn();
                TDGManager.GetInstance().AddEvent("付费转转盘");



            }
            else
            {
                GameManager.GetInstance().showStore(storeShowEnum.gold);
            }


        }
        Util.DoBtnAnim(tr);
    }

    void lookVedio()
    {
        TDGManager.GetInstance().AddEvent("看广告转转盘");
        PlayerPrefs.SetInt("lastLook_zhuanpanPanel", WTime.instance.curTime);
        working = true;
        KBEngine.Event.fireOut("ZpWorking");
        // Calling init again re-reads PlayerPrefs, so the stamp just saved restarts the cooldown.
        init();
    }
}
