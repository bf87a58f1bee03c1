/*
 * Drains the player's Avatar stats every 30 seconds while the cat exists, using sleep or normal
 * consumption. It also stops a wandering cat once it has needs, and it applies stat changes after
 * bathing or a mini game.
 */
using UnityEngine;

/// <summary>
/// 猫的属性随时间和活动变化：
/// 每30秒消耗一次（睡着时按睡觉消耗），和离线时 Avatar.checkTime 的算法一样
/// </summary>
public class catProperity : MonoBehaviour
{
    Avatar avatar;

    void Start()
    {
        avatar = (Avatar)GameManager.entityManager.Player;
        // The timer is owned by this transform, so its 30-second repeat ends when the cat is
        // destroyed.
        timerManager.GetInstance().addTimer(transform, 30, 30, consume);
    }

    void consume(int timerID, object[] args)
    {
        // Each tick applies exactly one unit of the chosen event.
        Util.DoEvent(avatar, avatar.sleeping ? eventname.猫睡觉消耗 : eventname.正常消耗, 1);
        //闲逛时有了需求，停下来要
        AI aI = GetComponent<AI>();
        // Going Idel and then calling upDataNeeds makes the cat show its need instead of walking
        // past it.
        if (aI.mainState == MainState.WanderAbout && aI.allNeeds.Count > 0)
        {
            aI.changeMainState(MainState.Idel);
            aI.upDataNeeds();
        }
    }

    /// <summary>
    /// 洗完澡，干干净净
    /// </summary>
    public void batheOver()
    {
        avatar.healthy = 100;
    }

    /// <summary>
    /// 小游戏玩完，按该游戏的事件改变属性（挤牛奶由 MilkPanel 自己记过了）
    /// </summary>
    public void playMiniGameOver(eventname eventname)
    {
        if (eventname != eventname.挤牛奶)
        {
            Util.DoEvent(avatar, eventname, 1);
        }
    }
}
