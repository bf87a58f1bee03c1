/*
 * Keeps a bar's height proportional to the player's experience. Start treats the bar's authored
 * height as full and reads the property named by fileName through reflection. It also listens for
 * that property's change event, and each change tweens the height to the new share over 0.3 s.
 */
using System.Reflection;

using UnityEngine;
using DG.Tweening;

public class exp_change : MonoBehaviour
{
    RectTransform bar;
    float max_expValue;

    Avatar avatar;

    string fileName = "exp";
    // Use this for initialization
    void Start()
    {
        bar = transform.GetComponent<RectTransform>();
        max_expValue = bar.sizeDelta.y;
        KBEngine.Event.registerOut("Avatar_valueChange_" + fileName, this, "Avatar_valueChange");

        avatar = ((Avatar)GameManager.entityManager.Player);
        PropertyInfo info = avatar.GetType().GetProperty(fileName);
        print(info.GetValue(avatar,null));
        bar.sizeDelta = new Vector2(bar.sizeDelta.x, getCurValue());
    }

    public void Avatar_valueChange(int old)
    {
        expChange();
    }
    float getCurValue()
    {
        int curValue1 = (int)avatar.GetType().GetProperty(fileName).GetValue(avatar, null);
        // Example: an authored height of 200, exp 30 and a level maximum of 120 give 200*30/120 =
        // 50.
        return (max_expValue * curValue1) / avatar.getCru_Level_MaxExpValue(); ;
    }
    public void expChange()
    {
        bar.DOSizeDelta(new Vector2(bar.sizeDelta.x, getCurValue()), 0.3f);
        return;
    }

    public void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
