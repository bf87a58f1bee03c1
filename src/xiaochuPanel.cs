/*
 * A block puzzle on an 8x8 board. Start links 64 cell objects and three pieces back to this panel,
 * and Init clears the board and deals pieces. While a piece is dragged, the pieces and cells
 * report through nowItemType, selectXCItem and nowIndex; CheckItem previews a drop and DownItem
 * places the piece, scores it and clears lines. girdType holds the board state and girds draw it.
 * Over settles score, high score and rewards once per game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 方块消除小游戏：把下面的三块（xiaochuItem）拖到 8x8 的格子（xiaochuGird）里，
/// 放满的行和列消掉得分；三块都放完再发三块，哪块都放不下就结束，按分数给金币和能量（Data/cqpipiminigamejiangli 第 9 行）
/// </summary>
public class xiaochuPanel : MonoBehaviour
{
    const int size = 8;
    //15种方块，每格写成 行*10+列（以左上角为原点）
    static readonly int[][] shapes = {
        new[] { 0 }, new[] { 0, 1 }, new[] { 0, 10 }, new[] { 0, 1, 2 }, new[] { 0, 10, 20 },
        new[] { 0, 1, 2, 3 }, new[] { 0, 10, 20, 30 }, new[] { 0, 1, 2, 3, 4 }, new[] { 0, 10, 20, 30, 40 },
        new[] { 0, 1, 10, 11 }, new[] { 0, 1, 2, 10, 11, 12, 20, 21, 22 },
        new[] { 0, 10, 11 }, new[] { 0, 1, 10 }, new[] { 0, 1, 11 }, new[] { 1, 10, 11 } };

    public Transform girdRoot;
    public Transform itemRoot;
    public Text gameScoreText;
    public Text getGoldText;
    public Text getOilText;
    public Text hightScore;
    public Text nowSocre;
    public GameObject jsroot;
    public GameObject pausePanel;
    public GameObject overPanel;
    public GameObject updateHightScore;
    public Button DoubleBtn;
    //做延时动画用的物体
    public GameObject timeGo;

    //鼠标下的格子，9999 为不在格子上
    public int nowIndex = 9999;
    //拖着的方块种类，0 为没拖
    public int nowItemType;
    public xiaochuItem selectXCItem;
    //鼠标在格子上（格子和方块设置；松手时格子已先收到离开，所以放下看 nowIndex，它在离开 0.05 秒后才变 9999）
    public bool b1;
    public int score;

    string saveKey = "xcsave";
    string[] pipiboxlist;
    /// <summary>
    /// Board index is row*8+col, so index 19 is row 2, column 3.
    /// </summary>
    xiaochuGird[] girds = new xiaochuGird[size * size];
    //每格放的颜色，0 为空
    int[] girdType = new int[size * size];
    xiaochuItem[] items = new xiaochuItem[3];
    Avatar avatar;
    bool isOver;

    void Start()
    {
        TDGManager.GetInstance().OnBegin("小游戏消除");
        pipiboxlist = Resources.Load<TextAsset>("Data/cqpipiminigamejiangli").text.Split('\n');
        avatar = (Avatar)GameManager.entityManager.Player;
        for (int i = 0; i < girds.Length; i++)
        {
            // Missing cells are cloned from the first child until there are 64, and each is named
            // by its index.
            Transform tr = i < girdRoot.childCount ? girdRoot.GetChild(i) : Instantiate(girdRoot.GetChild(0), girdRoot);
            tr.name = i + string.Empty;
            girds[i] = tr.GetComponent<xiaochuGird>();
            girds[i].index = i;
            girds[i].xcPanel = this;
        }
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = itemRoot.GetChild(i).GetComponent<xiaochuItem>();
            items[i].xcPanel = this;
        }
        //等方块们记下自己的起始位置后再开始
        Invoke("Init", 0.1f);
    }

    void OnDestroy()
    {
        TDGManager.GetInstance().OnCompleted("小游戏消除");
    }

    /// <summary>
    /// Also reached from ResGame, so it must fully reset score, board and pieces.
    /// </summary>
    void Init()
    {
        isOver = false;
        score = 0;
        gameScoreText.text = score.ToString();
        for (int i = 0; i < girds.Length; i++)
        {
            girdType[i] = 0;
            girds[i].Init();
        }
        NewItems();
    }

    void NewItems()
    {
        foreach (xiaochuItem item in items)
        {
            item.gameObject.SetActive(true);
            // Random.Range with ints excludes 6, so colours are 1 to 5 and never 0, the empty
            // value.
            item.tColor = Random.Range(1, 6);
            item.Init();
        }
    }

    /// <summary>
    /// 方块 type 左上角放在 index 格时占的格子，放不下为 null
    /// </summary>
    List<int> GetCells(int type, int index)
    {
        List<int> cells = new List<int>();
        // Types count from 1, so type 10 uses shapes[9], the 2x2 square {0, 1, 10, 11}.
        foreach (int o in shapes[type - 1])
        {
            // Each offset splits into rows o/10 and columns o%10. For the 2x2 square at index 62
            // (row 7, column 6), offset 10 gives row 8, which is off the board, so the result is
            // null.
            int r = index / size + o / 10;
            int c = index % size + o % 10;
            // Offsets are never negative, so only the lower and right edges need checks; any
            // filled cell also blocks the drop.
            if (r >= size || c >= size || girdType[r * size + c] != 0)
            {
                return null;
            }
            cells.Add(r * size + c);
        }
        return cells;
    }

    /// <summary>
    /// 拖到 index 格上：放得下就显示影子
    /// </summary>
    public void CheckItem(int index)
    {
        // Old shadows are always cleared first, so moving off the board or onto a spot that
        // doesn't fit leaves no preview.
        HideItemShadow();
        if (nowItemType == 0 || index == 9999) return;
        List<int> cells = GetCells(nowItemType, index);
        if (cells == null) return;
        foreach (int i in cells)
        {
            girds[i].ShowShadow(selectXCItem.tColor);
        }
    }

    public void HideItemShadow()
    {
        foreach (xiaochuGird gird in girds)
        {
            gird.ShowShadow(0);
        }
    }

    /// <summary>
    /// 松手：放得下就放进格子，消行，否则方块回原位
    /// </summary>
    public void DownItem()
    {
        xiaochuItem item = selectXCItem;
        // Drops after the game is over, or off the board, send the piece back.
        List<int> cells = isOver || nowIndex == 9999 ? null : GetCells(item.iType, nowIndex);
        if (cells == null)
        {
            item.Back();
            return;
        }
        foreach (int i in cells)
        {
            girdType[i] = item.tColor;
            girds[i].ShowType(item.tColor);
        }
        item.gameObject.SetActive(false);
        // One point per cell placed, then ten per line cleared; for example, a 3x3 piece that
        // completes one row scores 9 + 10 = 19.
        AddScore(cells.Count);
        ClearLines();
        nowIndex = 9999;
        // While a piece is still unplaced, the game ends only if none of the remaining pieces fits
        // anywhere; once all three are placed, a new set is dealt.
        foreach (xiaochuItem it in items)
        {
            if (it.gameObject.activeSelf)
            {
                if (CheckDie()) Over();
                return;
            }
        }
        NewItems();
    }

    //放满的行和列一起消掉，每条10分
    void ClearLines()
    {
        List<int> clear = new List<int>();
        int lines = 0;
        for (int i = 0; i < size; i++)
        {
            // Index i checks row i and column i in the same pass, before anything is cleared, so
            // one cell can complete both a row and a column.
            bool row = true, col = true;
            for (int j = 0; j < size; j++)
            {
                row &= girdType[i * size + j] != 0;
                col &= girdType[j * size + i] != 0;
            }
            // A cell in a full row and a full column is added twice; clearing it twice gives the
            // same board.
            for (int j = 0; j < size; j++)
            {
                if (row) clear.Add(i * size + j);
                if (col) clear.Add(j * size + i);
            }
            if (row) lines++;
            if (col) lines++;
        }
        if (lines == 0) return;
        foreach (int i in clear)
        {
            girdType[i] = 0;
            girds[i].OkAni();
        }
        AddScore(lines * 10);
        // Makes the cat in the room play its get reaction through catAnimShow.
        KBEngine.Event.fireOut("catAnimShowCb", "get");
    }

    void AddScore(int n)
    {
        score += n;
        gameScoreText.text = score.ToString();
    }

    /// <summary>
    /// 剩下的方块哪块都放不下了
    /// </summary>
    public bool CheckDie()
    {
        foreach (xiaochuItem item in items)
        {
            if (!item.gameObject.activeSelf) continue;
            for (int i = 0; i < girds.Length; i++)
            {
                if (GetCells(item.iType, i) != null) return false;
            }
        }
        return true;
    }

    public void Over()
    {
        if (isOver) return;
        isOver = true;
        // Happiness gains one per full 20 points; for example, 59 points gives 2.
        avatar.happy += score / 20;
        if (GetInstance<ADManager>.Instance().RewardedVideoReady())
        {
            DoubleBtn.gameObject.SetActive(true);
            EventInterface.AddOnEvent(DoubleBtn.transform, DoubleGold);
        }
        else
        {
            DoubleBtn.gameObject.SetActive(false);
        }
        // PlayerPrefs.GetInt returns 0 when the key doesn't exist, so any positive first score
        // becomes the high score.
        int hightscore = PlayerPrefs.GetInt(saveKey + "hightscore");
        updateHightScore.SetActive(score > hightscore);
        if (score > hightscore)
        {
            hightscore = score;
            PlayerPrefs.SetInt(saveKey + "hightscore", score);
        }
        nowSocre.text = score.ToString();
        hightScore.text = hightscore.ToString();
        getGoldText.text = GetGoldCount().ToString();
        getOilText.text = GetOilCount().ToString();
        // Rewards are paid once here; DoubleGold pays the same amount again after a rewarded
        // video, which doubles the total.
        Pay();
        pausePanel.SetActive(false);
        overPanel.SetActive(true);
        jsroot.SetActive(true);
        if (GetInstance<ADManager>.Instance().InterstitialReady())
        {
            TDGManager.GetInstance().AddEvent("小游戏结算界面");
            GetInstance<ADManager>.Instance().showInter();
        }
    }

    //金币能量记进玩家和每日任务
    void Pay()
    {
        // Daily task totals are stored under keys ending in "|" plus the stored day number, so
        // each day accumulates its own totals.
        string day = "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey);
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + day, PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + day) + GetGoldCount());
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + day, PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + day) + GetOilCount());
        avatar.coin += GetGoldCount();
        avatar.oil += GetOilCount();
        avatar.writeToDB();
    }

    public void DoubleGold(Transform go)
    {
        GetInstance<ADManager>.Instance().PlayRewardedVideo(() =>
        {
            TDGManager.GetInstance().AddEvent("小游戏奖励翻倍");
            DoubleBtn.gameObject.SetActive(false);
            // Runs only when the video's reward callback fires, and the button hides so it can't
            // be used twice.
            Pay();
        });
    }

    int GetGoldCount()
    {
        // Row 9 of the reward table, column 1 for gold and column 2 for oil, is divided into the
        // score with integer division; with a cell value of 50, a score of 249 earns 4.
        return score / int.Parse(pipiboxlist[9].Split('\t')[1]);
    }

    int GetOilCount()
    {
        return score / int.Parse(pipiboxlist[9].Split('\t')[2]);
    }

    public void Pause()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // A time scale of 0 freezes Invoke, tweens and timers that use scaled time until PauseHide
        // sets it back to 1.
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
        jsroot.SetActive(false);
    }

    public void GoHome()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Restores normal time before leaving so the room isn't left frozen after a pause.
        Time.timeScale = 1;
        Destroy(gameObject);
    }

    public void ResGame()
    {
        // Unpauses first, then Init clears the board and deals new pieces without rebuilding the
        // cells.
        PauseHide();
        Init();
    }
}
