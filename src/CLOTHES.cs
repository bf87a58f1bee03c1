/// <summary>
/// 猫身上穿戴的一件服装（存档用）
/// </summary>
public class CLOTHES
{
    public int Position;
    public int itemID;
}
