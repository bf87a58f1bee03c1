/// <summary>
/// Equipment slots, where 0 is unequippable; Clothes indexes its ids array by these values.
/// </summary>
public enum E_equipPos
{
    不可装备,
    身体,
    皮肤,
    眼镜,
    头饰,
    眼睛,
    胡子
}
