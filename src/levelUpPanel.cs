/*
 * Grants the rewards for the player's new level and shows them in a popup that scales in. Start
 * first calls SetItem, which reads the level's row from readLevelData, fills the reward slots and
 * records the reward IDs in fields. Start then adds the level's gold and those rewards to the
 * Avatar, so everything is granted before any click. The get button only flies the icons to their
 * target positions. When item1's tween ends, the panel is destroyed and ShowNewGet is called for
 * any decorate or zbItemID reward.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class levelUpPanel : uiPanelBase
{
    private Transform root;

    public Text goldText, genText, itemText, levelText;
    public Transform gold, gem, item1, item2,zhuanshiItem;

    public Transform getBtn;

    public Image itemIcon;
    public Transform goldPos,gemPos,itemPos;
    int goldCount, gemCount;
    int itemID1, itemID2,itemCount1,itemCount2;
    private int decorateItemID;
    Avatar avatar;
    /// <summary>
    /// Set by the first click so the fly animation and Destroy run at most once.
    /// </summary>
    bool isGet;
    /// <summary>
    /// Item ID from the row's fourth column; added to buyClothesItemList and announced via
    /// ShowNewGet with type 1.
    /// </summary>
    private int zbItemID;

    public override void Start()
    {
        base.Start();
        
        root = transform.Find("root");

        root.DOScale(1,0.5f).SetEase(Ease.OutBack);

        avatar=(Avatar)GameManager.entityManager.Player;
        EventInterface.AddOnEvent(getBtn, Click);
        levelText.text = avatar.level + string.Empty;
        // Must run before the grants below because it fills itemID1, itemID2, decorateItemID and
        // zbItemID; a zero ID means that reward is absent.
        SetItem(avatar.level);

        // Chained assignment: goldCount receives the level's gold, and the same amount is added to
        // coin.
        avatar.coin += goldCount = GameData.GetLevelUpGold(avatar.level);
        if (itemID1 != 0)
        {
            avatar.GetItenByID(itemID1, itemCount1);
        }

        if (itemID2 != 0)
        {
            avatar.GetItenByID(itemID2, itemCount2);
        }

        // The Contains checks keep the owned lists free of duplicates if this level's rewards are
        // granted again.
        if (decorateItemID != 0 && !avatar.buyDecorateItemList.Contains(decorateItemID))
        {
            avatar.buyDecorateItemList.Add(decorateItemID);
        }

        if (zbItemID != 0 && !avatar.buyClothesItemList.Contains(zbItemID))
        {
            avatar.buyClothesItemList.Add(zbItemID);
        }
    }
    

    /// <summary>
    /// Row columns: 0 and 1 are "id|count" item rewards, 2 is a decorate item "id|…", and 3 is a
    /// bare item ID; the text "null" marks an empty column. Column 0 always fills item1 and column
    /// 1 fills item2, while itemIndex counts how many of them were filled.
    /// </summary>
    public void SetItem( int level)
    {
        ArrayList items = readLevelData.getInfo(level);
        int itemIndex = 0;
        for (int i = 0; i < 2; i++)
        {
            string item = items[i].ToString();
            if(item != "null")
            {
                itemIndex++;
                string[] items1 = item.Split('|');
                int itemID = int.Parse(items1[0]);
                int itemCount = int.Parse(items1[1]);
                
                Transform t = null;
                if (i == 0)
                {
                    t = item1;
                    itemID1 = itemID;
                    itemCount1 = itemCount;
                }else if (i == 1)
                {
                    t = item2;
                    itemID2 = itemID;
                    itemCount2 = itemCount;
                }
                t.gameObject.SetActive(true);
                t.Find("Text").gameObject.SetActive(true);
                t.Find("Text").GetComponent<Text>().text = "X" + itemCount;
                // The icon comes from the first itemDataList entry whose itemID matches, loaded
                // from "item/" plus its iconID.
                t.GetComponent<Image>().sprite = Util.loadUISprite("item/" + readItemData.itemDataList["itemID", itemID + string.Empty][0].iconID);
            }
        }

        string extraItem = items[3].ToString();
        // The extra item needs a free slot: with both filled it is only logged, otherwise it goes
        // to the first free slot.
        if (itemIndex >= 2 && extraItem !="null")
        {
            print("赠送道具过多");
        }
        else if(extraItem !="null")
        {
            int itemID = int.Parse(extraItem);
            Transform t = null;
            
            // Example: columns 0 and 1 both "null" give itemIndex 0, so the extra item takes item1
            // with count 1 and is also granted by GetItenByID in Start.
            if (itemIndex == 0)
            {
                t = item1;
                itemID1 = itemID;
                itemCount1 = 1;
            }else if (itemIndex == 1)
            {
                t = item2;
            }
            zbItemID = itemID;
            t.gameObject.SetActive(true);
            // The count label is hidden for the extra item.
            t.Find("Text").gameObject.SetActive(false);
            t.GetComponent<Image>().sprite = Util.loadUISprite("item/" + readItemData.itemDataList["itemID", itemID + string.Empty][0].iconID);
        }
        
        string item3 = items[2].ToString();
        if (item3 !="null")
        {
            string[] items3 = item3.Split('|');
            int itemID = int.Parse(items3[0]);
            // Only the decorate item's name is shown; the part after "|" is not read here.
            zhuanshiItem.Find("Text").GetComponent<Text>().text =
                readdecorateItemData.itemDataList["decorateItemID", itemID + string.Empty][0].itemName;
            decorateItemID = itemID;
            zhuanshiItem.gameObject.SetActive(true);
        }
    }

    void Click(Transform tr)
    {
        if (isGet)
        {
            return;
        }

        audioManager.GetInstance().PlayButtonClick();
        // Set before the button check, so any click on a registered button blocks later ones.
        isGet = true;
        if (tr == getBtn)
        {
            gold.GetChild(0).gameObject.SetActive(false);
            gem.GetChild(0).gameObject.SetActive(false);
            item1.GetChild(0).gameObject.SetActive(false);
            item2.GetChild(0).gameObject.SetActive(false);
            // All four tweens last one second; item1 and item2 both fly to itemPos.
            gold.DOLocalMove(goldPos.localPosition, 1);
            gem.DOLocalMove(gemPos.localPosition, 1);
            item2.DOLocalMove(itemPos.localPosition, 1);
            // Only item1's tween carries the cleanup. OnKill fires when DOTween kills the tween,
            // which by default is at completion, and the other tweens share the same duration.
            item1.DOLocalMove(itemPos.localPosition, 1).OnKill(() =>
            {
                gold.gameObject.SetActive(false);
                gem.gameObject.SetActive(false);
                item1.gameObject.SetActive(false);
                item2.gameObject.SetActive(false);
                Destroy(gameObject);
                if (decorateItemID != 0)
                {
                    // The second argument is 0 for the decorate item and 1 for the zbItemID item.
                    GameManager.GetInstance().ShowNewGet(decorateItemID + string.Empty, 0);
                }

                if (zbItemID != 0)
                {
                    GameManager.GetInstance().ShowNewGet(zbItemID + string.Empty,1);
                }
                
            });
        }
    }
}
