/*
 * Popup that offers to unlock one item for gems. Awake wires the buttons and pops the root in, and
 * the opener then calls setCurSele with the item and a success callback. A buy click spends the
 * gem price through the player avatar. It runs the callback on success or opens the gold store
 * otherwise, and the panel destroys itself either way.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UnLockItemPanel : MonoBehaviour
{
    public Text itemName;
    public Text UnLockLevel;
    public Text price;

    Action puySuccessCB;
    public Image itemImage;
    public Transform closeBtn;
    public Transform buyBtn;

    public Transform root;
    itemData myItem;
    void Awake()
    {
        EventInterface.AddOnEvent(closeBtn, click);
        EventInterface.AddOnEvent(buyBtn, click);
        root.localScale = Vector3.zero;
        // The button pulses wait until this 0.5 s scale tween is killed, which by default happens
        // when it completes.
        root.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnKill(() => {
            Util.DoBtnAnim(closeBtn);
            Util.DoBtnAnim(buyBtn);
        });
    }
    void click(Transform tr)
    {
        Util.DoBtnAnim(tr);
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        if (tr == closeBtn)
        {
            //销毁这个ui
            Destroy(gameObject);
        }else if(tr == buyBtn)
        {
            Avatar avatar = ((Avatar)GameManager.entityManager.Player);
            //看下钱够不够
            if (avatar.useGem (myItem.unLockPayGem))
            {
                if (puySuccessCB != null)
                    puySuccessCB();
            }
            else///不够就跳转到购买界面
            {
                print("钻石不足，请购买");
                GameManager.GetInstance().showStore(storeShowEnum.gold);
            }
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Call this before any buy click, because myItem stays null until here. A nonzero itemName_DYY
    /// is a text key resolved through otherInfo.getInfo; zero shows the raw itemName.
    /// </summary>
    internal void setCurSele(itemData item, Action action)
    {
        if (item.itemName_DYY != 0)
            itemName.text = otherInfo.getInfo(item.itemName_DYY);
        else
            itemName.text = item.itemName;
        UnLockLevel.text = item.useLevelLimitLow + "";
        price.text = "X" + item.unLockPayGem + "解锁";
        itemImage.sprite = Util.loadUISprite("item/" + item.iconID);
        puySuccessCB = action;
        myItem = item;
    }
}
