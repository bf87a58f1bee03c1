/// <summary>
/// Main AI states; OPContral switches between OP and Idel.
/// </summary>
public enum MainState
{
    Idel,
    WanderAbout,
    惊吓,
    UP,
    OP,
    Run,
    接货
}
