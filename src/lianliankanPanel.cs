/*
 * Runs a tile-matching link puzzle. Picking a level sets the grid size and timer. Init builds
 * shuffled sprite pairs plus a ring of border cells, and Add1 places the border once the layout
 * has positioned the tiles. Two clicked tiles with equal sprites are removed when LinkHelper finds
 * a route through empty cells with at most two turns, and five trailing markers animate that
 * route. Update counts the timer down; running out of time, or having no linkable pair left, ends
 * in Over or Win, which save the high score and credit gold and oil to the player, with ad-gated
 * revive and double-reward paths.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class lianliankanPanel : MonoBehaviour
{
    public List<Sprite> sprites;
    /// <summary>
    /// Row is the number of tiles in each grid line (it becomes the layout's constraint count) and
    /// Col is the number of lines; the search grid pads both by one cell on each side.
    /// </summary>
    public int Row, Col;
    /// <summary>
    /// Tile picked by the first click, or null while none is picked.
    /// </summary>
    GameObject LastSelectedGo;
    /// <summary>
    /// One Node per cell of the padded (Row+2) by (Col+2) grid in row-major order, so a node's
    /// Index equals its list position.
    /// </summary>
    List<Node> NodeList;
    /// <summary>
    /// Maps each playable tile to its padded-grid index; Init gives the formula.
    /// </summary>
    Dictionary<GameObject, int> IndexDic;
    private enum Dir { up, down, left, right }
    /// <summary>
    /// Tiles in creation order, which is also the layout order; Add1 reads cell spacing and
    /// positions from it.
    /// </summary>
    List<GameObject> tiles = new List<GameObject>();
    List<GameObject> goss = new List<GameObject>();
    /// <summary>
    /// Border objects waiting to be placed; Add1 takes them from the front until none remain.
    /// </summary>
    List<GameObject> edgeTiles = new List<GameObject>();
    List<GameObject> goess = new List<GameObject>();
    /// <summary>
    /// Every cell object, border and tile alike, indexed by padded-grid index, so a path of node
    /// indices can be turned into world positions.
    /// </summary>
    public List<GameObject> allTile;

    /// <summary>
    /// Tiles not yet removed; if this is empty when the board has no moves, the level was cleared.
    /// </summary>
    public List<GameObject> syTile = new List<GameObject>();

    public GameObject tilePrefab;
    public GameObject edgetilePrefab;

    public GameObject line;
    public Transform p1, p2, p3, p4;
    public Transform g1, g2, g3;

    public GameObject xcTx;
    //线的移速
    public float speed;

    public Image timeImage;
    /// <summary>
    /// time is the full timer length in seconds, and nowTime is the seconds left.
    /// </summary>
    public float time;

    public float nowTime;
    public bool isStart = false;

    public int score = 0;

    public int nowLevel;

    public GameObject selectRoot;

    public Text gameScoreText;

    public Text gamehightScoreText;

    public Text getGoldText;//获取金币

    public Text getOilText;//获取能量

    public Text getGoldText1;//获取金币

    public Text getOilText1;//获取能量

    public Text hightScoreText;
    public Text nowSocreText;

    public Text hightScoreText1;
    public Text nowSocreText1;

    public GameObject jsroot;
    public GameObject pausePanel;
    public GameObject overPanel;
    public GameObject winPanel;

    public GameObject updateHightScore;

    public Button goHomeBtn;
    public Button ResBtn;
    public Button DoubleBtn;
    private string saveKey = "llksave";

    public GameObject daoJiShi;
    public GameObject timeGo;
    public catAnimShow catAni;

    public bool isOver;
    public string[] pipiboxlist;

    Avatar avatar;

    public bool isDouble = false;//双倍

    /// <summary>
    /// FuHuoBtn clears this and nothing in this class sets it back to true, so revive is offered at
    /// most once per panel instance.
    /// </summary>
    public bool isCanFuHuo = true;
    /// <summary>
    /// Both reward methods subtract this share so points paid before a revive are not paid again.
    /// </summary>
    int fuHuoScore;//复活前已结算的分数
    public GameObject btns1root;
    public GameObject btns2root;

    int tileIndex;

	// Use this for initialization
	void Start () {
        // Reports the mini-game start; OnDestroy reports completion.
        TDGManager.GetInstance().OnBegin("小游戏连连看");
        if (timeGo == null)
        {
            timeGo = new GameObject();
        }
        // Loaded once here; GetGoldCount and GetOilCount index into the resulting lines.
        var text = Resources.Load<TextAsset>("Data/cqpipiminigamejiangli").text;
        avatar = (Avatar)GameManager.entityManager.Player;
        this.pipiboxlist = text.Split('\n');
    }
    private void OnDestroy()
    {
        TDGManager.GetInstance().OnCompleted("小游戏连连看");
    }

    // Update is called once per frame
    void Update () {
		if (this.isStart==true)
        {
            // Time.deltaTime is scaled, so Pause setting timeScale to 0 also freezes this
            // countdown.
            nowTime -= Time.deltaTime;
            if (nowTime < 0)
            {
                // Stopping and clamping before calling Over makes Over run once per timeout.
                this.isStart = false;
                nowTime = 0;
                Over();
            }
            // The fill shrinks from 1 when nowTime equals time to 0 at timeout.
            this.timeImage.fillAmount = nowTime / time;
        }
	}

    /// <summary>
    /// Sets the grid size for levels 1 to 8, all with a 30 second timer, and builds the board; any
    /// other value builds nothing but still hides the level picker.
    /// </summary>
    public void SelectBut(int i)
    {
        nowLevel = i;
        switch (i)
        {
            case 1:
                Row = 6;
                Col = 4;
                time = 30;
                nowTime = time;
                Init();
                break;
            case 2:
                Row = 7;
                Col = 4;
                time = 30;
                nowTime = time;
                Init();
                break;
            case 3:
                Row = 6;
                Col = 5;
                time = 30;
                nowTime = time;
                Init();
                break;
            case 4:
                Row = 6;
                Col = 6;
                time = 30;
                nowTime = time;
                Init();
                break;
            case 5:
                Row = 8;
                Col = 5;
                time = 30;
                nowTime = time;
                Init();
                break;
            case 6:
                Row = 8;
                Col = 6;
                time = 30;
                nowTime = time;
                Init();
                break;
            case 7:
                Row = 9;
                Col = 6;
                time = 30;
                nowTime = time;
                Init();
                break;
            case 8:
                Row = 10;
                Col = 6;
                time = 30;
                nowTime = time;
                Init();
                break;
            default:
                break;
        }
        selectRoot.SetActive(false);
    }
    /// <summary>
    /// Resets score and reward state and builds a new board; border placement and the timer start
    /// wait for Add1, which runs 0.1 seconds later so the layout group has positioned the tiles
    /// first.
    /// </summary>
    void Init()
    {
        isDouble = false;
        this.score = 0;
        fuHuoScore = 0;
        gameScoreText.text = score.ToString();
        // The layout is re-enabled to place the new tiles; Add1 turns it off again.
        g1.GetComponent<GridLayoutGroup>().enabled = true;
        //清空gameobject集合
        this.tiles = new List<GameObject>();
        this.goss = new List<GameObject>();
        this.edgeTiles = new List<GameObject>();
        this.goess = new List<GameObject>();

        this.syTile = new List<GameObject>();
        this.allTile = new List<GameObject>();
        g1.GetComponent<GridLayoutGroup>().constraintCount = Row;
        System.Random rdm = new System.Random();
        List<int> tempPic = new List<int>();
        //获取随机图片
        NodeList = new List<Node>();
        IndexDic = new Dictionary<GameObject, int>();
        // Each sprite index is drawn twice, so every sprite appears an even number of times;
        // Row*Col is even at every level, e.g. 6x4 gives 12 pairs. Draws allow repeats, so one
        // sprite may fill several pairs and any two of its tiles can match.
        for (int i = 0; i < Row * Col / 2; i++)
        {
            var random = rdm.Next(sprites.Count);
            tempPic.Add(random);
            tempPic.Add(random);
        }
        // Shuffles by sorting on a random key.
        tempPic = tempPic.OrderBy(n => rdm.NextDouble()).ToList();
        var ss = tempPic.Select(n => sprites[n]).ToList();
        foreach (var item in ss)
        {
            var go = Instantiate(tilePrefab, g1);
            // Child 2 of a tile carries the sprite image and the button, and child 1 the selection
            // highlight.
            go.transform.GetChild(2).GetComponent<Image>().sprite = item;
            go.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() => OnClick(go));
            tiles.Add(go);
            syTile.Add(go);
        }
        // A ring around a Row by Col grid has 2*Row + 2*Col + 4 cells, e.g. 24 for 6x4, which is
        // (6+2)*(4+2) = 48 cells minus the 24 tiles.
        for (int i = 0; i < (2 * Row + 2 * Col) + 4; i++)
        {
            var go = Instantiate(edgetilePrefab, g2);
            edgeTiles.Add(go);
        }
        Invoke("Add1", 0.1f);
        for (int i = 0; i < (Row + 2) * (Col + 2); i++)
        {
            NodeList.Add(new Node() { IsEmpty = true });
        }
        for (int i = 0; i < g1.childCount; i++)
        {
            // Tile i sits in line i / Row and column i % Row, shifted by one in both directions
            // for the border. With Row 6, tile 0 maps to 9 and tile 7 to (1+1)*8 + 1 + 1 = 18.
            IndexDic.Add(g1.GetChild(i).gameObject, (i / Row + 1) * (Row + 2) + i % Row + 1);
        }
        for (int i = 0; i < NodeList.Count; i++)
        {
            NodeList[i].Index = i;
            // Cells that hold a tile start non-empty; border cells stay empty so routes can pass
            // around the outside of the board.
            if (IndexDic.ContainsValue(i)) NodeList[i].IsEmpty = false;
            // Links are set from the later node back to the earlier one, so each pair is linked
            // once both exist; top-line nodes get no Up and bottom-line nodes no Down.
            if (i - (Row + 2) >= 0)
            {
                NodeList[i].Up = NodeList[i - (Row + 2)];
                NodeList[i - (Row + 2)].Down = NodeList[i];
            }
            // A node at the start of a line gets no Left, so the last node of the previous line
            // gets no Right; routes cannot wrap from one line to the next.
            if (i % (Row + 2) != 0)
            {
                NodeList[i].Left = NodeList[i - 1];
                NodeList[i - 1].Right = NodeList[i];
            }
        }

    }
    /// <summary>
    /// Walks the padded grid in index order. It places a border object at each outer cell and
    /// appends the tile for each inner cell, so allTile ends up indexed like NodeList.
    /// </summary>
    void Add1()
    {
        for (int i = 0; i < (Row + 2) * (Col + 2); i++)
        {
            // Cell spacing comes from the laid-out tiles: disX is the gap between the first two
            // tiles of a line, and disY the gap between the first tiles of two lines, positive
            // toward the top line.
            var disX = tiles[1].transform.position.x - tiles[0].transform.position.x;
            var disY = tiles[0].transform.position.y - tiles[Row].transform.position.y;
            // The four corners are offset diagonally from the nearest corner tile.
            if (i == 0)
            {
                print(disX);
                print(disY);
                edgeTiles[0].transform.position = tiles[0].transform.position + new Vector3(-disX, disY, 0);
                allTile.Add(edgeTiles[0]);
                edgeTiles.RemoveAt(0);
            }
            else if (i == Row + 1)
            {
                edgeTiles[0].transform.position = tiles[Row - 1].transform.position + new Vector3(disX, disY, 0);
                allTile.Add(edgeTiles[0]);
                edgeTiles.RemoveAt(0);
            }
            else if (i == (Row + 2) * (Col + 1))
            {
                edgeTiles[0].transform.position = tiles[(Row) * (Col - 1)].transform.position + new Vector3(-disX, -disY, 0);
                allTile.Add(edgeTiles[0]);
                edgeTiles.RemoveAt(0);
            }
            else if (i == (Row + 2) * (Col + 2) - 1)
            {
                edgeTiles[0].transform.position = tiles[(Row) * (Col) - 1].transform.position + new Vector3(disX, -disY, 0);
                allTile.Add(edgeTiles[0]);
                edgeTiles.RemoveAt(0);
            }
            else if (i < Row + 2)
            {
                edgeTiles[0].transform.position = tiles[i - 1].transform.position + new Vector3(0, disY, 0);
                allTile.Add(edgeTiles[0]);
                edgeTiles.RemoveAt(0);
            }
            else if (i >= (Row + 2) * (Col + 1))
            {
                edgeTiles[0].transform.position = tiles[i - 3 - ((Row * 2) + (Col * 2))].transform.position +
                        new Vector3(0, -disY, 0);
                allTile.Add(edgeTiles[0]);
                edgeTiles.RemoveAt(0);
            }
            else if (i % (Row + 2) == 0)
            {
                edgeTiles[0].transform.position = tiles[(i / (Row + 2) - 1) * Row].transform.position + new Vector3(-disX, 0, 0);
                allTile.Add(edgeTiles[0]);
                edgeTiles.RemoveAt(0);
            }
            else if (i % (Row + 2) == 0 || i % (Row + 2) == Row + 1)
            {
                edgeTiles[0].transform.position = tiles[(i / (Row + 2) - 1) * Row + Row - 1].transform.position +
                        new Vector3(disX, 0, 0);
                allTile.Add(edgeTiles[0]);
                edgeTiles.RemoveAt(0);
            }
            else
            {
                // Inner cells come in the same order as tiles, so a running counter picks them.
                allTile.Add(tiles[tileIndex]);
                tileIndex++;
            }
        }
        tileIndex = 0;
        // Turning the layout off keeps the positions it computed, so hiding matched tiles does not
        // move the rest that allTile and the line animation rely on.
        g1.GetComponent<GridLayoutGroup>().enabled = false;
        // The countdown in Update starts only once the board is complete.
        this.isStart = true;
    }

    /// <summary>
    /// The first click selects and highlights a tile. A second click on a different tile tries the
    /// match and always clears the selection. Clicking the selected tile again does nothing.
    /// </summary>
    public void OnClick(GameObject go)
    {
        if (!LastSelectedGo)
        {
            LastSelectedGo = go;
            go.transform.GetChild(1).gameObject.SetActive(true);
            go.transform.GetChild(2).localScale = Vector3.one*1.2f;
            return;
        }
        if (LastSelectedGo != go)//如果这次选的方格不是上次选的方格
        {
            if (LastSelectedGo.transform.GetChild(2).GetComponent<Image>().sprite ==
                     go.transform.GetChild(2).GetComponent<Image>().sprite)//如果两个方格图片相同
            {
                if (CanLink(LastSelectedGo, go))
                {
                    GameObject i = Instantiate(xcTx);
                    i.transform.position = LastSelectedGo.transform.position;
                    GameObject j = Instantiate(xcTx);
                    j.transform.position = go.transform.position;
                    LastSelectedGo.SetActive(false);
                    go.SetActive(false);
                    // Emptying both nodes lets later routes pass through these cells.
                    NodeList[IndexDic[go]].IsEmpty = true;
                    NodeList[IndexDic[LastSelectedGo]].IsEmpty = true;

                    syTile.Remove(LastSelectedGo);
                    syTile.Remove(go);
                    this.score += 10;
                    gameScoreText.text = score.ToString();
                    Util.DoBtnAnim(gameScoreText.transform, 0.15f);
                    // Each match adds one second, capped at the full timer.
                    nowTime += 1;
                    if (nowTime > time)
                    {
                        nowTime = time;
                    }
                    // After each match, if no remaining pair can link, the level ends: a loss if
                    // tiles remain, a win if the board is empty.
                    if (this.IsDie())
                    {
                        this.isStart = false;
                        if (this.syTile.Count != 0)
                        {
                            Over();
                        }
                        else
                        {
                            Win();
                        }
                    }
                }
                else
                {
                    LastSelectedGo.transform.GetChild(1).gameObject.SetActive(false);
                    LastSelectedGo.transform.GetChild(2).localScale = Vector3.one;
                }
            }
            else
            {
                audioManager.GetInstance().PlaySoundEffect("music/eff/不可消除");
            }
            // The selection is cleared on every second click, matched or not.
            LastSelectedGo.transform.GetChild(1).gameObject.SetActive(false);
            LastSelectedGo.transform.GetChild(2).localScale = Vector3.one;
            LastSelectedGo = null;
        }
    }

    /// <summary>
    /// Returns false as soon as any remaining tile has a same-sprite partner with a route of at
    /// most two turns, and draws nothing. With no tiles left the loops do not run and it returns
    /// true, which OnClick reads as a win.
    /// </summary>
    public bool IsDie()
    {
        for (int i = 0; i < syTile.Count; i++)
        {
            var g1 = syTile[i];
            GameObject g2;
            List<GameObject> samefang = new List<GameObject>();
            for (int k = 0; k < syTile.Count; k++)
            {
                if (syTile[k] != g1)
                {
                    if (g1.transform.GetChild(2).GetComponent<Image>().sprite ==
                    syTile[k].transform.GetChild(2).GetComponent<Image>().sprite)
                    {
                        samefang.Add(syTile[k]);
                    }
                }
            }
            for (int j = 0; j < samefang.Count; j++)
            {
                g2 = samefang[j];
                var AllLinkPath = new List<List<int>>();
                AllLinkPath.Add(LinkHelper(IndexDic[syTile[i]], IndexDic[g2], Dir.up, 0, new List<int>()));
                AllLinkPath.Add(LinkHelper(IndexDic[g1], IndexDic[g2], Dir.down, 0, new List<int>()));
                AllLinkPath.Add(LinkHelper(IndexDic[g1], IndexDic[g2], Dir.left, 0, new List<int>()));
                AllLinkPath.Add(LinkHelper(IndexDic[g1], IndexDic[g2], Dir.right, 0, new List<int>()));
                AllLinkPath = AllLinkPath = AllLinkPath.Where(n => n != null).OrderBy(n => n.Count).ToList();
                if (AllLinkPath.Count > 0)
                {
                    return false;
                }
            }
        }
        print("Die");
        return true;
    }

    //是否能消除
    public bool CanLink(GameObject g1, GameObject g2)
    {
        var AllLinkPath = new List<List<int>>();
        AllLinkPath.Add(LinkHelper(IndexDic[g1], IndexDic[g2], Dir.up, 0, new List<int>()));
        AllLinkPath.Add(LinkHelper(IndexDic[g1], IndexDic[g2], Dir.down, 0, new List<int>()));
        AllLinkPath.Add(LinkHelper(IndexDic[g1], IndexDic[g2], Dir.left, 0, new List<int>()));
        AllLinkPath.Add(LinkHelper(IndexDic[g1], IndexDic[g2], Dir.right, 0, new List<int>()));
        AllLinkPath = AllLinkPath = AllLinkPath.Where(n => n != null).OrderBy(n => n.Count).ToList();
        if (AllLinkPath.Count > 0)
        {
            // Five markers follow the same path; the last four start 0.05 seconds late to form a
            // trail.
            StartCoroutine("DrawLine1", AllLinkPath[0]);
            StartCoroutine("DrawLine2", AllLinkPath[0]);
            StartCoroutine("DrawLine3", AllLinkPath[0]);
            StartCoroutine("DrawLine4", AllLinkPath[0]);
            StartCoroutine("DrawLine5", AllLinkPath[0]);
            audioManager.GetInstance().PlaySoundEffect("music/eff/连连看消除");
            // Logs the path as padded indices, e.g. 9=>10=>11.
            print(string.Join("=>", AllLinkPath.First().Select(n => n.ToString()).ToArray()));
            return true;
        }
        audioManager.GetInstance().PlaySoundEffect("music/eff/不可消除");
        return false;
    }

    /// <summary>
    /// Depth-first search from CurrentIndex toward TargetIndex over the padded grid. Going on in
    /// dir keeps PathChangeCount, turning sideways adds one, reversing is never tried, and more
    /// than two turns fails. Returns the shortest path among its branches, as indices ending at the
    /// target, or null.
    /// </summary>
    private List<int> LinkHelper(int CurrentIndex, int TargetIndex, Dir dir, int PathChangeCount, List<int> PathList)
    {
        // Checked before the target test, so reaching the target on a third turn still fails.
        if (PathChangeCount > 2)
            return null;
        if (CurrentIndex == TargetIndex)
        {
            // The target may hold a tile; only the cells between the two ends must be empty.
            PathList.Add(CurrentIndex);
            return PathList.ToList();
        }
        var cur = NodeList[CurrentIndex];//当前节点
        // The start cell holds the selected tile, so the empty check skips it by testing whether
        // the path has begun.
        if (PathList.Count > 0 && !cur.IsEmpty)
            return null;
        PathList.Add(CurrentIndex);
        // Each branch gets its own copy of the path, so sibling branches never see each other's
        // steps.
        var templist = new List<List<int>>();
		// With Row 6, linking 9 to 11 with 10 empty: going right from 9, 10 is empty and passed,
		// then 11 is the target, giving [9, 10, 11] with no turns.
		switch (dir)
        {
            case Dir.up:
                if (cur.Up != null) templist.Add(LinkHelper(cur.Up.Index, TargetIndex, Dir.up, PathChangeCount, PathList.ToList()));
                if (cur.Left != null) templist.Add(LinkHelper(cur.Left.Index, TargetIndex, Dir.left, PathChangeCount + 1, PathList.ToList()));
                if (cur.Right != null) templist.Add(LinkHelper(cur.Right.Index, TargetIndex, Dir.right, PathChangeCount + 1, PathList.ToList()));
                break;
            case Dir.down:
                if (cur.Down != null) templist.Add(LinkHelper(cur.Down.Index, TargetIndex, Dir.down, PathChangeCount, PathList.ToList()));
                if (cur.Left != null) templist.Add(LinkHelper(cur.Left.Index, TargetIndex, Dir.left, PathChangeCount + 1, PathList.ToList()));
                if (cur.Right != null) templist.Add(LinkHelper(cur.Right.Index, TargetIndex, Dir.right, PathChangeCount + 1, PathList.ToList()));
                break;
            case Dir.left:
                if (cur.Left != null) templist.Add(LinkHelper(cur.Left.Index, TargetIndex, Dir.left, PathChangeCount, PathList.ToList()));
                if (cur.Down != null) templist.Add(LinkHelper(cur.Down.Index, TargetIndex, Dir.down, PathChangeCount + 1, PathList.ToList()));
                if (cur.Up != null) templist.Add(LinkHelper(cur.Up.Index, TargetIndex, Dir.up, PathChangeCount + 1, PathList.ToList()));
                break;
            case Dir.right:
                if (cur.Right != null) templist.Add(LinkHelper(cur.Right.Index, TargetIndex, Dir.right, PathChangeCount, PathList.ToList()));
                if (cur.Down != null) templist.Add(LinkHelper(cur.Down.Index, TargetIndex, Dir.down, PathChangeCount + 1, PathList.ToList()));
                if (cur.Up != null) templist.Add(LinkHelper(cur.Up.Index, TargetIndex, Dir.up, PathChangeCount + 1, PathList.ToList()));
                break;
            default:break;
        }
        if (templist.Count == 0)
            return null;
        // Null when every branch hit a full cell, the grid edge or the turn limit.
        if (templist.All(n => n == null))
            return null;
        // Shortest by number of cells, not by number of turns.
        templist = templist.Where(n => n != null).OrderBy(n => n.Count).ToList();
        return templist.First();
    }

    /// <summary>
    /// Shows the line and moves marker 0 along the path, one tween per segment lasting distance /
    /// speed seconds, waiting for each before starting the next.
    /// </summary>
    IEnumerator DrawLine1(List<int> t)
    {
        this.line.SetActive(true);
        line.transform.GetChild(0).position = allTile[t[0]].transform.position;
        for (var i = 1; i < t.Count; i++)
        {
            var time = Vector2.Distance(allTile[t[i]].transform.position, allTile[t[i - 1]].transform.position) / speed;
            line.transform.GetChild(0).DOMove(allTile[t[i]].transform.position, time);
            yield return new WaitForSeconds(time);
        }
    }
    /// <summary>
    /// Same walk for marker 1, after a 0.05 second delay.
    /// </summary>
    IEnumerator DrawLine2(List<int> t)
    {
        line.transform.GetChild(1).position = allTile[t[0]].transform.position;
        yield return new WaitForSeconds(0.05f);
        for (var i = 1; i < t.Count; i++)
        {
            var time = Vector2.Distance(allTile[t[i]].transform.position, allTile[t[i - 1]].transform.position) / speed;
            line.transform.GetChild(1).DOMove(allTile[t[i]].transform.position, time);
            yield return new WaitForSeconds(time);
        }
    }
    IEnumerator DrawLine3(List<int> t)
    {
        line.transform.GetChild(2).position = allTile[t[0]].transform.position;
        yield return new WaitForSeconds(0.05f);
        for (var i = 1; i < t.Count; i++)
        {
            var time = Vector2.Distance(allTile[t[i]].transform.position, allTile[t[i - 1]].transform.position) / speed;
            line.transform.GetChild(2).DOMove(allTile[t[i]].transform.position, time);
            yield return new WaitForSeconds(time);
        }
    }
    IEnumerator DrawLine4(List<int> t)
    {
        line.transform.GetChild(3).position = allTile[t[0]].transform.position;
        yield return new WaitForSeconds(0.05f);
        for (var i = 1; i < t.Count; i++)
        {
            var time = Vector2.Distance(allTile[t[i]].transform.position, allTile[t[i - 1]].transform.position) / speed;
            line.transform.GetChild(3).DOMove(allTile[t[i]].transform.position, time);
            yield return new WaitForSeconds(time);
        }
    }
    /// <summary>
    /// Same walk for marker 4; it hides the line object when its last segment ends.
    /// </summary>
    IEnumerator DrawLine5(List<int> t)
    {
        line.transform.GetChild(4).position = allTile[t[0]].transform.position;
        yield return new WaitForSeconds(0.05f);
        for (var i = 1; i < t.Count; i++)
        {
            var time = Vector2.Distance(allTile[t[i]].transform.position, allTile[t[i - 1]].transform.position) / speed;
            line.transform.GetChild(4).DOMove(allTile[t[i]].transform.position, time);
            yield return new WaitForSeconds(time);
        }
        this.line.SetActive(false);
    }

    //游戏失败
    public void Over()
    {
        // Loss settlement: shows the result panel, picks the button set, saves the high score,
        // then credits rewards to the player and saves the player.
        avatar.happy += 5;
        this.pausePanel.SetActive(false);
        this.overPanel.SetActive(true);
        this.winPanel.SetActive(false);

        try
        {

             // Revive buttons appear only when a rewarded video is ready, revive is unused and the
             // board still has a move, so the loss came from the timer; any exception from the ad
             // check falls back to the plain buttons.
             if (GetInstance<ADManager>.Instance().RewardedVideoReady() && isCanFuHuo == true && !IsDie())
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
        catch (System.Exception)
        {
            btns2root.SetActive(false);
            btns1root.SetActive(true);
        }

        // The high score is stored under saveKey + "hightscore"; a missing key reads as 0.
        int hightsrore = PlayerPrefs.GetInt(this.saveKey + "hightscore");
        if (score > hightsrore)
        {
            updateHightScore.SetActive(true);
            PlayerPrefs.SetInt(this.saveKey + "hightscore", score);
            hightsrore = PlayerPrefs.GetInt(this.saveKey + "hightscore");
        }
        else
        {
            updateHightScore.SetActive(false);
        }
        nowSocreText.text = score + "";
        hightScoreText.text = hightsrore + "";

        getGoldText.text = GetGoldCount() + "";
        getOilText.text = GetOilCount() + "";

        // With isDouble set, the amounts are credited twice and the daily tally is left alone.
        // Otherwise each amount is also added to a per-day tally whose key joins the task
        // manager's key with the stored day value.
        if (isDouble == true)
        {
            avatar.coin += GetGoldCount()*2;
            avatar.oil += GetOilCount()*2;
        }
        else
        {
            PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey),
                PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
            PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey),
               PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());

            avatar.coin += GetGoldCount();
            avatar.oil += GetOilCount();
        }

        avatar.writeToDB();
        jsroot.SetActive(true);

        if (GetInstance<ADManager>.Instance().InterstitialReady())
        {
            GetInstance<ADManager>.Instance().showInter();//插屏
        }
    }
    //游戏胜利
    public void Win()
    {
        // Win settlement: adds happiness scaled by level and offers the double-reward button when
        // a rewarded video is ready. It then saves the high score and credits gold and oil once,
        // including the daily tally.
        avatar.happy += 10 + nowLevel;
        if (this.DoubleBtn)
        {
            try
            {
                if (GetInstance<ADManager>.Instance().RewardedVideoReady())
                {
                    DoubleBtn.gameObject.SetActive(true);
                    // DoubleGold runs when this button is pressed.
                    EventInterface.AddOnEvent(DoubleBtn.transform, DoubleGold);
                }
                else
                {
                    DoubleBtn.gameObject.SetActive(false);
                }
            }
            catch (System.Exception)
            {
                
            }
        }
        this.pausePanel.SetActive(false);
        this.overPanel.SetActive(false);
        this.winPanel.SetActive(true);

        int hightsrore = PlayerPrefs.GetInt(this.saveKey + "hightscore");
        if (score > hightsrore)
        {
            updateHightScore.SetActive(true);
            PlayerPrefs.SetInt(this.saveKey + "hightscore", score);
            hightsrore = PlayerPrefs.GetInt(this.saveKey + "hightscore");
        }
        else
        {
            updateHightScore.SetActive(false);
        }
        nowSocreText1.text = score + "";
        hightScoreText1.text = hightsrore + "";

        getGoldText1.text = GetGoldCount() + "";
        getOilText1.text = GetOilCount() + "";
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey),
            PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey),
           PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());

        avatar.coin += GetGoldCount();
        avatar.oil += GetOilCount();

        avatar.writeToDB();
        jsroot.SetActive(true);

        if (GetInstance<ADManager>.Instance().InterstitialReady())
        {
            TDGManager.GetInstance().AddEvent("小游戏结算界面");
            GetInstance<ADManager>.Instance().showInter();//插屏
        }
    }
    /// <summary>
    /// 双倍金币
    /// </summary>
    /// <param name="go"></param>
    public void DoubleGold(Transform go)
    {
        // isDouble is set before the video plays. The callback credits gold and oil a second time,
        // so together with Win's payment the player gets double, and adds them to the daily tally
        // again.
        isDouble = true;
        GetInstance<ADManager>.Instance().PlayRewardedVideo(() =>
        {
            TDGManager.GetInstance().AddEvent("小游戏奖励翻倍");
            DoubleBtn.gameObject.SetActive(false);
            PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey),
            PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
            PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey),
               PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());

            avatar.coin += GetGoldCount();
            avatar.oil += GetOilCount();

            avatar.writeToDB();
        });
    }

    //获取金币
    public int GetGoldCount()
    {
        // Gold is whole points per divisor, counted only past the revive point: with divisor 20,
        // score 130 and fuHuoScore 50, 130/20 - 50/20 = 6 - 2 = 4, each term truncated on its own.
        int gold = 0;
        string gamestr = pipiboxlist[8];
        string[] gamelist = gamestr.Split('\t');
        var gameCount = int.Parse(gamelist[1]);
        gold = score / gameCount - fuHuoScore / gameCount;
        return gold;
    }

    //获取能量
    public int GetOilCount()
    {
        // Same as gold, with the third tab-separated column as divisor.
        int oil = 0;
        string gamestr = pipiboxlist[8];
        string[] gamelist = gamestr.Split('\t');
        var gameCount = int.Parse(gamelist[2]);

        oil = score / gameCount - fuHuoScore / gameCount;
        return oil;
    }

    public void BtnClickSound()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
    }

    public void Pause()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Freezes the timer through timeScale and shows the current and stored best scores.
        Time.timeScale = 0;
        this.pausePanel.SetActive(true);
        this.overPanel.SetActive(false);
        this.jsroot.SetActive(true);
        pausePanel.transform.Find("curScore").GetComponent<Text>().text = score.ToString();
        pausePanel.transform.Find("maxScore").GetComponent<Text>().text = PlayerPrefs.GetInt(this.saveKey + "hightscore") + "";
        this.winPanel.SetActive(false);
        ////显示暂停面板
    }
    public void PauseHide()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Time.timeScale = 1;
        this.pausePanel.SetActive(false);
        this.overPanel.SetActive(false);
        this.jsroot.SetActive(false);
        this.winPanel.SetActive(false);
        ////隐藏暂停面板
    }
    public void GoHome()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Time.timeScale = 1;

        if (timeGo!=null)
        {
            Destroy(timeGo);
        }

        print("GoHome");
        // Destroying the panel also triggers OnDestroy, which reports the mini-game as completed.
        Destroy(this.gameObject);
    }
    public void ResGame()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Time.timeScale = 1;
        // Stopping the timer keeps Update from ending the cleared game.
        this.isStart = false;
        print("Res");
        // Destroy takes effect at the end of the frame, so childCount stays fixed during these
        // loops and every child is reached.
        for (int i = 0; i < g1.childCount; i++)
        {
            Destroy(g1.GetChild(i).gameObject);
        }
        for (int i = 0; i < g2.childCount; i++)
        {
            Destroy(g2.GetChild(i).gameObject);
        }
        this.pausePanel.SetActive(false);
        this.overPanel.SetActive(false);
        this.jsroot.SetActive(false);
        this.winPanel.SetActive(false);
        this.selectRoot.SetActive(true);
    }
    public void NextGame()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Time.timeScale = 1;
        for (int i = 0; i < g1.childCount; i++)
        {
            Destroy(g1.GetChild(i).gameObject);
        }
        for (int i = 0; i < g2.childCount; i++)
        {
            Destroy(g2.GetChild(i).gameObject);
        }
        this.pausePanel.SetActive(false);
        this.overPanel.SetActive(false);
        this.jsroot.SetActive(false);
        this.winPanel.SetActive(false);
        // The level advances up to 8 and repeats level 8 after that.
        if (nowLevel < 8)
        {
            nowLevel += 1;
        }
        // Rebuilding waits 0.1 seconds so the destroyed children are gone from g1 before Init
        // reads its childCount to fill IndexDic.
        Invoke("NG", 0.1f);
    }

    void NG()
    {

        this.SelectBut(nowLevel);
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void FuHuoBtn()
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Cleared before the video is requested, so revive is spent whether or not the callback
        // runs.
        isCanFuHuo = false;

            GetInstance<ADManager>.Instance().PlayRewardedVideo(() =>
            {
                TDGManager.GetInstance().AddEvent("小游戏广告复活");
                FuHuo();
            });
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void FuHuo()
    {
        Time.timeScale = 1;
        this.pausePanel.SetActive(false);
        this.overPanel.SetActive(false);
        this.jsroot.SetActive(false);

        // Restores a full timer and resumes play. Recording the score in fuHuoScore makes the next
        // settlement pay only for points earned after the revive, since Over already paid for the
        // earlier ones.
        nowTime = time;
        fuHuoScore = score;
        isStart = true;
    }

    /// <summary>
    /// A cell of the padded grid: IsEmpty is false while a tile sits there, and a link is null
    /// where there is no neighbour at the grid edge.
    /// </summary>
    public class Node
    {
        public bool IsEmpty;
        public int Index;
        public Node Left;
        public Node Right;
        public Node Up;
        public Node Down;
    }
}
