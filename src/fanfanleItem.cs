/*
 * One card in the pairs game. Init gives it a face number and sprite and turns it face down. A
 * click on a face-down card goes to fantuxingPanel.ItemClick, which calls Show or Hide.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 翻牌小游戏的一张牌：点开显示牌面，交给翻牌面板判断是否成对
/// </summary>
public class fanfanleItem : MonoBehaviour
{
    public fantuxingPanel ftxPanel;
    //牌面图片
    public Image face;
    //牌面编号，两张相同的是一对
    public int index;
    //已经配成对
    public bool isOK;

    void Start()
    {
        EventInterface.AddOnEvent(transform, Click);
    }

    public void Init(int i)
    {
        index = i;
        isOK = false;
        // The sprite path uses the face number, so the card with face number 3 loads "fanfanle/3".
        face.sprite = Util.loadUISprite("fanfanle/" + i);
        // Cancels a pending HideFace from the last round so it can't cover the new card.
        CancelInvoke();
        face.gameObject.SetActive(false);
    }

    void Click(Transform tr)
    {
        //已翻开的牌不能再点
        if (face.gameObject.activeSelf) return;
        ftxPanel.ItemClick(transform);
    }

    public void Show()
    {
        // Stops an earlier Hide from covering the card again half a second after it is shown.
        CancelInvoke();
        face.gameObject.SetActive(true);
    }

    /// <summary>
    /// 没配上：停一下让玩家看清再盖回去
    /// </summary>
    public void Hide()
    {
        Invoke("HideFace", 0.5f);
    }

    void HideFace()
    {
        face.gameObject.SetActive(false);
    }
}
