/// <summary>
/// Four activity kinds: toilet, play, eating and sleeping.
/// </summary>
public enum ShinyType
{
    上厕所,
    玩耍,
    吃饭,
    睡觉
}
