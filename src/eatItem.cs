/*
 * Drives one food slot in the eat panel. It shows an item's model and count, lets the player tap
 * the item or drag it onto the pet, and feeds the avatar when a drag ends inside the eat zone.
 * itemIconCollider calls enter and leave as the icon crosses an eatE trigger, and DragEnd reads
 * the resulting inEat flag. initItem switches the slot to its shop button.
 */
using UnityEngine;
using UnityEngine.UI;

public class eatItem : MonoBehaviour {
    public Transform itemShowImage;
    public Transform itemShow;
    public Transform itemShadow;
    public Text itemCount;
    public Transform shopBtn;
    Vector2 oldPos;
    itemData item;
    Canvas canvas;
    /// <summary>
    /// Gap between the icon's anchored position and the pointer at drag start, so the icon does not
    /// jump to the cursor.
    /// </summary>
    Vector2 offset = new Vector3();
    bool inEat;
    bool isDrge;
    AI ai;

    void Start () {
        ai = GameManager.entityManager.Player.OBJ.GetComponent<AI>();
		oldPos =  itemShowImage.localPosition;
        canvas = GameObject.Find("Canvas-EffectUI").transform.GetComponent<Canvas>();
        EventInterface.AddOnEvent(itemShowImage.transform, Click, "ButtononClick");
        EventInterface.AddOnEvent(itemShowImage.transform, DragClick, "onDrag");
        EventInterface.AddOnEvent(itemShowImage.transform, DragEnd, "onEndDrag");
        EventInterface.AddOnEvent(itemShowImage.transform, OnBeginDrag, "OnBeginDrag");
        EventInterface.AddOnEvent(shopBtn, shopBtnClick);
    }

    void OnBeginDrag(Transform go)
    {
        Vector2 ScreenPoint = Input.mousePosition;
        Vector2 anchoredPosition2 = new Vector2();
        // Maps the pointer into the canvas's local space; the offset is set only when that mapping
        // succeeds.
        bool inRect = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, ScreenPoint, canvas.worldCamera, out anchoredPosition2);
        if (inRect)
        {
            offset = go.GetComponent<RectTransform>().anchoredPosition - anchoredPosition2;
        }
    }

    void shopBtnClick(Transform tr)
    {
        Util.DoBtnAnim(tr, 0.15f);
        transform.parent.parent.SendMessage("showStore");
    }


    void DragEnd(Transform tr)
    {
        // Feeds only if the icon is over the eat zone when it is released. The icon always snaps
        // back and both flags are cleared.
        if (inEat)
        {
            print("吃东西了");
            Eat(tr);
        }
        Util.SetActive(itemShadow, true);
        tr.localPosition = oldPos;
        isDrge = false;
        inEat = false;

    }

    /// <summary>
    /// Does nothing while the pet is in the 沉睡 operation. When the pet's first need is 要拉屎, it
    /// plays the refusal animation and shows that need instead of eating.
    /// </summary>
    void Eat(Transform tr)
    {
        if(ai.curOPName== OPName.沉睡)
        {
            return;
        }
        if(ai.allNeeds.Count>0&& ai.allNeeds[0] == Needs.要拉屎)
        {
            ai.GetComponent<AnimationCtrl>().showAnim("buchi");
            wantDoSomthing.instance.DirectDisplay(Needs.要拉屎,true);
            return;
        }
        // Reads the icon sprite before feeding and passes it to the panel's eat animation.
        var eatIcon = tr.GetChild(0).GetComponent<Image>().sprite;
        ((Avatar)GameManager.entityManager.Player).eatFood(item);
        eatPanel.instance.showEatAnim(tr, eatIcon);
        Util.DoEvent((Avatar)GameManager.entityManager.Player, eventname.吃东西, 1);
    }

    void DragClick(Transform tr)
    {
        Util.SetActive(itemShadow, false);
        isDrge = true;
        Vector2 ScreenPoint = Input.mousePosition;
        Vector2 anchoredPosition2 = new Vector2();
        bool inRect = RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, ScreenPoint, canvas.worldCamera, out anchoredPosition2);
        if (inRect)
        {
            tr.GetComponent<RectTransform>().anchoredPosition = offset + anchoredPosition2;
        }
    }

    void Click(Transform go)
    {
        // Ignores clicks while isDrge is set by DragClick; DragEnd clears the flag.
        if (isDrge) return;
        Eat(go);
    }

    /// <summary>
    /// 设置道具显示界面的数据
    /// 当触发在筛选区域后，将道具决定的包装化，以及数量显示
    /// </summary>
    /// <param name="_item"></param>
    public void setItem( itemData _item)
    {
        Util.SetActive(shopBtn, false);
        item = _item;
        // Removes the previous model before loading the model for the new item's ID under the
        // icon.
        if (itemShow != null)Destroy(itemShow.gameObject);
        itemShow = Util.Load("tableItem/"+item.itemID, itemShowImage).transform;
        itemCount.text=item.itemCount + string.Empty;
        itemShowImage.gameObject.SetActive(true);
        Util.DoBtnAnim(itemShowImage, 0.15f);

        itemCount.transform.parent.gameObject.SetActive(true);
    }

    public void enter()
    {
        inEat = true;
    }

    public void leave()
    {
        inEat = false;
    }
    public void heidShpoBtn()
    {
        Util.SetActive(shopBtn, false);
    }

    /// <summary>
    /// 初始化食物栏数据
    /// </summary>
    internal void initItem()
    {
        // Hides the icon, count and shadow, and shows the shop button with its animation.
        itemShowImage.gameObject.SetActive(false);
        itemCount.transform.parent.gameObject.SetActive(false);
        Util.SetActive(itemShadow, false);
        shopBtn.gameObject.SetActive(true);
        Util.DoBtnAnim(shopBtn, 0.15f);
    }
}
