/*
 * Popup that scales its root in and lets the player either close it or jump to the mini game
 * panel; either way it clears ishuojian, scales out and destroys itself.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class NeedOil : uiPanelBase
{
    public Transform CloseBtn;
    public Transform root;
    public Transform GoGameBtn;
    Action cb;
    public override void Start()
    {
        base.Start();
        root = transform.Find("root");
        // The close button animation starts once the opening tween is killed, which DOTween does
        // when the tween completes.
        root.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnKill(() =>
        {
            Util.DoBtnAnim(CloseBtn, 0.15f, null);
        });

        EventInterface.AddOnEvent(CloseBtn, CloseBtnClick);
    }

    void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        close();
    }
    public void GameClick()
    {
        TDGManager.GetInstance().AddEvent("火箭手柄跳转");
        audioManager.GetInstance().PlayButtonClick();
        close();

        Util.Load("panel/MiNiGamePanel", uiManager.instance.transform);
    }
    public void showBox(Action a)
    {
        cb = a;

    }
    void CloseBtnClick(Transform go)
    {
        close();
    }

    void GoGameClick(Transform go)
    {

    }
    void close()
    {
        // Every exit runs through here, clearing GameManager.instance.ishuojian before the
        // scale-out; the object is destroyed when that tween ends.
        GameManager.instance.ishuojian = false;
        audioManager.GetInstance().PlayButtonClick();

        root.DOScale(0f, 0.2f).SetEase(Ease.InBack).OnKill(() =>
        {
            Destroy(gameObject);
        });
    }
}
