/// <summary>
/// Item categories numbered from 1: equipment, potion and food.
/// </summary>
public enum E_itemType
{
    装备 = 1,
    药水 = 2,
    食物 = 3
}
