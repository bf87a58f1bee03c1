/*
 * Drives the clothes price bar for one selected item. showSeleItem shows buy, unlock or wear
 * depending on GetItemState and the current outfit. Buying with gold or unlocking with gems ends
 * in bought, which records and wears the item. Wearing replaces whatever is in the current
 * position pos, saves the avatar, and refreshes the bar.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 衣柜的价格显示栏：选中服装的名字，没买的金币购买，等级不够的钻石解锁，买了的穿上
/// </summary>
public class showClotheItemInfo
{
    Transform root, 购买, 解锁, 穿上;
    Text itemName, GoldPriceText, GemPriceText, UnLockText;
    clothesStore store;
    Avatar avatar;
    itemData item;
    //当前页的装备位置（E_equipPos）
    int pos;

    /// <summary>
    /// Looks up the child objects by name, so the prefab needs Text, 购买, 解锁 and 穿上, plus a Text
    /// under 购买 and a Text and 解锁提示 under 解锁.
    /// </summary>
    public showClotheItemInfo(Transform tr, clothesStore cs)
    {
        root = tr;
        store = cs;
        avatar = (Avatar)GameManager.entityManager.Player;
        itemName = tr.Find("Text").GetComponent<Text>();
        购买 = tr.Find("购买");
        解锁 = tr.Find("解锁");
        穿上 = tr.Find("穿上");
        GoldPriceText = 购买.Find("Text").GetComponent<Text>();
        GemPriceText = 解锁.Find("Text").GetComponent<Text>();
        UnLockText = 解锁.Find("解锁提示").GetComponent<Text>();
        EventInterface.AddOnEvent(购买, BuyClick);
        EventInterface.AddOnEvent(解锁, UnLockClick);
        EventInterface.AddOnEvent(穿上, WearClick);
    }

    public void heid()
    {
        root.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the bar because the selection belongs to the previous position page.
    /// </summary>
    public void changeItemPos(int p)
    {
        pos = p;
        heid();
    }

    /// <summary>
    /// 1 已拥有（买过的或免费的初始服装），2 等级不够（锁着），0 可以购买
    /// </summary>
    public int GetItemState(itemData it)
    {
        // Free items count as owned before the level check, so a level limit never locks them.
        if (it.GoldPrice == 0 || avatar.buyClothesItemList.Contains(it.itemID))
            return 1;
        if (avatar.level < it.useLevelLimitLow)
            return 2;
        return 0;
    }

    public void showSeleItem(itemData it)
    {
        item = it;
        root.gameObject.SetActive(true);
        Util.DoBtnAnim(root, 0.15f);
        itemName.text = it.itemName_DYY != 0 ? otherInfo.getInfo(it.itemName_DYY) : it.itemName;
        int state = GetItemState(it);
        Util.SetActive(购买, state == 0);
        Util.SetActive(解锁, state == 2);
        // Wear is offered only for owned items that are not worn right now, matched by itemID.
        Util.SetActive(穿上, state == 1 && !avatar.CurShowClothesItemList.Exists(c => c.itemID == it.itemID));
        GoldPriceText.text = it.GoldPrice + string.Empty;
        GemPriceText.text = it.unLockPayGem + string.Empty;
        // Shows a fixed text from otherInfo id 7 followed by the item's level limit.
        UnLockText.text = otherInfo.getInfo(7) + ":" + it.useLevelLimitLow;
    }

    void BuyClick(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        // On success the purchase is reported and the item bought; on failure the gold store
        // opens.
        if (avatar.useGolds(item.GoldPrice))
        {
            TDGManager.GetInstance().OnPurchase(item.itemName, 1, item.GoldPrice);
            bought();
        }
        else
        {
            GameManager.GetInstance().showStore(storeShowEnum.gold);
        }
    }

    void UnLockClick(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        // Hands bought to the unlock panel as the callback, so a gem unlock ends the same way as a
        // gold purchase.
        Util.Load("panel/UnLockItemPanel", store.transform).GetComponent<UnLockItemPanel>().setCurSele(item, bought);
    }

    void WearClick(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        wear();
        // Showing the item again hides the wear button, now that it is worn.
        showSeleItem(item);
    }

    //买到或解锁：记进已买，穿上
    void bought()
    {
        avatar.buyClothesItemList.Add(item.itemID);
        wear();
        store.showBuySucces();
        showSeleItem(item);
    }

    //换下同一位置的服装，穿上这件（关衣柜时 Clothes.UpDataClothes 穿到猫身上）
    void wear()
    {
        // Only one item per position: the worn one in pos is removed first, so pos must be set by
        // changeItemPos before this runs.
        avatar.CurShowClothesItemList.RemoveAll(c => c.Position == pos);
        avatar.CurShowClothesItemList.Add(new CLOTHES { Position = pos, itemID = item.itemID });
        avatar.writeToDB();
    }
}
