/*
 * A reusable heads-up display and overlay controller for mini-games that keeps score, a count and
 * a time bar. The owning game calls SetGameTime and initData, then gameUpdata with elapsed time,
 * addScore and addMilkCount as play goes on, and gameOver or showPause to open the
 * MilkPanel_settingPanel overlay. Both freeze Time.timeScale. Each overlay button restores it to 1
 * and sends GoHome, reStartGame or GoOnGame to parentTr.
 */
using UnityEngine;
using UnityEngine.UI;

public class miniGameUICon : MonoBehaviour
{
    public Transform settingPanel;
    public Transform settingPanel_goHomeBtn;
    public Transform settingPanel_reStartBtn;
    public Transform settingPanel_goOnBtn;

    public Text scoreText;
    public Text milkCountText;

    public RectTransform bar;
    private float max_expValue;

    private float cur_PlayTime;
    private float gameTime;

    private int score;

    private int milkCount;

    public MilkPanel_settingPanel MilkPanel_Setting;

    public Transform parentTr;

    void Awake()
    {
        if (this.settingPanel == null)
        {
            // Falls back to a sibling named settingPanel; the three buttons are then found by
            // child name, as in MilkPanel.
            this.settingPanel = transform.parent.Find("settingPanel");
        }

        settingPanel_goHomeBtn = this.settingPanel.Find("goHome");
        settingPanel_reStartBtn = this.settingPanel.Find("reStartBtn");
        settingPanel_goOnBtn = this.settingPanel.Find("GoOnBtn");

        MilkPanel_Setting = settingPanel.GetComponent<MilkPanel_settingPanel>();

        // Full bar width, captured in Awake before anything can shrink the bar.
        max_expValue = bar.sizeDelta.x;

        EventInterface.AddOnEvent(settingPanel_goHomeBtn, settingPanel_Click);
        EventInterface.AddOnEvent(settingPanel_reStartBtn, settingPanel_Click);
        EventInterface.AddOnEvent(settingPanel_goOnBtn, settingPanel_Click);

    }

    /// <summary>
    /// Must be called before initData or gameUpdata, because both scale the bar by this duration.
    /// </summary>
    public void SetGameTime(float t)
    {
        gameTime = t;
    }

    public void gameUpdata(float time)
    {
        // The caller passes the time step, for example Time.deltaTime; it accumulates without
        // bound, while the bar width is clamped.
        cur_PlayTime += time;
        bar.sizeDelta = new Vector2(getCurExpValue(cur_PlayTime), bar.sizeDelta.y);
    }

    public void addScore(int i)
    {
        score += i;
        scoreText.text = score + string.Empty;
    }

    public void addMilkCount(int i)
    {
        milkCount += i;
        milkCountText.text = milkCount + string.Empty;
    }

    /// <summary>
    /// Clamped at full width. For example, with a 300-wide bar and a 30 s game: at 10 s, 300 * 10 /
    /// 30 = 100; at 35 s, 300.
    /// </summary>
    private float getCurExpValue(float ti)
    {
        if (gameTime < ti)
        {
            return max_expValue;
        }
        return max_expValue * (ti / gameTime);
    }

    public void initData()
    {
        // Undoes the freeze left by gameOver or showPause, so a restarted game runs at normal
        // speed.
        Time.timeScale = 1;
        cur_PlayTime = 0;
        score = 0;
        milkCount = 0;
        scoreText.text = score + string.Empty;
        milkCountText.text = milkCount + string.Empty;
        bar.sizeDelta = new Vector2(getCurExpValue(0), bar.sizeDelta.y);
    }

    public void gameOver()
    {
        TDGManager.GetInstance().AddEvent("小游戏结算界面");
        settingPanel.gameObject.SetActive(true);
        RestartOP();
        // Shows an interstitial ad when one is ready, before time is frozen.
        if (ADManager.Instance().InterstitialReady())
        {
            ADManager.Instance().showInter();
        }
        // Stops scaled time, which freezes frame-time-driven game logic until a button resets it.
        Time.timeScale = 0;
    }

    public void showPause()
    {
        settingPanel.gameObject.SetActive(true);
        puseOP();
        Time.timeScale = 0;
    }

    private void settingPanel_Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == settingPanel_goHomeBtn)
        {
            Time.timeScale = 1;
            // SendMessage needs a matching method on a component of parentTr; by default, Unity
            // logs an error when no receiver exists.
            parentTr.SendMessage("GoHome");
        }
        else if (tr == settingPanel_reStartBtn)
        {
            Time.timeScale = 1;
            settingPanel.gameObject.SetActive(false);
            parentTr.SendMessage("reStartGame");
            
        }
        else if (tr == settingPanel_goOnBtn)
        {
            Time.timeScale = 1;
            settingPanel.gameObject.SetActive(false);
            parentTr.SendMessage("GoOnGame");

        }
    }

    /// <summary>
    /// Shows the result view: restart enabled, resume hidden, and the current score and count
    /// passed to showOver.
    /// </summary>
    private void RestartOP()
    {
        settingPanel_goOnBtn.gameObject.SetActive(false);
        settingPanel_reStartBtn.gameObject.SetActive(true);
        MilkPanel_Setting.showOver(score, milkCount);
    }

    /// <summary>
    /// Shows the pause view with both resume and restart, and the current score.
    /// </summary>
    private void puseOP()
    {
        settingPanel_goOnBtn.gameObject.SetActive(true);
        settingPanel_reStartBtn.gameObject.SetActive(true);
        MilkPanel_Setting.showPause(score);
    }
}
