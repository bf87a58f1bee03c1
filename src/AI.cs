/*
 * Drives the cat's behaviour from the player Avatar's stats. It keeps a sorted list of pending
 * Needs and a MainState machine that picks animations and idle sub-actions. KBEngine value-change
 * and initShiny events re-run initallValue, which rebuilds the needs, updates the dirty look, and
 * fires Needs_changed and shinyChange events when the top need changes. A one-second timer calls
 * heartbeat, which stamps the avatar's exit time and, unless the avatar is sleeping, runs doLogic
 * for the current state. Wandering is a timer-driven sub-state cycle in which each finished action
 * sets _idleState back to 无 or 空闲.
 */
using KBEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 猫的行为状态
/// </summary>
public class AI : MonoBehaviour
{
    /// <summary>
    /// Pending needs, sorted by enum value after every addNeeds call, so index 0 is the need that
    /// is shown, animated and matched by isCurNeed. addNeeds never inserts a duplicate.
    /// </summary>
    public List<Needs> allNeeds = new List<Needs>();
    public Avatar avatar = null;
    /// <summary>
    /// Current top-level state. changeMainState returns early when asked for the state it already
    /// holds.
    /// </summary>
    public MainState mainState = MainState.Idel;
    /// <summary>
    /// Read only by doOP, where SubState.吃饭 lets a top need of 要拉屎 be displayed directly.
    /// </summary>
    public SubState subState;
    //timer的ID
    private int timerID;

    /// <summary>
    /// Last operation passed to ChangeOP. Like Idel, a value of 沉睡 lets initallValue fire
    /// Needs_changed.
    /// </summary>
    public OPName curOPName;
    //组件
    private move _move;
    private dragCat _dragCat;
    //逻辑动作
    public idleState _idleState;
    public OPContral oPContral;

    /// <summary>
    /// Counts consecutive Idel heartbeats with no needs. doIdel switches to WanderAbout at 9 and
    /// clears the count whenever a need exists.
    /// </summary>
    public int idleCount;
    /// <summary>
    /// Walk target. Vector3.zero means none has been chosen yet, so idleState_散步 picks a new one.
    /// </summary>
    private Vector3 targerPos;


    /// <summary>
    /// The need whose panel and shiny are currently shown. initallValue compares it with
    /// allNeeds[0] so that off/on events are sent only when the top need changes.
    /// </summary>
    private Needs cur_needs = Needs.无;


    /// <summary>
    /// Tracks whether dirtyBody has been applied, so checkDirty calls Clothes only on a transition.
    /// </summary>
    public bool isDirty;//是否脏了
    public GameObject shadows;
    // Use this for initialization
    void Start()
    {


        // Every stat-change event goes to Avatar_valueChange, which recomputes all needs.
        // OnDestroy deregisters all of them.
        KBEngine.Event.registerOut("Avatar_valueChange_happy", this, "Avatar_valueChange");
        KBEngine.Event.registerOut("Avatar_valueChange_healthy", this, "Avatar_valueChange");
        KBEngine.Event.registerOut("Avatar_valueChange_eat", this, "Avatar_valueChange");
        KBEngine.Event.registerOut("Avatar_valueChange_sleep", this, "Avatar_valueChange");
        KBEngine.Event.registerOut("initShiny", this, "initShiny");
        //获得avatar
        avatar = (Avatar)GameManager.entityManager.Player;
        //添加定时器
        timerID = timerManager.GetInstance().addTimer(transform, 1f, 1f, heartbeat);

        //获得移动组件
        _move = GetComponent<move>();
        // Either component may be absent; initPosition calls both through ?. for that reason.
        _dragCat = GetComponent<dragCat>();
        //获得操作状态组件
        oPContral = GetComponent<OPContral>();

        //赋值增加需求
        initallValue();
        // The sleep flag is only mirrored into curOPName here. heartbeat separately skips doLogic
        // while avatar.sleeping is true.
        if (avatar.sleeping)
        {
            curOPName = OPName.沉睡;
        }
    }

