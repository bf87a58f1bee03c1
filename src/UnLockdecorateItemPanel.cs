/*
 * The same gem-unlock popup for decoration items, with no icon and with the player's current level
 * shown. The avatar is cached in Awake, and setCurSele supplies the item and the success callback.
 * A buy click spends the gem price, then runs the callback or opens the gold store. Every click,
 * including one on the close button, ends by destroying the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UnLockdecorateItemPanel : MonoBehaviour
{
    public Text itemName;
    public Text UnLockLevel;
    public Text price;
    public Text levelText;

    Action puySuccessCB;
    public Transform closeBtn;
    public Transform buyBtn;

    public Transform root;
    decorateitemData myItem;
    Avatar avatar;
    void Awake()
    {
        avatar = (Avatar)GameManager.entityManager.Player;
        EventInterface.AddOnEvent(closeBtn, click);
        EventInterface.AddOnEvent(buyBtn, click);
        levelText.text = avatar.level + "";
        root.localScale = Vector3.zero;
        root.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnKill(() => {
            Util.DoBtnAnim(closeBtn);
            Util.DoBtnAnim(buyBtn);
        });
    }
    void click(Transform tr)
    {
        audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
        // Only the buy button charges gems; any other registered button falls straight through to
        // Destroy.
        if (tr == buyBtn)
        {
            //看下钱够不够
            if (avatar.useGem(myItem.unLockPayGem))
            {
                if (puySuccessCB != null)
                    puySuccessCB();
            }
            else///不够就跳转到购买界面
            {
                print("钻石不足，请购买");
                GameManager.GetInstance().showStore(storeShowEnum.gold);
            }
        }
        Destroy(gameObject);
    }

    internal void setCurSele(decorateitemData item, Action action)
    {
        if (item.itemName_DYY != 0)
            itemName.text = otherInfo.getInfo(item.itemName_DYY);
        else
            itemName.text = item.itemName;
        UnLockLevel.text = item.useLevelLimitLow + "";
        price.text = item.unLockPayGem + "";
        puySuccessCB = action;
        myItem = item;
    }
}
