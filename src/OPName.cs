/// <summary>
/// Cat operations; OPContral plays the animation named by each member's ToString.
/// </summary>
public enum OPName
{
    无,
    沉睡,
    躺床上,
    洗澡,
    拉屎
}
