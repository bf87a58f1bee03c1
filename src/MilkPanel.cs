/*
 * Runs a 60-second timed mini-game. After a countdown, a repeating timer calls heartbeat, which
 * activates a random entry of allNaiDi and grows the progress bar. Each getMike call, coming from
 * MikePlay on drag release, adds one point and raises the mikeLevel marker by 2. At 100, which
 * takes 50 calls, ok() counts one finished milk and drops the marker back to its baseline. When
 * time runs out, gameOver grants item 10023 with the milk count, raises happiness and shows the
 * result overlay through MilkPanel_settingPanel. The pause, restart and resume buttons drive the
 * same timer through timerManager using timerID.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MilkPanel : uiPanelBase
{
    public Transform returnBtn;
    public Transform puseBtn;

    public Transform settingPanel;
    public Transform settingPanel_goHomeBtn;
    public Transform settingPanel_reStartBtn;
    public Transform settingPanel_goOnBtn;

    private AI aI;
    private OPContral oPContral;
    private Avatar avatar;

    public Transform mikeLevel;

    public Transform MikeRoot;

    /// <summary>
    /// Fill amount added to the level marker's baseline y; reset to 0 on each finished milk and on
    /// restart.
    /// </summary>
    private int cur_mik;
    private float old_mike_level;

    /// <summary>
    /// Id of the running heartbeat timer; 0 means no timer, which initGame uses to decide whether
    /// to cancel one.
    /// </summary>
    private int timerID;

    public RectTransform bar;
    private float max_expValue;

    private float gameTime = 60f;
    private float cur_PlayTime;

    private int score;

    private int milkCount;

    public Text scoreText;
    public Text milkCountText;

    public Text addMilk;

    public MilkPanel_settingPanel MilkPanel_Setting;

    public GameObject[] allNaiDi;

    /// <summary>
    /// 做完的牛奶
    /// </summary>
    public Transform[] allOverMilk;

    private void clearAllOverMilk()
    {
        foreach (var item in allOverMilk)
        {
            Util.SetActive(item, false);
        }
    }

    /// <summary>
    /// Called with milkCount after it has been incremented, so the first milk shows allOverMilk[0]
    /// and the second shows allOverMilk[1]; from the third on, nothing further is shown.
    /// </summary>
    private void SetAllOverMilk(int index)
    {
        if (index<=2)
        {
            Util.SetActive(allOverMilk[index-1], true);
        }
        
    }
    // Use this for initialization
    public override void Start()
    {
        TDGManager.GetInstance().OnBegin("小游戏挤牛奶");
        // Falls back to a sibling named settingPanel when none is assigned in the Inspector; the
        // three overlay buttons are then found by child name.
        if (this.settingPanel == null)
        {
            this.settingPanel = transform.parent.Find("settingPanel");
        }

        settingPanel_goHomeBtn = this.settingPanel.Find("goHome");
        settingPanel_reStartBtn = this.settingPanel.Find("reStartBtn");
        settingPanel_goOnBtn = this.settingPanel.Find("GoOnBtn");

        MilkPanel_Setting = settingPanel.GetComponent<MilkPanel_settingPanel>();
        avatar = (Avatar)GameManager.entityManager.Player;
        aI = avatar.OBJ.gameObject.GetComponent<AI>();

        // Baseline y of the level marker; getMike raises it to this plus cur_mik, and ok and
        // initGame return it here.
        old_mike_level = mikeLevel.localPosition.y;
        MonoBehaviour.print(old_mike_level);
        showUIHeidScene = true;

        // Full bar width, taken from the bar's size at start; getCurExpValue scales it by elapsed
        // time.
        max_expValue = bar.sizeDelta.x;

        oPContral = aI.transform.GetComponent<OPContral>();

        base.Start();

        // Must be found before initGame runs, because initGame shows this countdown object and a
        // 4-second timer hides it.
        daijishi = transform.Find("倒计时");

        EventInterface.AddOnEvent(returnBtn, Click);
        EventInterface.AddOnEvent(puseBtn, Click);

        EventInterface.AddOnEvent(settingPanel_goHomeBtn, settingPanel_Click);
        EventInterface.AddOnEvent(settingPanel_reStartBtn, settingPanel_Click);
        EventInterface.AddOnEvent(settingPanel_goOnBtn, settingPanel_Click);

        initGame();
    }

    Transform daijishi;

    public override void OnDestroy()
    {
        base.OnDestroy();
        TDGManager.GetInstance().OnCompleted("小游戏挤牛奶");
    }

    private void initGame()
    {
        // Cancels any previous heartbeat timer so that a restart does not leave two timers
        // advancing time and spawning targets.
        if (timerID != 0)
        {
            timerManager.GetInstance().cancelTimer(transform, timerID);
        }
        cur_PlayTime = 0;
        score = 0;
        milkCount = 0;
        scoreText.text = score + string.Empty;
        milkCountText.text = milkCount + string.Empty;

        mikeLevel.DOLocalMoveY(old_mike_level, 0);
        cur_mik = 0;

        // heartbeat adds 0.2 to cur_PlayTime per call, matching the 0.2f passed here, so
        // cur_PlayTime follows game seconds; the separate 4f timer below only hides the countdown.
        timerID = timerManager.GetInstance().addTimer(transform, 3f, 0.2f, heartbeat);
        daijishi.gameObject.SetActive(true);
        audioManager.GetInstance().PlaySoundEffect("music/eff/321开始");
        timerManager.GetInstance().addTimer(transform, 4f, (_timerID, o) => { daijishi.gameObject.SetActive(false); });
        bar.sizeDelta = new Vector2(getCurExpValue(0), bar.sizeDelta.y);
        clearAllOverMilk();
    }

    /// <summary>
    /// Linear bar width, not clamped. For example, with a 400-wide bar at 15 of 60 seconds: 400 *
    /// 15 / 60 = 100.
    /// </summary>
    private float getCurExpValue(float ti)
    {
        return max_expValue * (ti / gameTime);
    }

    private void heartbeat(int _timerID, object[] args)
    {
        // Integer Random.Range excludes its upper bound, so r is 0 to 3 and allNaiDi needs at
        // least four entries; re-activating an already active entry changes nothing.
        int r = Random.Range(0, 4);
        Util.SetActive(allNaiDi[r], true);
        // 300 ticks reach 60 seconds; the check uses >= because repeated float addition of 0.2 may
        // not land exactly on 60.
        cur_PlayTime += 0.2f;
        bar.sizeDelta = new Vector2(getCurExpValue(cur_PlayTime), bar.sizeDelta.y);
        if (cur_PlayTime >= gameTime)
        {
            gameOver();
        }
    }

    private void gameOver()
    {
        // Marks today's milking daily task as done; the key is jiniunaiKey, then "|", then the day
        // number stored under dayKey.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.jiniunaiKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
        timerManager.GetInstance().cancelTimer(transform, timerID);
        settingPanel.gameObject.SetActive(true);
        timerID = 0;
        // The first itemData row with itemID 10023 is passed through Util.CopyOjbect, and that
        // result gets the count and is granted.
        itemData d = readItemData.itemDataList["itemID", "10023"][0];
        d = (itemData)Util.CopyOjbect(d);
        d.itemCount = milkCount;
        // Happiness rises by 8 per milk; for example, 3 milks give +24.
        avatar.happy += milkCount * 8;
        avatar.GetItem(d);

        Util.DoEvent(avatar, eventname.挤牛奶);

        // Shows the result view with restart enabled and resume hidden, since a finished game
        // cannot be continued.
        RestartOP();
    }

    private void settingPanel_Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == settingPanel_goHomeBtn)
        {
            // Destroying the panel runs OnDestroy, which reports the game as completed.
            Destroy(gameObject);
        }
        else if (tr == settingPanel_reStartBtn)
        {
            initGame();
            settingPanel.gameObject.SetActive(false);

        }
        else if (tr == settingPanel_goOnBtn)
        {
            settingPanel.gameObject.SetActive(false);
            // Resumes the timer paused by puseOP under the same timerID.
            timerManager.GetInstance().RestartTimer(transform, timerID);
        }
    }

    private void RestartOP()
    {
        settingPanel_goOnBtn.gameObject.SetActive(false);
        settingPanel_reStartBtn.gameObject.SetActive(true);
        MilkPanel_Setting.showOver(score, milkCount);
    }

    private void puseOP()
    {
        timerManager.GetInstance().PuseTimer(transform, timerID);
        settingPanel_goOnBtn.gameObject.SetActive(true);
        settingPanel_reStartBtn.gameObject.SetActive(true);
        // The overlay is already made active by Click before this runs, which shows the pause view
        // with both resume and restart.
        MilkPanel_Setting.showPause(score);
    }

    private void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == returnBtn)
        {
            Destroy(gameObject);

        }
        else if (tr == puseBtn)
        {
            settingPanel.gameObject.SetActive(true);
            puseOP();
        }
        return;
    }

    public void getMike(string itemName)
    {
        // Each call adds 2 to the fill, so a full bucket at 100 takes 50 calls, while score rises
        // by 1 per call.
        cur_mik += 2;
        score += 1;
        GameManager.GetInstance().PlayeAudioEffect("挤牛奶", false);
        scoreText.text = score + string.Empty;
        Transform itemTr = MikeRoot.Find(itemName);
        itemTr.gameObject.SetActive(true);
        var old = itemTr.localPosition.y;

        // The item drops 100 units over 0.1 s. OnKill then snaps it back and hides it, tweens the
        // marker to the new fill, and checks for a full bucket only after that second tween ends.
        itemTr.DOLocalMoveY(old - 100, 0.1f).OnKill(() =>
        {
            itemTr.DOLocalMoveY(old, 0f);
            itemTr.gameObject.SetActive(false);
            mikeLevel.DOLocalMoveY(old_mike_level + cur_mik, 0.2f).OnKill(() =>
            {
                if (cur_mik >= 100)
                {
                    ok();
                }
            });
        });
    }

    /// <summary>
    /// Completes one bucket: resets the fill, counts the milk, sends the "get" cat animation event,
    /// flashes the addMilk text to full opacity and fades it out over 2 s, and snaps the marker
    /// back.
    /// </summary>
    private void ok()
    {
        cur_mik = 0;
        milkCount += 1;

        SetAllOverMilk(milkCount);

        GameManager.GetInstance().PlayeAudioEffect("牛奶挤满一桶", false);

        KBEngine.Event.fireOut("catAnimShowCb", new object[] { "get" });
        addMilk.DOFade(1, 0f);
        addMilk.DOFade(0, 2f);
        milkCountText.text = milkCount + string.Empty;
        mikeLevel.DOLocalMoveY(old_mike_level, 0);
    }

}
