/*
 * Store window with clothes, gold, food, drink and decoration tabs, each of which is a prefab
 * loaded under root. Awake records the static instance, wires the buttons and subscribes to coin
 * and gem change events that refresh the balance labels. A tab click moves the "sele" highlight
 * and calls setCurSele, which destroys the previous tab object and loads the new one. The store
 * and close buttons instead show an interstitial ad and destroy the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class storePanelGold : uiPanelBase
{
    public static storePanelGold instance;

    public Text coinText;
    public Text gemText;

    public Transform root;

    public Transform CloseBtn;
    public Transform storeBtn;
    public Transform clothBtn;
    public Transform goldBtn;
    public Transform foodBtn;
    public Transform drinkBtn;
    public Transform decorateBtn;
    public Transform addGoldBtn;
    public Transform addGemBtn;

    public Transform 装饰显示;

    public Transform cur_show;

    Avatar avatar = null;
    GameObject curShowObj;

    E_itemType showItemType;
    // Use this for initialization
    void Awake()
    {
        instance = this;
        showUIHeidScene = true;
        avatar = (Avatar)GameManager.entityManager.Player;

        //初始化监听
        EventInterface.AddOnEvent(CloseBtn, click);
        EventInterface.AddOnEvent(storeBtn, click);
        EventInterface.AddOnEvent(clothBtn, click);
        EventInterface.AddOnEvent(goldBtn, click);
        EventInterface.AddOnEvent(foodBtn, click);
        EventInterface.AddOnEvent(drinkBtn, click);
        EventInterface.AddOnEvent(decorateBtn, click);
        // Both currency buttons ignore which one was pressed and switch to the gold tab.
        EventInterface.AddOnEvent(addGoldBtn, addCurrency);
        EventInterface.AddOnEvent(addGemBtn, addCurrency);

        //监听属性改变
        KBEngine.Event.registerOut("Avatar_valueChange_coin", this, "coinChange");
        // These handlers are bound by method name, so coinChange and gemChange must keep these
        // names.
        KBEngine.Event.registerOut("Avatar_valueChange_gem", this, "gemChange");
        // The labels get their first values here; later updates come only through the change
        // events.
        if (avatar != null)
        {
            coinText.text = avatar.coin + "";
            gemText.text = avatar.gem + "";
        }
        TDGManager.GetInstance().AddEvent("商城进入次数");
    }

    void addCurrency(Transform tr)
    {
        click(goldBtn);
    }

    /// <summary>
    /// showItemType must be set before this runs, because it is passed to the loaded prefab's
    /// foodpart component. The prefab must therefore carry a foodpart.
    /// </summary>
    void changeOP(Transform btn, string path)
    {
        cur_show = btn;
        //销毁之前生成的ui
        if (curShowObj != null)
            GameObject.Destroy(curShowObj);
        //生成ui
        curShowObj = Util.Load(path);
        //给ui赋值
        curShowObj.GetComponent<foodpart>().SetItemType(showItemType);
    }

    internal void setCurSele(storeShowEnum storeShowEnum)
    {
        // Food and drink go through changeOP, which also passes the item type. Gold, decorate and
        // clothes load their prefab directly, without a type.
        Transform tr = foodBtn;
        switch (storeShowEnum)
        {
            case storeShowEnum.eat:
                tr = foodBtn;
                showItemType = E_itemType.食物;
                changeOP(tr, "store/食品");
                break;
            case storeShowEnum.drink:
                tr = drinkBtn;
                showItemType = E_itemType.药水;
                changeOP(tr, "store/药品");
                break;
            case storeShowEnum.gold:
                cur_show = goldBtn;
                //销毁之前生成的ui
                if (curShowObj != null)
                    GameObject.Destroy(curShowObj);
                //生成ui
                curShowObj = Util.Load("store/金币");
                break;
            case storeShowEnum.decorate:
                cur_show = decorateBtn;
                //销毁之前生成的ui
                if (curShowObj != null)
                    GameObject.Destroy(curShowObj);
                //生成ui
                curShowObj = Util.Load("store/装饰管理");
                break;
            case storeShowEnum.clothes:
                cur_show = clothBtn;
                //销毁之前生成的ui
                if (curShowObj != null)
                    GameObject.Destroy(curShowObj);
                //生成ui
                curShowObj = Util.Load("store/服装");
                break;
            default:
                break;
        }
        // Each named case leaves cur_show and curShowObj on the new tab, which is then highlighted
        // and parented to root with worldPositionStays false so it keeps its prefab layout.
        cur_show.Find("sele").gameObject.SetActive(true);
        curShowObj.transform.SetParent(root, false);
    }

    public void showPart()
    {
    }
    void click(Transform tr)
    {

        // A click on the tab already shown does nothing: no reload, animation or sound.
        if (cur_show == tr)
            return;

        Util.DoBtnAnim(tr);
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (cur_show != null)
        {
            if (cur_show.Find("sele") != null)
                cur_show.Find("sele").gameObject.SetActive(false);
        }
            
        // The highlight moves before the branches below, so setCurSele finds cur_show already on
        // the pressed tab and assigns it again.
        cur_show = tr;
        if (cur_show.Find("sele") != null)
            cur_show.Find("sele").gameObject.SetActive(true);
        if (tr == storeBtn || tr == CloseBtn)
        {
            ADManager.Instance().showInter();
            Destroy(this.gameObject);
            return;
        }
        else if (tr == drinkBtn)
        {
            setCurSele(storeShowEnum.drink);
            return;
        }
        else if (tr == foodBtn)
        {
            setCurSele(storeShowEnum.eat);
            return;
        }
        else if (tr == goldBtn)
        {
            setCurSele(storeShowEnum.gold);
            return;
        }
        else if (tr == decorateBtn)
        {
            setCurSele(storeShowEnum.decorate);
            return;
        }
        else if (tr == clothBtn)
        {
            setCurSele(storeShowEnum.clothes);
            return;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The active screen, if there is one, rebuilds its table once the store closes.
        if (GameManager.cur_opBase != null)
            GameManager.cur_opBase.initTable();
        KBEngine.Event.deregisterOut(this);

    }

    //================================================================================
    //监属性改变
    public void coinChange(int old)
    {
        coinText.text = avatar.coin + "";
    }

    public void gemChange(int old)
    {
        gemText.text = avatar.gem + "";
    }
}
