/*
 * Runs a timed drag-and-drop jigsaw minigame. Start hides the "Canvas" object, wires the pause
 * button and hands gameTime to the minigame UI. StartGame, called by the level selector, stores
 * the chosen image index and calls initGame, which resets the counters, starts a 0.2-second
 * heartbeat timer and the countdown, and then calls inirFK. inirFK records each slot's target
 * position and hooks drag events on the pieces, and nextPT then loads the sprites and scatters the
 * pieces. A piece dropped close enough to its slot is hidden and the slot is revealed; checkOver
 * pays rewards and ends the round once every slot is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PTPanel : uiPanelBase
{
    AI aI;
    OPContral oPContral;
    Avatar avatar;
    //小游戏程序
    int timerID = 0;
    /// <summary>
    /// Only handed to the minigame UI; heartbeat itself never compares elapsed time against it.
    /// </summary>
    const float gameTime = 150;
    /// <summary>
    /// Grows by 0.2 on each heartbeat and is reset to 0 by initGame.
    /// </summary>
    float cur_PlayTime;
    int score;
    /// <summary>
    /// One per completed puzzle; gameOver adds the total to avatar.coin.
    /// </summary>
    int milkCount;
    public miniGameUICon _miniGameUICon;
    /// <summary>
    /// Children are the draggable pieces, named "1" to "n". A piece's name minus one indexes both
    /// the sprite list and allOKPosition.
    /// </summary>
    public Transform cur_fk_root;
    /// <summary>
    /// Children are the target slots, named like the pieces. A slot's active state marks whether it
    /// has been filled.
    /// </summary>
    public Transform pos_ky_root;
    public Transform puseBtn;
    public PTstartPanel _ptstartPanel;
    //拼图位置
    List<Vector2> allOKPosition = new List<Vector2>();


    /// <summary>
    /// One entry per level. Each images list needs at least as many sprites as there are slots or
    /// pieces, or nextPT throws.
    /// </summary>
    public List<ImageList> allImageList = new List<ImageList>();

    int curImageIndex = 0;
    /// <summary>
    /// Pointer-to-piece offset written by FKOnBeginDrag and read by FKonDrag. Because it is shared,
    /// only one piece drag is tracked at a time.
    /// </summary>
    Vector2 offset = new Vector2();
    Canvas canvas;
    GameObject ui;
    Transform daijishi;

    /// <summary>
    /// Both lists are indexed by curImageIndex: the preview shown during play and the picture shown
    /// once a level is finished.
    /// </summary>
    public List<Transform> Showimages = new List<Transform>();
    public List<Transform> Overimages = new List<Transform>();


    /// <summary>
    /// Shown when a puzzle completes and hidden again by a 5-second timer.
    /// </summary>
    public GameObject txOBJ;

    public override void Start()
    {

        audioManager.GetInstance().PlayMainMuisc("music/eff/拼图背景音乐");
        // Stays hidden for the panel's whole lifetime; OnDestroy reactivates it.
        ui = GameObject.Find("Canvas");
        ui.SetActive(false);
        daijishi = transform.Find("倒计时");
        avatar = (Avatar)GameManager.entityManager.Player;
        this.aI = avatar.OBJ.gameObject.GetComponent<AI>();
        showUIHeidScene = true;
        this.oPContral = aI.transform.GetComponent<OPContral>();
        _miniGameUICon.SetGameTime(gameTime);
        EventInterface.AddOnEvent(puseBtn, Click);
        base.Start();

        // Drag conversion uses this canvas and its worldCamera, so FKOnBeginDrag and FKonDrag need
        // Start to have run first.
        canvas = GameObject.Find("Canvas-EffectUI").transform.GetComponent<Canvas>();
    }

    //点击进入关卡,创建游戏
    public void StartGame(int i)
    {
        curImageIndex = i;

        initGame();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The music chosen depends on whether a MiNiGamePanel instance still exists.
        if (MiNiGamePanel.instance == null)
        {
            audioManager.GetInstance().PlayMainMuisc();
        }
        else
        {
            audioManager.GetInstance().PlayMainMuisc("music/eff/3个小游戏背景音乐");
        }
        ui.SetActive(true);
    }

    //生成图片
    void inirFK()
    {
        // Cleared first so that a repeated initGame rebuilds the list instead of appending a
        // second set of positions.
        allOKPosition.Clear();
        for (int i = 0; i < pos_ky_root.childCount; i++)
        {
            // Slot "1" lands at index 0, slot "2" at index 1, and so on. Every name from 1 to
            // childCount must exist, or target is null.
            Transform target = pos_ky_root.Find((i + 1) + string.Empty);
            // Stores a world position, which is what FKonEndDrag compares the dropped piece
            // against.
            allOKPosition.Add(target.position);
        }

        for (int i = 0; i < cur_fk_root.childCount; i++)
        {
            Transform target = cur_fk_root.GetChild(i);
            EventInterface.AddOnEvent(target, FKOnBeginDrag, "OnBeginDrag");
            EventInterface.AddOnEvent(target, FKonDrag, "onDrag");
            EventInterface.AddOnEvent(target, FKonEndDrag, "onEndDrag");
        }

        nextPT();
    }

	void showImage(int index)
	{
		// Deactivates every preview, then activates the one at curImageIndex.
		foreach (Transform item in Showimages)
		{
            Util.SetActive(item, false);
        }

        Showimages[curImageIndex].gameObject.SetActive(true);
	}
    //进入下一个拼图游戏
    void nextPT()
    {
        List<Sprite> sprites = allImageList[curImageIndex].images;

		showImage(curImageIndex);
		for (int i = 0; i < pos_ky_root.childCount; i++)
        {
            Transform target = pos_ky_root.Find((i + 1) + string.Empty);
            // Slots start hidden and are revealed one by one by correct drops; checkOver relies on
            // this.
            Util.SetActive(target, false);
            target.GetComponent<UnityEngine.UI.Image>().sprite = sprites[i];
        }
        Util.SetActive(pos_ky_root, true);

        for (int i = 0; i < Overimages.Count; i++)
        {
            Util.SetActive(Overimages[i], false);
        }

        for (int i = 0; i < cur_fk_root.childCount; i++)
        {
            Transform target = cur_fk_root.Find((i + 1) + string.Empty);
            target.GetComponent<UnityEngine.UI.Image>().sprite = sprites[i];
            // Each piece gets a random local position: x comes from the pox_y draw (4 to 222) and
            // y from the pox_x draw (-112 to 93).
            float pox_x = UnityEngine.Random.Range(-112f, 93f);
            float pox_y = UnityEngine.Random.Range(4f, 222f);
            // Clicks on parts of the sprite with alpha below 0.5 pass through, so overlapping
            // pieces are grabbed by their visible shape.
            target.GetComponent<UnityEngine.UI.Image>().alphaHitTestMinimumThreshold = 0.5f;
            target.localPosition = new Vector2(pox_y, pox_x);
            Util.SetActive(target, true);
        }
    }

    void FKOnBeginDrag(Transform go)
    {
        // Moving the piece to last sibling draws it above the other pieces while it is dragged.
        go.SetAsLastSibling();
        Vector2 mouse = Input.mousePosition;
        Vector2 world;
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, mouse, canvas.worldCamera, out world);
        if (success)
        {
            // Example: a piece at (100, 50) with the pointer mapped to (90, 40) gives an offset of
            // (10, 10). FKonDrag adds this back, so the piece does not jump to the pointer.
            offset = go.GetComponent<RectTransform>().anchoredPosition - world;
        }
    }
    void FKonEndDrag(Transform go)
    {
        // Piece names must parse as integers; a non-numeric name throws here.
        int index = int.Parse(go.name) - 1;

        Vector2 p1 = go.transform.position;
        Vector2 oldp = allOKPosition[index];

        float dicsec = Vector2.Distance(p1, oldp);

        print(dicsec);

        // The distance is in world units. Below 0.15 the piece counts as placed: it is hidden and
        // the slot with the same name is shown.
        if (dicsec < 0.15f)
        {
            audioManager.GetInstance().PlayButtonClick();
            go.gameObject.SetActive(false);
            pos_ky_root.Find(go.name).gameObject.SetActive(true);
            checkOver();
        }
    }

    void checkOver()
    {
        // Returns at the first slot that is still inactive, so the rewards below run only when all
        // slots are filled.
        for (int i = 0; i < pos_ky_root.childCount; i++)
        {
            if (!pos_ky_root.GetChild(i).gameObject.activeSelf)
            {
                return;
            }
        }

        Util.SetActive(pos_ky_root, false);
        // Fires the out-event "catAnimShowCb" with argument "get" through KBEngine's event system.
        KBEngine.Event.fireOut("catAnimShowCb", new object[] { "get" });

        //奖励
        avatar.happy += 10;
        score += 10;
        _miniGameUICon.addScore(10);
        milkCount++;
        _miniGameUICon.addMilkCount(1);

        // Persists the completion flag for the level just finished, before the index is advanced.
        _ptstartPanel.pass(curImageIndex);

        Overimages[curImageIndex].gameObject.SetActive(true);

        curImageIndex++;
        // Wraps around the level list; with 3 images, index 2 becomes 3 and then 0.
        curImageIndex = curImageIndex % allImageList.Count;
        txOBJ.gameObject.SetActive(true);



        // This timer is not bound to the panel's transform, unlike the gameOver timer below.
        timerManager.GetInstance().addTimer(5, (timerID, userData) =>
        {
            txOBJ.gameObject.SetActive(false);
        });


        // The round ends one second after completion.
        timerManager.GetInstance().addTimer(transform, 1, (timerID, args) =>
        {
            gameOver();
        });
    }
    void FKonDrag(Transform go)
    {
        Vector2 mouse = Input.mousePosition;
        Vector2 world;
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, mouse, canvas.worldCamera, out world);
        if (success)
        {
            go.GetComponent<RectTransform>().anchoredPosition = offset + world;
        }
    }


    void initGame()
    {
        // Cancels any heartbeat left from an earlier round before a new one is started.
        if (timerID != 0)
        {
            timerManager.GetInstance().cancelTimer(this.transform, timerID);
        }
        cur_PlayTime = 0;
        score = 0;
        milkCount = 0;
        _miniGameUICon.initData();
        // The returned id is kept so that gameOver can cancel the timer and GoOnGame can restart
        // it.
        timerID = timerManager.GetInstance().addTimer(transform, 3, 0.2f, heartbeat);


        // The countdown object is shown while the "321开" effect plays and hidden by a timer set
        // for 4.
        daijishi.gameObject.SetActive(true);
        GameManager.GetInstance().PlayeAudioEffect("321开", false);
        timerManager.GetInstance().addTimer(transform, 4, (timerID,userdata) => {
            daijishi.gameObject.SetActive(false);
        });

        inirFK();
    }

    public void reStartGame()
    {
        _ptstartPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops the heartbeat, pays milkCount out as coins and saves the avatar.
    /// </summary>
    void gameOver()
    {
        timerManager.GetInstance().cancelTimer(this.transform, timerID);
        timerID = 0;
        avatar.coin +=milkCount;
        avatar.writeToDB();
        _miniGameUICon.gameOver();
    }

    void heartbeat(int _timerID, object[] args)
    {
        // Advances the local clock and the UI's clock by the same 0.2-second step as the timer
        // interval.
        cur_PlayTime += 0.2f;
        _miniGameUICon.gameUpdata(0.2f);
    }

    public void GoHome()
    {
        // Destroying the panel triggers OnDestroy, which restores the canvas and the music.
        GameObject.Destroy(gameObject);
    }

    public void GoOnGame()
    {
        // Resumes the heartbeat by its stored id, for use after the pause shown by Click.
        timerManager.GetInstance().RestartTimer(this.transform, timerID);
    }

    void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == puseBtn)
        {
            _miniGameUICon.showPause();
        }
    }
}
