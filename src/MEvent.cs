/// <summary>
/// Game event names; EventConfig fires each member by its ToString name.
/// </summary>
public enum MEvent
{
    吃饭,
    退出游戏,
    到床上,
    下床,
    关灯
}
