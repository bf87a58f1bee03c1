/*
 * Switches the cat's current operation. Each change first releases any furniture, cancels a
 * pending toilet timer and resets movement. It then either puts the AI into the OP state and plays
 * the op's animation, or, for none, drops the AI out of OP to idle.
 */
using UnityEngine;

/// <summary>
/// 猫的操作状态（睡觉、躺床上、洗澡、拉屎）：
/// 进入操作时 AI 切到 OP 并播放该操作的动画，无 时回到空闲
/// </summary>
public class OPContral : MonoBehaviour
{
    OPName curOP = OPName.无;
    /// <summary>
    /// 猫进去做操作的家具（浴缸），换操作时猫出来
    /// </summary>
    public OPSetBase opSet;
    int toiletTimer;

    public void changeOP(OPName op)
    {
        if (opSet != null)
        {
            opSet.CatLeaveOP();
            opSet = null;
        }
        AI aI = GetComponent<AI>();
        GetComponent<move>().init();
        // Cancelling here stops an earlier toilet timer from ending a newer operation.
        timerManager.GetInstance().cancelTimer(toiletTimer);
        curOP = op;
        if (op != OPName.无)
        {
            aI.changeMainState(MainState.OP);
            reStartAnim();
            // The toilet op ends on a timer after one animation length.
            if (op == OPName.拉屎)
            {
                //拉完：排泄恢复，记每日任务，回到空闲
                toiletTimer = timerManager.GetInstance().addTimer(GetComponent<AnimationCtrl>().GetAnimTime(), (id, o) =>
                {
                    Util.DoEvent(aI.avatar, eventname.上厕所);
                    PlayerPrefs.SetInt(MeiRiTaskManager.instance.shangcesuoKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
                    aI.ChangeOP(OPName.无);
                });
            }
        }
        else if (aI.mainState == MainState.OP)
        {
            aI.changeMainState(MainState.Idel);
        }
    }

    /// <summary>
    /// 重新播放当前操作的动画
    /// </summary>
    public void reStartAnim()
    {
        if (curOP != OPName.无)
        {
            GetComponent<AnimationCtrl>().showAnim(curOP.ToString());
        }
    }
}
