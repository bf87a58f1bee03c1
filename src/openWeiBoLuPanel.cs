/*
 * Ad-reward popup with a 600 cooldown kept under its own PlayerPrefs timestamp. Awake marks the
 * day's weiboluKey flag, scales the popup in and either enables the ad button or starts the timeCB
 * countdown. A finished ad grants one item 10022, runs success and destroys the popup; closing
 * runs close instead.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class openWeiBoLuPanel : uiPanelBase
{
	public Transform closeBtn, yesBtn, root, lookImage;
	public Action close, success;
	public Text showTime;
    int lastLook = 0;
    bool canLookAD = false;
	private void Awake()
	{
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.weiboluKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
        EventInterface.AddOnEvent(closeBtn, this.click);
		EventInterface.AddOnEvent(yesBtn, this.click);
		this.root.localScale = Vector3.zero;
		this.root.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnKill(delegate ()
		{
			Util.DoBtnAnim(this.closeBtn, 0.15f);
			Util.DoBtnAnim(this.yesBtn, 0.15f);
		});
		
		

		// A stored 0 means no ad has been watched yet. Otherwise the saved timestamp becomes the
		// time elapsed and then the time left.
		lastLook = PlayerPrefs.GetInt("lastLook_openWeiBoLuPanel", 0);
		print(lastLook);
		if (lastLook != 0)
		{
			lastLook = WTime.instance.curTime - lastLook;
			if (lastLook >= 600)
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
				lastLook = 600 - lastLook;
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

	void timeCB(int timerID, object[] args)
	{
		int minutes = lastLook / 60;
		int seconds = lastLook % 60;
		// Shows the remaining count as 00:MM:SS; for example, 600 gives "00:10:00".
		string str = "00:" + (minutes < 10 ? "0" + minutes : minutes + "") + ":" + (seconds < 10 ? "0" + seconds : seconds + "");
		showTime.text = str;
		lastLook--;
		if (lastLook <= 0)
		{
			timerManager.GetInstance().cancelTimer(transform, timerID);
			showTime.gameObject.SetActive(false);
			lookImage.gameObject.SetActive(true);
			canLookAD = true;
		}
	}
	public void show(Action close, Action success)
	{
		this.close = close;
		this.success = success;
	}
    /// <summary>
    /// Unlike the close branch of click, this path also raises the 点击电视 event before running close.
    /// </summary>
    public void HideBtn()
    {
		Util.DoEvent(GameManager.entityManager.Player as Avatar, eventname.点击电视, 1);
		close?.Invoke();
		Destroy(this.gameObject);
	}

	public void YesBtn()
    {
		if (canLookAD == false)
			return;
		GetInstance<ADManager>.Instance().PlayRewardedVideo(lookVedio);
	}
    private void click(Transform tr)
    {
		Util.DoBtnAnim(tr, 0.15f);
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		if (tr == this.closeBtn)
        {
			this.close?.Invoke();
			Destroy(this.gameObject);
			return;
        }
        // The ad starts only while canLookAD is true; otherwise the press does nothing beyond the
        // animation and sound.
        if (this.yesBtn==tr)
        {
			if (canLookAD == false)
				return;
			GetInstance<ADManager>.Instance().PlayRewardedVideo(lookVedio);
		}
	}

	
	void lookVedio()
	{
		TDGManager.GetInstance().AddEvent("奶酪-广告按钮点击次数");
		// Saving curTime here restarts the 600 cooldown the next time the popup opens.
		PlayerPrefs.SetInt("lastLook_openWeiBoLuPanel", WTime.instance.curTime);

		(GameManager.entityManager.Player as Avatar).GetItenByID(10022, 1);
		GameObject item = Util.Load("panel/GetItemPanel", uiManager.instance.transform);
		// Type 3 shows the id as an item, matching the one unit just granted.
		item.GetComponent<GetItemPanel>().show(10022+"", 1,3);
		print("获取道具");
        success?.Invoke();
		Destroy(this.gameObject);
    }
}
