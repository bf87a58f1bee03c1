/*
 * Swaps an Image's sprite to LessColor while the Avatar property named by fileName is 40 or lower,
 * and restores the first sprite above 40. The value is read by reflection on each
 * "Avatar_valueChange_" plus fileName event and once at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Reflection;

public class value_change_color : MonoBehaviour
{
    Avatar avatar;

    public string fileName;
    // Use this for initialization
    void Start()
    {
        image = transform.GetComponent<Image>();
        // The first sprite is saved before any swap so it can be restored later.
        oldColor = image.sprite;
        KBEngine.Event.registerOut("Avatar_valueChange_" + fileName, this, "Avatar_valueChange");
        avatar = (Avatar)GameManager.entityManager.Player;
        expChange();
    }

    public void Avatar_valueChange(int old)
    {
        expChange();
    }

    public Sprite LessColor;

    Sprite oldColor;

    Image image;
    private bool isChange;

    /// <summary>
    /// 经验条变化
    /// </summary>
    public void expChange()
    {
        int value = (int)(avatar.GetType().GetProperty(fileName).GetValue(avatar, null));
        if (value <= 40)
        {
            // isChange makes the swap happen once per crossing. Example: values 50, 40, 30 swap at
            // 40 only. A rise to 41 restores the saved sprite.
            if (!isChange)
            {
                image.sprite = LessColor;
                isChange = true;

            }
        }
        else
        {
            if (isChange)
            {
                image.sprite = oldColor;
                isChange = false;
            }
        }
    }

    public void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
