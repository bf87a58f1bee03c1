/*
 * Drives the Animator on the second child of this object, choosing triggers from the AI
 * component's state and top need. ReLoadComponent rebinds that Animator after the child is
 * swapped, then restores the dirty look and the current state's animation. cur_show remembers the
 * MainState last shown, so showIdle and showDrage react fully to a state change and otherwise only
 * re-trigger a clip that differs. Every trigger goes through Util.ForceSetTrigger.
 */
using UnityEngine;

public class AnimationCtrl : MonoBehaviour
{
    /// <summary>
    /// Bound in init. checkNull re-fetches it lazily before most uses.
    /// </summary>
    Animator animator;
    AI aI;
    Avatar avatar;

    /// <summary>
    /// The AI state last animated. showRun sets it to Run, so a later showIdle treats the return to
    /// Idel as a change.
    /// </summary>
    public MainState cur_show = MainState.Idel;
    /// <summary>
    /// doDa picks one of these triggers at random.
    /// </summary>
    string[] da_string = new string[] { "da_shuaidao", "da_shengqi", "da_zhayan", "da_maimeng" };
    // Use this for initialization
    void Start()
    {
        avatar = (Avatar)GameManager.entityManager.Player;       
        init();
    }

    void init()
    {
        // GetChild(1) needs at least two children, otherwise Unity throws.
        animator = transform.GetChild(1).GetComponent<Animator>();
        aI = GetComponent<AI>();
    }

    /// <summary>
    /// 重新获得动画组件
    /// </summary>
    public void ReLoadComponent()
    {
        
        if (aI==null)
        {
            init();
        }
        animator = transform.GetChild(1).GetComponent<Animator>();
        print("重新绑定成功--" + animator.name);
        // Clearing isDirty forces checkDirty to re-apply dirtyBody to the new model when health is
        // low.
        aI.isDirty = false;
        aI.checkDirty();
        // OP replays through OPContral, Run re-triggers running, and every other state just
        // re-sends the needs.
        if (aI.mainState == MainState.OP)
        {
            transform.GetComponent<OPContral>().reStartAnim();
        }
        else if (aI.mainState == MainState.Run)
        {
            showRun();
        }
        else
        {
            aI.upDataNeeds();
        }
    }
    private void checkNull()
    {
        if (animator == null)
        {
            animator = transform.GetChild(1).GetComponent<Animator>();
        }
    }
    /// <summary>
    /// 当前动画
    /// </summary>
    /// <param name="_name"></param>
    /// <returns></returns>
    public bool curPlay(string _name)
    {
        checkNull();
        if (animator == null)
        {
            return false;
        }
        // IsName tests the layer-0 state name, whereas getCurPlayName returns a clip name.
        return animator.GetCurrentAnimatorStateInfo(0).IsName(_name);
    }
    public string getCurPlayName()
    {
        checkNull();
        if (animator == null)
        {
            return string.Empty;
        }
        var clipInfos = animator.GetCurrentAnimatorClipInfo(0);

        // Returns an empty string when no clip is playing.
        return clipInfos.Length == 0 ? string.Empty : clipInfos[0].clip.name;
    }

    public float GetAnimTime()
    {
        // No null checks here: this needs a bound animator and at least one clip playing.
        return animator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
    }
    /// <summary>
    /// 执行动画
    /// </summary>
    /// <param name="_name"></param>
    public void showAnim(string _name)
    {
        checkNull();
        if (animator == null)
        {
            return;
        }
        Util.ForceSetTrigger(animator, _name);
    }

    public void showIdle()
    {
        // Unlike the other methods, this does not call checkNull, so it does nothing until the
        // animator is already bound.
        if (animator == null || aI == null)
        {
            return;
        }
        string curAnim = getCurPlayName();

        // Priority is the top need, then happy exactly 0 for idle_wuliao, then plain idle. On a
        // state change the trigger always fires; otherwise it fires only when the playing clip
        // name differs from the trigger name.
        if (aI.mainState != cur_show)
        {
            cur_show = aI.mainState;
            //头顶有需求
            if (aI.allNeeds.Count > 0)
            {
                switch (aI.allNeeds[0])
                {
                    case Needs.饥饿:
                        showAnim("idlejier");
                        break;
                    case Needs.要拉屎:
                        showAnim("idle_lashi");

                        break;
                    case Needs.睡觉:
                        showAnim("idle_kun");

                        break;
                    case Needs.玩游戏:
                        showAnim("idle_wuliao");
                        break;
                    default:
                        break;
                }
            }
            else if (avatar.happy == 0)
            {
                showAnim("idle_wuliao");
            }
            else
            {
                showAnim("idle");
            }
        }
        else
        {
            if (aI.allNeeds.Count > 0)
            {
                switch (aI.allNeeds[0])
                {
                    case Needs.饥饿:
                        if (curAnim != "idlejier")
                        {
                            showAnim("idlejier");
                        }
                        break;
                    case Needs.要拉屎:
                        if (curAnim != "idle_lashi")
                        {
                            showAnim("idle_lashi");
                        }
                        break;
                    case Needs.睡觉:
                        if (curAnim != "idle_kun")
                        {
                            showAnim("idle_kun");
                        }
                        break;
                    case Needs.玩游戏:
                        if (curAnim != "idle_wuliao")
                        {
                            showAnim("idle_wuliao");
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (avatar.happy == 0)
            {
                if (curAnim != "idle_wuliao")
                {
                    showAnim("idle_wuliao");
                }
            }
            else
            {
                if (curAnim != "idle")
                {
                    showAnim("idle");
                }
            }
        }
    }


    /// <summary>
    /// 显示行动动作
    /// </summary>
    public void showRun()
    {
        if (aI ==null)
        {
            init();
        }
        cur_show = aI.mainState;
        if (aI.allNeeds.Count > 0)
        {         
            // 饥饿, 要拉屎 and 睡觉 use run_er; any other top need, or none, uses run.
            if (aI.allNeeds[0] == Needs.饥饿 || aI.allNeeds[0] == Needs.要拉屎 || aI.allNeeds[0] == Needs.睡觉)
            {
                if (!curPlay("run_er"))
                {
                    showAnim("run_er");//猫是个两足动物
                }
            }
            else
            {
                if (!curPlay("run"))//猫正常行走动画
                {
                    showAnim("run");
                }
            }
        }
        else
        {
            if (!curPlay("run"))//猫正常行走动画
            {
                showAnim("run");
            }
        }
    }

    internal void doDa()
    {
        // Range excludes the length, so each of the four triggers can be picked.
        int random = UnityEngine.Random.Range(0, da_string.Length);
        Util.ForceSetTrigger(animator, da_string[random]);
    }

    //显示被拖动动作
    public void showDrage()
    {
        // Fires only on entering UP. The random suffix 0–2 selects tiqi0 to tiqi2, which doIdel
        // later recognises by the tiqi substring.
        if (aI.mainState != cur_show)
        {
            cur_show = aI.mainState;
            checkNull();
            int random = Random.Range(0,3);
            Util.ForceSetTrigger(animator, "tiqi"+random);
        }
    }
    // Update is called once per frame
    void Update()
    {
        

    }
}
