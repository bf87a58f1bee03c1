using UnityEngine;

/// <summary>
/// 楼层管理的基类
/// </summary>
public class SceneManagerBase : MonoBehaviour
{
    public virtual void Start()
    {
    }
}
