/// <summary>
/// 每层楼的存档数据（上次生成垃圾的时间）
/// </summary>
public class SCENEDATA
{
    public int index;
    public int lastDirtyTime;
}
