/*
 * Shows a level overview panel that scrolls its InfinityScrollView to the row holding the player's
 * current level. Start registers four buttons with one Click handler and animates them. Clicks
 * either open another panel, or destroy this one, optionally switching to scene 6 through
 * Map_xinshoucun_Manager.
 */
using DG.Tweening;
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using N_LoadSceneAsync;

public class levelShowPanel : uiPanelBase
{
    public Transform ShopBtn;
    public Transform gameBtn;
    public Transform scene6Btn;
    public Transform CloseBtn;
    public static levelShowPanel instance;
    public InfinityScrollView infinityScrollView;

    public override void Start()
    {
        instance = this;
        showUIHeidScene = true;
        base.Start();
        EventInterface.AddOnEvent(ShopBtn, Click);
        EventInterface.AddOnEvent(gameBtn, Click);
        EventInterface.AddOnEvent(scene6Btn, Click);
        EventInterface.AddOnEvent(CloseBtn, Click);
        int idx = ((Avatar)GameManager.entityManager.Player).level;
        print(idx);
        // Levels sit nine to a row: row is idx / 9, column is idx % 9, and offset starts as column
        // / 9, the fraction of the way through the row.
        int column = idx % 9;
        int row = idx / 9;
        float offset = idx / 9f - row;
        // Example: level 12 gives row 1 and column 3, so offset is -0.3; level 16 gives row 1 and
        // column 7, so offset is (7/9)/2 ≈ 0.389; levels 0–2 stay at 0.
        if(idx < 3)
        {
            offset = 0;
        }else if(column < 5)
        {
            offset = -(column * 0.1f);
        }
        else
        {
            offset = offset / 2f;
        }
        
        print(offset);
        infinityScrollView.JumpToIndex(row, offset);
        Util.DoBtnAnim(ShopBtn, 0.15f);
        Util.DoBtnAnim(gameBtn, 0.15f);
        Util.DoBtnAnim(scene6Btn, 0.15f);
        Util.DoBtnAnim(CloseBtn, 0.15f);
    }

    void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == ShopBtn)
        {
            GameManager.GetInstance().showStore(storeShowEnum.eat, null, null);
        }
        else if (tr == gameBtn)
        {
            GameManager.GetInstance().showMiNiGamePanel();
        }else if(tr == scene6Btn)
        {
            // Unity defers Destroy to the end of the frame, so the scene change below still runs
            // from this handler.
            Destroy(gameObject);
            Map_xinshoucun_Manager.instance.changeScene(6);
        }else if (tr == CloseBtn)
        {
            Destroy(gameObject);
        }
    }
}
