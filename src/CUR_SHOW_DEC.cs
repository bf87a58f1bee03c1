/// <summary>
/// 房间里当前显示的装饰（存档用）
/// </summary>
public class CUR_SHOW_DEC
{
    public int decorateId;
    public int itemID;
}
