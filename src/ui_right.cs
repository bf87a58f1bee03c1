/*
 * Drives the right-side game HUD: four need buttons that switch the map scene, left and right
 * arrows that cycle scenes, a level button and need tips. It listens to KBEngine "Needs_changed"
 * events, shows the matching tip or pulses the matching button through a cancellable timer, and
 * tells wantDoSomthing about the need. Start must run after the player Avatar exists, because
 * every handler reads it. A static instance is set in Awake for other code to reach it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using KBEngine;

public class ui_right : MonoBehaviour
{
    public Transform 健康值;
    
    public Transform 吃饭;
    public Transform 玩耍;
    
    public Transform 睡觉;
    
    public Transform 左移动;
    public Transform 右移动;

    public Transform levelBtn;

    public Transform 健康值Tip;
    public Transform 吃饭Tip;
    public Transform 睡觉Tip;

    public Map_xinshoucun_Manager map;

    public static ui_right instance;
    private Avatar avatar;

    Transform cur_showTip;

    /// <summary>
    /// Id of the timer that pulses the current need button; 0 means none is active.
    /// </summary>
    private int cur_btnClickTip_timerid;
    /// <summary>
    /// Stays false for 0.5 after an arrow press, so scene changes can't be spammed.
    /// </summary>
    private bool canChange = true;
    private AI aI;

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        avatar = (Avatar)GameManager.entityManager.Player;
        EventInterface.AddOnEvent(健康值,Click);
        EventInterface.AddOnEvent(吃饭,Click);
        EventInterface.AddOnEvent(玩耍,Click);
        EventInterface.AddOnEvent(睡觉,Click);

        EventInterface.AddOnEvent(健康值Tip, TipClick);
        EventInterface.AddOnEvent(吃饭Tip, TipClick);
        EventInterface.AddOnEvent(睡觉Tip, TipClick);
        EventInterface.AddOnEvent(levelBtn , levelBtnClick );
        EventInterface.AddOnEvent(左移动, MoveClickR);
        EventInterface.AddOnEvent(右移动, MoveClickL);
        KBEngine.Event.registerOut("Avatar_valueChange_sleeping", this, "sleepingChange");

        KBEngine.Event.registerOut("Needs_changed", this, "Needs_changed");
    }

    private void TipClick(Transform tr)
    {
        Util.DoBtnAnim(tr.GetChild(0));
        audioManager.GetInstance().PlayButtonClick();
        if (tr == 睡觉Tip)
        {

            // Only the sleep tip is handled. If sleep is already above GameData.LowSleep the tip
            // just clears.
            if (avatar.sleep > GameData.LowSleep)
            {
                Needs_changed(Needs.无);
                return;
            }

            // If the item is used, the AI component is fetched lazily and refreshed so the need
            // disappears. If it can't be used, the drink store opens.
            if (avatar.UseItemByID(20003))
            {
                if (aI == null)
                {
                    aI = avatar.OBJ.GetComponent<AI>();
                }
                aI.initallValue();
                aI.upDataNeeds();
                Needs_changed(Needs.无);
            }
            else
            {
                GameManager.GetInstance().showStore(storeShowEnum.drink);
            }
        }
    }
    //有点状态需要锁住头顶需求图标  也没啥
    private bool showAnim()
    {
        // Returns true only when mainState is 接货, or when it is OP with curOPName 无.
        if (avatar.OBJ.GetComponent<AI>().mainState != MainState.接货 && avatar.OBJ.GetComponent<AI>().mainState != MainState.OP)
        {
            return false;
        }
        if (avatar.OBJ.GetComponent<AI>().mainState == MainState.OP && avatar.OBJ.GetComponent<AI>().curOPName != OPName.无)
        {
            return false;
        }
        return true;
    }

    public void Needs_changed(Needs needs)
    {
        print(needs);
        // The previous tip is always hidden first, so at most one tip is visible.
        if (cur_showTip != null)
        {
            cur_showTip.gameObject.SetActive(false);
        }

        if (wantDoSomthing.instance != null)
        {
            wantDoSomthing.instance.showNeed(needs);
        }


        switch (needs)
        {
            // The sleep need shows a tip and stops any button pulse. The other needs pulse their
            // button and, through animBtn, clear the tip.
            case Needs.睡觉:
                cur_showTip = 睡觉Tip;
                clearBtnAnim();
                break;
            case Needs.要拉屎:
                animBtn(健康值);
                break;
            case Needs.玩游戏:
                animBtn(玩耍);
                break;
            case Needs.饥饿:
                animBtn(吃饭);
                break;
            case Needs.无:
                animBtn(null);
                cur_showTip = null;
                break;
            default:
                break;
        }

        // Tips stay hidden while the new-player guide is active, even though cur_showTip is set.
        if (cur_showTip != null && !GameManager.GetInstance().isNewPlayerTip)
            cur_showTip.gameObject.SetActive(true);



    }

    private void clearBtnAnim()
    {
        if (cur_btnClickTip_timerid != 0)
        {
            timerManager.GetInstance().cancelTimer(cur_btnClickTip_timerid);
            cur_btnClickTip_timerid = 0;
        }
    }

    /// <summary>
    /// Hides the tip, then replaces any running pulse timer with one for tr, saving its id for
    /// later cancellation. Passing null only cancels.
    /// </summary>
    private void animBtn(Transform tr)
    {
        if (cur_showTip != null)
        {
            cur_showTip.gameObject.SetActive(false);
        }
        cur_showTip = null;
        if (tr == null)
        {
            if (cur_btnClickTip_timerid != 0)
            {
                timerManager.GetInstance().cancelTimer(cur_btnClickTip_timerid);
                cur_btnClickTip_timerid = 0;
            }
            return;
        }

        if (cur_btnClickTip_timerid != 0)
        {
            timerManager.GetInstance().cancelTimer(cur_btnClickTip_timerid);
        }


        cur_btnClickTip_timerid = timerManager.GetInstance().addTimer(0, 3, (timerID, userData) => { Util.DoBtnAnim(tr); }, tr);
    }

    private void OnDestroy()
    {
        // Deregisters every KBEngine handler of this object so events don't reach a destroyed
        // component.
        KBEngine.Event.deregisterOut(this);
    }

    public void sleepingChange(bool old)
    {
        if (avatar.sleeping != old)
        {
            print("状态改变了----" + avatar.sleeping);
        }
    }

    private void OnEnable()
    {
        showBtnAnim();
    }

    public void showBtnAnim()
    {
        Util.DoBtnAnim(健康值);
        Util.DoBtnAnim(吃饭);
        Util.DoBtnAnim(玩耍);
        Util.DoBtnAnim(睡觉);
        Util.DoBtnAnim(左移动);
        Util.DoBtnAnim(右移动);
        Util.DoBtnAnim(levelBtn);
    }

    private void levelBtnClick(Transform tr)
    {
        // The level panel is blocked during the new-player guide and while the current operation
        // is 拉屎.
        if (GameManager.GetInstance().isNewPlayerTip)
        {
            return;
        }
        if (aI == null)
        {
            aI = avatar.OBJ.GetComponent<AI>();
        }
        if (aI.curOPName == OPName.拉屎)
        {
            return;
        }
        
        Util.DoBtnAnim(tr);
        audioManager.GetInstance().PlayButtonClick();
        GameManager.GetInstance().levelShowPanel();
    }
    //左边按钮
    void MoveClickR(Transform tr)
    {
        if (!canChange)
        {
            return;
        }
        canChange = false;
        timerManager.GetInstance().addTimer(0.5f, (timerID, userData) => { canChange = true; });
        Util.DoBtnAnim(tr);
        // Steps one scene back and wraps: from scene 1 it goes to GameManager.max_scene. Mode 1 is
        // passed to changeScene.
        int s = GameManager.Cur_scene;
        s = s - 1;
        if (s < 1)
            s = GameManager.max_scene;
        map.changeScene(s, 1);
    }
    //右边按钮
    void MoveClickL(Transform tr)
    {
        if (!canChange)
        {
            return;
        }
        canChange = false;
        timerManager.GetInstance().addTimer(0.5f, (timerID, userData) => { canChange = true; });
        Util.DoBtnAnim(tr);
        // Steps one scene forward and wraps: from max_scene it goes back to 1. Mode 2 is passed.
        int s = GameManager.Cur_scene;
        s = s + 1;
        if (s > GameManager.max_scene)
            s = 1;
        map.changeScene(s, 2);
    }
    //中间的4个按钮
    void Click(Transform tr)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        Util.DoBtnAnim(tr);
        // 健康值, 吃饭, 玩耍 and 睡觉 map to scenes 1 to 4, and any other transform gives 0. This call
        // passes mode 0.
        int scene = 0;
        if (tr == 健康值)
        {
            scene = 1;
        }
        else if (tr == 吃饭)
        {
            scene = 2;
        }
        else if (tr == 玩耍)
        {
            scene = 3;
        }
        else if (tr == 睡觉)
        {
            scene = 4;
        }
        map.changeScene(scene, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
