/*
 * Keeps a day counter that goes up once per calendar date on which the game is opened. For each
 * counter value it draws and persists three distinct daily tasks and three distinct rewards in
 * PlayerPrefs. Awake must run first: it sets the static instance, splits the two item tables,
 * advances the counter and calls InitTask, whose keys all end in "|" plus the counter. Start binds
 * the avatar that GetJL and GetMeiRiJl pay into. GetMeiRiJl grants a random furniture or accessory
 * row and turns duplicates into gems.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MeiRiTaskManager : MonoBehaviour {
	public static MeiRiTaskManager instance;
	public MeiRiTaskPanel mrtp;
	public Button meiriBut;
	public Button backBut;
	public GameObject meiriPanel;
	/// <summary>
	/// Counts the distinct dates the game was opened on, not elapsed days, and suffixes every
	/// per-day key.
	/// </summary>
	public int day;
	
	public MeiRiTaskType task1;
	public MeiRiTaskType task2;
	public MeiRiTaskType task3;
	public MeiRiTaskJiangLiType taskjl1;
	public MeiRiTaskJiangLiType taskjl2;
	public MeiRiTaskJiangLiType taskjl3;

	public TextAsset jiajuTx;
	public TextAsset shipinTx;
	public string[] jiajiinfos;
	public string[] shipininfos;

	public Avatar avatar;
	public GameObject btnGuang;
	public Transform meiRiDajiangPanel;

	public string dayKey = "mrddDay";
	public string savedayKey = "saveday";
	public string dayTaskKey = "dayTask";
	public string dayTaskOkKey = "dayTaskisOk";
	public string dayTaskJLKey = "dayTaskJl";
	public string miniGamGetOilKey = "miniOilTaskJl";
	public string miniGamGetGoldKey = "miniGoldTaskJl";
	public string xizaoCountKey = "xizaocishukey";
	public string getNanGuaKey = "getnanguakey";
	public string diaoyuKey = "daoyukey";
	public string xishouKey = "xishoukey";
	public string jiniunaiKey = "jinaikey";
	public string shangcesuoKey = "shangceskey";
	public string huojianKey = "huojiankey";
	public string gangqingKey = "gangqignkey";
	public string weiboluKey = "weibolukey";
	public string dianshijiKey = "dianshijikey";
	public string newjiajukey = "newjiajukey";

	void Awake () {
		instance = this;
		shipininfos = shipinTx.text.Split('\n');
		jiajiinfos = jiajuTx.text.Split('\n');
		
		day = PlayerPrefs.GetInt(dayKey,0);
		DateTime date;
		date = new DateTime();
		date = DateTime.Now;
		// Encodes the date as year*10000+month*100+day, so month 3, day 7 adds 307. The saved
		// value is also compared with the bare day of month, so a save holding only that number
		// counts as today.
		int today = date.Year * 10000 + date.Month * 100 + date.Day;//存的是年月日，旧存档存的是几号
		// Advances by exactly 1 on a new date, however many days have passed since the last run.
		if(PlayerPrefs.GetInt(savedayKey,0) != date.Day && PlayerPrefs.GetInt(savedayKey,0) != today) {
			print(PlayerPrefs.GetInt(savedayKey, 0));
			day++;
			PlayerPrefs.SetInt(dayKey,day);
			PlayerPrefs.SetInt(savedayKey,today);
			print(PlayerPrefs.GetInt(savedayKey, 0));
			print(PlayerPrefs.GetInt(dayKey, 0));
		}
		print(PlayerPrefs.GetInt(savedayKey, 0));
		meiriBut.onClick.AddListener(ShowPanel);
		backBut.onClick.AddListener(HidePanel);

		InitTask();
	}

	void InitTask() {
		// The key reads like "dayTask1|5" for slot 1 on day count 5. A missing key reads as 0.
		// Whenever the stored value is 无, a new task is drawn and saved, so the same tasks return
		// for the rest of that day count.
		task1 = (MeiRiTaskType)PlayerPrefs.GetInt(dayTaskKey+1 + "|" + PlayerPrefs.GetInt(dayKey));
		
		if(task1 == MeiRiTaskType.无) {
			task1 = RandomGetTask();
			PlayerPrefs.SetInt(dayTaskKey+1 + "|" + PlayerPrefs.GetInt(dayKey), (int)task1);
		}
		task2 = (MeiRiTaskType)PlayerPrefs.GetInt(dayTaskKey+2 + "|" + PlayerPrefs.GetInt(dayKey));
		if(task2 == MeiRiTaskType.无) {
			task2 = RandomGetTask();
			PlayerPrefs.SetInt(dayTaskKey+2 + "|" + PlayerPrefs.GetInt(dayKey), (int)task2);
		}
		task3 = (MeiRiTaskType)PlayerPrefs.GetInt(dayTaskKey+3 + "|" + PlayerPrefs.GetInt(dayKey));
		if(task3 == MeiRiTaskType.无) {
			task3 = RandomGetTask();
			PlayerPrefs.SetInt(dayTaskKey + 3 + "|" + PlayerPrefs.GetInt(dayKey), (int)task3);
		}
		
		taskjl1 = (MeiRiTaskJiangLiType)PlayerPrefs.GetInt(dayTaskJLKey + 1 + "|" + PlayerPrefs.GetInt(dayKey));
		if(taskjl1 == MeiRiTaskJiangLiType.无) {
			taskjl1 = RandomGetTaskJiangli();
			PlayerPrefs.SetInt(dayTaskJLKey + 1 + "|" + PlayerPrefs.GetInt(dayKey), (int)taskjl1);
		}
		taskjl2 = (MeiRiTaskJiangLiType)PlayerPrefs.GetInt(dayTaskJLKey + 2 + "|" + PlayerPrefs.GetInt(dayKey));
		if(taskjl2 == MeiRiTaskJiangLiType.无) {
			taskjl2 = RandomGetTaskJiangli();
			PlayerPrefs.SetInt(dayTaskJLKey + 2 + "|" + PlayerPrefs.GetInt(dayKey), (int)taskjl2);
		}
		taskjl3 = (MeiRiTaskJiangLiType)PlayerPrefs.GetInt(dayTaskJLKey + 3 + "|" + PlayerPrefs.GetInt(dayKey));
		print(PlayerPrefs.GetInt(dayTaskJLKey + 3 + "|" + PlayerPrefs.GetInt(dayKey)));
		print(dayTaskJLKey + 3 + "|" + PlayerPrefs.GetInt(dayKey));
		print(taskjl3);
		if(taskjl3 == MeiRiTaskJiangLiType.无) {

			taskjl3 = RandomGetTaskJiangli();
			print(taskjl3);
			print((int)taskjl3);
			PlayerPrefs.SetInt(dayTaskJLKey + 3 + "|" + PlayerPrefs.GetInt(dayKey), (int)taskjl3);
			print(PlayerPrefs.GetInt(dayTaskJLKey + 3 + "|" + PlayerPrefs.GetInt(dayKey)));
		}
	}
	/// <summary>
	/// Draws from 1 to 12, since the int upper bound of Range is exclusive. It redraws recursively
	/// until the value differs from all three task fields, including slots not yet loaded, which
	/// may still hold earlier values.
	/// </summary>
	private MeiRiTaskType RandomGetTask() {
		MeiRiTaskType ty = (MeiRiTaskType)UnityEngine.Random.Range(1,13);
		if(ty != task1 && ty != task2 && ty != task3) {
			return ty;
		} else {
			return RandomGetTask();
		}
	}
	/// <summary>
	/// Uses the same redraw rule over 1 to 5. Three slots can block at most three values, so a free
	/// one remains.
	/// </summary>
	private MeiRiTaskJiangLiType RandomGetTaskJiangli() {
		MeiRiTaskJiangLiType ty = (MeiRiTaskJiangLiType)UnityEngine.Random.Range(1,6);
		if(ty != taskjl1 && ty != taskjl2 && ty != taskjl3) {
			return ty;
		} else {
			return RandomGetTaskJiangli();
		}
	}

	// Use this for initialization
	void Start () {
		avatar = (Avatar)GameManager.entityManager.Player;
		// Hides the glow once the big-prize flag for the current day count is 1.
		if(PlayerPrefs.GetInt(instance.dayTaskOkKey + "dajiang|" + PlayerPrefs.GetInt(instance.dayKey)) == 1) {
			btnGuang.SetActive(false);
		}
		// The 0.1 s delay means isNewPlayerTip is read after every Start of the first frame has
		// run.
		Invoke("CheckISNew", 0.1f);
	}

	public void CheckISNew() {
		if(GameManager.GetInstance().isNewPlayerTip) {
			meiriBut.gameObject.SetActive(false);
		} else {
			meiriBut.gameObject.SetActive(true);
		}
	}
	public void ShowPanel() {
		TDGManager.GetInstance().AddEvent("每日任务按钮");
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		// Setting child 1 to zero scale before activation makes the 0.3 s tween pop it in from
		// nothing on each open.
		meiriPanel.transform.GetChild(1).localScale = Vector3.zero;
		meiriPanel.SetActive(true);
		meiriPanel.transform.GetChild(1).DOScale(1f, 0.3f);
		mrtp.UpdatePanel();
		mrtp.CheckTaskOk();
	}
	public void HidePanel() {
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		meiriPanel.SetActive(false);
		meiriPanel.transform.GetChild(1).localScale = Vector3.zero;
	}
	
	/// <summary>
	/// Pays one reward type into the avatar cached in Start. 无 and unlisted values grant nothing.
	/// </summary>
	public void GetJL(MeiRiTaskJiangLiType jl) {
		switch(jl) {
			case MeiRiTaskJiangLiType.无:
				break;
			case MeiRiTaskJiangLiType.钻石3个:
				avatar.AddGem(3);
				break;
			case MeiRiTaskJiangLiType.钻石8个:
				avatar.AddGem(8);
				break;
			case MeiRiTaskJiangLiType.金币15个:
				avatar.AddGolds(15);
				break;
			case MeiRiTaskJiangLiType.体力药1个:
				avatar.GetItenByID(20003, 1);
				break;
			case MeiRiTaskJiangLiType.火箭币8个:
				avatar.AddOil(8);
				break;
			default:
				break;
		}
	}
	
	void Update () {
		
	}

	public void GetMeiRiJl() {
		audioManager.GetInstance().PlaySoundEffect("music/eff/得到宝箱");
		MeiRiTaskManager.instance.btnGuang.SetActive(false);
		PlayerPrefs.SetInt("meirijiangliBut" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), 1);
		// Both repeat markers are cleared first because the panel is reused across claims.
		meiRiDajiangPanel.Find("重复获得1").gameObject.SetActive(false);
		meiRiDajiangPanel.Find("重复获得2").gameObject.SetActive(false);
		// Range(0,10) yields 0 to 9, so the accessory branch runs one time in ten.
		int dec = UnityEngine.Random.Range(0, 10);
		if(dec == 9) {
			// Picks start at row 1, so row 0 is never chosen. Columns are tab-separated, with the
			// id in column 0 and the name in column 1.
			string[] strs = shipininfos[UnityEngine.Random.Range(1, shipininfos.Length)].Split('\t');
			List<int> buyCloList = MeiRiTaskManager.instance.avatar.buyClothesItemList;
			if (buyCloList.Contains(int.Parse(strs[0]))) {
				print(2);
				meiRiDajiangPanel.Find("重复获得2").gameObject.SetActive(true);
				MeiRiTaskManager.instance.avatar.AddGem(30);
			} else {
				MeiRiTaskManager.instance.avatar.buyClothesItemList.Add(int.Parse(strs[0]));
			}
			meiRiDajiangPanel.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("item/sele/" + strs[0]);
			meiRiDajiangPanel.Find("名称").GetComponent<Text>().text = strs[1];
			meiRiDajiangPanel.Find("获得").GetComponent<Text>().text = "获得";
		} else {
			string[] strs = jiajiinfos[UnityEngine.Random.Range(1, jiajiinfos.Length)].Split('\t');
			List<int> buyDecorateList = MeiRiTaskManager.instance.avatar.buyDecorateItemList;
			
			// An owned piece is paid as gems instead: 15 here, 30 for an accessory.
			if (buyDecorateList.Contains(int.Parse(strs[0]))) {
				print(2);
				meiRiDajiangPanel.Find("重复获得1").gameObject.SetActive(true);
				MeiRiTaskManager.instance.avatar.AddGem(15);
			} else {
				MeiRiTaskManager.instance.avatar.buyDecorateItemList.Add(int.Parse(strs[0]));
				// Flags the piece as new under its column 2 value and refreshes the cart badge.
				PlayerPrefs.SetInt(newjiajukey + strs[2], 1);
				print(newjiajukey + strs[2] +strs[3]);
				print(PlayerPrefs.GetInt(newjiajukey + strs[2]));
				QianDao.instance.ShowGouWuCheHongDianDian();
			}
			// Parsing and reprinting normalizes the value, so "012", or one followed by a carriage
			// return, loads item/zs/12.
			string csv = int.Parse(strs[2]).ToString();
			meiRiDajiangPanel.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("item/zs/" + csv);
			meiRiDajiangPanel.Find("名称").GetComponent<Text>().text = strs[1];
			meiRiDajiangPanel.Find("获得").GetComponent<Text>().text = "获得"+ strs[3]+"装扮";
		}
		
		meiRiDajiangPanel.gameObject.SetActive(true);

	}
	public void HideGo(GameObject go) {
		go.SetActive(false);
	}
}
