/*
 * Popup that offers a random reward for a rewarded ad, at most once per 600 time units. Awake sets
 * a day-scoped flag through MeiRiTaskManager's keys and scales the popup in. It then reads
 * "lastLook_openTVPanel" to choose between an available button and a countdown run by timeCB. The
 * caller supplies close and success through show. Both button paths, click and the public HideBtn
 * and YesBtn, end in those callbacks, and lookVedio pays out through randomItem.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class openTVPanel : uiPanelBase
{
	public Transform closeBtn, yesBtn, root, lookImage;
	public Action close, success;
	public Text showTime;
	int lastLook = 0;
	bool canLookAD = false;
	private void Awake()
	{
        // The flag key joins dianshijiKey and the stored dayKey value with "|", so the mark is
        // kept separately for each day.
        PlayerPrefs.SetInt(MeiRiTaskManager.instance.dianshijiKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
        EventInterface.AddOnEvent(closeBtn, this.click);
		EventInterface.AddOnEvent(yesBtn, this.click);
		this.root.localScale = Vector3.zero;
		this.root.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnKill(delegate ()
		{
			Util.DoBtnAnim(this.closeBtn, 0.15f);
			Util.DoBtnAnim(this.yesBtn, 0.15f);
		});
		lastLook = PlayerPrefs.GetInt("lastLook_openTVPanel", 0);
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

	void timeCB(int timerID,object[] args)
    {
		int minutes = lastLook / 60;
		int seconds = lastLook % 60;
		// Formats the remaining count as 00:MM:SS; for example, 75 gives "00:01:15".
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
	/// <summary>
	/// Call this after creating the panel; until then close and success are null and the ?.
	/// invocations skip them.
	/// </summary>
	public void show(Action close, Action success)
	{
		this.close = close;
		this.success = success;
	}
	private void click(Transform tr)
	{
		Util.DoBtnAnim(tr, 0.15f);
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		if (tr == this.closeBtn)
        {
			Util.DoEvent(GameManager.entityManager.Player as Avatar, eventname.点击电视, 1);
			this.close?.Invoke();
			Destroy(this.gameObject);
			return;
        }
        if (this.yesBtn==tr)
        {
			if (canLookAD == false)
				return;
			GetInstance<ADManager>.Instance().PlayRewardedVideo(lookVedio);
		}
	}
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
	void randomItem()
	{
		// The roll is 0..9 and picks the reward: 0-2 give 10 gold, 3-4 give 20 gold, 5-6 give 2
		// gems, 7 gives 5 gems, 8 gives a random item and 9 gives 5 gold.
		int roll = UnityEngine.Random.Range(0, 10);
		if (roll>=0&&roll<=2)
        {
			showGift(string.Empty, 10, 0);
			(GameManager.entityManager.Player as Avatar).AddGolds(10);
		}
        else 
		{
			if (roll>=3&&roll<=4)
            {
				showGift(string.Empty, 20, 0);
				(GameManager.entityManager.Player as Avatar).AddGolds(20);
			}
			else
            {
				if (roll >= 5 && roll <= 6)
				{
					showGift(string.Empty, 2, 1);
					(GameManager.entityManager.Player as Avatar).AddGem(2);
				}
				else
                {
					if (roll==7)
                    {
						showGift(string.Empty, 5, 1);
						(GameManager.entityManager.Player as Avatar).AddGem(5);
					}
					else
                    {
						if (roll==8)
                        {
							// Item ids span 10000..10028 and counts span 1..3, because integer
							// Random.Range excludes its maximum.
							int itemID = 10000 + UnityEngine.Random.Range(0,29);
							int itemNum = UnityEngine.Random.Range(1, 4);
							(GameManager.entityManager.Player as Avatar).GetItenByID(itemID, itemNum);
							showGift(itemID + "", itemNum, 3);
						}
						else
                        {
							showGift(string.Empty, 5, 0);
							(GameManager.entityManager.Player as Avatar).AddGolds(5);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// The type argument pairs with the reward: 0 for gold, 1 for gems and 3 for an item id passed
	/// as text.
	/// </summary>
	void showGift(string itemID,int count,int type)
	{
		GameObject item = Util.Load("panel/GetItemPanel", uiManager.instance.transform);
		item.GetComponent<GetItemPanel>().show(itemID, count,type);
	}

	void lookVedio()
	{
		TDGManager.GetInstance().AddEvent("电视机看广告");
		PlayerPrefs.SetInt("lastLook_openTVPanel", WTime.instance.curTime);
		randomItem();
		print("获取道具");
        success?.Invoke();
		// Destroy takes effect after the current frame, so the event below still runs.
		Destroy(this.gameObject);
        Util.DoEvent(GameManager.entityManager.Player as Avatar, eventname.点击电视, 1);
    }
}
