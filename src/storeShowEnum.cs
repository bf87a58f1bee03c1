/// <summary>
/// Store page to open; eatPanel picks eat or drink, showClotheItemInfo picks gold.
/// </summary>
public enum storeShowEnum
{
    eat,
    drink,
    gold,
    decorate,
    clothes
}
