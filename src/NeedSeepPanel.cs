/*
 * A popup that restores 100 sleep, either for 2 gems or by watching a rewarded video. The root
 * scales in with an overshoot, and the close and buy buttons animate once that tween ends. Closing
 * scales the root out and then destroys the popup. A callback set through showBox runs only after
 * a successful gem purchase.
 */
using DG.Tweening;
using UnityEngine;

public class NeedSeepPanel : uiPanelBase
{
    public Transform CloseBtn;
    public Transform root;
    public Transform buyBtn;
    public Transform adBtn;
    private System.Action cb;
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        root = transform.Find("root");
        root.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnKill(() =>
        {
            Util.DoBtnAnim(CloseBtn, 0.15f);
            Util.DoBtnAnim(buyBtn, 0.15f);
        });
        EventInterface.AddOnEvent(buyBtn, Click);
        EventInterface.AddOnEvent(CloseBtn, CloseBtnClick);
        EventInterface.AddOnEvent(adBtn, Click);

    }

    private void Click(Transform tr)
    {
        audioManager.GetInstance().PlayButtonClick();
        if (tr == buyBtn)
        {
            // useGem returns true when the 2 gems were spent; otherwise the store opens on the
            // gold tab. In both cases, execution falls through to close at the end.
            if (((Avatar) GameManager.entityManager.Player).useGem(2))
            {
                TDGManager.GetInstance().AddEvent("钻石购买回复疲劳度");
                ((Avatar) GameManager.entityManager.Player).sleep += 100;
                if (cb!=null)
                {
                    cb();
                }
            }
            else
            {
                GameManager.GetInstance().showStore(storeShowEnum.gold);
            }
           
        }
        // When a video is ready, the popup stays open and returns early, and the reward callback
        // closes it; if no video is ready or the check throws, the popup closes.
        if (tr == adBtn)
        {
            try
            {
                if (ADManager.Instance().RewardedVideoReady())
                {
                    PlayAd();
                    return;
                }
            }
            catch (System.Exception)
            {
            }

        }

        close();
    }

    public void PlayAd()
    {
        ADManager.Instance().PlayRewardedVideo(()=> {
                    ((Avatar) GameManager.entityManager.Player).sleep += 100;
                    close();
        });
        
    }

    /// <summary>
    /// Must be called before the player buys for the callback to run; the ad path never calls it.
    /// </summary>
    public void showBox(System.Action a)
    {
        cb = a;
    }


    private void CloseBtnClick(Transform go)
    {
        close();
    }

    private void close()
    {
        audioManager.GetInstance().PlayButtonClick();
        // Destroy is delayed until the shrink tween finishes, through OnKill.
        root.DOScale(0, 0.2f).SetEase(Ease.InBack).OnKill(() =>
        {
            Destroy(gameObject);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
