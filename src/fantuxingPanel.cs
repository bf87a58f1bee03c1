using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class fantuxingPanel : MonoBehaviour
{
	public Text gameScoreText;

	public Text gameLvText;

	public Text getGoldText;

	public Text getOilText;

	public Text hightScore;

	public Text nowSocre;

	public GameObject jsroot;

	public GameObject pausePanel;

	public GameObject overPanel;

	public GameObject updateHightScore;

	public Button DoubleBtn;

	public bool isDouble;

	private string saveKey = "ftxsave";

	public string[] pipiboxlist;

	private Avatar avatar;

	public List<int> indexList = new List<int>();

	public List<int> itemList = new List<int>();

	public GameObject timeGo;

	public GameObject selectRoot;

	public GameObject startRoot;

	public fanfanleItem upffp;

	public int syCount;

	public int nowLevel;

	private void Start()
	{
		TDGManager.GetInstance().OnBegin("小游戏翻牌");
		if (timeGo == null)
		{
			timeGo = new GameObject();
		}
		string text = Resources.Load<TextAsset>("Data/cqpipiminigamejiangli").text;
		avatar = (Avatar)GameManager.entityManager.Player;
		pipiboxlist = text.Split('\n');
	}

	private void OnDestroy()
	{
		TDGManager.GetInstance().OnCompleted("小游戏翻牌");
	}

	private void Update()
	{
	}

	public void SelectLevel(int i)
	{
		isDouble = false;
		upffp = null;
		nowLevel = i;
		selectRoot.SetActive(value: false);
		startRoot.SetActive(value: true);
		startRoot.transform.GetChild(1).gameObject.SetActive(value: false);
		startRoot.transform.GetChild(2).gameObject.SetActive(value: false);
		startRoot.transform.GetChild(3).gameObject.SetActive(value: false);
		startRoot.transform.GetChild(4).gameObject.SetActive(value: false);
		switch (i)
		{
		case 1:
			L1Init();
			startRoot.transform.GetChild(1).gameObject.SetActive(value: true);
			break;
		case 2:
			L1Init();
			startRoot.transform.GetChild(1).gameObject.SetActive(value: true);
			break;
		case 3:
			L2Init();
			startRoot.transform.GetChild(2).gameObject.SetActive(value: true);
			break;
		case 4:
			L2Init();
			startRoot.transform.GetChild(2).gameObject.SetActive(value: true);
			break;
		case 5:
			L3Init();
			startRoot.transform.GetChild(3).gameObject.SetActive(value: true);
			break;
		case 6:
			L3Init();
			startRoot.transform.GetChild(3).gameObject.SetActive(value: true);
			break;
		case 7:
			L4Init();
			startRoot.transform.GetChild(4).gameObject.SetActive(value: true);
			break;
		case 8:
			L4Init();
			startRoot.transform.GetChild(4).gameObject.SetActive(value: true);
			break;
		}
		Time.timeScale = 1f;
	}

	public void L1Init()
	{
		syCount = 8;
		indexList = new List<int>();
		itemList = new List<int>();
		for (int i = 0; i < 4; i++)
		{
			int item = RanInt();
			indexList.Add(item);
			int item2 = RanItemInt(8);
			itemList.Add(item2);
			int item3 = RanItemInt(8);
			itemList.Add(item3);
			if (startRoot.transform.GetChild(1).GetChild(item2).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(1).GetChild(item2).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			if (startRoot.transform.GetChild(1).GetChild(item3).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(1).GetChild(item3).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			startRoot.transform.GetChild(1).GetChild(item2).GetComponent<fanfanleItem>()
				.Init(item);
			startRoot.transform.GetChild(1).GetChild(item3).GetComponent<fanfanleItem>()
				.Init(item);
		}
	}

	public void L2Init()
	{
		syCount = 12;
		indexList = new List<int>();
		itemList = new List<int>();
		for (int i = 0; i < 6; i++)
		{
			int item = RanInt();
			indexList.Add(item);
			int item2 = RanItemInt(12);
			itemList.Add(item2);
			int item3 = RanItemInt(12);
			itemList.Add(item3);
			if (startRoot.transform.GetChild(2).GetChild(item2).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(2).GetChild(item2).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			if (startRoot.transform.GetChild(2).GetChild(item3).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(2).GetChild(item3).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			startRoot.transform.GetChild(2).GetChild(item2).GetComponent<fanfanleItem>()
				.Init(item);
			startRoot.transform.GetChild(2).GetChild(item3).GetComponent<fanfanleItem>()
				.Init(item);
		}
	}

	public void L3Init()
	{
		syCount = 24;
		indexList = new List<int>();
		itemList = new List<int>();
		for (int i = 0; i < 12; i++)
		{
			int item = RanInt();
			indexList.Add(item);
			int item2 = RanItemInt(24);
			itemList.Add(item2);
			int item3 = RanItemInt(24);
			itemList.Add(item3);
			if (startRoot.transform.GetChild(3).GetChild(item2).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(3).GetChild(item2).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			if (startRoot.transform.GetChild(3).GetChild(item3).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(3).GetChild(item3).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			startRoot.transform.GetChild(3).GetChild(item2).GetComponent<fanfanleItem>()
				.Init(item);
			startRoot.transform.GetChild(3).GetChild(item3).GetComponent<fanfanleItem>()
				.Init(item);
		}
	}

	public void L4Init()
	{
		syCount = 40;
		indexList = new List<int>();
		itemList = new List<int>();
		for (int i = 0; i < 20; i++)
		{
			int item = RanInt();
			indexList.Add(item);
			int item2 = RanItemInt(40);
			itemList.Add(item2);
			int item3 = RanItemInt(40);
			itemList.Add(item3);
			if (startRoot.transform.GetChild(4).GetChild(item2).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(4).GetChild(item2).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			if (startRoot.transform.GetChild(4).GetChild(item3).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(4).GetChild(item3).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			startRoot.transform.GetChild(4).GetChild(item2).GetComponent<fanfanleItem>()
				.Init(item);
			startRoot.transform.GetChild(4).GetChild(item3).GetComponent<fanfanleItem>()
				.Init(item);
		}
	}

	public int RanInt()
	{
		int num = UnityEngine.Random.Range(1, 29);
		if (indexList.Contains(num))
		{
			num = RanInt();
		}
		return num;
	}

	public int RanItemInt(int max)
	{
		int num = UnityEngine.Random.Range(0, max);
		if (itemList.Contains(num))
		{
			num = RanItemInt(max);
		}
		return num;
	}

	public void ItemClick(Transform tra)
	{
		if (!tra.GetComponent<fanfanleItem>().isOK)
		{
			tra.GetComponent<fanfanleItem>().Show();
			if (upffp == null)
			{
				upffp = tra.GetComponent<fanfanleItem>();
			}
			else if (upffp.index == tra.GetComponent<fanfanleItem>().index)
			{
				audioManager.GetInstance().PlaySoundEffect("music/eff/翻牌正确");
				upffp.isOK = true;
				tra.GetComponent<fanfanleItem>().isOK = true;
				syCount -= 2;
				upffp = null;
				Check();
			}
			else
			{
				audioManager.GetInstance().PlaySoundEffect("music/eff/不可消除");
				upffp.Hide();
				tra.GetComponent<fanfanleItem>().Hide();
				upffp = null;
			}
		}
	}

	public void Check()
	{
		if (syCount <= 0)
		{
			startRoot.SetActive(value: false);
			startRoot.transform.GetChild(1).gameObject.SetActive(value: false);
			startRoot.transform.GetChild(2).gameObject.SetActive(value: false);
			startRoot.transform.GetChild(3).gameObject.SetActive(value: false);
			startRoot.transform.GetChild(4).gameObject.SetActive(value: false);
			if (DoubleBtn != null)
			{
				try
				{
					if (GetInstance<ADManager>.Instance().RewardedVideoReady())
					{
						DoubleBtn.gameObject.SetActive(value: true);
						EventInterface.AddOnEvent(DoubleBtn.transform, DoubleGold);
					}
					else
					{
						DoubleBtn.gameObject.SetActive(value: false);
					}
				}
				catch (Exception)
				{
					DoubleBtn.gameObject.SetActive(value: false);
				}
			}
			avatar.happy += 10 + nowLevel;
			pausePanel.SetActive(value: false);
			overPanel.SetActive(value: true);
			jsroot.SetActive(value: true);
			getGoldText.text = GetGoldCount().ToString();
			getOilText.text = GetOilCount().ToString();
			PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
			PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());
			avatar.coin += GetGoldCount();
			avatar.oil += GetOilCount();
			avatar.writeToDB();
			if (GetInstance<ADManager>.Instance().InterstitialReady())
			{
				TDGManager.GetInstance().AddEvent("小游戏结算界面");
				GetInstance<ADManager>.Instance().showInter();
			}
		}
	}

	public void DoubleGold(Transform go)
	{
		isDouble = true;
		GetInstance<ADManager>.Instance().PlayRewardedVideo(delegate
		{
			TDGManager.GetInstance().AddEvent("小游戏奖励翻倍");
			DoubleBtn.gameObject.SetActive(value: false);
			PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
			PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());
			avatar.coin += GetGoldCount();
			avatar.oil += GetOilCount();
			avatar.writeToDB();
		});
	}

	public void Back()
	{
		startRoot.SetActive(value: false);
		startRoot.transform.GetChild(1).gameObject.SetActive(value: false);
		startRoot.transform.GetChild(2).gameObject.SetActive(value: false);
		startRoot.transform.GetChild(3).gameObject.SetActive(value: false);
		startRoot.transform.GetChild(4).gameObject.SetActive(value: false);
		selectRoot.SetActive(value: true);
	}

	public int GetGoldCount()
	{
		int result = 0;
		string[] array = pipiboxlist[4].Split('\t');
		switch (nowLevel)
		{
		case 1:
			result = int.Parse(array[1]);
			break;
		case 2:
			result = int.Parse(array[1]);
			break;
		case 3:
			result = int.Parse(array[3]);
			break;
		case 4:
			result = int.Parse(array[3]);
			break;
		case 5:
			result = int.Parse(array[5]);
			break;
		case 6:
			result = int.Parse(array[5]);
			break;
		case 7:
			result = int.Parse(array[7]);
			break;
		case 8:
			result = int.Parse(array[7]);
			break;
		}
		return result;
	}

	public int GetOilCount()
	{
		int result = 0;
		string[] array = pipiboxlist[4].Split('\t');
		switch (nowLevel)
		{
		case 1:
			result = int.Parse(array[2]);
			break;
		case 2:
			result = int.Parse(array[2]);
			break;
		case 3:
			result = int.Parse(array[4]);
			break;
		case 4:
			result = int.Parse(array[4]);
			break;
		case 5:
			result = int.Parse(array[6]);
			break;
		case 6:
			result = int.Parse(array[6]);
			break;
		case 7:
			result = int.Parse(array[8]);
			break;
		case 8:
			result = int.Parse(array[8]);
			break;
		}
		return result;
	}

	public void BtnClickSound()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
	}

	public void Pause()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		Time.timeScale = 0f;
		pausePanel.SetActive(value: true);
		overPanel.SetActive(value: false);
		jsroot.SetActive(value: true);
	}

	public void PauseHide()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		Time.timeScale = 1f;
		pausePanel.SetActive(value: false);
		overPanel.SetActive(value: false);
		jsroot.SetActive(value: false);
	}

	public void GoHome()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		Time.timeScale = 1f;
		if (timeGo != null)
		{
			UnityEngine.Object.Destroy(timeGo);
		}
		print("GoHome");
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void ResGame()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		Time.timeScale = 1f;
		print("Res");
		pausePanel.SetActive(value: false);
		overPanel.SetActive(value: false);
		jsroot.SetActive(value: false);
		selectRoot.SetActive(value: true);
		startRoot.SetActive(value: false);
	}

	public void NextLevel()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		Time.timeScale = 1f;
		pausePanel.SetActive(value: false);
		overPanel.SetActive(value: false);
		jsroot.SetActive(value: false);
		if (nowLevel < 8)
		{
			nowLevel++;
		}
		SelectLevel(nowLevel);
	}
}
