/// <summary>
/// Cat needs: none, toilet, hunger, sleep and play.
/// </summary>
public enum Needs
{
    无,
    要拉屎,
    饥饿,
    睡觉,
    玩游戏
}
