/// <summary>
/// 游戏数值
/// </summary>
public class GameData
{
    /// <summary>
    /// 属性（满值100）不高于这些值时猫有需求
    /// </summary>
    public static int LowHunger = 30;
    public static int LowShit = 30;
    public static int LowSleep = 30;
    public static int LowHealthy = 30;
    public static int LowHappy = 30;
    /// <summary>
    /// 楼层多少秒没打扫会出现垃圾
    /// </summary>
    public static int UpDataDirtyTime = 3600;

    /// <summary>
    /// 升到该等级奖励的金币
    /// </summary>
    public static int GetLevelUpGold(int level)
    {
        return level * 50;
    }
}
