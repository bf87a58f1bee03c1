/// <summary>
/// 道具列表（道具表、玩家背包）
/// </summary>
public class itemDataList : dataList<itemData>
{
}
