/// <summary>
/// 背包里的一格道具（存档用）
/// </summary>
public class ITEM
{
    public int itemID;
    public int itemCount;
}
