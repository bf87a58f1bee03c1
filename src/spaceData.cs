/// <summary>
/// 场景实体的基类
/// </summary>
public class spaceData : Entity
{
    /// <summary>
    /// 让 Space 的子类里写的 Space.World 指向 Unity 的 Space.World
    /// </summary>
    public const UnityEngine.Space World = UnityEngine.Space.World;
}
