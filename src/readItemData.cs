/// <summary>
/// 道具表 Data/item
/// </summary>
public class readItemData
{
    public static itemDataList itemDataList = new itemDataList();

    static readItemData()
    {
        itemDataList.read("Data/item");
    }
}
