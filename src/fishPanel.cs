/*
 * A fishing mini-game panel. While waiting, a hook swings back and forth; a tap drops it, and it
 * comes back up either on a second tap or once it has gone far enough. A timer started in initGame
 * calls heartbeat, which advances play time and spawns or culls fish that swim across the screen.
 * addFish attaches a fish to the hook, and Update scores that fish once the hook rises back above
 * its start point. Points turn into coins at 20 per coin, and gameOver saves the coins.
 * CurrentPhase, FishGetting and getFish are shared by Update, addFish, Click and initGame.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class fishPanel : uiPanelBase {
    public Transform returnBtn; //返回按钮
    public Transform puseBtn; //暂停按钮
    public Transform opBtn; //操作按钮

    AI aI;
    /// <summary>
    /// Only handed to the UI controller in Start; heartbeat counts cur_PlayTime upward and never
    /// compares it with this value.
    /// </summary>
    private float gameTime = 160;
    [Header("玩家可操作的滑杆的目标点位置的最高值。")]
    private float maxPox = 513;
    [Header("玩家可操作的滑杆的目标点位置的最低值。")]
    private float minPos = 17;
    private OPContral oPContral;
    public float speed = 100;
    Avatar avatar;

    int timerID;
    float cur_PlayTime; //当前游戏时间
    int score; //获得的分数
    int milkCount; //获得的金币数
    bool isFail; //游戏是否失败

    /// <summary>
    /// Points not yet turned into coins; Update keeps it below 20 after each conversion.
    /// </summary>
    int cur_; //当前新获得的分数

    [Header("加的金币的ui")] public Text addMilk; //金币


    [Header("鱼钩")] public Transform yugou;

    public miniGameUICon _miniGameUICon;
    float cur_pos; //当前滑动杆的目标位置记录

    /// <summary>
    /// Fish now swimming. addFish removes a hooked fish from this list, so the cull in createFish
    /// and the sweep in initGame never touch it; the hooked fish is destroyed through FishGetting
    /// instead.
    /// </summary>
    List<GameObject> cur_allFish = new List<GameObject>();

    [System.Serializable]
    public class FishScore {
        public Sprite Fish;
        public int Prob;
        public int Score;
        public int index;
    }

    public List<Transform> allFish;

    public FishScore[] FishScores;

    public Transform FishRoot;
    public Transform AddScoreText;

    /// <summary>
    /// Waiting swings the hook, Down moves it along its tilt, Up pulls it back.
    /// </summary>
    enum Phase {
        Waiting,
        Down,
        Up
    }


    Phase CurrentPhase;

    bool RotatingLeft;

    /// <summary>
    /// Captured in Start before initGame runs; every reset and every completed rise snaps the hook
    /// back here.
    /// </summary>
    Vector3 StartPos;

    GameObject FishGetting;
    /// <summary>
    /// Set from scoring until the fish's fade ends, so the same hooked fish is not scored twice.
    /// </summary>
    bool getFish;
    private Transform daijishi;
    private FishTask fishTask;
    /// <summary>
    /// StartPos must be read before initGame, because initGame moves the hook to it.
    /// </summary>
    public override void Start() {
        avatar = (Avatar)GameManager.entityManager.Player;
        aI = avatar.OBJ.gameObject.GetComponent<AI>();
        showUIHeidScene = true;
        oPContral = aI.transform.GetComponent<OPContral>();
        base.Start();
        daijishi = transform.Find("倒计时");

        EventInterface.AddOnEvent(returnBtn,Click);
        EventInterface.AddOnEvent(puseBtn, Click);
        EventInterface.AddOnEvent(opBtn, Click);
        _miniGameUICon.SetGameTime(gameTime);
        StartPos = yugou.position;
        initGame();
    }

    /// <summary>
    /// 获得奖励，如果小游戏需要该接口返回，继续实现该接口
    /// </summary>
    /// <param name="type">为0则为金币，否则是物品</param>
    /// <param name="count">获得的数量</param>
    public void getGoft(int type, int count) {
        // Type 0 adds count to coins. Any other type ignores count and grants a fixed item id with
        // quantity 2.
        if (type == 0) {
            //为金币
            milkCount += count;
            _miniGameUICon.addMilkCount(count);
        } else {
            //为物品
            avatar.GetItenByID(10029, 2); //写死
        }
    }


    /// <summary>
    /// Does nothing after a failure or while a fish is already hooked. First throws if the fish's
    /// sprite matches no FishScores entry.
    /// </summary>
    internal async void addFish(GameObject fish) {
        if (isFail) {
            return;
        }

        if (FishGetting == null) {
            var k = FishScores.First(n => fish.GetComponent<Image>().sprite == n.Fish);
            // Hooking the index-11 kind fails the round at once; in this class it is the only path
            // to gameOver.
            if (k.index == 11) {
                isFail = true;
                KBEngine.Event.fireOut("catAnimShowCb", "fail");
                gameOver();
                return;
            }

            FishGetting = fish;
            // Swim tweens are killed before reparenting, so the fish stays at the hook's local
            // origin.
            fish.transform.DOKill();
            fish.transform.SetParent(yugou.GetChild(0));
            fish.transform.localPosition = Vector3.zero;
            // The wiggle direction follows the fish's facing; createFish gives leftward swimmers a
            // negative x scale.
            if (fish.transform.localScale.x > 0) {
                fish.transform.DORotate(new Vector3(0, 0, 12), .4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            }
            else {
                fish.transform.DORotate(new Vector3(0, 0, -12), .4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            }

            cur_allFish.Remove(fish);
        }
    }

    void Update() {
        switch (CurrentPhase) {
            case Phase.Waiting:
                // Moves toward ±31° at 40°/s. eulerAngles.z reads 0–360, so -31 shows up as 329.
                // Example: swinging left reaches 329, which falls inside 300–330, so the direction
                // flips; swinging right flips at 31, inside 30–100.
                float angle = 0;
                if (RotatingLeft) {
                    angle = Mathf.MoveTowardsAngle(yugou.eulerAngles.z, -31, 40 * Time.deltaTime);
                    if (yugou.eulerAngles.z <= 330) {
                        if (yugou.eulerAngles.z >= 300) {
                            RotatingLeft = false;
                        }
                    }
                }
                else {
                    angle = Mathf.MoveTowardsAngle(yugou.eulerAngles.z, 31, 40 * Time.deltaTime);
                    if (yugou.eulerAngles.z >= 30) {
                        if (yugou.eulerAngles.z <= 100) {
                            RotatingLeft = true;
                        }
                    }
                }

                yugou.eulerAngles = new Vector3(0, 0, angle);
                break;

            case Phase.Down:
                // Moves at 5 units/s along the hook's own down axis, so a tilted hook descends at
                // an angle.
                yugou.Translate(-yugou.up * Time.deltaTime * 5, yugou.parent);
                // Turns back once the hook is farther from its start than the rect height / 140;
                // for example, a height of 700 gives 5 units.
                if (Vector3.Distance(yugou.position, StartPos) >
                    yugou.GetComponent<RectTransform>().rect.height / 140) {
                    CurrentPhase = Phase.Up;
                }

                break;
            case Phase.Up:
                yugou.Translate(yugou.up * Time.deltaTime * 5, yugou.parent);
                // Scoring happens only after the hook has risen back above its start height.
                if (yugou.position.y > StartPos.y) {
                    if (FishGetting != null && !getFish) {
                        var k = FishScores.First(n => FishGetting.GetComponent<Image>().sprite == n.Fish);
                        var adds = k.Score;

                        fishTask.AddFish(k.index);
                        fishTask.AddScore(adds);

                        score += adds;
                        cur_ += adds;
                        _miniGameUICon.addScore(adds);
                        // Example: cur_ = 45 gives 2 coins and leaves 5.
                        if (cur_ >= 20) {
                            int milkAdd = cur_ / 20;
                            var scoreLeft = cur_ % 20;
                            milkCount += milkAdd;
                            cur_ = scoreLeft;
                            _miniGameUICon.addMilkCount(milkAdd);
                        }

                        getFish = true;
                        audioManager.GetInstance().PlaySoundEffect("music/eff/钓到鱼的提示音");
                        KBEngine.Event.fireOut("catAnimShowCb", "get");
                        // A floating "+score" text rises and fades over 1 s, then is destroyed
                        // when its fade tween is killed.
                        var scoreTextTr = Instantiate(AddScoreText, FishRoot);
                        Text text = scoreTextTr.GetComponent<Text>();
                        text.text = "+" + adds;
                        scoreTextTr.transform.position = FishGetting.transform.position;
                        scoreTextTr.transform.DOLocalMoveY(20, .1f*10);
                        scoreTextTr.gameObject.SetActive(true);
                        text.DOFade(0, 0.1f * 10).OnKill(() => {
                            Destroy(scoreTextTr.gameObject);
                        });
                        // The fish fades over 0.5 s. Clearing FishGetting and getFish on kill is
                        // what lets addFish accept the next fish; until then new fish are ignored.
                        FishGetting.GetComponent<Image>().DOFade(0, 0.1f*5).SetEase(Ease.Linear)
                            .OnKill(() => {
                                Destroy(FishGetting);
                                FishGetting = null;
                                getFish = false;
                            });
                    }

                    // Runs whether or not a fish was caught: the hook snaps home and resumes
                    // swinging.
                    CurrentPhase = Phase.Waiting;
                    yugou.position = StartPos;
                }

                break;
        }
    }


    private void initGame()

    {
        // Cancelling the old timer keeps a restart from running two heartbeats.
        if (timerID != 0) {
            timerManager.GetInstance().cancelTimer(transform, timerID);
        }

        cur_PlayTime = 0;
        score = 0;
        cur_ = 0;
        milkCount = 0;
        isFail = false;
        _miniGameUICon.initData();
        // heartbeat adds 0.2 per call, matching the 0.2f here. The id is kept so GoOnGame and
        // gameOver can reach this timer.
        timerID = timerManager.GetInstance().addTimer(transform, 3 , 0.2f, heartbeat);
         daijishi.gameObject.SetActive(true);
            audioManager.GetInstance().PlaySoundEffect("music/eff/321开始");
            // A second timer hides the countdown; its id is not stored.
            timerManager.GetInstance().addTimer(transform, 4, (id, userData) => daijishi.gameObject.SetActive(false));
      
        foreach (var fish in cur_allFish) {
            Destroy(fish);
        }
            cur_allFish.Clear();
            if (FishGetting != null) {
                Destroy(FishGetting);
                FishGetting = null;
            }
            yugou.position = StartPos;
            CurrentPhase = Phase.Waiting;
            // A fresh FishTask is built each round, so task progress resets.
            fishTask = new FishTask(transform.Find("taskPanel"), this);
            fishTask.initTask();

    }

    /// <summary>
    /// 重新开始游戏
    /// </summary>
    public void reStartGame() {
        initGame();
    }

    public void GoHome() {
        Destroy(gameObject);
    }

    /// <summary>
    /// Only the heartbeat timer is resumed; Update keeps running the hook phases either way.
    /// </summary>
    public void GoOnGame() {
        //继续计时器
        timerManager.GetInstance().RestartTimer(transform, timerID);
    }

    void gameOver() {
        // Marks today's fishing entry, keyed by the stored day value, as done.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.diaoyuKey+"|"+PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
        timerManager.GetInstance().cancelTimer(transform, timerID);
        timerID = 0;
        // milkCount is added to happy, to today's mini-game gold tally and to coin before saving.
        avatar.happy += this.milkCount;
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey+"|"+PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey),
            PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey+"|"+PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + this.milkCount);
        avatar.coin += milkCount;
        avatar.writeToDB(null);
        _miniGameUICon.gameOver();
    }

    /// <summary>
    /// Culls fish beyond half the screen width + 250 in local x. Fish spawn at ±(width/2 + 200) and
    /// swim to ±(width/2 + 300), so they are culled near the end of their path.
    /// </summary>
    void createFish() {
        var outFish = cur_allFish.Where(n => Mathf.Abs(n.transform.localPosition.x) > Screen.width / 2 + 250).ToList();

        cur_allFish = cur_allFish.Where(n => !outFish.Contains(n)).ToList();
        foreach (var oldFish in outFish) {
            Destroy(oldFish);
        }

        // Spawn chance is 0.7 minus 0.05 per live fish; at 14 or more fish it is zero.
        if (UnityEngine.Random.value < 0.7 - cur_allFish.Count * 0.05) {
            //产生鱼,鱼的概率用总和随机区间求
            var total = FishScores.Select(n => n.Prob).Sum();
            int r = UnityEngine.Random.Range(0, total);
            int indexsum = 0;
            Transform fish = null;
            foreach (var fishScore in FishScores) {
                if (r - indexsum < fishScore.Prob) {
                    fish = allFish.First(n => n.GetComponent<Image>().sprite == fishScore.Fish);
                    break;
                }

                indexsum += fishScore.Prob;
            }

            var newFish = Instantiate(fish, FishRoot);
            // The integer overload gives whole seconds from 5 to 14.
            float tempTime = UnityEngine.Random.Range(5, 15);
            if (UnityEngine.Random.value > 0.5f) {
                newFish.localPosition =
                    new Vector3(-Screen.width / 2 - 200, UnityEngine.Random.Range(-100f, -420f));
                newFish.DOLocalMoveX(Screen.width / 2 + 300, tempTime).SetEase(Ease.Linear);
            }
            else {
                newFish.localPosition =
                    new Vector3(Screen.width / 2 + 200, UnityEngine.Random.Range(-100f, -420f));
                newFish.DOLocalMoveX(-Screen.width / 2 - 300, tempTime).SetEase(Ease.Linear);
                newFish.localScale = new Vector3(-1, 1, 1);
            }

            // Adds a vertical bob of 10–30 units on top of the horizontal swim.
            newFish.DOLocalMoveY(newFish.localPosition.y - UnityEngine.Random.Range(10, 30),
                    tempTime / UnityEngine.Random.Range(6, 12)).SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.InOutSine);
            cur_allFish.Add(newFish.gameObject);
        }
    }

    void heartbeat(int _timerID, object[] args) {
        cur_PlayTime += 0.2f;
        _miniGameUICon.gameUpdata(0.2f);
        createFish();
    }

    void Click(Transform tr) {
        if (tr == returnBtn) {
            //返回按键
            Destroy(gameObject);
            audioManager.GetInstance().PlayButtonClick();
        }
        else if (tr == puseBtn) {
            //暂停按键
            _miniGameUICon.showPause();
            audioManager.GetInstance().PlayButtonClick();
        }
        else if (tr == opBtn) {
            audioManager.GetInstance().PlaySoundEffect("music/eff/钓鱼小游戏点击");
            // Tapping in Down retracts early, and tapping in Up sends the hook down again from
            // where it is.
            switch (CurrentPhase) {
                case Phase.Waiting:
                    CurrentPhase = Phase.Down;
                    break;
                case Phase.Down:
                    CurrentPhase = Phase.Up;
                    break;
                case Phase.Up:
                    CurrentPhase = Phase.Down;
                    break;
            }
        }
    }
}
