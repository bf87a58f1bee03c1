/*
 * The food or drink panel opened from a cabinet. It fills each eatItem slot under content with the
 * inventory items of itemType, in order, and resets the slots left over. It also plays a shrinking
 * icon when something is eaten and closes the cabinet on exit.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 吃喝界面（柜子打开时显示）：一格格 eatItem 放背包里这一类的道具（食物或药水），
/// 空格显示去商店的按钮；把道具拖到猫嘴上或点一下就吃掉
/// </summary>
public class eatPanel : MonoBehaviour
{
    public static eatPanel instance;

    public E_itemType itemType = E_itemType.食物;
    //道具格的父物体，每个子物体挂 eatItem
    public Transform content;
    public Transform closeBtn;
    //吃的时候飞向猫嘴的图标（模板）
    public Image eatAnim;

    void Awake()
    {
        // The static instance lets slots reach the panel, for example to call initTable again
        // after an item is used.
        instance = this;
        EventInterface.AddOnEvent(closeBtn, close);
    }

    void Start()
    {
        initTable();
    }

    /// <summary>
    /// 按背包刷新道具格
    /// </summary>
    public void initTable()
    {
        List<itemData> items = ((Avatar)GameManager.entityManager.Player).localInventory["itemType", itemType.ToString()];
        for (int i = 0; i < content.childCount; i++)
        {
            eatItem slot = content.GetChild(i).GetComponent<eatItem>();
            // Slots past the item count are reset, and items past the slot count are not shown.
            if (i < items.Count)
            {
                slot.setItem(items[i]);
            }
            else
            {
                slot.initItem();
            }
        }
    }

    public void showEatAnim(Transform tr, Sprite icon)
    {
        // A copy of the eatAnim template is placed at the slot's position, shrinks to nothing in
        // half a second, and is destroyed when the tween ends.
        Image img = Instantiate(eatAnim, transform);
        img.sprite = icon;
        img.transform.position = tr.position;
        img.gameObject.SetActive(true);
        img.transform.DOScale(0, 0.5f).OnKill(() => Destroy(img.gameObject));
    }

    /// <summary>
    /// eatItem 的商店按钮：打开商店的食物或药水页
    /// </summary>
    void showStore()
    {
        // Any itemType other than 药水 opens the eat page.
        GameManager.GetInstance().showStore(itemType == E_itemType.药水 ? storeShowEnum.drink : storeShowEnum.eat);
    }

    void close(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        // Closes the opened cabinet before the panel destroys itself.
        uiManager.instance.heidOpenGuizi();
        Destroy(gameObject);
    }
}
