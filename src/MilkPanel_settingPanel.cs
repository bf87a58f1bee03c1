/*
 * A shared pause and result overlay for mini-games, keeping a best score in PlayerPrefs under
 * saveKey. showPause shows the current score next to the stored best. showOver shows score, count
 * and the old best, stores a new best, and, if a rewarded video is ready, offers a button that
 * pays overScore in gold. Awake and OnDestroy report the start and completion of a mini-game named
 * from eventname.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MilkPanel_settingPanel : MonoBehaviour
{
    public Text pause_score;
    public Text pause_count;

    public Text over_score;
    public Text over_count;
    public Text over_highScore;

    public Transform newHighScore;
    public Transform pause;
    public Transform over;
    public Transform storeBtn;
    public Transform doubleGoldBtn;

    public string saveKey;
    public eventname eventname;

    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        TDGManager.GetInstance().OnBegin("小游戏" + eventname);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        TDGManager.GetInstance().OnCompleted("小游戏" + eventname);
    }

    public void showPause(int score)
    {
        // pause_count shows the stored best score, not a count.
        int old = PlayerPrefs.GetInt(saveKey, 0);
        pause_score.text = score + string.Empty;
        pause_count.text = (old) + string.Empty;
        pause.gameObject.SetActive(true);
        over.gameObject.SetActive(false);
    }

    private int overScore;
    public void showOver(int score, int milkCount)
    {
        // Keeps the count for the reward callback, which pays this amount in gold.
        overScore = milkCount;
        // The double button is optional; if the ad check throws or no video is ready, the button
        // stays hidden.
        if (doubleGoldBtn != null)
        {
            try
            {
                if (ADManager.Instance().RewardedVideoReady())
                {
                    doubleGoldBtn.gameObject.SetActive(true);
                    Util.DoBtnAnim(doubleGoldBtn, 0.15f);
                    EventInterface.AddOnEvent(doubleGoldBtn, Click);
                }
                else
                {
                    doubleGoldBtn.gameObject.SetActive(false);
                }
            }
            catch (Exception)
            {
                doubleGoldBtn.gameObject.SetActive(false);
            }

        }
        over_score.text = score + string.Empty;
        over_count.text = milkCount + string.Empty;
        // The best shown is the value read before the update. For example, with a best of 12 and a
        // score of 15, it shows 12, reveals newHighScore and saves 15; an equal score is not a new
        // best.
        int old = PlayerPrefs.GetInt(saveKey, 0);
        over_highScore.text = old + string.Empty;
        if (old < score)
        {
            newHighScore.gameObject.SetActive(true);
            PlayerPrefs.SetInt(saveKey, score);
        }
        else
        {
            newHighScore.gameObject.SetActive(false);
        }
        pause.gameObject.SetActive(false);
        over.gameObject.SetActive(true);

        // Tells the player's catProperity component that this mini-game, identified by eventname,
        // has ended.
        GameManager.entityManager.Player.OBJ.GetComponent<catProperity>().playMiniGameOver(eventname);
    }

    private void Click(Transform go)
    {
        if (go == doubleGoldBtn)
        {
            // The reward adds overScore gold, adds it to today's mini-game gold counter
            // (miniGamGetGoldKey, "|", day number), shows the doubled figure, and hides the
            // button.
            ADManager.Instance().PlayRewardedVideo(() =>
            {
                TDGManager.GetInstance().AddEvent("小游戏奖励翻倍");
                ((Avatar) GameManager.entityManager.Player).AddGolds(overScore);
                PlayerPrefs.SetInt(
                    MeiRiTaskManager.instance.miniGamGetGoldKey + "|" +
                    PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey),
                    PlayerPrefs.GetInt(
                        MeiRiTaskManager.instance.miniGamGetGoldKey + "|" +
                        PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + overScore);
                over_count.text = overScore * 2 + string.Empty;
                doubleGoldBtn.gameObject.SetActive(false);
            });
        }
          
        
    }
}
