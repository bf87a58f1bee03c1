/*
 * A variant of the experience bar that leaves the size alone. It sets the _FillAmount float on the
 * Image's material to experience divided by the level maximum. The value is read through
 * reflection, and the float is tweened over 0.3 s whenever that property's change event arrives.
 */
using System.Reflection;

using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class exp_change2 : MonoBehaviour
{
    RectTransform bar;
    Avatar avatar;
    string fileName = "exp";
    Material material;
    // Use this for initialization
    void Start()
    {
        bar = transform.GetComponent<RectTransform>();
        // registerOut binds the handler by its method name string, so Avatar_valueChange must keep
        // that name.
        KBEngine.Event.registerOut("Avatar_valueChange_" + fileName, this, "Avatar_valueChange");
        material = transform.GetComponent<Image>().material;

        avatar = ((Avatar)GameManager.entityManager.Player);
        PropertyInfo info = avatar.GetType().GetProperty(fileName);
        print(info.GetValue(avatar, null));
        material.SetFloat("_FillAmount", getCurValue());
    }

    public void Avatar_valueChange(int old)
    {
        expChange();
    }
    float getCurValue()
    {
        int curValue1 = (int)avatar.GetType().GetProperty(fileName).GetValue(avatar, null);
        return ( curValue1) / avatar.getCru_Level_MaxExpValue();
    }

    public void expChange()
    {
        material.DOFloat(getCurValue(), "_FillAmount", 0.3f);
        return;
    }

    public void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
