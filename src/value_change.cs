/*
 * Sizes a bar to one Avatar property named by fileName, read by reflection as an int from 0 to
 * 100. The full size is taken from the bar's starting width. It registers for
 * "Avatar_valueChange_" plus fileName and tweens to the new size on each change.
 */
using DG.Tweening;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class value_change : MonoBehaviour
{
    private RectTransform bar;

    private float max_expValue;

    Avatar avatar;

    public string fileName;

    // Use this for initialization
    void Start()
    {
        bar = transform.GetComponent<RectTransform>();
        max_expValue = bar.sizeDelta.x;
        KBEngine.Event.registerOut("Avatar_valueChange_" + fileName, this, "Avatar_valueChange");
        avatar = (Avatar)GameManager.entityManager.Player;

        PropertyInfo p = avatar.GetType().GetProperty(fileName);
        print(p.GetValue(avatar, null));
        // Sets the start size without a tween. Later changes animate over 0.3.
        bar.sizeDelta = new Vector2(bar.sizeDelta.x, getCurValue());
    }

    public void Avatar_valueChange(int old)
    {
        expChange();
    }

    private float getCurValue()
    {
        // Full size scaled by value/100. Example: full 200 at value 40 gives 80.
        return (max_expValue * (int)(avatar.GetType().GetProperty(fileName).GetValue(avatar, null)) / 100F);
    }

    /// <summary>
    /// 经验条变化
    /// </summary>
    public void expChange()
    {
        bar.DOSizeDelta(new Vector2(bar.sizeDelta.x, getCurValue()), 0.3f);
    }

    public void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
