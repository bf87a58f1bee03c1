/*
 * Gold and gem store page, plus a rewarded-ad button with a cooldown. Start wires each product
 * button and its "buy" child to click, slides the page in and calls init. init reads the last ad
 * timestamp from PlayerPrefs and either enables the ad button or starts a countdown that timeCB
 * runs down. A watched ad grants a random reward, saves a new timestamp and calls init again,
 * which locks the button.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class goldpart : MonoBehaviour
{
	public static goldpart instance;
	public Avatar avatar;
	public Transform buyGoldBtn100;
	public Transform buyGoldBtn, buyGemBtn10, buyGemBtn, buyADBtn, lookADBtn;
	public Transform lookImage;
	Transform buyGoldBtn101, buyGoldBtn1, buyGemBtn11, buyGemBtn1, buyADBtn1;
    /// <summary>
    /// Depending on the step in init, this holds the saved timestamp, then the time since it, then
    /// the time left in the cooldown.
    /// </summary>
    int lastLook = 0;
	bool canLookAD = false;
	public Text showTime;
	/// <summary>
	/// Cooldown length, in the units of WTime.instance.curTime differences.
	/// </summary>
	int CDtime = 3600;

	// Start is called before the first frame update
	void Start()
	{
		 instance = this;
        
		 buyGoldBtn1 = buyGoldBtn.Find("buy");
		 buyGemBtn1 = buyGemBtn.Find("buy");
		 buyADBtn1 = buyADBtn.Find("buy");
		 buyGoldBtn101 = buyGoldBtn100.Find("buy");
		 buyGemBtn11 = buyGemBtn10.Find("buy");
		 EventInterface.AddOnEvent(buyGoldBtn, this.click);
        EventInterface.AddOnEvent(buyGoldBtn100, this.click);
		EventInterface.AddOnEvent(buyGemBtn10, this.click);
		EventInterface.AddOnEvent(buyGemBtn, this.click);
		EventInterface.AddOnEvent(buyADBtn, this.click);
		EventInterface.AddOnEvent(buyGoldBtn101, this.click);
		EventInterface.AddOnEvent(buyGoldBtn1, this.click);
		EventInterface.AddOnEvent(buyGemBtn11, this.click);
		EventInterface.AddOnEvent(buyGemBtn1, this.click);
		EventInterface.AddOnEvent(buyADBtn1, this.click);
		EventInterface.AddOnEvent(lookADBtn, this.lookADClick);
		avatar = GameManager.entityManager.Player as Avatar;
        this.transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack).OnKill(delegate ()
        {
            Util.DoBtnAnim(buyGoldBtn1, 0.15f);
            Util.DoBtnAnim(buyGemBtn1, 0.15f);
            Util.DoBtnAnim(buyADBtn1, 0.15f);
            Util.DoBtnAnim(buyGoldBtn101, 0.15f);
            Util.DoBtnAnim(buyGemBtn11, 0.15f);
			Util.DoBtnAnim(lookADBtn, 0.15f);
        });
		init();
	}

	void init()
    {
	
		canLookAD = false;
		lastLook = PlayerPrefs.GetInt("lastLook_goldStore", 0);
		print(lastLook);
		// A stored 0 means no ad has been watched yet, so the button is available at once.
		if (lastLook != 0)
		{
			lastLook= WTime.instance.curTime - lastLook;
			if (lastLook>= CDtime)
			{
				showTime.gameObject.SetActive(false);
				lookImage.gameObject.SetActive(true);
				canLookAD = true;
			}
			else
			{
				print(lastLook);
				showTime.gameObject.SetActive(true);
				lookImage.gameObject.SetActive(false);
				// Example: a saved value of 1000 and a current time of 1600 give 600 elapsed, so
				// 3000 remain and the countdown starts.
				lastLook = CDtime - lastLook;
				timerManager.GetInstance().addTimer(transform, 0, 1, timeCB);
			}
		}
		else
		{
			showTime.gameObject.SetActive(false);
			lookImage.gameObject.SetActive(true);
			canLookAD = true;
		}
	}

	void timeCB(int timerID,object[] args)
    {
		string str = Util.GetStringTimeBy_sjc(lastLook);
		showTime.text = str;
		// Each callback takes one off the count; at zero or below the timer is cancelled and the
		// ad button comes back.
		lastLook--;
		if (lastLook <= 0)
		{
			timerManager.GetInstance().cancelTimer(transform, timerID);
			showTime.gameObject.SetActive(false);
			lookImage.gameObject.SetActive(true);
			canLookAD = true;
		}
	}
    private void click(Transform tr)
    {
		Util.DoBtnAnim(tr, 0.15f);
        audioManager.GetInstance().PlayButtonClick();
		GameManager.GetInstance().PlayeAudioEffect("购买东西");

		// Each product answers on both its own transform and its "buy" child. The gold branches
		// call Buyproduct and add the gold in the same call, and the gem branches add gems
		// directly.
		if (tr == this.buyGoldBtn||tr== buyGoldBtn1)
		{
			GameManager.GetInstance().payManager.Buyproduct("gold_10");
			avatar.AddGolds(1000);
		}
		else if (tr == this.buyGemBtn||tr==this.buyGemBtn1)
		{
			avatar.AddGem(100);
		}
		else if (tr == this.buyADBtn||tr==this.buyADBtn1)
		{
		}
		else if (tr == this.buyGemBtn10 || tr == this.buyGemBtn11)
		{
			avatar.AddGem(10);
		}
		else if (tr == this.buyGoldBtn100|| tr ==this.buyGoldBtn101)
		{
			GameManager.GetInstance().payManager.Buyproduct("gold_10");
			avatar.AddGolds(100);
		}
	}


	void lookADClick(Transform tr)
	{
		if (tr==this.lookADBtn)
		{
			// While the ad is unavailable, the method returns before the press animation and sound
			// play.
			if (canLookAD == false)
				return;
			GetInstance<ADManager>.Instance().PlayRewardedVideo(lookVedio);         
		}
		Util.DoBtnAnim(tr, 0.15f);
		audioManager.GetInstance().PlayButtonClick();
	}
	void lookVedio()
	{
        TDGManager.GetInstance().AddEvent("商店看广告获取金币");
        PlayerPrefs.SetInt("lastLook_goldStore", WTime.instance.curTime);
		// The roll is 0..3, so one roll in four gives 5 gems and the other three give 50 gold.
		int roll = UnityEngine.Random.Range(0, 4);
		if (roll == 0)
        {
			(GameManager.entityManager.Player as Avatar).AddGem(5);
			GameObject item = Util.Load("panel/GetItemPanel", uiManager.instance.transform);
			item.GetComponent<GetItemPanel>().show(string.Empty, 5, 1);
        }
        else
        {
			(GameManager.entityManager.Player as Avatar).AddGolds(50);
			GameObject item = Util.Load("panel/GetItemPanel", uiManager.instance.transform);
			item.GetComponent<GetItemPanel>().show(string.Empty, 50, 0);
		}


		// The timestamp was just saved, so the elapsed time is 0 and init sets the full 3600
		// remaining, which restarts the countdown.
		init();
	}
}
