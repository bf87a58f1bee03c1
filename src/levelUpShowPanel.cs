/*
 * Lets the player browse what each level unlocks. show(level) scales the panel in, wires the
 * buttons, and calls initshow and SetItem for that level; the next and last buttons move curLevel
 * by one and repeat both calls. initshow lists decorate items, equipment by equipPos 1–6, and food
 * by itemType 2–3 whose useLevelLimitLow equals curLevel. Each category gets one clone of profb,
 * reused across levels, and initshow sums the clones' heights into allHeight to size Content.
 * SetItem packs the level's rewards into up to three itemshow slots, and isDaoDa is shown while
 * the player's level is at least curLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class levelUpShowPanel : uiPanelBase
{
    private Transform root;
    public Transform nextLevelBtn, lastLevelBtn,CloseBtn;
    public Transform itemshow, isDaoDa;
    public Transform profb;
    public Transform Content;
    int curLevel = 1;
    public List<Sprite> allIcon;
    public List<Sprite> FoodallIcon;
    /// <summary>
    /// Extra height per listed name beyond the first two in a block.
    /// </summary>
    private float textHeight = 20;
    /// <summary>
    /// The base block height, read from profb in show.
    /// </summary>
    private float oldHeight;
    /// <summary>
    /// The starting height of Content before any block is added.
    /// </summary>
    private float allOldHeight;
    /// <summary>
    /// Running Content height, reset at each initshow and grown by every visible block.
    /// </summary>
    private float allHeight;
    private Transform decorateItemRoot;
    
    private Transform itemDataRoot;
    /// <summary>
    /// One cached block per equipPos 1–6, at index equipPos - 1; null until that category first has
    /// items.
    /// </summary>
    private List<Transform> allItemRoot = new List<Transform>() {null, null, null, null, null, null};

    /// <summary>
    /// One cached block per food itemType 2–3, at index itemType - 2.
    /// </summary>
    private List<Transform> allFoodItemRoot = new List<Transform>() { null, null};
    
    public Text taitalText, GoldText, GoldCountText;

    private Avatar avatar;
    /// <summary>
    /// Entry point: it sets oldHeight, allOldHeight, curLevel and avatar, which initshow and Click
    /// rely on.
    /// </summary>
    public void show(int level)
    {
        root = transform.Find("root");
        // The button animations start only after the 0.2-second scale-in ends.
        root.DOScale(1, 0.2f).SetEase(Ease.OutBack).OnKill(() =>
        {
            Util.DoBtnAnim(nextLevelBtn, 0.15f);
            Util.DoBtnAnim(lastLevelBtn, 0.15f);
            Util.DoBtnAnim(CloseBtn, 0.15f);
        });
        EventInterface.AddOnEvent(nextLevelBtn, Click);
        EventInterface.AddOnEvent(lastLevelBtn, Click);
        EventInterface.AddOnEvent(CloseBtn, CloseBtnClick);
        

        oldHeight = profb.GetComponent<RectTransform>().sizeDelta.y;
        allOldHeight = 31;
        curLevel = level;
        avatar=(Avatar)GameManager.entityManager.Player;
        initshow();
        SetItem(curLevel);
        if (avatar.level >= curLevel)
        {
            isDaoDa.gameObject.SetActive(true);
        }
        else
        {
            isDaoDa.gameObject.SetActive(false);
        }
    }
    
    
    void CloseBtnClick(Transform tr)
    {
        close();
        Util.DoBtnAnim(tr, 0.15f);
    }

    /// <summary>
    /// Both arrows share this handler and rebuild the lists, slots and isDaoDa for the new
    /// curLevel.
    /// </summary>
    void Click(Transform tr)
    {
        if (tr == nextLevelBtn)
        {
            curLevel ++;
        }else if (tr == lastLevelBtn)
        {
            curLevel--;
        }
        initshow();
        // Clears slots item1–item3 first, because SetItem only turns on the slots it fills.
        for (int i = 1; i < 4; i++)
        {
            itemshow.Find("item" + i).gameObject.SetActive(false);
        }
        SetItem(curLevel);
        isDaoDa.gameObject.SetActive(avatar.level >= curLevel);
        Util.DoBtnAnim(tr, 0.15f);
    }

    public void SetItem( int level)
    {
        ArrayList items = readLevelData.getInfo(level);
        // itemIndex is the next free 1-based slot, so rewards are packed together regardless of
        // which column they came from.
        int itemIndex = 1;
        for (int i = 0; i < 2; i++)
        {
            string item = items[i].ToString();
            if(item != "null")
            {
                string[] items1 = item.Split('|');
                int itemID = int.Parse(items1[0]);
                int itemCount = int.Parse(items1[1]);
                
                Transform t = itemshow.Find("item" + itemIndex);
                itemIndex++;
                t.gameObject.SetActive(true);
                t.Find("Text").gameObject.SetActive(true);
                t.Find("Text").GetComponent<Text>().text = "X" + itemCount;
                // The icon Image sits on the slot's first child.
                t = t.GetChild(0);
                t.GetComponent<Image>().sprite = Util.loadUISprite("item/" + readItemData.itemDataList["itemID", itemID + string.Empty][0].iconID);
            }
        }

        string item2 = items[3].ToString();
        // itemIndex above 2 means both columns 0 and 1 were filled, so the extra item is only
        // logged; this keeps the total at no more than three slots.
        if (itemIndex > 2 && item2 !="null" )
        {
            print("赠送道具过多");
        }
        else if(item2 !="null")
        {
            int itemID = int.Parse(item2);
            Transform t = itemshow.Find("item" + itemIndex);
            itemIndex++;
            t.gameObject.SetActive(true);
            t.Find("Text").gameObject.SetActive(false);
            t = t.GetChild(0);
            t.GetComponent<Image>().sprite = Util.loadUISprite("item/" + readItemData.itemDataList["itemID", itemID + string.Empty][0].iconID);
        }

        string item3 = items[2].ToString();
        if (item3 != "null" )
        {
            string[] items3 = item3.Split('|');
            int itemID = int.Parse(items3[0]);
            int itemCount = int.Parse(items3[1]);
            
            
            Transform t = itemshow.Find("item" + itemIndex);
            itemIndex++;
            t.gameObject.SetActive(true);
            t.Find("Text").gameObject.SetActive(false);
            t.Find("Text").GetComponent<Text>().text = string.Empty;
            t = t.GetChild(0);
            // The second field of column 2 selects the sprite under "item/zsIcon/"; the slot's
            // text is hidden and cleared.
            t.GetComponent<Image>().sprite = Util.loadUISprite("item/zsIcon/" + itemCount);
        }
        
        
    }
    

    void close()
    {
        
        audioManager.GetInstance().PlayButtonClick();
        // Destroys the panel only after the 0.2-second InBack scale-out finishes.
        root.DOScale(0, 0.2f).SetEase(Ease.InBack).OnKill(() =>
        {
            Destroy(gameObject);
        });
    }
    //现实当前等级所有装饰物的信息
    private void initshow()
    {
        // At level 0 the title, gold text and blocks keep their previous contents.
        if (curLevel == 0)
        {
            return;
        }
        //展示装饰家具的榜单
        List<decorateitemData> list =readdecorateItemData.itemDataList["useLevelLimitLow", curLevel + string.Empty];
        // Reset on each rebuild so heights from the previous level don't accumulate.
        allHeight = allOldHeight;
        string title =  string.Empty;
        taitalText.text = curLevel + "";
        GoldText.text = title;
        GoldCountText.text ="✖️"+ GameData.GetLevelUpGold(curLevel);
        if (list.Count>0)
        {
            // Created once and reused; the store listener is added only at creation, so it isn't
            // stacked on later rebuilds.
            if (decorateItemRoot == null)
            {
                decorateItemRoot = Instantiate(profb);
                // SetParent appends the clone as Content's last child, so blocks keep the order in
                // which they were first created.
                decorateItemRoot.SetParent(Content, false);
                decorateItemRoot.Find("root/Image/Text").GetComponent<Text>().text = "家具";
                decorateItemRoot.Find("root/Image").GetComponent<Image>().sprite = allIcon[0];
                EventInterface.AddOnEvent(decorateItemRoot.Find("root/Button"), (Transform go) =>
                {
                    GameManager.GetInstance().showStore(storeShowEnum.decorate);
                    close();
                }, "ButtononClick");
            }
           
            decorateItemRoot.gameObject.SetActive(true);
            Text name1 = decorateItemRoot.Find("root/Text").GetComponent<Text>();
            name1.text = string.Empty;
            string name = string.Empty;
           
            foreach (var item in list)
            {
                name = name + item.itemName + "\n";
            }
            name1.text = name;
            RectTransform curHeight = decorateItemRoot.GetComponent<RectTransform>();
            // Example: 5 names with oldHeight 100 give a block of 100 + 3 × 20 = 160, and
            // allHeight grows by 160; two names or fewer keep the base height.
            allHeight += oldHeight;
            if (list.Count > 2)
            {
                curHeight.sizeDelta = new Vector2(curHeight.sizeDelta.x, oldHeight + (list.Count - 2) * textHeight);
                allHeight += (list.Count - 2) * textHeight;
            }
            else
            {
                curHeight.sizeDelta = new Vector2(curHeight.sizeDelta.x, oldHeight);
            }
        }
        else
        {
            if (decorateItemRoot != null)
            {
                decorateItemRoot.gameObject.SetActive(false);
            }
        }

        // Both the equipment and food passes filter this one list, so an item matching both fields
        // appears in both.
        List<itemData> list2 =readItemData.itemDataList["useLevelLimitLow", curLevel + string.Empty];
        //展示装备的榜单
        for (int i = 1; i < 7; i++)
        {
            ShowZBItem(list2, i);
        }

        for (int i = 2; i < 4; i++)
        {
            ShowFoodItem(list2, i);
        }
        
        // Set last, after every block has added its height.
        Content.GetComponent<RectTransform>().sizeDelta = new Vector2(Content.GetComponent<RectTransform>().sizeDelta.x, allHeight);
    }

    /// <summary>
    /// Label for an equipment block by equipPos 1–6; any other value gives an empty string.
    /// </summary>
    private string getItemTypeName(int index)
    {
        if (index == 1)
        {
            return "衣服";
        }else if (index == 2)
        {
            return "皮肤";
        }else if (index == 3)
        {
            return "眼镜";
        }else if (index == 4)
        {
            return "头饰";
        }else if (index == 5)
        {
            return "眼睛";
        }else if (index == 6)
        {
            return "胡子";
        }

        return string.Empty;
    }
    
    /// <summary>
    /// Label for a food block by itemType 2 or 3; any other value gives an empty string.
    /// </summary>
    private string getFoodItemTypeName(int index)
    {
        if (index == 2)
        {
            return "药水";
        }else if (index == 3)
        {
            return "食物";
        }

        return string.Empty;
    }
    
    //食物
    void ShowFoodItem(List<itemData> items, int index)
    {
        // Matches on itemType, while ShowZBItem matches on equipPos.
        List<itemData> items2 = items.FindAll(x => (int)x.itemType == index);
        Transform t = allFoodItemRoot[index - 2];
        if (items2.Count>0)
        {
            if (t == null)
            {
                t = Instantiate(profb);
                t.SetParent(Content, false);
                t.Find("root/Image/Text").GetComponent<Text>().text = getFoodItemTypeName(index);
                t.Find("root/Image").GetComponent<Image>().sprite = FoodallIcon[index - 2];
                EventInterface.AddOnEvent(t.Find("root/Button"), (Transform go) =>
                {
                    // The lambda captures index: blocks for type 3 open the eat store, and blocks
                    // for type 2 open the drink store.
                    if (index == 3)
                    {
                        GameManager.GetInstance().showStore(storeShowEnum.eat);
                    }
                    else
                    {
                        GameManager.GetInstance().showStore(storeShowEnum.drink);
                    }
                    close();
                }, "ButtononClick");
            }
           
            t.gameObject.SetActive(true);
            Text name1 = t.Find("root/Text").GetComponent<Text>();
            name1.text = string.Empty;
            string name = string.Empty;
           
            foreach (var item in items2)
            {
                name = name + item.itemName + "\n";
            }
            name1.text = name;
            RectTransform curHeight = t.GetComponent<RectTransform>();
            allHeight += oldHeight;
            if (items2.Count > 2)
            {
                curHeight.sizeDelta = new Vector2(curHeight.sizeDelta.x, oldHeight + (items2.Count - 2) * textHeight);
                allHeight += (items2.Count - 2) * textHeight;
            }
            else
            {
                curHeight.sizeDelta = new Vector2(curHeight.sizeDelta.x, oldHeight);
            }

            // Cached so the next rebuild reuses this block instead of cloning another.
            allFoodItemRoot[index - 2] = t;
        }
        else if(t != null)
        {
            t.gameObject.SetActive(false);
        }
    }

    
    void ShowZBItem(List<itemData> items, int index)
    {
        List<itemData> items2 = items.FindAll(x => (int)x.equipPos == index);
        Transform t = allItemRoot[index - 1];
        if (items2.Count>0)
        {
            if (t == null)
            {
                t = Instantiate(profb);
                t.SetParent(Content, false);
                t.Find("root/Image/Text").GetComponent<Text>().text = getItemTypeName(index);
                t.Find("root/Image").GetComponent<Image>().sprite = allIcon[index];
                EventInterface.AddOnEvent(t.Find("root/Button"), (Transform go) =>
                {
                    // Every equipment block opens the clothes store, whatever its equipPos.
                    GameManager.GetInstance().showStore(storeShowEnum.clothes);
                    close();
                }, "ButtononClick");
            }
           
            t.gameObject.SetActive(true);
            Text name1 = t.Find("root/Text").GetComponent<Text>();
            name1.text = string.Empty;
            string name = string.Empty;
           
            foreach (var item in items2)
            {
                name = name + item.itemName + "\n";
            }
            name1.text = name;
            RectTransform curHeight = t.GetComponent<RectTransform>();
            allHeight += oldHeight;
            if (items2.Count > 2)
            {
                curHeight.sizeDelta = new Vector2(curHeight.sizeDelta.x, oldHeight + (items2.Count - 2) * textHeight);
                allHeight += (items2.Count - 2) * textHeight;
            }
            else
            {
                curHeight.sizeDelta = new Vector2(curHeight.sizeDelta.x, oldHeight);
            }

            allItemRoot[index - 1] = t;
        }
        else if(t != null)
        {
            t.gameObject.SetActive(false);
        }
    }
    void Update()
    {
        
    }
}
