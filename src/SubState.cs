/// <summary>
/// Cat sub-states: none or eating.
/// </summary>
public enum SubState
{
    无,
    吃饭
}