    /// <summary>
    /// Handler for the initShiny event: recomputes the needs and shinies from the current stats.
    /// </summary>
    public void initShiny()
    {
        initallValue();
    }
    /// <summary>
    /// 登录重启动画
    /// </summary>
    internal void reStartAnim()
    {
        // Runs the current state's logic before OPContral replays its own animation.
        doLogic();

        oPContral.reStartAnim();
    }
    /// <summary>
    /// 检测脏不脏
    /// </summary>
    public void checkDirty()
    {
        // Health at or below GameData.LowHealthy makes the body dirty, and anything above cleans
        // it. Repeated calls in the same condition do nothing.
        if (avatar.healthy <= GameData.LowHealthy)
        {
            if (!isDirty)
            {
                isDirty = true;
                transform.GetComponent<Clothes>().dirtyBody();
            }
        }
        else
        {
            if (isDirty)
            {
                isDirty = false;
                transform.GetComponent<Clothes>().cleanBody();
            }
        }
    }

    /// <summary>
    /// 当前需求匹配
    /// </summary>
    /// <param name="needs"></param>
    /// <returns></returns>
    public bool isCurNeed(Needs needs)
    {
        // Only the top need counts. An empty list never matches, not even for Needs.无.
        if (allNeeds.Count == 0)
        {
            return false;
        }
        return allNeeds[0] == needs;
    }
    /// <summary>
    /// For each stat, a value at or below its Low threshold adds the matching need and any higher
    /// value removes it. The thresholds are inclusive: eat equal to GameData.LowHunger adds 饥饿.
    /// </summary>
    public void initallValue()
    {
        checkDirty();//检测脏状态
        //心情低显示
        if (avatar.happy <= GameData.LowHappy)
        {
            addNeeds(Needs.玩游戏);

        }
        else
        {
            deleNeeds(Needs.玩游戏);
        }
        //饥饿低显示
        if (avatar.eat <= GameData.LowHunger)
        {
            addNeeds(Needs.饥饿);
        }
        else
        {
            deleNeeds(Needs.饥饿);
        }
        //睡眠低显示
        if (avatar.sleep <= GameData.LowSleep)
        {
            addNeeds(Needs.睡觉);
        }
        else
        {
            deleNeeds(Needs.睡觉);
        }
        //排泄低显示
        if (avatar.shit <= GameData.LowShit)
        {
            addNeeds(Needs.要拉屎);
        }
        else
        {
            deleNeeds(Needs.要拉屎);
        }

        //判断显示隐患
        if (allNeeds.Count > 0 && cur_needs != allNeeds[0])
        {
            sendShiny(cur_needs, false);//发送灭掉隐患
            cur_needs = allNeeds[0];
            //发送面板改变
            if (mainState == MainState.Idel || curOPName == OPName.沉睡)
            {
                KBEngine.Event.fireOut("Needs_changed", cur_needs);
            }
            sendShiny(cur_needs, true);//发送点亮隐患
        }
        else if (allNeeds.Count <= 0 && cur_needs != Needs.无)
        {
            sendShiny(cur_needs, false);//发送灭掉隐患
            cur_needs = Needs.无;
            if (mainState == MainState.Idel || curOPName == OPName.沉睡)
            {
                KBEngine.Event.fireOut("Needs_changed", cur_needs);
            }
        }
    }

