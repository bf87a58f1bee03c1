/*
 * Runs a fly-swatting minigame. A three-second countdown tween starts play, FixedUpdate then
 * spawns path-animated prefabs in batches, AddScore raises the score and level, and Over settles
 * the round. The shared flags isStart and isOver gate spawning: CreateCY clears isStart, and a
 * delayed Invoke of CyTime sets it again. Over turns the score into happiness, gold and oil, adds
 * them to the player and to daily PlayerPrefs totals, and picks revive or plain buttons by
 * rewarded-ad readiness. FuHuo resumes the round and records fuHuoScore, so a later Over pays only
 * for points scored after the revive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class paichangqingPanel : MonoBehaviour
{
    public Text gameScoreText;
    public Text gameLvText;
    public Text getGoldText;
    public Text getOilText;
    public Text hightScore;
    public Text nowSocre;
    public GameObject jsroot;
    public GameObject pausePanel;
    public GameObject overPanel;
    public GameObject updateHightScore;
    public Button goHomeBtn;
    public Button ResBtn;
    public Button DoubleBtn;
    public GameObject daoJiShi;
    public GameObject timeGo;
    public catAnimShow catAni;
    public bool isOver;
    public string[] pipiboxlist;
    Avatar avatar;
    public int guanqiaSpeed;
    public int score;
    public GameObject[] cys;
    public GameObject cyDie;
    public GameObject cyEat;
    public GameObject dcyDie;
    public GameObject dcyEat;
    public GameObject atkTx1;
    public GameObject atkTx2;
    public GameObject atkTx3;
    string saveKey = "pcysave";
    public bool isStart;
    public Transform cyRoot;
    public bool isDouble;
    public GameObject btns1root;
    public GameObject btns2root;
    /// <summary>
    /// Number of ordinary spawns left before prefab index 8 or 9 may be drawn; it drops by one per
    /// spawned item.
    /// </summary>
    public int bosscxCount = 8;
    public bool isCanFuHuo = true;
    int fuHuoScore;//复活前已结算的分数
    public List<GameObject> cyGo = new List<GameObject>();
    void Start()
    {
        TDGManager.GetInstance().OnBegin("小游戏拍苍蝇");

        if (timeGo == null)
        {
            // timeGo only serves as the countdown tween's target, so an empty object is made when
            // none is assigned.
            timeGo = new GameObject();
        }
        TextAsset pipiboxtext = Resources.Load<TextAsset>("Data/cqpipiminigamejiangli");
        string strbox = pipiboxtext.text;
        avatar = (Avatar)GameManager.entityManager.Player;
        // The reward table is split into lines on '\n'; GetGoldCount and GetOilCount read line
        // index 2, split on tabs.
        pipiboxlist = strbox.Split('\n');
        StartTime321Image();
        Init();
    }
    private void OnDestroy()
    {
        TDGManager.GetInstance().OnCompleted("小游戏拍苍蝇"); 
    }
    void Init()
    {
        isDouble = false;
        score = 0;
        fuHuoScore = 0;
        guanqiaSpeed = 0;
        cyGo = new List<GameObject>(); 
        UpdateText();
    }
    private void FixedUpdate()
    {
        // Spawning is polled every physics step, but CreateCY clears isStart, so each batch spawns
        // once until CyTime sets the flag again.
        if (isStart&&!isOver)
        {
            CreateCY();
        }
    }
    void CreateCY()
    {
        if (isOver)
        {
            return;
        } 
        isStart = false;
        int i = 0;
        int sl = 1;
        // Batch size comes from two independent 1-in-9 rolls; the second check overrides the
        // first, so a roll of 8 gives 3 even when the first roll gave 2.
        if (UnityEngine.Random.Range(0, 9)==5)
        {
            sl = 2;
        }
        if (UnityEngine.Random.Range(0, 9) == 8)
        {
            sl = 3;
        }
        for (int k = 0; k < sl; k++)
        {
            // When the counter reaches zero, the draw widens to indices 0..9. Drawing 8 or 9
            // resets the counter to 8..13, while drawing 0..7 leaves it at zero, so the next draw
            // also uses all ten. cys must hold at least ten prefabs.
            if (bosscxCount<=0)
            {
                i = UnityEngine.Random.Range(0, 10);
                if (i==8||i==9)
                {
                    bosscxCount = UnityEngine.Random.Range(8, 14);
                }
            }
            else
            {
                bosscxCount--;
                i = UnityEngine.Random.Range(0, 8);
            } 
            GameObject go = GameObject.Instantiate(cys[i], cyRoot);
            // Each level cuts 0.1 s from the instance's path duration, with a floor of 1 s; for
            // example, a 4 s path at level 12 becomes 2.8 s.
            go.GetComponent<DG.Tweening.DOTweenPath>().duration -= ((float)guanqiaSpeed)/10;
            if (go.GetComponent<DG.Tweening.DOTweenPath>().duration<=1)
            {
                go.GetComponent<DG.Tweening.DOTweenPath>().duration = 1;
            }

            // Tracked so DesGo can destroy leftovers. Entries are not removed when destroyed,
            // which is why DesGo checks for null.
            this.cyGo.Add(go);
            go.SetActive(true);
        } 
        // Invoke runs on scaled time, so a pause with timeScale 0 also holds back the next batch.
        Invoke("CyTime", UnityEngine.Random.Range(1f, 2f));
    }
    public void UpdateText()
    {
        gameScoreText.text = score.ToString();
        gameLvText.text = guanqiaSpeed.ToString();
    }
    void CyTime()
    {
        if (isOver)
        {
            return;
        } 
        isStart = true;
    }
    public void AddScore(int hp)
    {
        //喵 拍 苍蝇
        catAni.catAnimShowCb("get");
        score += hp;
        // The level rises when score exceeds 6 × level + 6, at most one step per call; for
        // example, at level 0 a score of 7 reaches level 1.
        if (score>(guanqiaSpeed*6+6))
        {
            guanqiaSpeed++;
        }
        

    }
    public void DesGo()
    {
        for (int i = 0; i < this.cyGo.Count; i++)
        {
            if (this.cyGo[i] != null)
            {
                Destroy(this.cyGo[i]);
            }
        }
    }
    public void StartTime321Image()
    {
        daoJiShi.SetActive(true);
        // Moving timeGo over 3 s acts as the countdown timer; its callback enables spawning and
        // clears isOver.
        timeGo.transform.DOMoveX(1, 3f).OnComplete(delegate ()
        {
            isStart = true;
            daoJiShi.SetActive(false);
            isOver = false;
        });
    }
    public void Over()
    {

        catAni.catAnimShowCb("fail");
        isStart = false;
        isOver = true;
        DesGo();
        // Integer division pays one happiness per 20 points, minus what was already paid before a
        // revive. For example, score 65 after reviving at 30 gives 3 − 1 = 2.
        avatar.happy += (score/20) - (fuHuoScore/20);
        
        try
        {
            // The revive buttons appear only when an ad is ready and no revive has been used; any
            // exception from the ad manager falls back to the plain buttons.
            if(GetInstance<ADManager>.Instance().RewardedVideoReady()&&isCanFuHuo)
            {

                btns2root.SetActive(true);
                btns1root.SetActive(false);
            }
            else
            {
                btns2root.SetActive(false);
                btns1root.SetActive(true);
            }
           
        }
        catch
        {
            btns2root.SetActive(false);
            btns1root.SetActive(true);
        }
        
        if (DoubleBtn != null)
        {
           

                try
                {
                    if(GetInstance<ADManager>.Instance().RewardedVideoReady())
                    {
                        DoubleBtn.gameObject.SetActive(true);
                        // Clicking the double button runs DoubleGold, which pays the round's
                        // reward a second time after the ad.
                        EventInterface.AddOnEvent(DoubleBtn.transform, DoubleGold);
                    }
                    else
                    {
                        DoubleBtn.gameObject.SetActive(false);
                    }
                
                }
                catch
                {

                }
            
            
            
        }
        
        // The best score is stored under saveKey plus "hightscore"; a missing key reads as 0.
        int hightscore = PlayerPrefs.GetInt(saveKey + "hightscore");
        if (score > hightscore)
        {
            updateHightScore.SetActive(true);
            PlayerPrefs.SetInt(saveKey + "hightscore", score);
            hightscore = PlayerPrefs.GetInt(saveKey + "hightscore");
        }
        else
        {
            updateHightScore.SetActive(false);
        }
        nowSocre.text = score.ToString();
        hightScore.text = hightscore.ToString();
        getGoldText.text = GetGoldCount().ToString();
        getOilText.text = GetOilCount().ToString();
        // Daily totals are keyed by the task manager's gold or oil key, then "|", then the stored
        // day value; this round's amount is added to what is there.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());
        avatar.coin += GetGoldCount();
        avatar.oil += GetOilCount();
        avatar.writeToDB(null);
        pausePanel.SetActive(false);
        overPanel.SetActive(true);
        jsroot.SetActive(true);
        if(GetInstance<ADManager>.Instance().InterstitialReady())
        {
            TDGManager.GetInstance().AddEvent("小游戏结算界面");
            GetInstance<ADManager>.Instance().showInter();
        }
    }
    
    public int GetGoldCount()
    {
        int i = 0;
        string[] pipilvhangtiao = pipiboxlist[2].Split('\t');
        int showCsz = int.Parse(pipilvhangtiao[1]);
        i = (score / showCsz) - (fuHuoScore / showCsz);
        return i;
    }
    /// <summary>
    /// Same formula as gold, using column 2 as the step.
    /// </summary>
    public int GetOilCount()
    {
        int i = 0;
        string[] pipilvhangtiao = pipiboxlist[2].Split('\t');
        int showCsz = int.Parse(pipilvhangtiao[2]);
        i = (score / showCsz) - (fuHuoScore / showCsz);
        return i;
    }
    public void DoubleGold(Transform go)
    {
        isDouble = true;
        // isDouble is set before playback. The callback adds the same gold and oil again, which
        // doubles the round's reward, and hides the button.
        GetInstance<ADManager>.Instance().PlayRewardedVideo(() =>
        { 
            TDGManager.GetInstance().AddEvent("小游戏奖励翻倍");
            DoubleBtn.gameObject.SetActive(false);
            PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
            PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());
            avatar.coin += GetGoldCount();
            avatar.oil += GetOilCount();
            avatar.writeToDB(null);
        });
    }
    public void Pause()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // A timeScale of 0 freezes the tweens and the pending CyTime Invoke; the panel shows the
        // current and stored best scores.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        overPanel.SetActive(false);
        pausePanel.transform.Find("curScore").GetComponent<Text>().text = score.ToString();
        pausePanel.transform.Find("maxScore").GetComponent<Text>().text = PlayerPrefs.GetInt(saveKey + "hightscore").ToString();
        jsroot.SetActive(true);
    }
    public void PauseHide()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        overPanel.SetActive(false);
        jsroot.SetActive(false);
    }
    public void GoHome()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Time.timeScale = 1;
        if (timeGo != null)
        {
            Destroy(timeGo);
        }
        print("GoHome");
        // Destroying the panel triggers OnDestroy, which reports completion.
        Destroy(this.gameObject);
    }
    public void ResGame()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Setting isOver first makes any pending CyTime return without re-enabling spawning. The
        // countdown later sets isStart and clears isOver again.
        isOver = true;
        isStart = false;
        DesGo();
        Time.timeScale = 1;
        print("Res");
        Init();
        StartTime321Image();
        pausePanel.SetActive(false);
        overPanel.SetActive(false);
        jsroot.SetActive(false);
    }
    public void FuHuoBtn()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Revive is cleared before the ad plays, so it is spent even if the video never completes;
        // ResGame does not reset it.
        isCanFuHuo = false;
        GetInstance<ADManager>.Instance().PlayRewardedVideo(()=>
        { 
            TDGManager.GetInstance().AddEvent("小游戏广告复活");
            FuHuo();
        });
        
    }
    public void FuHuo()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        overPanel.SetActive(false);
        jsroot.SetActive(false);
        // Score and level carry over, while fuHuoScore marks the points already paid so the next
        // Over pays only for the rest.
        fuHuoScore = score;
        isStart = true;
        isOver = false;
    }
}
