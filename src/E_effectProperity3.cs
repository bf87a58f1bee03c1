/// <summary>
/// The same four cat attributes: health, happiness, sleep and fullness.
/// </summary>
public enum E_effectProperity3
{
    健康值,
    开心值,
    睡眠值,
    饱食度
}
