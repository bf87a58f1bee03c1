/*
 * Handles the daily reward button: the first click on a given day count claims the reward through
 * MeiRiTaskManager, and later clicks show a tip and may play an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeiRiJLBut : MonoBehaviour {
	public bool isOnGet = false;
	private string saveKey = "meirijiangliBut";
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt(saveKey+MeiRiTaskManager.instance.day) == 1) {
			isOnGet = true;
		}
	}
	public void Click(Transform tr) {
		if(isOnGet) {
			QianDao.instance.Tip.gameObject.SetActive(true);
			if(GetInstance<ADManager>.Instance().InterstitialReady()) {
				GetInstance<ADManager>.Instance().showInter();
			}
		} else {
			TDGManager.GetInstance().AddEvent("每日奖励");
			// This is the same key GetMeiRiJl writes, so both agree that this day is claimed.
			PlayerPrefs.SetInt(saveKey+MeiRiTaskManager.instance.day, 1);
			MeiRiTaskManager.instance.GetMeiRiJl();
			isOnGet = true;
		}
	}
}
