/// <summary>
/// 装饰表 Data/decorate
/// </summary>
public class readdecorateItemData
{
    /// <summary>
    /// Filled once from Data/decorate by the static constructor on first use.
    /// </summary>
    public static dataList<decorateitemData> itemDataList = new dataList<decorateitemData>();

    static readdecorateItemData()
    {
        itemDataList.read("Data/decorate");
    }
}
