/// <summary>
/// 道具表的一行（食物、药水、装备），背包里的道具是它的拷贝
/// </summary>
public class itemData
{
    /// <summary>
    /// The columns of Data/item, filled by name through dataList.read.
    /// </summary>
    public int itemID;
    public string itemName;
    /// <summary>
    /// 多语言名字在 otherInfo 里的id，0 则用 itemName
    /// </summary>
    public int itemName_DYY;
    public int iconID;
    /// <summary>
    /// 装备的模型或材质 modle/部位/modelID
    /// </summary>
    public int modelID;
    public E_itemType itemType;
    public E_equipPos equipPos;
    /// <summary>
    /// 一格最多叠放的数量
    /// </summary>
    public int PileAmount;
    /// <summary>
    /// Stays 1 when the table cell is blank.
    /// </summary>
    public int itemCount = 1;
    public int GoldPrice;
    public int GemPrice;
    public int unLockPayGem;
    public int useLevelLimitLow;
    /// <summary>
    /// 使用效果：属性和加的值
    /// </summary>
    public E_effectProperity1 effectProperity1;
    /// <summary>
    /// Each effectProperityN goes with effectProperityValueN, so up to four stats change on use.
    /// </summary>
    public int effectProperityValue1;
    public E_effectProperity2 effectProperity2;
    public int effectProperityValue2;
    public E_effectProperity3 effectProperity3;
    public int effectProperityValue3;
    public E_effectProperity4 effectProperity4;
    public int effectProperityValue4;

    /// <summary>
    /// 存档用的背包格
    /// </summary>
    public ITEM SaveOrSetData
    {
        get
        {
            return new ITEM { itemID = itemID, itemCount = itemCount };
        }
        set
        {
            itemCount = value.itemCount;
        }
    }
}
