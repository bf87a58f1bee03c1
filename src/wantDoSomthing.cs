/*
 * Shows at most one need icon over the cat by activating the child named after a Needs value. The
 * call icon is handled on its own, so changes to the need icon leave it alone.
 */
using UnityEngine;

/// <summary>
/// 猫头顶的需求图标（子物体按 Needs 命名）和打电话图标
/// </summary>
public class wantDoSomthing : MonoBehaviour
{
    public static wantDoSomthing instance;
    public GameObject call;
    /// <summary>
    /// The need shown now; 无 means none is shown.
    /// </summary>
    Needs cur = Needs.无;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 初始化特效：全部隐藏
    /// </summary>
    public void init()
    {
        HeidCall();
        initNeed();
    }

    public void initNeed()
    {
        DirectDisplay(Needs.无);
    }

    /// <summary>
    /// 显示需求，相同的不重复显示，force 时总是显示
    /// </summary>
    public void showNeed(Needs needs, bool force = false)
    {
        // Repeating the shown need does nothing unless force is set.
        if (needs != cur || force)
        {
            DirectDisplay(needs);
        }
    }

    /// <summary>
    /// 直接显示（show 为 false 时隐藏）需求图标
    /// </summary>
    public void DirectDisplay(Needs needs, bool show = true)
    {
        // Hiding stores 无, so a later showNeed of any other need shows it again.
        cur = show ? needs : Needs.无;
        foreach (Transform item in transform)
        {
            if (item.gameObject != call)
            {
                // Exactly the child whose name equals the Needs name is active; with 无, no child
                // is active unless one is named 无.
                item.gameObject.SetActive(item.name == cur.ToString());
            }
        }
    }

    public void showCall()
    {
        call.SetActive(true);
    }

    public void HeidCall()
    {
        call.SetActive(false);
    }
}
