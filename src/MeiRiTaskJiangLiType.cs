/// <summary>
/// Reward kinds: none, 3 or 8 diamonds, 15 coins, potion, rocket coins.
/// </summary>
public enum MeiRiTaskJiangLiType
{
    无,
    钻石3个,
    钻石8个,
    金币15个,
    体力药1个,
    火箭币8个
}
