/*
 * Drives a decoration screen where each decoration slot, a decorateItem, cycles through its
 * variant objects and the single decorateManager shows a panel for the chosen variant. A variant's
 * item ID is the slot's decorateID plus the variant index, and index 0 is the default variant that
 * needs no purchase. decorateItem tells the manager what it shows through showSeleItem, and the
 * manager answers with a toggle, an unlock price in gems or a buy price in gold. Choices are
 * stored on the avatar as one CUR_SHOW_DEC record per slot in CurShowDecorateItemList and as
 * bought IDs in buyDecorateItemList, then saved with writeToDB. decorateItem reads that record
 * back through GetcurShow to pick which variant to show when it starts or is re-enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class decorateItem : MonoBehaviour
{
    /// <summary>
    /// The variant objects of this slot; their array order is the variant index added to
    /// decorateID.
    /// </summary>
    public Transform[] items;
    public Transform changeBtn;
    public int decorateID;
    private int curShow;
    /// <summary>
    /// OnEnable also runs before Start on the first enable; this flag keeps it from running
    /// initShow before Start has registered the click handler.
    /// </summary>
    private bool isInit;
    // Use this for initialization
    void Start()
    {
        EventInterface.AddOnEvent(changeBtn, Click);
        heidAllShow();
        initShow();
        isInit = true;
    }

    private void OnEnable()
    {
        if (!isInit)
            return;
        heidAllShow();
        initShow();
    }

    /// <summary>
    /// Shows the variant the avatar has stored for this slot, or variant 0 when there is no record,
    /// and hides the selection mark. The manager's instance must already be set by its Awake.
    /// </summary>
    public void initShow()
    {
        CUR_SHOW_DEC  cur_SHOW_DEC= decorateManager.instance.GetcurShow(decorateID);
        if (changeBtn.Find("btn/sele")!=null)
        {
            changeBtn.Find("btn/sele").gameObject.SetActive(false);
        }
        if (cur_SHOW_DEC!=null)
        {
            // The variant index is the stored item ID minus the slot ID, for example 10023 - 10020
            // = 3.
            curShow =cur_SHOW_DEC.itemID-cur_SHOW_DEC.decorateId;
        }
        else
        {
            curShow = 0;
        }
        showScene(curShow);
    }

    private void heidAllShow()
    {
        foreach (var item in items)
        {
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
            }        
        }
    }

    public void nextShow()
    {
        curShow++;
        // Wraps forward, for example with 3 variants 2 + 1 = 3 and 3 % 3 = 0.
        curShow = curShow % items.Length;
        showScene(curShow);
    }

    public void lastShow()
    {
        curShow--;
        // Wraps backward from 0 to the last variant.
        if (curShow < 0)
        {
            curShow = items.Length - 1;
        }
        showScene(curShow);
    }

    public void showScene(int index)
    {
        heidAllShow(); 
        items[index].gameObject.SetActive(true);
    }

    public void doBtnAnim()
    {
        Util.DoBtnAnim(changeBtn.Find("btn"), 0.15f);
    }
    /// <summary>
    /// 1切换下一个，2切上一个，3显示赋值index
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="scene"></param>
    public void ShowBtn(int dir = 1, int scene = 0)
    {
        doBtnAnim();
        if (changeBtn.Find("btn/sele")!=null)
        {
            changeBtn.Find("btn/sele").gameObject.SetActive(true);
        }
        audioManager.GetInstance().PlayButtonClick();
        if (dir == 2)
        {
            lastShow();
        }
        else if (dir == 1)
        {
            nextShow();
        }
        else
        {
            curShow = scene;
            showScene(curShow);
        }
        decorateManager.instance.showSeleItem(this, decorateID, curShow);
    }

    private void Click(Transform tr)
    {
        // A click on the slot always moves to the next variant.
        ShowBtn();
    }

    // Update is called once per frame
    void Update()
    {

    }
}

public class decorateManager : MonoBehaviour
{
    public Transform[] scenes;
    public Transform LiftBtn;
    public Transform RightBtn;
    /// <summary>
    /// Set in Awake; decorateItem calls its GetcurShow and showSeleItem through it.
    /// </summary>
    public static decorateManager instance;
    public Avatar avatar;
    private Text itemName;
    private Text GemPriceText;
    private Text GoldPriceText;
    private Text UnLockText;
    private Transform 开关;
    private Transform 解锁;
    private Transform 购买;
    private Transform openImageTr;
    private Transform closeImageTr;
    private Transform ItemShowRoot;
    private Transform change_LBtn;
    private Transform change_Rbtn;
    /// <summary>
    /// Index of the active entry in scenes.
    /// </summary>
    private int curShow;
    /// <summary>
    /// itemID is the selected slot's decorateID and index its variant; every panel method reads
    /// itemID + index as the full item ID.
    /// </summary>
    public int itemID;
    public int index;
    /// <summary>
    /// The slot whose variant the panel shows; the arrow buttons in change_Click act on it.
    /// </summary>
    private decorateItem curShowdecorateItem;

    void Awake()
    {
        instance = this;
        avatar = (Avatar)GameManager.entityManager.Player;

        // Starts on the scene for GameManager.Cur_scene minus one; a value past the end falls back
        // to 0, for example 3 scenes and Cur_scene 5 give 4 > 2, so 0.
        curShow = GameManager.Cur_scene - 1;
        curShow = curShow > scenes.Length - 1 ? 0 : curShow;
        showScene(curShow);
        // The panel comes from storePanelGold, so that singleton must exist before this Awake.
        ItemShowRoot = storePanelGold.instance.装饰显示;

        开关 = ItemShowRoot.Find("开关");
        openImageTr = 开关.Find("打开");
        closeImageTr = 开关.Find("关上");
        change_LBtn = ItemShowRoot.Find("LBtn");
        change_Rbtn = ItemShowRoot.Find("RBtn");

        EventInterface.AddOnEvent(openImageTr, Click);
        EventInterface.AddOnEvent(closeImageTr, Click);
        EventInterface.AddOnEvent(change_LBtn, change_Click);
        EventInterface.AddOnEvent(change_Rbtn, change_Click);

        解锁 = ItemShowRoot.Find("解锁");
        EventInterface.AddOnEvent(解锁, UnLockClick);
        购买 = ItemShowRoot.Find("购买");
        EventInterface.AddOnEvent(购买, BuyClick);
        itemName = ItemShowRoot.Find("Text").GetComponent<Text>();
        GemPriceText = 解锁.Find("Text").GetComponent<Text>();
        GoldPriceText = 购买.Find("Text").GetComponent<Text>();
        UnLockText = 解锁.Find("解锁提示").GetComponent<Text>();

        EventInterface.AddOnEvent(LiftBtn, ChangeClick);
        EventInterface.AddOnEvent(RightBtn, ChangeClick);
    }




    /// <summary>
    /// Opens the scene and variant of a decoration ID given as a string; the last decimal digit is
    /// the variant index.
    /// </summary>
    public void showItem(string itemID)
    {

        // For "10023": basicID = 10023 / 10 * 10 = 10020, itemIndex = 3, and 10023 / 10000 = 1
        // selects scene 0.
        int temID = int.Parse(itemID);
        int basicID = temID / 10;
        basicID *= 10;
        int itemIndex = temID - basicID;
        temID = temID / 10000;
        showScene(temID - 1);
        Transform sceneTr = scenes[temID - 1];
        for (int i = 0; i < sceneTr.childCount; i++)
        {
            print("dafsafwaf");
            print(itemID + "----" + itemIndex);
            decorateItem _item = sceneTr.GetChild(i).GetComponent<decorateItem>();
            // Only direct children of the scene are searched and the first slot with a matching
            // decorateID wins; with no match nothing is selected.
            if (_item != null && _item.decorateID == basicID)
            {
                // ShowBtn(3, itemIndex) jumps straight to the variant and runs 0.1 s later through
                // the timer.
                timerManager.GetInstance().addTimer(0.1f, (int timerID, object userData) =>
                {
                    _item.ShowBtn( 3,itemIndex );
                }
                );
                break;
            }
        }
    }

    /// <summary>
    /// Panel arrows move the selected slot's variant; left passes 2 for previous and right uses the
    /// default for next.
    /// </summary>
    private void change_Click(Transform tr)
    {
        Util.DoBtnAnim(tr, 0.15f);
        print(tr.name);
        audioManager.GetInstance().PlayButtonClick();
        if (tr==change_LBtn)
        {
            curShowdecorateItem.ShowBtn(2);
        }
        else if (tr== change_Rbtn)
        {
            curShowdecorateItem.ShowBtn();
        }
    }

    /// <summary>
    /// Switching scene hides the panel first, then moves curShow with wrap-around at both ends.
    /// </summary>
    private void ChangeClick(Transform tr)
    {
        print(tr.name);
        Util.DoBtnAnim(tr, 0.15f);
        ItemShowRoot.gameObject.SetActive(false);
        audioManager.GetInstance().PlayButtonClick();
        if (tr==LiftBtn)
        {
            curShow--;
            if (curShow<0)
            {
                curShow =scenes.Length-1;
            }
            showScene(curShow);
        }else if (tr==RightBtn)
        {
            curShow++;
            if (curShow>scenes.Length-1)
            {
                curShow = 0;
            }
            showScene(curShow);
        }
    }




    private void BuyClick(Transform tr)
    {
        print(tr.name);
        audioManager.GetInstance().PlayButtonClick();
        // Full item ID of the variant shown in the panel.
        int id = this.itemID + index;
        decorateitemData item = readdecorateItemData.itemDataList["decorateItemID", id + string.Empty][0];
        foreach (var item2 in readdecorateItemData.itemDataList["decorateItemID", id + string.Empty])
        {
            print(item2);
        }
        // On a successful gold payment the ID is recorded as bought, made the slot's shown
        // variant, the panel is refreshed and the purchase is reported; otherwise the gold store
        // opens.
        if (avatar.useGolds(item.GoldPrice))
        {
            avatar.buyDecorateItemList.Add(id);
            openItem();
            initShow();
            TDGManager.GetInstance().OnPurchase(item.itemName, 1, item.GoldPrice);
        }
        else
        {
            GameManager.GetInstance().showStore(storeShowEnum.gold, null, null);
        }
    }

    private void OnDestroy()
    {
        // The panel belongs to storePanelGold, so it is hidden here when this screen is destroyed.
        ItemShowRoot.gameObject.SetActive(false);
    }

    private void UnLockClick(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        int id = this.itemID + index;
        decorateitemData item = readdecorateItemData.itemDataList["decorateItemID", id + string.Empty][0];
        // The unlock panel receives a callback; it records the purchase, makes the variant shown
        // and reports the gem price only when that panel invokes it.
        GameManager.GetInstance().showUnLockDecItemPanel(item, () =>
        {
            avatar.buyDecorateItemList.Add(id);
            openItem();
            initShow();
            TDGManager.GetInstance().OnPurchase(item.itemName, 1, item.unLockPayGem);
        });
    }

    /// <summary>
    /// Shows only the on/off toggle and sets it from the stored record for the selected slot.
    /// </summary>
    private void showSwitch()
    {
        开关.gameObject.SetActive(true);
        解锁.gameObject.SetActive(false);
        购买.gameObject.SetActive(false);
        CUR_SHOW_DEC item = GetcurShow(this.itemID);
        int id = this.itemID + index;
        // With no record the slot shows its default variant, so variant 0 reads as on and any
        // other variant as off.
        if (item == null)
        {
            if (index == 0)
            {
                openImageTr.gameObject.SetActive(true);
                closeImageTr.gameObject.SetActive(false);
            }
            else
            {
                openImageTr.gameObject.SetActive(false);
                closeImageTr.gameObject.SetActive(true);
            }


            return;
        }
        if (item.itemID == id)
        {
            openImageTr.gameObject.SetActive(true);
            closeImageTr.gameObject.SetActive(false);
        }
        else
        {
            openImageTr.gameObject.SetActive(false);
            closeImageTr.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the gem unlock price and a text built from otherInfo.getInfo(7) and the row's
    /// useLevelLimitLow.
    /// </summary>
    private void showLockText()
    {
        int id = this.itemID + index;
        decorateitemData item = readdecorateItemData.itemDataList["decorateItemID", id + string.Empty][0];
        开关.gameObject.SetActive(false);
        解锁.gameObject.SetActive(true);
        购买.gameObject.SetActive(false);
        GemPriceText.text = item.unLockPayGem + string.Empty;
        UnLockText.text = otherInfo.getInfo(7) + ":" + item.useLevelLimitLow;
    }

    public void showPrice()
    {
        int id = this.itemID + index;
        decorateitemData item = readdecorateItemData.itemDataList["decorateItemID", id + string.Empty][0];
        开关.gameObject.SetActive(false);
        解锁.gameObject.SetActive(false);
        购买.gameObject.SetActive(true);
        GoldPriceText.text = item.GoldPrice + string.Empty;
    }

    /// <summary>
    /// Any existing record for the slot is removed first, so the slot keeps at most one record.
    /// </summary>
    private void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        CUR_SHOW_DEC item = GetcurShow(this.itemID);
        if (item != null)
        {
            avatar.CurShowDecorateItemList.Remove(item);
        }
        // Turning the shown variant off leaves no record, so decorateItem falls back to variant 0
        // next time it runs initShow.
        if (tr == openImageTr)
        {
            openImageTr.gameObject.SetActive(false);
            closeImageTr.gameObject.SetActive(true);
        }
        else if (tr == closeImageTr)
        {
            // Variant 0 is on when there is no record, so turning it on only needs the removal
            // above.
            if (index != 0)
            {

                CUR_SHOW_DEC cUR_SHOW_DEC = new CUR_SHOW_DEC()
                {
                    decorateId = this.itemID,
                    itemID = this.itemID + index
                };
                avatar.CurShowDecorateItemList.Add(cUR_SHOW_DEC);
            }

            openImageTr.gameObject.SetActive(true);
            closeImageTr.gameObject.SetActive(false);
        }
        // Saves the avatar after every toggle, whichever branch ran.
        avatar.writeToDB();
    }

    /// <summary>
    /// Makes the selected variant the slot's shown one after a purchase or unlock, with the same
    /// record rules as turning it on in Click, and saves.
    /// </summary>
    private void openItem()
    {
        CUR_SHOW_DEC item = GetcurShow(this.itemID);
        if (item != null)
        {
            avatar.CurShowDecorateItemList.Remove(item);
        }
        if (index != 0)
        {
            CUR_SHOW_DEC cUR_SHOW_DEC = new CUR_SHOW_DEC();
            cUR_SHOW_DEC.decorateId = this.itemID;
            cUR_SHOW_DEC.itemID = this.itemID + index;
            avatar.CurShowDecorateItemList.Add(cUR_SHOW_DEC);
        }
        openImageTr.gameObject.SetActive(true);
        closeImageTr.gameObject.SetActive(false);

        avatar.writeToDB();
    }


    /// <summary>
    /// 当前显示
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public CUR_SHOW_DEC GetcurShow(int id)
    {
        List<CUR_SHOW_DEC> decCUR = avatar.CurShowDecorateItemList;

        foreach (var item in decCUR)
        {
            if (item.decorateId == id)
            {
                return item;
            }
        }
        return null;
    }

    public void showSeleItem(decorateItem item, int itemID, int index)
    {
        // When another slot is picked, the previous one goes back to its stored variant, so an
        // unconfirmed preview is undone.
        if (curShowdecorateItem != null && curShowdecorateItem != item)
        {

            curShowdecorateItem.initShow();
        }
        curShowdecorateItem = item;
        ItemShowRoot.gameObject.SetActive(true);
        Util.DoBtnAnim(ItemShowRoot, 0.15f);
        this.itemID = itemID;
        this.index = index;
        initShow();
    }

    /// <summary>
    /// Fills the panel name and picks its control for itemID + index: the toggle for variant 0 or a
    /// bought ID, the unlock text when the avatar's level is below useLevelLimitLow (for example
    /// level 5 against 8), otherwise the gold price.
    /// </summary>
    private void initShow()
    {
        print(itemID);
        print(index);

        int id = this.itemID + index;
        decorateitemData item = readdecorateItemData.itemDataList["decorateItemID", id + string.Empty][0];
        // A nonzero itemName_DYY is looked up through otherInfo.getInfo, otherwise the row's
        // itemName is shown.
        if (item.itemName_DYY != 0)
        {
            itemName.text = otherInfo.getInfo(item.itemName_DYY);
        }
        else
        {

            itemName.text = item.itemName;
        }

        if (index == 0)
        {
            print(1);
            showSwitch();
        }
        else
        {
            List<int> ints = avatar.buyDecorateItemList;
            if (ints.Contains(id))
            {
                print(2);
                showSwitch();
            }
            else if (avatar.level < item.useLevelLimitLow)
            {
                print(3);
                showLockText();
            }
            else
            {
                print(4);
                showPrice();
            }
        }
    }

    private void heidAllShow()
    {
        foreach (var item in scenes)
        {
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    public void nextShow()
    {
        curShow++;
        curShow = curShow % scenes.Length;
        showScene(curShow);
    }

    /// <summary>
    /// Activates one scene and plays the button animation on every slot in it; index must lie
    /// within scenes.
    /// </summary>
    private void showScene(int index)
    {
        heidAllShow();
        scenes[index].gameObject.SetActive(true);
        for (int i = 0; i < scenes[index].childCount; i++)
        {
            decorateItem item = scenes[index].GetChild(i).GetComponent<decorateItem>();
            if (item != null)
            {
                item.doBtnAnim();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