    /// <summary>
    /// Re-sends the top need unconditionally without touching cur_needs. changeMainState uses it on
    /// leaving OP, and AnimationCtrl.ReLoadComponent uses it after a rebind.
    /// </summary>
    public void upDataNeeds()
    {
        if (allNeeds.Count > 0)
        {
            KBEngine.Event.fireOut("Needs_changed", allNeeds[0]);
            sendShiny(allNeeds[0], true);
        }
    }
    //关掉面板,用于退后台
    public void closeAllNeedsShow()
    {
        // Hides the panel and the top shiny but leaves allNeeds and cur_needs unchanged, so
        // initallValue stays silent until the top need changes. upDataNeeds restores the display.
        if (allNeeds.Count > 0)
        {
            KBEngine.Event.fireOut("Needs_changed", Needs.无);
            sendShiny(allNeeds[0], false);
        }
    }
    /// <summary>
    /// 发送隐患改变
    /// </summary>
    /// <param name="needs"></param>
    public void sendShiny(Needs needs, bool state)
    {
        // Maps each of the four needs to its ShinyType. 无 and any other value send no event.
        switch (needs)
        {
            case Needs.要拉屎:
                KBEngine.Event.fireOut("shinyChange", ShinyType.上厕所, state);
                break;
            case Needs.玩游戏:
                KBEngine.Event.fireOut("shinyChange", ShinyType.玩耍, state);
                break;
            case Needs.饥饿:
                KBEngine.Event.fireOut("shinyChange", ShinyType.吃饭, state);
                break;
            case Needs.睡觉:
                KBEngine.Event.fireOut("shinyChange", ShinyType.睡觉, state);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// 改变操作状态，需要清除一些增加的效果
    /// </summary>
    /// <param name="mainState"></param>
    public void ChangeOP(OPName oPName)
    {
        // OPContral is switched before curOPName is recorded. mainState is not changed here.
        oPContral.changeOP(oPName);
        curOPName = oPName;
    }

    internal void scareCat()
    {
        // Only WanderAbout or Idel can be interrupted by a scare. Every other state ignores the
        // call.
        if (mainState == MainState.WanderAbout || mainState == MainState.Idel)
        {
            changeMainState(MainState.惊吓);
        }
    }


#region 零散方法
    //有数据改变的时候触发
    public void Avatar_valueChange(int old)
    {
        // The old value passed by the event is not used; every stat is re-read.
        initallValue();
    }
    //强制设空闲
    public void initPosition()
    {
        // If the state is already Idel, changeMainState does nothing, but the move and drag
        // components are still reset.
        changeMainState(MainState.Idel);
        _move?.init();
        _dragCat?.init();
    }
    //添加需求
    public void addNeeds(Needs state)
    {
        if (!allNeeds.Contains(state))
        {
            allNeeds.Add(state);
        }
        // The default enum comparer sorts by underlying value, so allNeeds[0] is the present need
        // with the lowest enum value.
        allNeeds.Sort();
    }
    //是否拥有
    public bool hasNeeds(Needs state)
    {
        if (allNeeds.Contains(state))
            return true;
        return false;
    }
    //删除需求
    public void deleNeeds(Needs state)
    {
        // Remove deletes one occurrence, which is enough because addNeeds keeps entries unique.
        if (allNeeds.Contains(state))
        {
            allNeeds.Remove(state);
        }
    }
    //退出
    public void OnDestroy()
    {
        // Drops every KBEngine listener registered by this object in Start.
        KBEngine.Event.deregisterOut(this);
    }
#endregion




#region 状态机循环

    /// <summary>
    /// 定时器
    /// </summary>
    void heartbeat(int _timerID, object[] args)
    {
        //如果没有定时器
        if (timerID != _timerID)
            return;
        //记录退出时间
        avatar.lastExitGameTime = WTime.instance.curTime;

        //睡觉，停止心跳
        if (avatar.sleeping)
            return;
        // The exit time is stamped on every tick, even while sleeping. Ticks from any other timer
        // id were rejected above.
        doLogic();
    }

    #region  动画状态方法

    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="state"></param>
    public void changeMainState(MainState state)
    {
        if (mainState == state)
        {
            // Returning before any side effect means repeated requests do not restart sounds,
            // effects or animations.
            return;//相同状态不切换
        }
        // The wantDoSomthing effects are reset and the playing sound effect is stopped on every
        // real switch.
        if (wantDoSomthing.instance != null)
        {
            wantDoSomthing.instance.init();//初始化特效
        }
        audioManager.GetInstance().StopSoundEffect();
        // Going from UP to Idel plays idle directly. Leaving OP for anything other than UP
        // recomputes the needs and re-sends the panel, because initallValue suppresses
        // Needs_changed while mainState is still OP.
        if (mainState == MainState.UP && state == MainState.Idel)
        {
            print("up--->idle");
            GetComponent<AnimationCtrl>().showAnim("idle");
        }
        else if (mainState == MainState.OP && state != MainState.UP)
        {

            initallValue();
            upDataNeeds();
        }
        else
        {
            print(mainState + "--->" + state);
        }
        //切换状态清除之前的动画状态
        clearAllEffect();
        //切换成当前状态
        mainState = state;
        //播放切换的动作
        showAnimation();
        //执行切换逻辑动作
        doLogic();
        // The order is: clear effects, set the state, play its animation, run its logic, then
        // recompute needs. Running initallValue last lets Needs_changed fire when the new state is
        // Idel.
        if (avatar != null)
        {
            initallValue();

        }
    }

    /// <summary>
    /// 显示动作
    /// </summary>
    private void showAnimation()
    {

        // OP has no entry animation here; OPContral plays it.
        switch (mainState)
        {
            case MainState.Idel:
                GetComponent<AnimationCtrl>().showIdle();
                break;
            case MainState.Run:
                GetComponent<AnimationCtrl>().showRun();
                break;
            case MainState.UP:
                GetComponent<AnimationCtrl>().showDrage();
                break;
            case MainState.OP:
                break;
            case MainState.惊吓:
                GetComponent<AnimationCtrl>().showAnim("jingxia");
                // A scare lasts 2.3 s, then returns to Idel. The check skips the return if another
                // state took over in the meantime.
                timerManager.GetInstance().addTimer(2.3f, (int timerID1, object userData) =>
                {
                    if (mainState == MainState.惊吓)
                    {
                        changeMainState(MainState.Idel);
                    }
                });
                break;
            default:
                break;
        }
    }
    public void showShadow()
    {
        // Nothing happens while the shadow is already visible. Otherwise a grounding check starts,
        // and any exception from starting it is swallowed.
        if (shadows.activeSelf)
        {
            return;
        }
        try
        {
            if (gameObject.active)
            {
                StartCoroutine(showShadow1());
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Casts from the shadow object straight down each frame, up to 100 units. The shadow is
    /// activated only once the hit is closer than 0.15 units, and the loop repeats until that
    /// happens.
    /// </summary>
    IEnumerator showShadow1()
    {
        bool isR = true;
        RaycastHit hit;
        Vector3 fwd = shadows.transform.TransformDirection(Vector3.down);
        while (isR)
        {
            if (Physics.Raycast(shadows.transform.position, fwd, out hit, 100))
            {
                if (Vector3.Distance(shadows.transform.position, hit.point) < 0.15f)
                {
                    Util.SetActive(shadows, true);
                    isR = false;
                }

            }
            yield return new WaitForEndOfFrame();
        }


    }

    public void heidShadow()
    {
        Util.SetActive(shadows, false);
    }
    /// <summary>
    /// 所有动作的逻辑动作
    /// </summary>
    public void doLogic()
    {
        // 惊吓 and any other unlisted state run no per-tick logic. After Idel, _idleState is reset
        // to 无 so the next wander starts with a fresh random pick.
        switch (mainState)
        {
            case MainState.Idel:
                doIdel();
                _idleState = idleState.无;
                break;
            case MainState.Run:
                doRun();
                break;
            case MainState.UP:
                doUP();
                break;
            case MainState.OP:
                doOP();
                break;
            case MainState.WanderAbout:
                doWanderAbout();
                break;
            default:
                break;
        }

        //影子显示
        if (mainState == MainState.UP)
        {
            heidShadow();
        }
        else if (mainState != MainState.OP)
        {
            showShadow();
        }

        // The phone-call bubble is hidden in every state except WanderAbout.
        if (mainState != MainState.WanderAbout && wantDoSomthing.instance != null)
        {
            wantDoSomthing.instance.HeidCall();
        }

    }


    //主状态显示
    private void doWanderAbout()
    {
        // Wander sub-actions do not run when GameManager.Cur_scene is 6.
        if (GameManager.Cur_scene != 6)
        {
            do_idleState();
        }
    }
    //子状态显示流程
    private void do_idleState()
    {
        switch (_idleState)
        {
            case idleState.无:

                // The integer Range excludes 6, giving 0–5: one sixth each for 散步, 打电话 and 做白日梦,
                // and three sixths for 无聊. Choosing only sets the sub-state; the action starts on
                // the next heartbeat.
                int randomIndex = UnityEngine.Random.Range(0, 6);
                if (randomIndex == 0)
                {
                    _idleState = idleState.散步;
                    targerPos = Vector3.zero;
                }
                else if (randomIndex == 1)
                {
                    _idleState = idleState.打电话;
                }
                else if (randomIndex == 2)
                {
                    _idleState = idleState.做白日梦;
                }
                else if (randomIndex == 3 || randomIndex == 4 || randomIndex == 5)
                {
                    _idleState = idleState.无聊;
                }
                break;
            case idleState.散步:
                idleState_散步();
                break;
            case idleState.打电话:
                idleState_打电话();
                break;
            case idleState.做白日梦:
                idleState_做白日梦();
                break;
            case idleState.无聊:
                idleState_无聊();
                break;
            case idleState.空闲:
                idleState_空闲();
                // While 空闲 is active, PutMouse is called on every tick.
                GameManager.GetInstance().PutMouse();
                break;
            default:
                break;
        }
    }

    public void stopSound()
    {

        audioManager.GetInstance().StopSoundEffect();
    }

    /// <summary>
    /// Non-zero while the pause timer is pending. The callback clears it.
    /// </summary>
    private int 空闲计时器;
    private void idleState_空闲()
    {
        // While the timer is pending, later ticks do nothing. The first call starts a 1–2 s pause
        // that ends back at 无, closing the cycle 无 → action → 空闲 → 无.
        if (_idleState == idleState.空闲 && 空闲计时器 != 0)
        {
            return;
        }
        float delay = UnityEngine.Random.Range(1f, 2f);
        stopSound();
        空闲计时器 = timerManager.GetInstance().addTimer(delay, (int timerID, object userData) =>
            {
                _idleState = idleState.无;
                空闲计时器 = 0;
            });
    }


    private int 无聊计时器;
    private void idleState_无聊()
    {
        if (_idleState == idleState.无聊 && 无聊计时器 != 0)
        {
            return;
        }
        stopSound();//停止之前的声音

        // The bored animation is given 8.3 s before moving on to 空闲.
        无聊计时器 = timerManager.GetInstance().addTimer(8.3f, (int timerID, object userData) =>
        {
            _idleState = idleState.空闲;
            无聊计时器 = 0;
        });
        GetComponent<AnimationCtrl>().showAnim("idle_wuliao");

    }




    private int 打电话计时器;
    private void idleState_打电话()
    {
        if (_idleState == idleState.打电话 && 打电话计时器 != 0)
        {
            return;
        }

        stopSound();//停止之前的声音       
        GetComponent<AnimationCtrl>().showAnim("jiedianhua");

        // The call lasts 7.1 s with the bubble shown. The callback hides the bubble and moves on
        // to 空闲.
        打电话计时器 = timerManager.GetInstance().addTimer(7.1f, (int timerID, object userData) =>
        {
            _idleState = idleState.空闲;
            打电话计时器 = 0;
            wantDoSomthing.instance.HeidCall();
        });

        wantDoSomthing.instance.showCall();
    }
    private int 白日梦计时器;
    private void idleState_做白日梦()
    {
        if (_idleState == idleState.做白日梦 && 白日梦计时器 != 0)
        {
            return;
        }
        stopSound();//停止之前的声音
        // The daydream is given 3.567 s before moving on to 空闲.
        白日梦计时器 = timerManager.GetInstance().addTimer(3.567f, (int timerID, object userData) =>
        {
            _idleState = idleState.空闲;
            白日梦计时器 = 0;
        });
        GetComponent<AnimationCtrl>().showAnim("idle_zuomeng");

    }


    /// <summary>
    /// Picks x in [-2.6, 2.6] that differs from oldX by more than 1, retrying recursively. Example:
    /// with oldX 0, a draw of 0.5 is rejected and 1.8 is accepted.
    /// </summary>
    float GetTargetPosX(float oldX)
    {
        float newX = UnityEngine.Random.Range(-2.6f, 2.6f);
        float vctor = Math.Abs((newX - oldX));
        if (vctor > 1)
        {
            return newX;
        }
        else
        {
            return GetTargetPosX(oldX);
        }
    }


    private void idleState_散步()
    {
        // Once a target exists, each tick only checks whether the cat is within 0.2 units of it,
        // and if so returns to 无. The target keeps the current y and z.
        if (_idleState == idleState.散步 && targerPos != Vector3.zero)
        {
            float targetDistant = Vector3.Distance(targerPos, transform.position);
            if (targetDistant < 0.2f)
            {
                _idleState = idleState.无;
            }
            return;
        }
        //产生一个随机数播放动作
        targerPos = new Vector3(GetTargetPosX(transform.position.x), transform.position.y, transform.position.z);
        _move.moveToPosition(targerPos);
    }
    //玩耍状态
    private void doIdel()
    {
        //如果没有状态则开始记录时间。
        if (allNeeds.Count == 0)
        {
            // Example: nine need-free Idel ticks in a row set mainState to WanderAbout directly,
            // without changeMainState, so no entry animation or effect reset happens.
            idleCount++;
            //如果超过一定时间则弹出。
            if (idleCount >= 9)
            {
                mainState = MainState.WanderAbout;
                idleCount = 0;
                return;
            }
        }
        //出现需求时间清零
        else
        {
            idleCount = 0;
        }
        string name = GetComponent<AnimationCtrl>().getCurPlayName();
        // If idle or idlejier is playing, showIdle refreshes it. Otherwise it is forced only when
        // coming out of a run or tiqi clip, so other one-shot idle animations can finish.
        if (!GetComponent<AnimationCtrl>().curPlay("idle") && !GetComponent<AnimationCtrl>().curPlay("idlejier"))
        {
            if (name.Contains("run") || name.Contains("tiqi"))
            {
                GetComponent<AnimationCtrl>().showIdle();
            }

        }
        else
        {
            GetComponent<AnimationCtrl>().showIdle();
        }
        if (allNeeds.Count > 0 && mainState != MainState.OP && wantDoSomthing.instance != null)
        {
            wantDoSomthing.instance.showNeed(allNeeds[0]);
        }
    }

    //移动状态处理
    private void doRun()
    {
        // Called every tick while running. showRun fires its trigger only when the run clip is not
        // already playing.
        GetComponent<AnimationCtrl>().showRun();
    }

    //被拖拽状态
    private void doUP()
    {

    }
    //操作状态处理
    private void doOP()
    {

        //吃饭的时候要拉屎显示感叹号
        if (subState == SubState.吃饭)
        {
            // During the 吃饭 sub-state, a top need of 要拉屎 is displayed at once over the cat.
            if (allNeeds.Count > 0 && allNeeds[0] == Needs.要拉屎)
            {

                wantDoSomthing.instance.DirectDisplay(allNeeds[0]);
            }
        }
    }



    /// <summary>
    ///  清理动画集状态
    /// </summary>
    private void clearAllEffect()
    {
        // Resets the overhead need display; changeMainState calls this before each state switch.
        if (wantDoSomthing.instance != null)
        {
            wantDoSomthing.instance.initNeed();
        }
    }
    #endregion

    #endregion

    // Update is called once per frame
    void Update()
    {
    }
}
