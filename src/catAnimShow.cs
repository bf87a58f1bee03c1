/*
 * Sets an Animator trigger named by the KBEngine out-event catAnimShowCb, which xiaochuPanel fires
 * with "get"; the listener is removed on destroy.
 */
using UnityEngine;

/// <summary>
/// 小游戏里猫的反应：得分 "get"，失败 "fail"
/// </summary>
public class catAnimShow : MonoBehaviour
{
    void Start()
    {
        KBEngine.Event.registerOut("catAnimShowCb", this, "catAnimShowCb");
    }

    public void catAnimShowCb(string anim)
    {
        GetComponent<Animator>().SetTrigger(anim);
    }

    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
