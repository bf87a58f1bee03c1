/*
 * Runs a wardrobe screen that previews equipment items on a separate character model held in bady.
 * Awake pulls every equipment-type row from readItemData and splits it into six slot lists. Each
 * slot has a tab, and its button in changeBtn, its view in viewList and its button container in
 * viewContentList all share one index, the order used by ChangeBtnClick and showItemByID. Clicking
 * an item button runs SomthingClick, which after a short timer calls showSomthing to dress the
 * model through the Clothes component, while showClotheItemInfo shows the item's info. OnDestroy
 * calls Clothes.UpDataClothes when the screen goes away.
 */
using System.Collections.Generic;
using UnityEngine;

public class clothesStore : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other code reaches the open wardrobe through it, for example to call
    /// showItemByID or showBuySucces.
    /// </summary>
    public static clothesStore instance;

    /// <summary>
    /// viewList, viewContentList and changeBtn must list the tabs in the same order, because showUI
    /// and initSomthing index all three with one tab index from 0 to 5.
    /// </summary>
    public List<Transform> viewList = new List<Transform>();
    /// <summary>
    /// Child 0 of each container is a hidden template button; item buttons are cloned from it and
    /// appended, so the item at list position i sits at child i + 1.
    /// </summary>
    public List<Transform> viewContentList = new List<Transform>();
    public List<Transform> changeBtn = new List<Transform>();
    public Transform ModleRoot;
    public Transform Rotate_R;
    public Transform Rotate_L;


    private Avatar avatar;
    private Clothes clothes;
    /// <summary>
    /// The preview model currently shown under ModleRoot; initBody and showbody destroy and replace
    /// it, so never keep a reference to it across those calls.
    /// </summary>
    private GameObject bady;
    private GameObject oldBady;
    private itemDataList AllItemList = new itemDataList();

    private List<itemData> badyItemList = new List<itemData>();
    private List<itemData> SkinItemList = new List<itemData>();
    private List<itemData> EyeItemList = new List<itemData>();
    private List<itemData> GlassesItemList = new List<itemData>();
    private List<itemData> HatsItemList = new List<itemData>();
    private List<itemData> MustacheItemList = new List<itemData>();

    private int itemID;
    /// <summary>
    /// Shared by both rotate handlers; each sets it from the pressed button before rotating.
    /// </summary>
    private Vector3 dir;

    private showClotheItemInfo showInfo;

    /// <summary>
    /// Order matters: showInfo and clothes must exist before initBody, which hides the info panel
    /// and builds the model, and the slot lists must be filled before tab 0 is built at the end.
    /// </summary>
    private void Awake()
    {
        instance = this;

        showInfo = new showClotheItemInfo(transform.Find("价格显示"), this);
        avatar = (Avatar)GameManager.entityManager.Player;
        clothes = avatar.OBJ.GetComponent<Clothes>();
        initBody();
        List<itemData> itemDatas = readItemData.itemDataList["itemType", E_itemType.装备.ToString()];
        foreach (var item in itemDatas)
        {
            AllItemList.Add(item);
        }

        print("asd---" + itemDatas.Count);

        badyItemList = new List<itemData>();
        badyItemList = AllItemList["equipPos", E_equipPos.身体.ToString()];
        SkinItemList = AllItemList["equipPos", E_equipPos.皮肤.ToString()];
        EyeItemList = AllItemList["equipPos", E_equipPos.眼睛.ToString()];
        GlassesItemList = AllItemList["equipPos", E_equipPos.眼镜.ToString()];
        HatsItemList = AllItemList["equipPos", E_equipPos.头饰.ToString()];
        MustacheItemList = AllItemList["equipPos", E_equipPos.胡子.ToString()];

        print("badyItemList---" + badyItemList.Count);

        // Every tab button uses one handler, which tells the tabs apart by the button's name.
        foreach (var item in changeBtn)
        {
            EventInterface.AddOnEvent(item, ChangeBtnClick);
        }

        initSomthing(0, E_equipPos.身体, badyItemList);

        // Each rotate button gets a click handler that turns 5 degrees and a separate onPress
        // handler that turns by frame time.
        EventInterface.AddOnEvent(Rotate_L, RotateCat);
        EventInterface.AddOnEvent(Rotate_R, RotateCat);
        EventInterface.AddOnEvent(Rotate_L, RotateCat_press, "onPress");
        EventInterface.AddOnEvent(Rotate_R, RotateCat_press, "onPress");

        TDGManager.GetInstance().AddEvent("衣柜展示次数");
    }


    /// <summary>
    /// 返回在对应衣服在列表中的下标
    /// </summary>
    /// <param name="itemDatas"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    private int getBtnIndex(List<itemData> itemDatas,int id)
    {
        for (int i = 0; i < itemDatas.Count; i++)
        {
            if (itemDatas[i].itemID==id)
            {
                return i + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// 通过衣服id显示衣服
    /// </summary>
    /// <param name="id"></param>
    public void showItemByID(int id)
    {
        // The thousands part of the id picks the slot: for example 50003 / 1000 = 50, which opens
        // tab 1 with SkinItemList and E_equipPos.皮肤, while 60012 / 1000 = 60 opens tab 0 with the
        // body list.
        int type = id / 1000;
        Transform seleTr = null;
        int btnIndex = 0;
        int viewContentIndex = 0;
        List<itemData> itemDatas = new List<itemData>();
        E_equipPos eq=E_equipPos.不可装备;
        switch (type)
        {
            case 50:
                viewContentIndex=1;
                itemDatas = SkinItemList;
                eq = E_equipPos.皮肤;
                break;
            case 60:
                viewContentIndex = 0;
                itemDatas = badyItemList;
                eq = E_equipPos.身体;
                break;
            case 70:
                viewContentIndex = 2;
                itemDatas = EyeItemList;
                eq = E_equipPos.眼睛;
                break;
            case 80:
                viewContentIndex = 3;
                itemDatas = GlassesItemList;
                eq = E_equipPos.眼镜;
                break;
            case 83:
                viewContentIndex = 4;
                itemDatas = HatsItemList;
                eq = E_equipPos.头饰;
                break;
            case 86:
                viewContentIndex = 5;
                itemDatas = MustacheItemList;
                eq = E_equipPos.胡子;
                break;
            default:
                break;
        }
        // Computed before the buttons exist, which is fine because the index depends only on list
        // order and initSomthing appends buttons in that same order.
        btnIndex = getBtnIndex(itemDatas, id);

        initSomthing(viewContentIndex, eq, itemDatas);
        seleTr = viewContentList[viewContentIndex].transform.GetChild(btnIndex);

        // btnIndex - 1 turns the child index back into a list index, matching the argument array
        // that initSomthing attaches to each button.
        SomthingClick(seleTr, new object[] { btnIndex - 1, viewContentIndex, itemDatas, eq });
    }



    private void RotateCat_press(Transform tr)
    {

        if (tr == Rotate_R)
        {
            dir = Vector3.down;
        }
        else if (tr == Rotate_L)
        {
            dir = Vector3.up;
        }
        // Rotation angle is 60 times the frame's deltaTime, so the speed depends on how often
        // onPress fires.
        bady.transform.Rotate(dir, 60 * Time.deltaTime, Space.World);
    }

    private void RotateCat(Transform tr)
    {
        Util.DoBtnAnim(tr, 0.15f);
        audioManager.GetInstance().PlayButtonClick();

        if (tr == Rotate_R)
        {
            dir = Vector3.down;
        }
        else if (tr == Rotate_L)
        {
            dir = Vector3.up;
        }
        bady.transform.Rotate(dir, 5, Space.World);
    }

    /// <summary>
    /// Destroys any current model and builds a new one from Clothes.GreateCat; SetParent with false
    /// keeps the zeroed local position under ModleRoot.
    /// </summary>
    public void initBody(bool heidInfoPanel=true)
    {
        if (bady!=null)
        {
            Destroy(bady);
        }
        bady = clothes.GreateCat();
        bady.transform.localPosition = Vector3.zero;
        bady.transform.SetParent(ModleRoot, false);
        if (heidInfoPanel)
        {
            showInfo.heid();
        }
    }

    private void ChangeBtnClick(Transform tr)
    {
        // Tab switching is ignored entirely while GameManager reports isNewPlayerTip.
        if (GameManager.GetInstance().isNewPlayerTip)
            return;

        audioManager.GetInstance().PlayButtonClick();
        Util.DoBtnAnim(tr, 0.15f);
        // Every tab switch rebuilds the model and hides the info panel, so previews from the
        // previous tab are dropped.
        initBody();
        if (tr.name == "yifu")
        {
            initSomthing(0, E_equipPos.身体, badyItemList);
        }
        else if (tr.name == "pihu")
        {
            initSomthing(1, E_equipPos.皮肤, SkinItemList);
        }
        else if (tr.name == "yanjin")
        {
            initSomthing(2, E_equipPos.眼睛, EyeItemList);
        }
        else if (tr.name == "yanjing")
        {
            initSomthing(3, E_equipPos.眼镜, GlassesItemList);
        }
        else if (tr.name == "maozi")
        {
            initSomthing(4, E_equipPos.头饰, HatsItemList);
        }
        else if (tr.name == "huzi")
        {
            initSomthing(5, E_equipPos.胡子, MustacheItemList);
        }
    }



    private void OnDestroy()
    {
        if (clothes != null)
        {
            clothes.UpDataClothes();
        }
    }

    /// <summary>
    /// Resets every tab button to its normal look and hides every view; showUI then marks one tab
    /// as selected.
    /// </summary>
    private void heidAllBtn()
    {
        foreach (var item in changeBtn)
        {
            Util.SetActive(item.Find("nor"),true);
            Util.SetActive(item.Find("sele"), false);
        }
        foreach (var item in viewList)
        {
            Util.SetActive(item, false);
        }
    }

    private void showUI(int index)
    {
        Util.SetActive(viewList[index],true);
        Util.SetActive(changeBtn[index].Find("nor"),false);
        Util.SetActive(changeBtn[index].Find("sele"),true);
    }

    /// <summary>
    /// Switches to tab index, tells showInfo which slot is active, and fills the tab's buttons from
    /// itemList the first time only.
    /// </summary>
    private void initSomthing(int index, E_equipPos eq, List<itemData> itemList)
    {
        heidAllBtn();
        showUI(index);
        Transform contentTr = viewContentList[index];
        showInfo.changeItemPos((int)eq);
        //重复不初始化
        if (contentTr.childCount > 1)
        {
            return;
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            Transform btntr = Instantiate(contentTr.GetChild(0), contentTr);
            btntr.gameObject.SetActive(true);
            btntr.Find("icon").GetComponent<UnityEngine.UI.Image>().sprite = Util.loadUISprite("item/"+itemList[i].iconID);
            btntr.Find("seleIcon").GetComponent<UnityEngine.UI.Image>().sprite = Util.loadUISprite("item/sele/" + itemList[i].iconID);
            btntr.Find("sele").gameObject.SetActive(false);
            // The item state from showInfo picks a badge: 1 turns on isBuy and 2 turns on isluck;
            // any other value leaves both as the template has them.
            int state = showInfo.GetItemState(itemList[i]);
            if (state == 1)
            {
                btntr.Find("isBuy").gameObject.SetActive(true);
            }
            else if (state == 2)
            {
                btntr.Find("isluck").gameObject.SetActive(true);
            }
            // The attached array is { list index, tab index, item list, slot } and SomthingClick
            // reads it back by those positions and casts.
            EventInterface.AddOnEvent(btntr, SomthingClick, "ButtononClick", new object[] { i, index, itemList,eq });
        }

        // Container height is item count times template height, for example 6 items of height 120
        // give 720; the width is kept.
        contentTr.GetComponent<RectTransform>().sizeDelta = new Vector2(contentTr.GetComponent<RectTransform>().sizeDelta.x, itemList.Count * contentTr.GetChild(0).GetComponent<RectTransform>().sizeDelta.y);

    }


    /// <summary>
    /// The button whose item is currently shown; it is only set inside the timer callback of
    /// SomthingClick.
    /// </summary>
    private Transform Cur_sele;
    private void SomthingClick(Transform go, object[] obj)
    {
        // Clicking the button that is already shown does nothing, not even the click sound.
        if (go == Cur_sele)
        {
            return;
        }

        audioManager.GetInstance().PlayButtonClick();
        int index = (int)obj[0];
        int viewContentid = (int)obj[1];
        Transform contentTr = viewContentList[viewContentid];
        // Clears the selection marks on every child of the tab, template included, before marking
        // the clicked button.
        for (int i = 0; i < contentTr.childCount; i++)
        {
            Util.SetActive(contentTr.GetChild(i).Find("sele"), false);
            Util.SetActive(contentTr.GetChild(i).Find("seleIcon"), false);
        }
        itemData item = ((List<itemData>)obj[2])[index];

        go.Find("sele").gameObject.SetActive(true);
        go.Find("seleIcon").gameObject.SetActive(true);
        Util.DoBtnAnim(go.Find("icon"), 0.15f);
        Util.DoBtnAnim(go.Find("seleIcon"), 0.15f);
        // The model plays its idle trigger now, and the item is applied 0.2 s later together with
        // the chuanyifu trigger.
        bady.GetComponent<Animator>().SetTrigger("idle");
        timerManager.GetInstance().addTimer(0.2f, (int timerID, object userData) =>
        {
            showSomthing(item.itemID, (E_equipPos)obj[3]);
            // Cur_sele may belong to another tab, so its marks are cleared here even though the
            // loop above only touched the current tab.
            if (Cur_sele!=null)
            {
                Cur_sele.Find("sele").gameObject.SetActive(false);
                Cur_sele.Find("seleIcon").gameObject.SetActive(false);
            }
            Cur_sele = go;
            bady.GetComponent<Animator>().SetTrigger("chuanyifu");
        }
        );
    }

    /// <summary>
    /// Called after a purchase; does nothing unless a button is selected, otherwise swaps its lock
    /// badge for the bought badge, plays kaixin and raises the change-clothes event on the avatar.
    /// </summary>
    public void showBuySucces()
    {
        if (Cur_sele != null)
        {
            Cur_sele.Find("isluck").gameObject.SetActive(false);
            Cur_sele.Find("isBuy").gameObject.SetActive(true);
            bady.GetComponent<Animator>().SetTrigger("kaixin");
            Util.DoEvent(avatar, eventname.换衣服_换或者买了新衣服或者装扮, 1);
        }
        
    }

    public void showSomthing(int itemId,E_equipPos eq)
    {
        // Returns early when itemId matches the itemID field.
        if (itemID==itemId)
        {
            return;
        }
        // Looks up the row by id as a string and takes the first match.
        itemData item = readItemData.itemDataList["itemID", itemId + string.Empty][0];
        showInfo.showSeleItem(item);
        if (eq==E_equipPos.皮肤)
        {
            clothes.SetCatPiFu(bady, itemId);
        }
        else if (eq == E_equipPos.身体)
        {
            showbody(item);
        }
        else if (eq == E_equipPos.眼睛)
        {
            clothes.SetCatEye(bady, itemId);
        }
        else if (eq == E_equipPos.眼镜)
        {
            clothes.SetGlasses(bady, itemId);
        }
        else if (eq == E_equipPos.头饰)
        {
            clothes.SetHats(bady, itemId);
        }
        else if (eq == E_equipPos.胡子)
        {
            print(itemId);
            clothes.SetMustache(bady, itemId);
        }       
    }

    /// <summary>
    /// A body item replaces the whole model, so the other slots must be put back on the new model
    /// afterwards.
    /// </summary>
    private void showbody(itemData item)
    {
        if (bady != null)
        {
            Destroy(bady);
        }
        bady = Util.Load("modle/身体/" + item.modelID, transform);
        bady.transform.localPosition = Vector3.zero;
        bady.transform.SetParent(ModleRoot, false);


        // Slots the avatar wears nothing in fall back to these values: 50000 for skin, 70000 for
        // eyes and 0 for the other three.
        int piFuID = 50000;
        int EyeID = 70000;
        int EXID = 0;
        int HatID = 0;
        int HZID = 0;
        // Reads what the avatar actually wears, not what was previewed, so earlier previews on
        // other slots are not carried over to the new body.
        foreach (CLOTHES clothesItem in avatar.CurShowClothesItemList)
        {
            if (clothesItem.Position == (int)E_equipPos.皮肤)
            {
                piFuID = clothesItem.itemID;
            }
            else if (clothesItem.Position == (int)E_equipPos.眼睛)
            {
                EyeID = clothesItem.itemID;
            }
            else if (clothesItem.Position == (int)E_equipPos.眼镜)
            {
                EXID = clothesItem.itemID;
            }
            else if (clothesItem.Position == (int)E_equipPos.头饰)
            {
                HatID = clothesItem.itemID;
            }
            else if (clothesItem.Position == (int)E_equipPos.胡子)
            {
                HZID = clothesItem.itemID;
            }
        }
        clothes.SetCatPiFu(bady, piFuID);
        clothes.SetCatEye(bady, EyeID);
        clothes.SetGlasses(bady, EXID);
        clothes.SetHats(bady, HatID);
        clothes.SetMustache(bady, HZID);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
