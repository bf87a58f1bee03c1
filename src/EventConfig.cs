/// <summary>
/// 游戏事件：以事件名（MEvent 成员名）经 KBEngine.Event 发出
/// </summary>
public static class EventConfig
{
    public static void fireOut(MEvent e)
    {
        KBEngine.Event.fireOut(e.ToString());
    }
}
