/// <summary>
/// Enum of the cat's idle activities; 无 is the no-activity value.
/// </summary>
public enum idleState
{
    无,
    散步,
    打电话,
    做白日梦,
    无聊,
    空闲
}
