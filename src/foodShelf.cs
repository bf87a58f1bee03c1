/*
 * Fills the store shelf pages with every table item of itemType. It clones the template button per
 * item, spreads the items evenly over part.allPages, and wires each button to part.buy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店食品/药品页的货架：按道具表把这一类道具排进 foodpart 的各页（按钮从 Clone 复制：图标 Image，价格 Text，金币 jb 或钻石 zs），
/// 点一下用 foodpart.buy 买一个
/// </summary>
public class foodShelf : MonoBehaviour
{
    public E_itemType itemType;

    void Start()
    {
        foodpart part = GetComponent<foodpart>();
        List<itemData> items = readItemData.itemDataList["itemType", itemType.ToString()];
        // This is the items per page, rounded up. For 10 items and 3 pages it gives (10+2)/3 = 4,
        // so the pages hold 4, 4 and 2. With no items it is 0 and the loop doesn't run.
        int per = (items.Count + part.allPages.Length - 1) / part.allPages.Length;
        for (int i = 0; i < items.Count; i++)
        {
            itemData item = items[i];
            Transform btn = Instantiate(part.Clone, part.allPages[i / per]);
            btn.name = item.itemID + string.Empty;
            btn.gameObject.SetActive(true);
            btn.Find("Image").GetComponent<Image>().sprite = Util.loadUISprite("item/" + item.iconID);
            // Items with a gold price show that price with the jb icon; items with gold price 0
            // show the gem price with zs.
            btn.Find("Text").GetComponent<Text>().text = (item.GoldPrice > 0 ? item.GoldPrice : item.GemPrice) + string.Empty;
            Util.SetActive(btn.Find("jb"), item.GoldPrice > 0);
            Util.SetActive(btn.Find("zs"), item.GoldPrice == 0);
            // Item is declared inside the loop, so each button's lambda keeps its own row.
            EventInterface.AddOnEvent(btn, tr => part.buy(tr, (itemData)Util.CopyOjbect(item)));
        }
    }
}
