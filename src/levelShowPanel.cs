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
        int nextIdx = idx % 9;
        int fd = idx / 9;
        float md = idx / 9f - fd;
        if(idx < 3)
        {
            md = 0;
        }else if(nextIdx < 5)
        {
            md = -(nextIdx * 0.1f);
        }
        else
        {
            md = md / 2f;
        }
        
        print(md);
        infinityScrollView.JumpToIndex(fd, md);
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
            Destroy(gameObject);
            Map_xinshoucun_Manager.instance.changeScene(6);
        }else if (tr == CloseBtn)
        {
            Destroy(gameObject);
        }
    }
}
