/*
 * Runs one pumpkin plot's harvest countdown and its harvest. The last harvest time, in seconds, is
 * stored in PlayerPrefs under "nanguatime" plus id. Update redraws the remaining time every frame,
 * showing nangua1 with the countdown, or nangua2 with the get button once it reaches zero.
 * GetNanGua marks the daily task, gives the player one item 10006, restarts the countdown and
 * plays a fly-to animation, optionally followed by an interstitial ad.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class caidiCon : MonoBehaviour
{
    public Text syText;
    public GameObject getBtn;
    public GameObject nangua1;
    public GameObject nangua2;
    public int id;
    /// <summary>
    /// 2 * 60 * 60 = 7200 seconds between harvests.
    /// </summary>
    public float nanguaGetTime = 2 * 60 * 60;
    /// <summary>
    /// Start of the current countdown, in the same seconds scale as GetNowTimeSecod.
    /// </summary>
    public float zxnanguaTime;
    public Transform itemImage;
    public Transform pos1;
    public GameObject ngtx;
    public bool isShowAd;

    // Use this for initialization
    void Start()
    {
        itemImage = GameObject.Find("Canvas/Root/cqget/item").transform;
        pos1 = GameObject.Find("Canvas/Root/cqget/p/pos").transform;
        int nowTime = GetNowTimeSecod();
        int oldTime = PlayerPrefs.GetInt("nanguatime" + id);
        // 0 means nothing has been saved, so the countdown starts now.
        if (oldTime == 0)
        {
            PlayerPrefs.SetInt("nanguatime" + id, nowTime);
            zxnanguaTime = nowTime;
        }
        else
        {
            zxnanguaTime = oldTime;
        }
        print(zxnanguaTime);
        UpdateSyTimeText();
        Util.DoBtnLoopAnim(getBtn.transform, 0.15f);
    }

    private void OnEnable()
    {
        UpdateSyTimeText();
    }
    // Update is called once per frame
    void Update()
    {
        UpdateSyTimeText();
    }

    //显示南瓜倒计时刷新
    private void UpdateSyTimeText()
    {
        // Example: 100 s after the start, 7200 − 100 = 7100, so fen = 118 and miao = 20, displayed
        // as 118:20. Minutes are not wrapped at 60 and seconds are not zero-padded.
        float syTime = (nanguaGetTime) - (GetNowTimeSecod() - zxnanguaTime);
        if (syTime < 0)
        {
            syTime = 0;
        }
        int fen = (int)(syTime / 60);
        int miao = (int)(syTime % 60);
        if (syTime > 0)
        {
            nangua1.SetActive(true);
            nangua2.SetActive(false);
            syText.transform.parent.gameObject.SetActive(true);
            syText.text = fen + ":" + miao;
            getBtn.gameObject.SetActive(false);
        }
        if (syTime <= 0)
        {
            syText.transform.parent.gameObject.SetActive(false);
            nangua1.SetActive(false);
            nangua2.SetActive(true);
            getBtn.gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// 获得南瓜
    /// </summary>
    public void GetNanGua()
    {
        // The task flag key combines getNanGuaKey with the value currently stored under dayKey.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.getNanGuaKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);//设置领取南瓜为1
        TDGManager.GetInstance().AddEvent("采摘南瓜");
        audioManager.GetInstance().PlaySoundEffect("music/eff/签到");


        nangua1.SetActive(false);
        nangua2.SetActive(false);
        syText.transform.parent.gameObject.SetActive(false);
        getBtn.gameObject.SetActive(false);

        PlayerPrefs.SetInt("nanguatime" + id, GetNowTimeSecod());
        zxnanguaTime = GetNowTimeSecod();
        //领取物品
        itemData item = readItemData.itemDataList["itemID", "10006"][0];
        item = (itemData)Util.CopyOjbect(item);
        item.itemCount = 1;
        ((Avatar)GameManager.entityManager.Player).GetItem(item);
        ShowGetImage();
        print("摘取南瓜");
        // The ad is shown only when isShowAd is set and an interstitial is ready.
        if (isShowAd && GetInstance<ADManager>.Instance().InterstitialReady())
        {
            TDGManager.GetInstance().AddEvent("中间南瓜点击");
            GetInstance<ADManager>.Instance().showInter();

        }
    }
    //获得当前时间戳
    private int GetNowTimeSecod()
    {
        // Local time in whole seconds from a fixed reference. Saved values and every comparison
        // rely on this same scale.
        int totalSecond = 0;
        DateTime dtNow = new DateTime(); //得到当前时间,赋给dtNow变量 
        dtNow = DateTime.Now;
        totalSecond = (int)(dtNow - new DateTime(2018, 12, 1)).TotalSeconds;//从2018-12-01起算，与旧存档的时间戳同起点
        return totalSecond;
    }

    /// <summary>
    /// The icon pops, then shrinks, fades and moves to pos1 over 0.5 s. When the move tween ends,
    /// ngtx is spawned at pos1 and the icon is reset to full size and opacity for the next harvest.
    /// </summary>
    private void ShowGetImage()
    {
        itemImage.gameObject.SetActive(true);
        Util.DoBtnAnim(itemImage, 0.1f, () =>
        {
            itemImage.DOScale(0.5f, 0.5f);//缩小
            itemImage.GetComponent<Image>().DOFade(0.5f, 0.5f);//渐隐
            itemImage.DOMove(pos1.position, 0.5f).OnKill(() =>
            {
                GameObject tx = Instantiate(ngtx, pos1);
                tx.transform.position = pos1.position;
                Util.DoBtnAnim(itemImage, 0.1f, () =>
                {
                    itemImage.gameObject.SetActive(false);
                    itemImage.localPosition = Vector3.zero;
                    itemImage.DOScale(1f, 0f);
                    itemImage.GetComponent<Image>().DOFade(1f, 0f);//渐隐
                });
            });
        });
    }
}
