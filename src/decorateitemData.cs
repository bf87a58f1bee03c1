/// <summary>
/// 装饰表的一行：id = 楼层*10000 + 位置*10 + 款式（款式0是免费的默认款）
/// </summary>
public class decorateitemData
{
    public int decorateItemID;
    public string itemName;
    /// <summary>
    /// 多语言名字在 otherInfo 里的id，0 则用 itemName
    /// </summary>
    public int itemName_DYY;
    public int GoldPrice;
    public int unLockPayGem;
    public int useLevelLimitLow;
}
