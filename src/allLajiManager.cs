/*
 * Each child is a litter piece: Start makes a click hide it, and initAll shows every piece again.
 */
using UnityEngine;

/// <summary>
/// 楼层的垃圾：太久没打扫时全部出现，点一下扫掉一个
/// </summary>
public class allLajiManager : MonoBehaviour
{
    void Start()
    {
        // Only children that are present at Start get a click handler.
        foreach (Transform item in transform)
        {
            EventInterface.AddOnEvent(item, clean);
        }
    }

    public void initAll()
    {
        foreach (Transform item in transform)
        {
            item.gameObject.SetActive(true);
        }
    }

    void clean(Transform tr)
    {
        tr.gameObject.SetActive(false);
    }
}
