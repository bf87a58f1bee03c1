/*
 * Shows the three daily tasks for the stored day: their reward icons and counts, progress bars and
 * claim buttons. It also handles claiming each task's reward and the grand prize. Task types,
 * reward types, PlayerPrefs keys and the day value come from MeiRiTaskManager.instance. Progress
 * counters and claim flags are PlayerPrefs entries whose keys end in "|" plus that day value, so a
 * new day value starts them at the default 0. UpdatePanel fills texts and bars, and CheckTaskOk
 * restyles the buttons from progress and flags. GetBut and DaJiangBut write the flags, grant
 * rewards and open a popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MeiRiTaskPanel : MonoBehaviour
{
    public Text task1text;
    public Text task2text;
    public Text task3text;
    /// <summary>
    /// Each reward root and count root needs at least four children, indices 0 to 3. UpdatePanel
    /// hides all four and shows the one chosen by GetJLImageInt or GetJLCountInt.
    /// </summary>
    public Transform jiangliRoot1;
    public Transform shuliangRoot1;
    public Transform jiangliRoot2;
    public Transform shuliangRoot2;
    public Transform jiangliRoot3;
    public Transform shuliangRoot3;
    /// <summary>
    /// Filled images whose fillAmount is clamped progress over target, e.g. 7 of 10 gives 0.7.
    /// </summary>
    public Image taskValue1;
    public Image taskValue2;
    public Image taskValue3;
    public Text task1Valuetext;
    public Text task2Valuetext;
    public Text task3Valuetext;
    /// <summary>
    /// Claim buttons. Each needs an Image and a Button, plus a first child carrying Text and
    /// Outline, all of which CheckTaskOk restyles.
    /// </summary>
    public Transform getBut1;
    public Transform getBut2;
    public Transform getBut3;
    /// <summary>
    /// Reward popup opened by GetBut. Its child 1 and child 2 each hold four variants indexed like
    /// the reward roots. Start wires its own Button to hide it.
    /// </summary>
    public Transform getPanel;
    /// <summary>
    /// Grand prize button. Its parent must contain a child named 大奖文字, which is hidden together
    /// with it once the grand prize is claimed.
    /// </summary>
    public Transform dajiangBut;
    public Transform dajiangPanel;
    private void OnEnable()
    {
        print("刷新界面");
    }
    /// <summary>
    /// Reads the manager's current task and reward types and rewrites names, reward variants and
    /// progress; it writes no saved state.
    /// </summary>
    public void UpdatePanel()
    {
        task1text.text = MeiRiTaskManager.instance.task1.ToString();
        task2text.text = MeiRiTaskManager.instance.task2.ToString();
        task3text.text = MeiRiTaskManager.instance.task3.ToString();

        // All four variants are hidden first so exactly one icon and one count remain active after
        // the lines below.
        for (int i = 0; i < 4; i++)
        {
            jiangliRoot1.GetChild(i).gameObject.SetActive(false);
            jiangliRoot2.GetChild(i).gameObject.SetActive(false);
            jiangliRoot3.GetChild(i).gameObject.SetActive(false);
            shuliangRoot1.GetChild(i).gameObject.SetActive(false);
            shuliangRoot2.GetChild(i).gameObject.SetActive(false);
            shuliangRoot3.GetChild(i).gameObject.SetActive(false);
        }
        jiangliRoot1.GetChild(GetJLImageInt(MeiRiTaskManager.instance.taskjl1)).gameObject.SetActive(true);
        jiangliRoot2.GetChild(GetJLImageInt(MeiRiTaskManager.instance.taskjl2)).gameObject.SetActive(true);
        jiangliRoot3.GetChild(GetJLImageInt(MeiRiTaskManager.instance.taskjl3)).gameObject.SetActive(true);
        shuliangRoot1.GetChild(GetJLCountInt(MeiRiTaskManager.instance.taskjl1)).gameObject.SetActive(true);
        shuliangRoot2.GetChild(GetJLCountInt(MeiRiTaskManager.instance.taskjl2)).gameObject.SetActive(true);
        shuliangRoot3.GetChild(GetJLCountInt(MeiRiTaskManager.instance.taskjl3)).gameObject.SetActive(true);
        // GetTaskJdNow caps progress at the target, so the bar tops out at 1; e.g. 30 of 50 gives
        // 0.6 and the label "30/50".
        taskValue1.fillAmount = GetTaskJdNow(MeiRiTaskManager.instance.task1) / GetTaskJdMax(MeiRiTaskManager.instance.task1);
        taskValue2.fillAmount = GetTaskJdNow(MeiRiTaskManager.instance.task2) / GetTaskJdMax(MeiRiTaskManager.instance.task2);
        taskValue3.fillAmount = GetTaskJdNow(MeiRiTaskManager.instance.task3) / GetTaskJdMax(MeiRiTaskManager.instance.task3);
        task1Valuetext.text = (GetTaskJdNow(MeiRiTaskManager.instance.task1)) +"/" + GetTaskJdMax(MeiRiTaskManager.instance.task1);
        task2Valuetext.text = (GetTaskJdNow(MeiRiTaskManager.instance.task2)) + "/" + GetTaskJdMax(MeiRiTaskManager.instance.task2);
        task3Valuetext.text = (GetTaskJdNow(MeiRiTaskManager.instance.task3)) + "/" + GetTaskJdMax(MeiRiTaskManager.instance.task3);
    }
    /// <summary>
    /// Restyles the three claim buttons and the grand prize button. A task whose capped progress
    /// reaches its target is claimable unless today's claim flag is 1, in which case it shows 已领取
    /// and is disabled. An unfinished task is disabled. Each state gets a fresh Unlit/UIBianHui
    /// material, with _BianHui 1 for disabled states and 0 for the claimable one, and label colour
    /// (0.8,0.8,0.8) or white to match.
    /// </summary>
    public void CheckTaskOk()
    {
        // Each call assigns a new material, so the one from the previous call, recognised by its
        // name cloneMat, is destroyed first rather than left behind on every refresh.
        if (getBut1.GetComponent<Image>().material.name == "cloneMat") Destroy(getBut1.GetComponent<Image>().material);
        if ((GetTaskJdNow(MeiRiTaskManager.instance.task1) / GetTaskJdMax(MeiRiTaskManager.instance.task1)) >= 1)
        {
            var mt = new Material(Shader.Find("Unlit/UIBianHui"));
            mt.name = "cloneMat";
            // Claim flag key is dayTaskOkKey, the 1-based task number, "|" and the stored day
            // value; e.g. task 1 on day value 12 reads dayTaskOkKey + "1|12". GetBut writes the
            // same key from its 0-based index plus 1.
            if (PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayTaskOkKey + 1 + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey))==1)
            {
                getBut1.GetChild(0).GetComponent<Text>().text = "已领取";
                getBut1.GetComponent<Button>().enabled = false;
                getBut1.GetChild(0).GetComponent<Outline>().enabled = false;
                getBut1.GetChild(0).GetComponent<Text>().color = new Color(0.8f, 0.8f, 0.8f);
                mt.SetFloat("_BianHui", 1);
            }
            else
            {
                getBut1.GetChild(0).GetComponent<Outline>().enabled =true;
                getBut1.GetChild(0).GetComponent<Text>().color = new Color(1f, 1f, 1f);
                mt.SetFloat("_BianHui", 0);
                getBut1.GetComponent<Button>().enabled = true;
            }
            getBut1.GetComponent<Image>().material = mt;
        }
        else
        {
            var mt = new Material(Shader.Find("Unlit/UIBianHui"));
            mt.name = "cloneMat";
            mt.SetFloat("_BianHui", 1);
            getBut1.GetComponent<Image>().material = mt;
            getBut1.GetChild(0).GetComponent<Outline>().enabled = false;
            getBut1.GetChild(0).GetComponent<Text>().color = new Color(0.8f, 0.8f, 0.8f);
            getBut1.GetComponent<Button>().enabled = false;
        }
        // Same steps as task 1, using task2 and the flag for task number 2.
        if (getBut2.GetComponent<Image>().material.name == "cloneMat") Destroy(getBut2.GetComponent<Image>().material);
        if ((GetTaskJdNow(MeiRiTaskManager.instance.task2) / GetTaskJdMax(MeiRiTaskManager.instance.task2)) >= 1)
        {
            var mt = new Material(Shader.Find("Unlit/UIBianHui"));
            mt.name = "cloneMat";
            if (PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayTaskOkKey + 2 + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) == 1)
            {
                getBut2.GetChild(0).GetComponent<Text>().text = "已领取";
                getBut2.GetComponent<Button>().enabled = false;
                getBut2.GetChild(0).GetComponent<Outline>().enabled = false;
                getBut2.GetChild(0).GetComponent<Text>().color = new Color(0.8f, 0.8f, 0.8f);
                mt.SetFloat("_BianHui", 1);
            }
            else
            {
                getBut2.GetChild(0).GetComponent<Outline>().enabled = true;
                getBut2.GetChild(0).GetComponent<Text>().color = new Color(1f, 1f, 1f);
                mt.SetFloat("_BianHui", 0);
                getBut2.GetComponent<Button>().enabled = true;
            }
            getBut2.GetComponent<Image>().material = mt;
        }
        else
        {
            var mt = new Material(Shader.Find("Unlit/UIBianHui"));
            mt.name = "cloneMat";
            mt.SetFloat("_BianHui", 1);
            getBut2.GetComponent<Image>().material = mt;
            getBut2.GetChild(0).GetComponent<Outline>().enabled = false;
            getBut2.GetChild(0).GetComponent<Text>().color = new Color(0.8f, 0.8f, 0.8f);
            getBut2.GetComponent<Button>().enabled = false;
        }
        // Same steps again for task3 and the flag for task number 3.
        if (getBut3.GetComponent<Image>().material.name == "cloneMat") Destroy(getBut3.GetComponent<Image>().material);
        if ((GetTaskJdNow(MeiRiTaskManager.instance.task3) / GetTaskJdMax(MeiRiTaskManager.instance.task3)) >= 1)
        {
            var mt = new Material(Shader.Find("Unlit/UIBianHui"));
            mt.name = "cloneMat";
            if (PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayTaskOkKey + 3 + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) == 1)
            {
                getBut3.GetChild(0).GetComponent<Text>().text = "已领取";
                getBut3.GetComponent<Button>().enabled = false;
                getBut3.GetChild(0).GetComponent<Outline>().enabled = false;
                getBut3.GetChild(0).GetComponent<Text>().color = new Color(0.8f, 0.8f, 0.8f);
                mt.SetFloat("_BianHui", 1);
            }
            else
            {
                getBut3.GetChild(0).GetComponent<Outline>().enabled = true;
                getBut3.GetChild(0).GetComponent<Text>().color = new Color(1f, 1f, 1f);
                mt.SetFloat("_BianHui", 0);
                getBut3.GetComponent<Button>().enabled = true;
            }
            getBut3.GetComponent<Image>().material = mt;
        }
        else
        {
            var mt = new Material(Shader.Find("Unlit/UIBianHui"));
            mt.name = "cloneMat";
            mt.SetFloat("_BianHui", 1);
            getBut3.GetComponent<Image>().material = mt;
            getBut3.GetChild(0).GetComponent<Outline>().enabled = false;
            getBut3.GetChild(0).GetComponent<Text>().color = new Color(0.8f, 0.8f, 0.8f);
            getBut3.GetComponent<Button>().enabled = false;
        }

        // The grand prize button is enabled and given its loop animation only when all three of
        // today's claim flags are 1; this block never disables it.
        if (PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayTaskOkKey + 1 + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) == 1 && PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayTaskOkKey + 2 + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) == 1 && PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayTaskOkKey + 3 + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) == 1)
        {
            Util.DoBtnLoopAnim(dajiangBut, 0.15f);
            dajiangBut.GetComponent<Button>().enabled =true;
        }

        // Runs after the block above, so a grand prize already claimed today hides the button even
        // when all three flags are set.
        if (PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayTaskOkKey + "dajiang" + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) == 1)
        {
            dajiangBut.gameObject.SetActive(false);
            dajiangBut.parent.Find("大奖文字").gameObject.SetActive(false);
            dajiangBut.GetComponent<Button>().enabled = false;
        }
    }
    /// <summary>
    /// Maps a reward type to the child index of its icon under a reward root. Types can share an
    /// icon, e.g. 钻石3个 and 钻石8个 both use child 1. 无 and any unlisted value use 0.
    /// </summary>
    int GetJLImageInt(MeiRiTaskJiangLiType m)
    {
        switch (m)
        {
            case MeiRiTaskJiangLiType.无:
                return 0;
            case MeiRiTaskJiangLiType.钻石3个:
                return 1;
            case MeiRiTaskJiangLiType.钻石8个:
                return 1;
            case MeiRiTaskJiangLiType.金币15个:
                return 0;
            case MeiRiTaskJiangLiType.体力药1个:
                return 3;
            case MeiRiTaskJiangLiType.火箭币8个:
                return 2;
            default:
                return 0;
                
        }
    }
    /// <summary>
    /// Maps a reward type to the child index of its count label. Indices are shared too, e.g. 钻石8个
    /// and 火箭币8个 both use child 2, while 无, 体力药1个 and unlisted values use 0.
    /// </summary>
    int GetJLCountInt(MeiRiTaskJiangLiType m)
    {
        switch (m)
        {
            case MeiRiTaskJiangLiType.无:
                return 0;
            case MeiRiTaskJiangLiType.钻石3个:
                return 1;
            case MeiRiTaskJiangLiType.钻石8个:
                return 2;
            case MeiRiTaskJiangLiType.金币15个:
                return 3;
            case MeiRiTaskJiangLiType.体力药1个:
                return 0;
            case MeiRiTaskJiangLiType.火箭币8个:
                return 2;
            default:
                return 0;

        }
    }
    /// <summary>
    /// Reads today's counter for the task from PlayerPrefs under its manager key plus "|" and the
    /// stored day value. A missing key reads as 0. The value is capped at the same target
    /// GetTaskJdMax returns, so e.g. 14 coins earned reads as 10 and the task counts as complete. 无
    /// and unlisted types give 0.
    /// </summary>
    float GetTaskJdNow(MeiRiTaskType m)
    {
        float fl = 0;
        switch (m)
        {
            case MeiRiTaskType.无:
               
                break;
            case MeiRiTaskType.玩小游戏赚取10飞行币:
                fl =(PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey+"|"+ PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 10)
                {
                    fl = 10;
                }
                break;
            case MeiRiTaskType.帮皮皮洗澡1次:
                fl = (PlayerPrefs.GetInt(MeiRiTaskManager.instance.xizaoCountKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            case MeiRiTaskType.收取南瓜1次:
                fl = (PlayerPrefs.GetInt(MeiRiTaskManager.instance.getNanGuaKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            case MeiRiTaskType.玩小游戏获得50金币:
                fl =(PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 50)
                {
                    fl = 50;
                }
                break;
            case MeiRiTaskType.钓鱼1次:
                
                fl = (PlayerPrefs.GetInt(MeiRiTaskManager.instance.diaoyuKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            case MeiRiTaskType.帮皮皮洗手1次:
                
                fl =(PlayerPrefs.GetInt(MeiRiTaskManager.instance.xishouKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            case MeiRiTaskType.挤牛奶1次:
                
                fl =(PlayerPrefs.GetInt(MeiRiTaskManager.instance.jiniunaiKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            case MeiRiTaskType.帮皮皮上厕所1次:
                
                fl =(PlayerPrefs.GetInt(MeiRiTaskManager.instance.shangcesuoKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            case MeiRiTaskType.坐一次火箭:
                
                fl =(PlayerPrefs.GetInt(MeiRiTaskManager.instance.huojianKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            case MeiRiTaskType.弹钢琴1次:
                
                fl =(PlayerPrefs.GetInt(MeiRiTaskManager.instance.gangqingKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            case MeiRiTaskType.打开1次微波炉:
                
                fl =(PlayerPrefs.GetInt(MeiRiTaskManager.instance.weiboluKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            case MeiRiTaskType.打开一次电视:
               
                fl =(PlayerPrefs.GetInt(MeiRiTaskManager.instance.dianshijiKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
                if (fl > 1)
                {
                    fl = 1;
                }
                break;
            default:
                return 0;

        }
    
        return fl;
    }
    /// <summary>
    /// Targets match the caps in GetTaskJdNow. A new task type needs a case in both methods;
    /// without one, this method returns 0.
    /// </summary>
    float GetTaskJdMax(MeiRiTaskType m)
    {
        float fl = 0;
        switch (m)
        {
            case MeiRiTaskType.无:
                break;
            case MeiRiTaskType.玩小游戏赚取10飞行币:
                fl = 10;
                break;
            case MeiRiTaskType.帮皮皮洗澡1次:
                fl = 1;
                break;
            case MeiRiTaskType.收取南瓜1次:
                fl = 1;
                break;
            case MeiRiTaskType.玩小游戏获得50金币:
                fl = 50;
                break;
            case MeiRiTaskType.钓鱼1次:
                fl = 1;
                break;
            case MeiRiTaskType.帮皮皮洗手1次:
                fl = 1;
                break;
            case MeiRiTaskType.挤牛奶1次:
                fl = 1;
                break;
            case MeiRiTaskType.帮皮皮上厕所1次:
                fl = 1;
                break;
            case MeiRiTaskType.坐一次火箭:
                fl = 1;
                break;
            case MeiRiTaskType.弹钢琴1次:
                fl = 1;
                break;
            case MeiRiTaskType.打开1次微波炉:
                fl = 1;
                break;
            case MeiRiTaskType.打开一次电视:
                fl = 1;
                break;
            default:
                return 0;

        }
        return fl;
    }

    /// <summary>
    /// The reward popup's own Button closes it.
    /// </summary>
    void Start()
    {
        getPanel.GetComponent<Button>().onClick.AddListener(HideGetPanel);
    }

    /// <summary>
    /// Claims task i, where i is 0-based (0 to 2), unlike the 1-based numbers in the flag keys. It
    /// writes today's claim flag, grants the reward via MeiRiTaskManager.GetJL and records a
    /// TDGManager event. It then shows the popup with the same icon and count that UpdatePanel
    /// picked.
    /// </summary>
    public void GetBut(int i)
    {
        audioManager.GetInstance().PlaySoundEffect("music/eff/签到");
        // The flag is written before anything else, so the CheckTaskOk calls at the end already
        // see the task as claimed.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.dayTaskOkKey + (i+1) + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
     
        print(PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayTaskOkKey + (i+1) + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)));
        // For i outside 0 to 2 both values stay 0: the popup shows variant 0 and no reward is
        // granted, while the flag for task i+1 is still written.
        int jl=0, jlcount=0;
        switch (i)
        {
            case 0:
               jl=GetJLImageInt(MeiRiTaskManager.instance.taskjl1);
               jlcount = GetJLCountInt(MeiRiTaskManager.instance.taskjl1);
               MeiRiTaskManager.instance.GetJL(MeiRiTaskManager.instance.taskjl1);
                TDGManager.GetInstance().AddEvent("每日任务A完成量");
                break;
            case 1:
                jl = GetJLImageInt(MeiRiTaskManager.instance.taskjl2);
                jlcount = GetJLCountInt(MeiRiTaskManager.instance.taskjl2);
                MeiRiTaskManager.instance.GetJL(MeiRiTaskManager.instance.taskjl2);
                TDGManager.GetInstance().AddEvent("每日任务B完成量");
                break;
            case 2:
                jl = GetJLImageInt(MeiRiTaskManager.instance.taskjl3);
                jlcount = GetJLCountInt(MeiRiTaskManager.instance.taskjl3);
                MeiRiTaskManager.instance.GetJL(MeiRiTaskManager.instance.taskjl3);
                TDGManager.GetInstance().AddEvent("每日任务C完成量");
                break;
            default:
                break;
        }
        // Activates only child jl under popup child 1 and only child jlcount under child 2.
        for (int ck = 0; ck < 4; ck++)
        {
            if (ck != jl)
            {
                getPanel.GetChild(1).GetChild(ck).gameObject.SetActive(false);
            }
            else
            {
                getPanel.GetChild(1).GetChild(ck).gameObject.SetActive(true);
            }
            if (ck != jlcount)
            {
                getPanel.GetChild(2).GetChild(ck).gameObject.SetActive(false);
            }
            else
            {
                getPanel.GetChild(2).GetChild(ck).gameObject.SetActive(true);
            }

        }
        getPanel.gameObject.SetActive(true);

        // Restyles the buttons now and again 0.1 seconds later via Invoke. Each pass destroys the
        // previous cloneMat first, so the repeat does not pile up materials.
        Invoke("CheckTaskOk", 0.1f);
        CheckTaskOk();
    }
    /// <summary>
    /// Claims the grand prize. It writes today's dajiang flag, hides the button, its 大奖文字 label and
    /// the manager's btnGuang object, then draws a random item and shows it in dajiangPanel.
    /// </summary>
    public void DaJiangBut()
    {
        TDGManager.GetInstance().AddEvent("每日任务礼包");
        audioManager.GetInstance().PlaySoundEffect("music/eff/得到宝箱");
        MeiRiTaskManager.instance.btnGuang.SetActive(false);
        // Same key form that CheckTaskOk checks: dayTaskOkKey + "dajiang|" + the stored day value.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.dayTaskOkKey + "dajiang|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
        
        dajiangBut.gameObject.SetActive(false);
        dajiangBut.parent.Find("大奖文字").gameObject.SetActive(false);
        dajiangBut.GetComponent<Button>().enabled = false;
        // Both duplicate notices are reset so only the one for this draw can appear.
        dajiangPanel.Find("重复获得1").gameObject.SetActive(false);
        dajiangPanel.Find("重复获得2").gameObject.SetActive(false);
        // Integer Random.Range excludes its upper bound, so jilv is 0 to 9. Only 9 picks from
        // shipininfos, a 1 in 10 chance, and the other nine values pick from jiajiinfos.
        int jilv = UnityEngine.Random.Range(0, 10);
        if (jilv == 9)
        {
            // Random.Range(1, Length) never picks row 0. Rows are tab-separated: field 0 is the
            // item id, used for the list and the item/sele/ icon path, and field 1 is the
            // displayed name.
            string[] info = MeiRiTaskManager.instance.shipininfos[UnityEngine.Random.Range(1, MeiRiTaskManager.instance.shipininfos.Length)].Split('\t');
            var itemlist = MeiRiTaskManager.instance.avatar.buyClothesItemList;
            // An id already in buyClothesItemList is not added again; 30 gems and the 重复获得2 notice
            // are given instead.
            if (itemlist.Contains(int.Parse(info[0])))
            {
                print(2);
                dajiangPanel.Find("重复获得2").gameObject.SetActive(true);
                MeiRiTaskManager.instance.avatar.AddGem(30);
            }
            else
            {
                MeiRiTaskManager.instance.avatar.buyClothesItemList.Add(int.Parse(info[0]));
            }
            dajiangPanel.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("item/sele/" + info[0]);
            dajiangPanel.Find("名称").GetComponent<Text>().text =(info[1]);
            dajiangPanel.Find("获得").GetComponent<Text>().text ="获得";
        }
        else
        {
            // Same draw from jiajiinfos, again skipping row 0. Here field 2 picks the item/zs/
            // icon and the newjiajukey entry, and field 3 fills the 获得…装扮 text.
            string[] info = MeiRiTaskManager.instance.jiajiinfos[UnityEngine.Random.Range(1, MeiRiTaskManager.instance.jiajiinfos.Length)].Split('\t');
            var itemlist = MeiRiTaskManager.instance.avatar.buyDecorateItemList;
            // An id already in buyDecorateItemList gives 15 gems and the 重复获得1 notice instead.
            if (itemlist.Contains(int.Parse(info[0])))
            {
                print(2);
                dajiangPanel.Find("重复获得1").gameObject.SetActive(true);
                MeiRiTaskManager.instance.avatar.AddGem(15);
            }
            else
            {
                MeiRiTaskManager.instance.avatar.buyDecorateItemList.Add(int.Parse(info[0]));
                // A newly added item sets its newjiajukey flag to 1 and calls
                // QianDao.instance.ShowGouWuCheHongDianDian.
                PlayerPrefs.SetInt(MeiRiTaskManager.instance.newjiajukey + info[2], 1);
                QianDao.instance.ShowGouWuCheHongDianDian();
            }
            // int.Parse throws if field 2 is not an integer, and in that case the panel below is
            // not shown.
            int jiajucostid = int.Parse((info[2]).ToString());
            dajiangPanel.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("item/zs/" + jiajucostid);
            dajiangPanel.Find("名称").GetComponent<Text>().text = (info[1]);
            dajiangPanel.Find("获得").GetComponent<Text>().text = "获得" + info[3]+ "装扮";
        }

        dajiangPanel.gameObject.SetActive(true);
    }
    public void HideDJPanel()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        dajiangPanel.gameObject.SetActive(false);
    }
    void HideGetPanel()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        getPanel.gameObject.SetActive(false);
    }
}
