/*
 * Keeps the player's pet avatar in step with its stored data. On start it listens for experience
 * changes, computes the current level's experience cap and rebuilds a working inventory of
 * itemData copies from the stored ITEM list. Gameplay code adds, stacks and consumes items through
 * localInventory, applies item effects to the health, happiness, sleep and fullness stats, and
 * spends or grants coins, gems and oil. Most changes end with writeToDB, and onWriteToDB copies
 * localInventory back into the stored inventory. Pause and resume measure the time away and apply
 * offline consumption in steps of 30.
 */
using System.Collections.Generic;
using UnityEngine;

public class Avatar : AvatarBase {

    int timerid;

    public bool hasOBJ;
    /// <summary>
    /// 本地的道具列表
    /// </summary>
    public itemDataList localInventory = new itemDataList();

    /// <summary>
    /// Cached cap for the current level, refreshed on start and after each level-up; the level-up
    /// check itself recomputes the cap instead of reading this field.
    /// </summary>
    public float maxExp;

    /// <summary>
    /// The exp listener is registered first, then the inventory is rebuilt and time spent away is
    /// settled.
    /// </summary>
    void Start()
    {
        base.Start();
        // Binds the event name to the method of the same name on this object; OnDestroy removes
        // every binding with deregisterOut.
        KBEngine.Event.registerOut("Avatar_valueChange_exp", this, "Avatar_valueChange_exp");
        maxExp = getCru_Level_MaxExpValue();
        oil = Get_oil();
        initInventory();
        checkTime();
    }

