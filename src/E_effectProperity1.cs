/// <summary>
/// Four cat attributes: health, happiness, sleep and fullness, in that order.
/// </summary>
public enum E_effectProperity1
{
    健康值,
    开心值,
    睡眠值,
    饱食度
}
