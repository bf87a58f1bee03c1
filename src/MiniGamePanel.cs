/*
 * A menu that lists the mini-games. Each game button opens its panel prefab path through
 * GameManager.loadMiNiGame: the piano and PT games go under the Canvas-EffectUI/Root object, and
 * the rest go under uiManager's transform. It shows coin and gem totals, refreshing them when
 * KBEngine value-change events call coinChange and gemChange. OnDestroy restores music, drops
 * those registrations and fires the exit event.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiNiGamePanel : uiPanelBase
{
    public Transform fishGameBtn;
    public Transform frutGameBtn;
    public Transform milkGameBtn;
    public Transform pianoGameBtn;
    public Transform PTGameBtn;
    public Transform paichangyingGameBtn;
    public Transform lianliankanBtn;
    public Transform fantuxingGameBtn;
    public Transform xiaochuGameBtn;
    public Transform pashuGameBtn;

    public Transform returnBtn;
    public Transform addGoldBtn;
    public Transform addGemBtn;
    public Text coinText;
    public Text gemText;
    private Avatar avatar;
    /// <summary>
    /// Points at the live menu from Start until OnDestroy; it is null before the menu starts and
    /// after it is destroyed.
    /// </summary>
    public static MiNiGamePanel instance;

    // Use this for initialization
    public override void Start()
    {
        instance = this;
        showUIHeidScene = true;
        base.Start();
        audioManager.GetInstance().PlayMainMuisc("music/eff/3个小游戏背景音乐");

        avatar = (Avatar)GameManager.entityManager.Player;

        // All game buttons and the return button share Click, which tells them apart by comparing
        // the sender with each field.
        EventInterface.AddOnEvent(fishGameBtn, Click);
        EventInterface.AddOnEvent(frutGameBtn, Click);
        EventInterface.AddOnEvent(milkGameBtn, Click);
        EventInterface.AddOnEvent(pianoGameBtn, Click);
        EventInterface.AddOnEvent(PTGameBtn, Click);
        EventInterface.AddOnEvent(paichangyingGameBtn, Click);
        EventInterface.AddOnEvent(lianliankanBtn, Click);
        EventInterface.AddOnEvent(fantuxingGameBtn, Click);
        EventInterface.AddOnEvent(xiaochuGameBtn, Click);
        EventInterface.AddOnEvent(pashuGameBtn, Click);

        EventInterface.AddOnEvent(returnBtn, Click);
        EventInterface.AddOnEvent(addGoldBtn, addCurrency);
        EventInterface.AddOnEvent(addGemBtn, addCurrency);

        // The handlers are named by string here, so coinChange and gemChange must keep these names
        // and stay public.
        KBEngine.Event.registerOut("Avatar_valueChange_coin", this, "coinChange");
        KBEngine.Event.registerOut("Avatar_valueChange_gem", this, "gemChange");

        // When there is no avatar, the texts keep whatever the prefab holds.
        if (avatar != null)
        {
            coinText.text = avatar.coin + string.Empty;
            gemText.text = avatar.gem + string.Empty;
        }

        TDGManager.GetInstance().AddEvent("小游戏展示界面启动");
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        instance = null;
        audioManager.GetInstance().PlayMainMuisc();
        // Removes every registration made for this object, so the value-change events no longer
        // reach this destroyed panel's texts.
        KBEngine.Event.deregisterOut(this);
        EventConfig.fireOut(MEvent.退出游戏);
    }

    /// <summary>
    /// The previous value passed in is ignored; the current total is read from the avatar.
    /// </summary>
    public void coinChange(int old)
    {
        coinText.text = avatar.coin + string.Empty;
    }

    public void gemChange(int old)
    {
        gemText.text = avatar.gem + string.Empty;
    }

    /// <summary>
    /// Both the gold and the gem buttons open the store on its gold tab.
    /// </summary>
    private void addCurrency(Transform go)
    {
        audioManager.GetInstance().PlayButtonClick();
        GameManager.GetInstance().showStore(storeShowEnum.gold);
    }

    private void Click(Transform tr)
    {
        Util.DoBtnAnim(tr, 0.15f);
        audioManager.GetInstance().PlayButtonClick();
        if (tr == fishGameBtn)
        {
            GameManager.GetInstance().loadMiNiGame("panel/fishPanel", uiManager.instance.transform);

        }
        else if (tr == frutGameBtn)
        {
            GameManager.GetInstance().loadMiNiGame("panel/fruitPanel", uiManager.instance.transform);

        }
        else if (tr == milkGameBtn)
        {
            GameManager.GetInstance().loadMiNiGame("panel/MilkPanel", uiManager.instance.transform);

        }
        else if (tr == pianoGameBtn)
        {
            // The target parent is looked up by path on every click, so an object named
            // Canvas-EffectUI with a Root child must exist.
            GameManager.GetInstance().loadMiNiGame("panel/PianoPanel", GameObject.Find("Canvas-EffectUI/Root").transform);
        }
        else if (tr == PTGameBtn)
        {
            GameManager.GetInstance().loadMiNiGame("panel/ptPanel", GameObject.Find("Canvas-EffectUI/Root").transform);
        }
        else if (tr == paichangyingGameBtn)
        {
            GameManager.GetInstance().loadMiNiGame("panel/paichangyingPanel", uiManager.instance.transform);
        }
        else if (tr == lianliankanBtn)
        {
            GameManager.GetInstance().loadMiNiGame("panel/lianliankanPanel", uiManager.instance.transform);
        }
        else if (tr == fantuxingGameBtn)
        {
            GameManager.GetInstance().loadMiNiGame("panel/fantuxingPanel", uiManager.instance.transform);
        }
        else if (tr == xiaochuGameBtn)
        {
            GameManager.GetInstance().loadMiNiGame("panel/xiaochuPanel", uiManager.instance.transform);
        }
        else if (tr == pashuGameBtn)
        {
            GameManager.GetInstance().loadMiNiGame("panel/pashuPanel", uiManager.instance.transform);
        }
        else if (tr == returnBtn)
        {
            Destroy(gameObject);
        }
    }
}
