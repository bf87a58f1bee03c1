/*
 * Runs a timed climbing minigame in which each jump, by the A or D keys or the public jump
 * methods, lands the player on the left or right side of the next row while the map scrolls down
 * under them. Init builds rows through CreateMap, which keeps a code list and an object list per
 * side that stay index-aligned by row. Each jump reads the landed row's code in CheckDie, adds
 * rows ahead and hides old ones. A countdown in Update ends the run through Over at zero, and time
 * items from CreateItem get a reference back to this panel. Over saves the high score in
 * PlayerPrefs and pays gold and oil, derived from the score and a table loaded in Start, into the
 * avatar; ResGame destroys every spawned object and calls Init again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class pashuPanel : MonoBehaviour
{
    public Text gameScoreText;
    public Text gameLvText;
    public Text hightScoreText;
    public Text nowSocreText;
    public Text getGoldText;
    public Text getOilText;
    public GameObject jsroot;//奖励根节点
    public GameObject pausePanel;
    public GameObject overPanel;
    public GameObject updateHightScore;//新记录标签

    public Button goHomeBtn;
    public Button ResBtn;
    public Button DoubleBtn;
    public GameObject daoJiShi;
    public GameObject timeGo;
    public catAnimShow catAni;
    public bool isOver;
    /// <summary>
    /// Lines of the reward text asset loaded in Start; GetGoldCount and GetOilCount read
    /// tab-separated columns from the line at index 10.
    /// </summary>
    public string[] pipiboxlist;
    Avatar avatar;
    #region map

    public Transform mapRoot;
    public Transform shuzhiRoot;
    public Transform shuRoot;
    public Transform oneShuZhi1;
    public Transform oneShuZhi2;
    public Transform oneShu;
    /// <summary>
    /// Prefabs cloned by CreateShuZhi with the index CreateMap passes; indexes 0 to 5 are used, so
    /// at least six entries are needed.
    /// </summary>
    public GameObject[] shuzhigo;
    public GameObject shu;
    /// <summary>
    /// Trunk segments, each placed 10 units above the previous one; their count also decides when
    /// CreateMap adds the next segment.
    /// </summary>
    public List<GameObject> shus=new List<GameObject>() ;
    /// <summary>
    /// Per-row side codes, parallel by index to shuzhiLs and shuzhiRs: 0 is an empty side that ends
    /// the run, 1 is a piece that plays its break trigger and ends the run, and 2 is the side that
    /// is safe to land on. CreateMap gives every row exactly one side with code 2.
    /// </summary>
    public List<int> shuzhiIndexsL=new List<int>() ;
    public List<int> shuzhiIndexsR =new List<int>();
    /// <summary>
    /// Row objects per side; index i is row i, and both sides of a row are created at the same y.
    /// </summary>
    public List<GameObject> shuzhiLs=new List<GameObject>();
    public List<GameObject> shuzhiRs=new List<GameObject>();

    #endregion

    #region  player
    public Transform player;
    public Animator playerAni;
    /// <summary>
    /// Rows climbed so far; it is the score and also the index of the row the next jump lands on.
    /// </summary>
    public int playerIndex = 0;
    public Transform p1;
    public Transform p2;
    #endregion

    #region  bg
    /// <summary>
    /// SetBgColor reads indexes 0 to 6, so at least seven colors are needed.
    /// </summary>
    public Color[] bgColors;//按10m变化
    public Image bg;
    #endregion

    #region  time
    public Image timeImage;
    private string saveKey = "pashusave";

    /// <summary>
    /// Full length of the countdown; nowtime starts here and AddTime never raises nowtime above it.
    /// </summary>
    public float time;
    public float nowtime;
    public bool isStart;
    public GameObject timePrefab;
    public List<GameObject> timePrefabs;
    public float timeItemAddTime = 5;
    #endregion

    public CanvasGroup xingkong;

    void Start()
    {
        TDGManager.GetInstance().OnBegin("小游戏爬树");
        // An empty object is created when none is assigned, so GoHome always has something to
        // destroy.
        if (timeGo == null)
        {
            timeGo = new GameObject();
        }
        string s = Resources.Load<TextAsset>("Data/cqpipiminigamejiangli").text;
        avatar = (Avatar)GameManager.entityManager.Player;
        pipiboxlist = s.Split('\n');
        Init();
        playerAni = player.GetComponent<Animator>();
    }
    void OnDestroy()
    {
        TDGManager.GetInstance().OnCompleted("小游戏爬树");
    }
    /// <summary>
    /// Resets all run state and builds the first 30 rows; the lists are replaced rather than
    /// cleared, so objects from an earlier run have to be destroyed before this runs, as ResGame
    /// does.
    /// </summary>
    void Init()
    {
        targety = 0;
        isDie = false;
        bg.color = bgColors[0];
        onMove = false;
        Time.timeScale = 1;
        mapRoot.localPosition = new Vector3(0, 122, 0);
        shuzhiIndexsL = new List<int>();
        shuzhiIndexsR = new List<int>();
        playerIndex = 0;
        shuzhiLs = new List<GameObject>();
        shuzhiRs = new List<GameObject>();
        shus = new List<GameObject>();
        player.localPosition = new Vector3(0, -230, 0);
        xingkong.alpha = 0;
        timePrefabs = new List<GameObject>();
        nowtime = time;
        UpdateTimeUi();
        isStart = true;
        for (int i = 0; i < 30; i++)
        {
            CreateMap();
        }
        gameScoreText.text = playerIndex.ToString();
    }

    /// <summary>
    /// Over sets isStart to false, so the countdown ends the run only once and the keys are ignored
    /// from then on.
    /// </summary>
    void Update()
    {
        if (isStart)
        {
            nowtime -= Time.deltaTime;
            UpdateTimeUi();
            if (nowtime < 0)
            {
                nowtime = 0;
                isDie = true;
                Over();
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                PlayerJumpL();
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                PlayerJumpR();
            }
        }
    }

    /// <summary>
    /// Subtracted from a row's y to get the player's landing y in both jump methods.
    /// </summary>
    public float h;
    /// <summary>
    /// Multiplies the number of steps into a 30-step band to get the lerp factor in SetBgColor; for
    /// example 1/30 reaches the next color at the end of the band.
    /// </summary>
    public float cb;
    public bool isDie;
    public Tweener pt;
    public Tweener mt;
    /// <summary>
    /// Accumulated world y the map is tweened toward; 0 means not set yet, which Init restores, so
    /// the first jump past row 1 computes it from the map's current y.
    /// </summary>
    private float targety;
    /// <summary>
    /// Left jump: aims at p1's x and the next row's y minus h, scrolls the map down by one row gap,
    /// advances the score and checks the landing with CheckDie(0).
    /// </summary>
    public void PlayerJumpL()
    {
        if (isDie)
        {
            return;
        }
        player.localScale = new Vector3(100, 100, 1);
        playerAni.SetTrigger("jump");
        audioManager.GetInstance().PlaySoundEffect("music/eff/爬树跳");
        // Integer Random.Range excludes the upper bound, so values run from 0 to 14 and matching 9
        // gives a 1 in 15 chance of a time item once past row 15.
        if (playerIndex > 15 && UnityEngine.Random.Range(0, 15) == 9)
        {
            CreateItem();
        }
        // Running tweens are killed so a quick second jump starts from the current positions
        // instead of competing with the unfinished moves.
        if (pt!=null)
        {
            pt.Kill();
        }
        if (mt != null)
        {
            mt.Kill();
        }
        onMove = true;
        // The y is read from shuzhiRs even on a left jump, which works because both sides of a row
        // share one y.
        Vector3 pos = new Vector3(p1.position.x, shuzhiRs[playerIndex].transform.position.y - h, player.position.z);
        upy = player.position.y;
        if (playerIndex> 1)
        {
            // Adding onto the last target instead of reading mapRoot's y keeps the scroll exact
            // even when the previous tween was killed midway; with the map at y 5 and rows 1 apart
            // the target becomes 4, then 3 on the next jump.
            if (targety!=0)
            {
                targety -= (shuzhiLs[playerIndex].transform.position.y - shuzhiLs[playerIndex-1].transform.position.y);
            }
            else
            {
                targety = mapRoot.position.y - (shuzhiLs[playerIndex].transform.position.y - shuzhiLs[playerIndex - 1].transform.position.y);
            }
            mt = mapRoot.DOMoveY(targety,0.2f);
        }
        else
        {
            // For the first two jumps the map just moves down 1 from wherever it is now.
            mt = mapRoot.DOMoveY(mapRoot.position.y - 1, 0.3f);
        }

        SetBgColor();
        pt = player.DOMove(pos, 0.4f).OnComplete(delegate ()
        {
            return;
        });
        playerIndex++;
        // Keeps more than 10 rows ahead of the player, which CreateItem relies on when it reads
        // row playerIndex + 6. Example: with 30 rows, reaching row 20 adds 30 more; at row 50,
        // rows 0 to 39 are hidden and 30 more are added.
        if (playerIndex >= shuzhiIndexsL.Count - 10)
        {
            if (playerIndex>20)
            {
                // Rows are deactivated, not removed, so list indexes still line up with
                // playerIndex.
                for (int i = 0; i < playerIndex - 10; i++)
                {
                    shuzhiRs[i].SetActive(false);
                    shuzhiLs[i].SetActive(false);
                    print(233);
                }
            }

            for (int i = 0; i < 30; i++)
            {
                CreateMap();
            }
        }
        // Checks the row just landed on, because playerIndex has already been advanced.
        CheckDie(0);
        gameScoreText.text = playerIndex.ToString();
    }

    private void UpdateTimeUi()
    {
        // The fill runs from 1 with a full countdown down to 0 when the time is used up.
        timeImage.fillAmount = nowtime / time;
    }

    /// <summary>
    /// Right-side counterpart of PlayerJumpL: a negative x scale flips the sprite, p2 gives the x,
    /// and CheckDie(1) checks the right code list.
    /// </summary>
    public void PlayerJumpR()
    {
        if (isDie)
        {
            return;
        }
        player.localScale = new Vector3(-100, 100, 1);
        playerAni.SetTrigger("jump");
        audioManager.GetInstance().PlaySoundEffect("music/eff/爬树跳");
        onMove = true;
        if (playerIndex > 15 && UnityEngine.Random.Range(0, 15) == 9)
        {
            CreateItem();
        }
        if (pt != null)
        {
            pt.Kill();
        }
        if (mt != null)
        {
            mt.Kill();
        }
        print(mapRoot.position.y - player.position.y);
        if (playerIndex > 1)
        {
            if (targety != 0)
            {
                targety -= (shuzhiRs[playerIndex].transform.position.y - shuzhiRs[playerIndex - 1].transform.position.y);
            }
            else
            {
                targety = mapRoot.position.y - (shuzhiRs[playerIndex].transform.position.y - shuzhiRs[playerIndex - 1].transform.position.y);
            }
            mt = mapRoot.DOMoveY(targety, 0.2f);
        }
        else
        {
            mt = mapRoot.DOMoveY(mapRoot.position.y - 1, 0.3f);
        }
        Vector3 pos = new Vector3(p2.position.x, shuzhiRs[playerIndex].transform.position.y - h, player.position.z);
        upy = player.position.y;
        SetBgColor();
        pt = player.DOMove(pos, 0.4f).OnComplete(delegate ()
        {
            return;
        });
        playerIndex++;
        if (playerIndex >= shuzhiIndexsL.Count - 10)
        {
            if (playerIndex > 20)
            {
                for (int i = 0; i < playerIndex - 10; i++)
                {
                    shuzhiRs[i].SetActive(false);
                    shuzhiLs[i].SetActive(false);
                }
                print(233);
            }

            for (int i = 0; i < 30; i++)
            {
                CreateMap();
            }
        }
        CheckDie(1);
        gameScoreText.text = playerIndex.ToString();
    }
    /// <summary>
    /// Example: time 20, nowtime 18 and timeItemAddTime 5 give 23, which is clamped to 20.
    /// </summary>
    public void AddTime()
    {
        nowtime +=timeItemAddTime;
        if (nowtime>time)
        {
            nowtime = time;
        }
        UpdateTimeUi();
    }

    public bool onMove;
    public float upy;
    /// <summary>
    /// LR 0 reads the left codes and 1 the right ones. Codes 0 and 1 set isDie, which blocks
    /// further jumps, and call Over; code 1 also fires the piece's break trigger when it has an
    /// Animator. Code 2 and any other value let the run continue.
    /// </summary>
    private void CheckDie(int LR)
    {
        if (LR == 0)
        {
            switch (shuzhiIndexsL[playerIndex - 1])
            {
                case 0:
                    isDie = true;
                    onMove = true;
                    Over();
                    break;
                case 1:
                    isDie = true;
                    onMove = true;
                    var r1 = shuzhiLs[playerIndex - 1].GetComponent<Animator>();
                    if (r1 != null)
                    {
                        r1.SetTrigger("duanlie");
                    }
                    Over();
                    break;
                case 2:
                    break;
                default:
                    break;
            }
        }
        else if (LR == 1)
        {
            switch (shuzhiIndexsR[playerIndex - 1])
            {
                case 0:
                    isDie = true;
                    onMove = true;
                    Over();
                    break;
                case 1:
                    isDie = true;
                    onMove = true;
                    var r1 = shuzhiRs[playerIndex - 1].GetComponent<Animator>();
                    if (r1 != null)
                    {
                        r1.SetTrigger("duanlie");
                    }
                    Over();
                    break;
                case 2:
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Places a time item 0.4 above the safe side of the row six ahead. Every row has one side with
    /// code 2, so one of the two branches applies. Parenting to mapRoot makes the item scroll with
    /// the rows, and the timePrefabs list lets ResGame destroy it.
    /// </summary>
    public void CreateItem()
    {
        var go = Instantiate(timePrefab, mapRoot);
        if (shuzhiIndexsR[playerIndex+6]==2)
        {
            go.transform.position = new Vector3(p2.position.x, shuzhiRs[playerIndex + 6].transform.position.y + 0.4f, player.position.z);
        }
        else if (shuzhiIndexsL[playerIndex + 6] == 2)
        {
            go.transform.position = new Vector3(p1.position.x, shuzhiLs[playerIndex + 6].transform.position.y + 0.4f, player.position.z);
        }
        go.SetActive(true);
        go.GetComponent<pashuTimeItem>().psPanel = this;//给时间道具赋值，为了可以加时间
        timePrefabs.Add(go);
    }
    /// <summary>
    /// 10m换颜色
    /// </summary>
    /// 
    private void SetBgColor()
    {
        // Each band of 30 steps blends one color into the next with factor (steps into band) × cb,
        // and Color.Lerp clamps that factor to 0..1. With cb at 1/30, step 45 gives 0.5 between
        // colors 1 and 2. Past 180 the color is left unchanged.
        if (playerIndex <= 30)
        {
            bg.color = UnityEngine.Color.Lerp(bgColors[0], bgColors[1], playerIndex * cb);
        }
        else if (playerIndex <= 60)
        {
            bg.color = UnityEngine.Color.Lerp(bgColors[1], bgColors[2], (playerIndex - 30) * cb);
        }
        else if (playerIndex <= 90)
        {
            bg.color = UnityEngine.Color.Lerp(bgColors[2], bgColors[3], (playerIndex - 60) * cb);
        }
        else if (playerIndex <= 120)
        {
            bg.color = UnityEngine.Color.Lerp(bgColors[3], bgColors[4], (playerIndex - 90) * cb);
        }
        else if (playerIndex <= 150)
        {
            bg.color = UnityEngine.Color.Lerp(bgColors[4], bgColors[5], (playerIndex - 120) * cb);
        }
        else if (playerIndex <= 180)
        {
            bg.color = UnityEngine.Color.Lerp(bgColors[5], bgColors[6], (playerIndex - 150) * cb);
            // The star-field group is faded in only while its alpha is still 0.
            if (xingkong.alpha == 0)
            {
                xingkong.DOFade(1, 2);
            }
        }
    }
    /// <summary>
    /// Adds one row one unit above the higher of the last left and right objects, or above
    /// oneShuZhi1 for the first row. The layout is picked at random from ten, and layouts 6 to 9
    /// repeat 0, 1, 3 and 4, so those four come up twice as often.
    /// </summary>
    private void CreateMap()
    {
        Transform last = null;
        if (shuzhiLs.Count == 0 && shuzhiRs.Count == 0)
        {
            last = oneShuZhi1.transform;
        }
        else if (shuzhiLs.Count == 0 && shuzhiRs.Count != 0)
        {
            last = shuzhiRs[shuzhiRs.Count - 1].transform;
        }
        else if (shuzhiLs.Count != 0 && shuzhiRs.Count == 0)
        {
            last = shuzhiLs[shuzhiLs.Count - 1].transform;
        }
        else if (shuzhiLs.Count != 0 && shuzhiRs.Count != 0)
        {
            if (shuzhiLs[shuzhiLs.Count - 1].transform.position.y > shuzhiRs[shuzhiRs.Count - 1].transform.position.y)
            {
                last = shuzhiLs[shuzhiLs.Count - 1].transform;
            }
            else
            {
                last = shuzhiRs[shuzhiRs.Count - 1].transform;
            }
        }
        // Range(0, 10) returns 0 to 9, so each call adds exactly one code and one object to each
        // side, keeping all four lists index-aligned.
        switch (UnityEngine.Random.Range(0, 10))
        {
            case 0:
                shuzhiIndexsL.Add(2);
                shuzhiIndexsR.Add(0);
                shuzhiLs.Add(CreateShuZhi(0, last));
                shuzhiRs.Add(CreateShuZhiNullR(0, last));
                break;
            case 1:
                shuzhiIndexsL.Add(2);
                shuzhiIndexsR.Add(0);
                shuzhiLs.Add(CreateShuZhi(1, last));
                shuzhiRs.Add(CreateShuZhiNullR(0, last));
                break;
            case 2:
                // Layouts 2 and 5 are the only ones with a code 1 piece, so on average 2 rows in
                // 10 have a breakable piece beside the safe side.
                shuzhiIndexsL.Add(1);
                shuzhiIndexsR.Add(2);
                shuzhiLs.Add(CreateShuZhi(2, last));
                shuzhiRs.Add(CreateShuZhi(3, last));
                break;
            case 3:
                shuzhiIndexsL.Add(0);
                shuzhiIndexsR.Add(2);
                shuzhiLs.Add(CreateShuZhiNullL(0, last));
                shuzhiRs.Add(CreateShuZhi(3, last));
                break;
            case 4:
                shuzhiIndexsL.Add(0);
                shuzhiIndexsR.Add(2);
                shuzhiLs.Add(CreateShuZhiNullL(0, last));
                shuzhiRs.Add(CreateShuZhi(4, last));
                break;
            case 5:
                shuzhiIndexsL.Add(2);
                shuzhiIndexsR.Add(1);
                shuzhiRs.Add(CreateShuZhi(5, last));
                shuzhiLs.Add(CreateShuZhi(0, last));
                break;
            case 6:
                shuzhiIndexsL.Add(2);
                shuzhiIndexsR.Add(0);
                shuzhiLs.Add(CreateShuZhi(0, last));
                shuzhiRs.Add(CreateShuZhiNullR(0, last));
                break;
            case 7:
                shuzhiIndexsL.Add(2);
                shuzhiIndexsR.Add(0);
                shuzhiLs.Add(CreateShuZhi(1, last));
                shuzhiRs.Add(CreateShuZhiNullR(0, last));
                break;
            case 8:
                shuzhiIndexsL.Add(0);
                shuzhiIndexsR.Add(2);
                shuzhiLs.Add(CreateShuZhiNullL(0, last));
                shuzhiRs.Add(CreateShuZhi(3, last));
                break;
            case 9:
                shuzhiIndexsL.Add(0);
                shuzhiIndexsR.Add(2);
                shuzhiLs.Add(CreateShuZhiNullL(0, last));
                shuzhiRs.Add(CreateShuZhi(4, last));
                break;
            default:
                break;
        }
        // Adds a trunk segment when the row count reaches 8, 18, 28 and so on, one segment per 10
        // rows.
        if (shuzhiIndexsL.Count >= 8 + shus.Count * 10)
        {
            CreateShu();
        }
    }
    /// <summary>
    /// Clones the empty-side template one unit above upShuzhi; unlike CreateShuZhi it does not
    /// activate the clone.
    /// </summary>
    private GameObject CreateShuZhiNullL(int r, Transform upShuzhi)
    {
        GameObject shuzhi = Instantiate(oneShuZhi1.gameObject, shuzhiRoot);
        shuzhi.transform.position = new Vector3(shuzhi.transform.position.x, upShuzhi.position.y + 1, shuzhi.transform.position.z);
        return shuzhi;
    }
    private GameObject CreateShuZhiNullR(int r, Transform upShuzhi)
    {
        GameObject shuzhi = Instantiate(oneShuZhi2.gameObject, shuzhiRoot);
        shuzhi.transform.position = new Vector3(shuzhi.transform.position.x, upShuzhi.position.y + 1, shuzhi.transform.position.z);
        return shuzhi;
    }
    /// <summary>
    /// Clones shuzhigo[r] one unit above upShuzhi and activates it.
    /// </summary>
    private GameObject CreateShuZhi(int r, Transform upShuzhi)
    {
        GameObject shuzhi = Instantiate(shuzhigo[r], shuzhiRoot);
        shuzhi.transform.position = new Vector3(shuzhi.transform.position.x, upShuzhi.position.y + 1, shuzhi.transform.position.z);
        shuzhi.SetActive(true);
        return shuzhi;
    }
    /// <summary>
    /// The first segment sits 10 above the shu template, and each later one sits 10 above the
    /// previous segment.
    /// </summary>
    private void CreateShu()
    {
        GameObject shuzhi = Instantiate(shu, shuRoot);
        if (shus.Count == 0)
        {
            shuzhi.transform.position = new Vector3(shuzhi.transform.position.x, shu.transform.position.y + 10, shuzhi.transform.position.z);
        }
        else
        {
            shuzhi.transform.position = new Vector3(shuzhi.transform.position.x, shus[shus.Count - 1].transform.position.y + 10, shuzhi.transform.position.z);
        }
        shus.Add(shuzhi);
    }
    /// <summary>
    /// Ends the run: it stops the countdown, shows the result panel, records a new high score, and
    /// pays gold and oil into the avatar, which is then saved.
    /// </summary>
    public void Over()
    {
        isStart = false;
        player.gameObject.SetActive(false);
        // Integer division, so a score of 45 adds 2.
        avatar.happy += playerIndex / 20;
        if (DoubleBtn != null)
        {
            // Any exception from the ad check hides the double button instead of stopping the rest
            // of Over.
            try
            {
                if (ADManager.Instance().RewardedVideoReady())
                {
                    DoubleBtn.gameObject.SetActive(true);
                    EventInterface.AddOnEvent(DoubleBtn.transform, DoubleGold);
                }
                else
                {
                    DoubleBtn.gameObject.SetActive(false);
                }
            }
            catch (Exception e)
            {
                DoubleBtn.gameObject.SetActive(false);
            }
        }
        pausePanel.SetActive(false);
        // Turning the panel off before turning it on re-runs its enable callbacks even when it was
        // already showing.
        overPanel.SetActive(false);
        overPanel.SetActive(true);
        // GetInt returns 0 when nothing is stored, so any score above 0 sets the first record.
        var p = PlayerPrefs.GetInt(saveKey + "hightscore");
        if (playerIndex > p)
        {
            updateHightScore.SetActive(true);
            PlayerPrefs.SetInt(saveKey + "hightscore", this.playerIndex);
            p = PlayerPrefs.GetInt(saveKey + "hightscore");
        }
        else
        {
            updateHightScore.SetActive(false);
        }
        nowSocreText.text = this.playerIndex.ToString();
        hightScoreText.text = p.ToString();
        getGoldText.text = GetGoldCount().ToString();
        getOilText.text = GetOilCount().ToString();

        // Adds this run's gold and oil to daily totals stored under each key plus "|" plus the
        // stored day value.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());

        avatar.coin += GetGoldCount();
        avatar.oil += GetOilCount();
        avatar.writeToDB();
        jsroot.SetActive(true);
        if (ADManager.Instance().InterstitialReady())
        {
            TDGManager.GetInstance().AddEvent("小游戏结算界面");
            ADManager.Instance().showInter();
        }
    }
    /// <summary>
    /// Handler for the double button. When the rewarded video callback fires, it pays the same gold
    /// and oil as Over a second time, which doubles the reward, and hides the button.
    /// </summary>
    public void DoubleGold(Transform go)
    {
        ADManager.Instance().PlayRewardedVideo(delegate ()
        {

            TDGManager.GetInstance().AddEvent("小游戏奖励翻倍");
            //把金币加上
            DoubleBtn.gameObject.SetActive(false);
            PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
            PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());

            avatar.coin += GetGoldCount();
            avatar.oil += GetOilCount();
            avatar.writeToDB();
        });
    }
    public int GetGoldCount()
    {
        int g = 0;
        string[] b1 = pipiboxlist[10].Split('\t');
        int s = int.Parse(b1[1]);
        g = this.playerIndex / s;
        return g;
    }
    public int GetOilCount()
    {
        int g = 0;
        string[] b1 = pipiboxlist[10].Split('\t');
        int s = int.Parse(b1[2]);
        g = this.playerIndex / s;
        return g;
    }

    /// <summary>
    /// A timeScale of 0 makes deltaTime 0, which freezes the countdown, and it also freezes the
    /// DOTween moves that run on scaled time.
    /// </summary>
    public void Pause()
    {
        player.gameObject.SetActive(false);
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        overPanel.SetActive(false);//暂停了就不会出现结束UI
        jsroot.SetActive(true);
        // The score labels are found by the child names curScore and maxScore under pausePanel.
        pausePanel.transform.Find("curScore").GetComponent<Text>().text = playerIndex.ToString();
        pausePanel.transform.Find("maxScore").GetComponent<Text>().text = PlayerPrefs.GetInt(saveKey + "hightscore").ToString();
        overPanel.SetActive(false);
    }

    public void PauseHide()
    {
        player.gameObject.SetActive(true);
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        overPanel.SetActive(false);
        jsroot.SetActive(false);
        overPanel.SetActive(false);
    }

    /// <summary>
    /// timeScale is global, so it is reset before leaving in case the game was paused; destroying
    /// the panel triggers OnDestroy.
    /// </summary>
    public void GoHome()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Time.timeScale = 1;
        if (timeGo != null)
        {
            Destroy(timeGo);
        }
        print("GoHome");
        Destroy(gameObject);
    }

    /// <summary>
    /// Every spawned row, trunk and time item is destroyed before Init, because Init swaps in new
    /// empty lists and the old objects could no longer be reached after that.
    /// </summary>
    public void ResGame()
    {
        Time.timeScale = 1;
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        for (int i = 0; i < shuzhiLs.Count; i++)
        {
            Destroy(shuzhiLs[i].gameObject);
        }
        for (int i = 0; i < shuzhiRs.Count; i++)
        {
            Destroy(shuzhiRs[i].gameObject);
        }
        for (int i = 0; i < shus.Count; i++)
        {
            Destroy(shus[i].gameObject);
        }
        for (int i = 0; i < timePrefabs.Count; i++)
        {
            Destroy(timePrefabs[i].gameObject);
        }
        print("Res");
        Init();
        player.gameObject.SetActive(true);
        pausePanel.SetActive(false);
        overPanel.SetActive(false);
        jsroot.SetActive(false);
        overPanel.SetActive(false);
    }
}