    /// <summary>
    /// On pause, stamps the exit time and saves so checkTime can measure the gap later; on resume,
    /// refreshes the clock and passes checkTime as its callback.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            print("游戏暂停");
            lastExitGameTime = WTime.instance.curTime;
            writeToDB();
        }
        else
        {
            print("游戏继续");
            // If no clock instance exists, the offline catch-up is skipped.
            if (WTime.instance != null)
            {
               WTime.instance.upDataTime(checkTime);
            }

        }
    }

    /// <summary>
    /// Converts time away into consumption steps. If lastExitGameTime is 90 units behind curTime,
    /// dataTime is 90 / 30 = 3, so three sleeping or normal consumption steps are fired. Integer
    /// division drops any remainder under 30.
    /// </summary>
    void checkTime()
    {
        // A zero stamp means no earlier exit was recorded, so nothing is consumed.
        if(lastExitGameTime !=0)
        {
            int sleepTime = WTime.instance.curTime - lastExitGameTime;
            int dataTime = sleepTime / 30;
            if(sleeping)
            {
                Util.DoEvent(this, eventname.猫睡觉消耗, dataTime);
            }else
            {
                Util.DoEvent(this, eventname.正常消耗, dataTime);
            }
        }
        // Restamps after every check so the next check measures only from now.
        lastExitGameTime = WTime.instance.curTime;
    }

    /// <summary>
    /// Raises at most one level per call: the current cap is subtracted from exp and the level goes
    /// up by one. At level 1 the cap is 100, so exp 130 becomes 30 at level 2, whose cap is 130.
    /// </summary>
    public void Avatar_valueChange_exp(int old)
    {
        if (exp >= getCru_Level_MaxExpValue())
        {
            print("升级了");
            // The cap is truncated before subtracting. At level 4 the cap is 219.7, so 219 is
            // removed, although the comparison used 219.7.
            exp = exp - (int)(getCru_Level_MaxExpValue());
            level++;
            maxExp = getCru_Level_MaxExpValue();

            //发送升级提示
            TDGManager.GetInstance().SetLevel(level);
            print(exp);
        }
    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
    /// <summary>
    /// 获取当前的最大经验值
    /// </summary>
    public float getCru_Level_MaxExpValue()
    {
        // Grows 30% per level: 100 at level 1, 130 at level 2 and about 169 at level 3.
        return 100 * Mathf.Pow(1.3f, level - 1);
    }

    public override void onTimer(int timerHandle, int userData)
    {
        base.onTimer(timerHandle, userData);
        if(timerHandle == timerid)
        {
            
        }
    }

    /// <summary>
    /// Loads the avatar object and sets saveTime to 1, so the periodic save counter fires about
    /// every second while the avatar is shown.
    /// </summary>
    public override void RenderOBJ()
    {
        base.RenderOBJ();

        OBJ = Util.Load("avatar/base/avatar");
        saveTime = 1;
    }
    public override void DestroyRenderOBJ()
    {
        base.DestroyRenderOBJ();
        GameObject.Destroy(OBJ);
    }

    /// <summary>
    /// For a new player only the flag is cleared and localInventory stays empty. Otherwise each
    /// stored ITEM is matched to its template by itemID, the template is copied, and the saved data
    /// is attached through SaveOrSetData.
    /// </summary>
    public void initInventory()
    {
        if (isNewPlayer)
        {
            isNewPlayer = false;
        }
        else
        {
            foreach (ITEM item in inventory)
            {
                // Takes the first template row whose itemID column equals the ID as text.
                var template = readItemData.itemDataList["itemID", item.itemID + string.Empty][0];
                itemData newItem = (itemData)Util.CopyOjbect(template);
                newItem.SaveOrSetData = item;
                localInventory.Add(newItem);
            }
        }
    }
    /// <summary>
    /// 保存道具数据到数据库
    /// </summary>
    void saveInventory()
    {
        // Rebuilds the stored list in localInventory order from each entry's SaveOrSetData. The
        // stored inventory is replaced, not merged.
        List<ITEM> local_inventory = new List<ITEM>();
        for (int i = 0; i < localInventory.Count; i++)
        {
            ITEM item = new ITEM();
            item = localInventory[i].SaveOrSetData;
            local_inventory.Add(item);
        }
        inventory = local_inventory;
    }

    /// <summary>
    /// Position and inventory are copied only while the avatar is in the world, because the
    /// position is read from OBJ.
    /// </summary>
    public override void onWriteToDB()
    {
        base.onWriteToDB();
        if (inWord)
        {
            Position = OBJ.transform.position;
            saveInventory();
        }
    }

    /// <summary>
    /// 外部道具类型获得隐含调用
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="itemcount"></param>
    public void GetItenByID(int itemId, int itemcount = 1)
    {
        // Copies the first template for the ID and sets its count before GetItem stacks it.
        var template = readItemData.itemDataList["itemID", itemId + string.Empty][0];
        itemData newItem = (itemData)Util.CopyOjbect(template);
        newItem.itemCount = itemcount;
        GetItem(newItem);
    }

    //获得道具
    public void GetItem(itemData item)
    {
        // isSame ends true only when the incoming count was fully absorbed into existing stacks.
        bool isSame = false;
        // Items with PileAmount 1 never stack and are always added as a new entry.
        if (item.PileAmount != 1)
        {
            itemData[] tempData = localInventory["itemID", item.itemID + string.Empty].ToArray();
            foreach (var temp in tempData)
            {
                if (temp.itemCount < item.PileAmount)
                {
                    // Fills each partial stack up to PileAmount. With PileAmount 10, an existing
                    // stack of 7 and 5 incoming, 3 are moved and 2 remain.
                    int add = Mathf.Min(item.PileAmount - temp.itemCount, item.itemCount);
                    temp.itemCount += add;
                    item.itemCount -= add;
                    isSame = item.itemCount == 0;
                    if (isSame) break;
                }
            }
        }
        // Any remainder is added as one new entry carrying the reduced itemCount.
        if (!isSame)
        {
            localInventory.Add(item);
        }
        writeToDB();
    }

    //使用道具
    public bool UseOverItem(itemData item)
    {
        // Returns true when the last unit was used and the entry was removed from localInventory.
        var isOver = false;
        item.itemCount--;
        if (item.itemCount <= 0)
        {
            localInventory.Remove(item);
            isOver = true;
        }
        writeToDB();
        return isOver;
    }
    /// <summary>
    /// 判断背包中是否有该道具
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    bool hasItemInInventory(string itemId)
    {
        // Matches by itemID as text, the same key the other lookups build with itemId +
        // string.Empty.
        return localInventory["itemID", itemId].Count > 0;
    }

    /// <summary>
    /// 根据ID使用道具
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public bool UseItemByID(int  itemId)
    {
        // Returns false with no side effects when no entry with that ID is held.
        if(!hasItemInInventory(itemId + string.Empty))
        { return false; }
        // One unit is consumed from the first matching stack, while the effect applied afterwards
        // comes from a fresh template copy.
        var template = readItemData.itemDataList["itemID", itemId + string.Empty][0];
        itemData newItem = (itemData)Util.CopyOjbect(template);
        UseOverItem(localInventory["itemID", itemId + string.Empty][0]);

        addEffect(newItem);
        return true;
    }

    /// <summary>
    /// Consumes one unit, applies its stat effects, fires the eating event, and after 0.2 seconds
    /// calls the eat panel's initTable.
    /// </summary>
    public bool eatFood(itemData item)
    {
        bool isOver = UseOverItem(item);
        addEffect(item);
        EventConfig.fireOut(MEvent.吃饭);
        timerManager.GetInstance().addTimer(0.2f, (timerID, userData) => eatPanel.instance.initTable());
        return isOver;
    }


    /// <summary>
    /// 添加道具效果
    /// </summary>
    /// <param name="item"></param>
    private void addEffect(itemData item)
    {
        // Reports the use under the item name, then applies up to four effect slots; a slot whose
        // value is 0 is skipped.
        TDGManager.GetInstance().OnUse("使用道具_" + item.itemName, 1);
        if (item.effectProperityValue1 != 0)
        {
            addProperity(item.effectProperity1.ToString(), item.effectProperityValue1);
        }

        if (item.effectProperityValue2 != 0)
        {
            addProperity(item.effectProperity2.ToString(), item.effectProperityValue2);
        }

        if (item.effectProperityValue3 != 0)
        {
            addProperity(item.effectProperity3.ToString(), item.effectProperityValue3);
        }

        if (item.effectProperityValue4 != 0)
        {
            addProperity(item.effectProperity4.ToString(), item.effectProperityValue4);
        }
    }
    /// <summary>
    /// 添加道具效果
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="value"></param>
    private void addProperity(string _name, int value)
    {
        // Compares the slot's name with the enum names; any other name changes nothing.
        if (_name == E_effectProperity1.健康值.ToString())
        {
            healthy += value;
        }
        else if (_name == E_effectProperity1.开心值.ToString())
        {
            happy += value;
        }
        else if (_name == E_effectProperity1.睡眠值.ToString())
        {
            sleep += value;
        }
        else if (_name == E_effectProperity1.饱食度.ToString())
        {
            eat += value;
        }
    }
    #region 界面相关函数
    //钻石消费
    public bool useGem(int count)
    {
        // Deducts only when the balance covers the full count; unlike the Add methods, it does not
        // save.
        if (gem >= count)
        {
            gem -= count;
            return true;
        }

        return false;
    }

    //金币消费
    public bool useGolds(int count)
    {
        if (coin >= count)
        {
            coin -= count;
            return true;
        }
        return false;
    }

    public bool useOil(int count)
    {
        if (oil >= count)
        {
            oil -= count;
            return true;
        }
        return false;
    }
    //金币获得
    public void AddGolds(int count)
    {
        // Each grant saves at once through writeToDB.
        coin += count;
        writeToDB();
    }

    //钻石获得
    public void AddGem(int count)
    {
        gem += count;
        writeToDB();
    }
    //块油获得
    public void AddOil(int count)
    {
        oil += count;
        writeToDB();
    }
    


    #endregion
}
