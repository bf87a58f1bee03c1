/*
 * Runs a card-matching minigame with eight selectable levels, paying gold and oil from a
 * tab-separated reward table when a board is cleared. Start loads the table and the player avatar;
 * SelectLevel picks one of four boards under startRoot and deals face indices onto card pairs;
 * ItemClick resolves flips two at a time and counts down syCount; Check pays out once syCount
 * reaches zero and offers a rewarded-video double. Pause, resume, restart, next-level and home
 * buttons drive timeScale and the visibility of jsroot, pausePanel and overPanel.
 */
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

	/// <summary>
	/// Player entity cast to Avatar in Start; Check and DoubleGold add to its happy, coin and oil
	/// and persist with writeToDB.
	/// </summary>
	private Avatar avatar;

	/// <summary>
	/// Face indices already dealt on the current board, so RanInt never repeats one.
	/// </summary>
	public List<int> indexList = new List<int>();

	/// <summary>
	/// Card positions already dealt on the current board, so RanItemInt never reuses a card.
	/// </summary>
	public List<int> itemList = new List<int>();

	public GameObject timeGo;

	public GameObject selectRoot;

	public GameObject startRoot;

	public fanfanleItem upffp;

	/// <summary>
	/// Cards still unmatched: set to the board's card count on init and lowered by two per matched
	/// pair.
	/// </summary>
	public int syCount;

	public int nowLevel;

	private void Start()
	{
		// Paired with OnCompleted in OnDestroy under the same label.
		TDGManager.GetInstance().OnBegin("小游戏翻牌");
		if (timeGo == null)
		{
			// Created when none is assigned; GoHome destroys it along with the panel.
			timeGo = new GameObject();
		}
		string text = Resources.Load<TextAsset>("Data/cqpipiminigamejiangli").text;
		avatar = (Avatar)GameManager.entityManager.Player;
		// Each line of the table becomes one entry; GetGoldCount and GetOilCount read entry 4
		// split on tabs.
		pipiboxlist = text.Split('\n');
	}

	private void OnDestroy()
	{
		TDGManager.GetInstance().OnCompleted("小游戏翻牌");
	}

	private void Update()
	{
	}

	/// <summary>
	/// Levels come in pairs sharing a board: 1 and 2 use child 1, 3 and 4 child 2, 5 and 6 child 3,
	/// 7 and 8 child 4; any other value shows no board and deals nothing.
	/// </summary>
	public void SelectLevel(int i)
	{
		isDouble = false;
		// Clears any pending first flip so it cannot pair with a card of the new round.
		upffp = null;
		nowLevel = i;
		selectRoot.SetActive(false);
		startRoot.SetActive(true);
		startRoot.transform.GetChild(1).gameObject.SetActive(false);
		startRoot.transform.GetChild(2).gameObject.SetActive(false);
		startRoot.transform.GetChild(3).gameObject.SetActive(false);
		startRoot.transform.GetChild(4).gameObject.SetActive(false);
		switch (i)
		{
		case 1:
			L1Init();
			startRoot.transform.GetChild(1).gameObject.SetActive(true);
			break;
		case 2:
			L1Init();
			startRoot.transform.GetChild(1).gameObject.SetActive(true);
			break;
		case 3:
			L2Init();
			startRoot.transform.GetChild(2).gameObject.SetActive(true);
			break;
		case 4:
			L2Init();
			startRoot.transform.GetChild(2).gameObject.SetActive(true);
			break;
		case 5:
			L3Init();
			startRoot.transform.GetChild(3).gameObject.SetActive(true);
			break;
		case 6:
			L3Init();
			startRoot.transform.GetChild(3).gameObject.SetActive(true);
			break;
		case 7:
			L4Init();
			startRoot.transform.GetChild(4).gameObject.SetActive(true);
			break;
		case 8:
			L4Init();
			startRoot.transform.GetChild(4).gameObject.SetActive(true);
			break;
		}
		// Restores time in case the level is entered from a paused state.
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Deals 4 pairs onto the 8 cards of board 1: each pair gets a fresh face index and two
	/// distinct unused positions, so all 8 cards are dealt exactly once. L2Init to L4Init repeat
	/// this with 6, 12 and 20 pairs over 12, 24 and 40 cards.
	/// </summary>
	public void L1Init()
	{
		syCount = 8;
		indexList = new List<int>();
		itemList = new List<int>();
		for (int i = 0; i < 4; i++)
		{
			int index = RanInt();
			indexList.Add(index);
			int card1 = RanItemInt(8);
			itemList.Add(card1);
			int card2 = RanItemInt(8);
			itemList.Add(card2);
			// Links the card back to this panel the first time it is dealt; later deals keep the
			// existing link.
			if (startRoot.transform.GetChild(1).GetChild(card1).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(1).GetChild(card1).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			if (startRoot.transform.GetChild(1).GetChild(card2).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(1).GetChild(card2).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			startRoot.transform.GetChild(1).GetChild(card1).GetComponent<fanfanleItem>()
				.Init(index);
			startRoot.transform.GetChild(1).GetChild(card2).GetComponent<fanfanleItem>()
				.Init(index);
		}
	}

	public void L2Init()
	{
		syCount = 12;
		indexList = new List<int>();
		itemList = new List<int>();
		for (int i = 0; i < 6; i++)
		{
			int index = RanInt();
			indexList.Add(index);
			int card1 = RanItemInt(12);
			itemList.Add(card1);
			int card2 = RanItemInt(12);
			itemList.Add(card2);
			if (startRoot.transform.GetChild(2).GetChild(card1).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(2).GetChild(card1).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			if (startRoot.transform.GetChild(2).GetChild(card2).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(2).GetChild(card2).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			startRoot.transform.GetChild(2).GetChild(card1).GetComponent<fanfanleItem>()
				.Init(index);
			startRoot.transform.GetChild(2).GetChild(card2).GetComponent<fanfanleItem>()
				.Init(index);
		}
	}

	public void L3Init()
	{
		syCount = 24;
		indexList = new List<int>();
		itemList = new List<int>();
		for (int i = 0; i < 12; i++)
		{
			int index = RanInt();
			indexList.Add(index);
			int card1 = RanItemInt(24);
			itemList.Add(card1);
			int card2 = RanItemInt(24);
			itemList.Add(card2);
			if (startRoot.transform.GetChild(3).GetChild(card1).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(3).GetChild(card1).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			if (startRoot.transform.GetChild(3).GetChild(card2).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(3).GetChild(card2).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			startRoot.transform.GetChild(3).GetChild(card1).GetComponent<fanfanleItem>()
				.Init(index);
			startRoot.transform.GetChild(3).GetChild(card2).GetComponent<fanfanleItem>()
				.Init(index);
		}
	}

	public void L4Init()
	{
		syCount = 40;
		indexList = new List<int>();
		itemList = new List<int>();
		for (int i = 0; i < 20; i++)
		{
			int index = RanInt();
			indexList.Add(index);
			int card1 = RanItemInt(40);
			itemList.Add(card1);
			int card2 = RanItemInt(40);
			itemList.Add(card2);
			if (startRoot.transform.GetChild(4).GetChild(card1).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(4).GetChild(card1).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			if (startRoot.transform.GetChild(4).GetChild(card2).GetComponent<fanfanleItem>()
				.ftxPanel == null)
			{
				startRoot.transform.GetChild(4).GetChild(card2).GetComponent<fanfanleItem>()
					.ftxPanel = this;
			}
			startRoot.transform.GetChild(4).GetChild(card1).GetComponent<fanfanleItem>()
				.Init(index);
			startRoot.transform.GetChild(4).GetChild(card2).GetComponent<fanfanleItem>()
				.Init(index);
		}
	}

	/// <summary>
	/// Redraws by recursion until it gets a face in 1 to 28 not yet in indexList; with at most 20
	/// pairs per board a free value always remains.
	/// </summary>
	public int RanInt()
	{
		int index = UnityEngine.Random.Range(1, 29);
		if (indexList.Contains(index))
		{
			index = RanInt();
		}
		return index;
	}

	/// <summary>
	/// Same redraw scheme over positions 0 to max minus 1; since each board deals exactly max
	/// cards, the last draw has one free position left and may take many tries.
	/// </summary>
	public int RanItemInt(int max)
	{
		int card = UnityEngine.Random.Range(0, max);
		if (itemList.Contains(card))
		{
			card = RanItemInt(max);
		}
		return card;
	}

	/// <summary>
	/// Matched cards ignore clicks. The first unmatched click is held in upffp; the second either
	/// shares its index, locking both and lowering syCount by 2 before Check, or differs and flips
	/// both back. Either way upffp is cleared so the next click starts a new pair.
	/// </summary>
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
		// Nothing happens until every card is matched; e.g. on board 1 syCount goes 8, 6, 4, 2, 0
		// and only the fourth match pays out.
		if (syCount <= 0)
		{
			startRoot.SetActive(false);
			startRoot.transform.GetChild(1).gameObject.SetActive(false);
			startRoot.transform.GetChild(2).gameObject.SetActive(false);
			startRoot.transform.GetChild(3).gameObject.SetActive(false);
			startRoot.transform.GetChild(4).gameObject.SetActive(false);
			if (DoubleBtn != null)
			{
				// Any exception from the ad check hides the double button instead of stopping the
				// payout.
				try
				{
					if (GetInstance<ADManager>.Instance().RewardedVideoReady())
					{
						DoubleBtn.gameObject.SetActive(true);
						EventInterface.AddOnEvent(DoubleBtn.transform, DoubleGold);
					}
					else
					{
						DoubleBtn.gameObject.SetActive(false);
					}
				}
				catch (Exception)
				{
					DoubleBtn.gameObject.SetActive(false);
				}
			}
			// The happiness bonus grows with level: level 1 adds 11, level 8 adds 18.
			avatar.happy += 10 + nowLevel;
			pausePanel.SetActive(false);
			overPanel.SetActive(true);
			jsroot.SetActive(true);
			getGoldText.text = GetGoldCount().ToString();
			getOilText.text = GetOilCount().ToString();
			// Adds this round's rewards to daily tallies whose keys join the base key and the
			// stored day value with a bar; a missing key reads as 0.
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

	/// <summary>
	/// Plays a rewarded video and, in its callback, grants the same gold, oil and daily tallies a
	/// second time and hides the button.
	/// </summary>
	public void DoubleGold(Transform go)
	{
		isDouble = true;
		GetInstance<ADManager>.Instance().PlayRewardedVideo(delegate
		{
			TDGManager.GetInstance().AddEvent("小游戏奖励翻倍");
			DoubleBtn.gameObject.SetActive(false);
			PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetGoldCount());
			PlayerPrefs.SetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt(MeiRiTaskManager.instance.miniGamGetOilKey + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey)) + GetOilCount());
			avatar.coin += GetGoldCount();
			avatar.oil += GetOilCount();
			avatar.writeToDB();
		});
	}

	/// <summary>
	/// Leaves the board without paying and returns to level selection.
	/// </summary>
	public void Back()
	{
		startRoot.SetActive(false);
		startRoot.transform.GetChild(1).gameObject.SetActive(false);
		startRoot.transform.GetChild(2).gameObject.SetActive(false);
		startRoot.transform.GetChild(3).gameObject.SetActive(false);
		startRoot.transform.GetChild(4).gameObject.SetActive(false);
		selectRoot.SetActive(true);
	}

	/// <summary>
	/// Reads gold from table entry 4: columns 1, 3, 5 and 7 for level pairs 1 and 2, 3 and 4, 5 and
	/// 6, 7 and 8, e.g. level 6 gives column 5. Levels outside 1 to 8 give 0. GetOilCount uses the
	/// next column of each pair.
	/// </summary>
	public int GetGoldCount()
	{
		int result = 0;
		string[] gamelist = pipiboxlist[4].Split('\t');
		switch (nowLevel)
		{
		case 1:
			result = int.Parse(gamelist[1]);
			break;
		case 2:
			result = int.Parse(gamelist[1]);
			break;
		case 3:
			result = int.Parse(gamelist[3]);
			break;
		case 4:
			result = int.Parse(gamelist[3]);
			break;
		case 5:
			result = int.Parse(gamelist[5]);
			break;
		case 6:
			result = int.Parse(gamelist[5]);
			break;
		case 7:
			result = int.Parse(gamelist[7]);
			break;
		case 8:
			result = int.Parse(gamelist[7]);
			break;
		}
		return result;
	}

	public int GetOilCount()
	{
		int result = 0;
		string[] gamelist = pipiboxlist[4].Split('\t');
		switch (nowLevel)
		{
		case 1:
			result = int.Parse(gamelist[2]);
			break;
		case 2:
			result = int.Parse(gamelist[2]);
			break;
		case 3:
			result = int.Parse(gamelist[4]);
			break;
		case 4:
			result = int.Parse(gamelist[4]);
			break;
		case 5:
			result = int.Parse(gamelist[6]);
			break;
		case 6:
			result = int.Parse(gamelist[6]);
			break;
		case 7:
			result = int.Parse(gamelist[8]);
			break;
		case 8:
			result = int.Parse(gamelist[8]);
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
		// Freezes time-scaled updates while paused; the resume, home, restart and next-level
		// handlers set it back to 1.
		Time.timeScale = 0f;
		pausePanel.SetActive(true);
		overPanel.SetActive(false);
		jsroot.SetActive(true);
	}

	public void PauseHide()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		Time.timeScale = 1f;
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		jsroot.SetActive(false);
	}

	public void GoHome()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		Time.timeScale = 1f;
		if (timeGo != null)
		{
			Destroy(timeGo);
		}
		print("GoHome");
		// Destroying the panel also runs OnDestroy.
		Destroy(gameObject);
	}

	public void ResGame()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		Time.timeScale = 1f;
		print("Res");
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		jsroot.SetActive(false);
		selectRoot.SetActive(true);
		startRoot.SetActive(false);
	}

	public void NextLevel()
	{
		audioManager.GetInstance().PlaySoundEffect("music/btnCommon");
		Time.timeScale = 1f;
		pausePanel.SetActive(false);
		overPanel.SetActive(false);
		jsroot.SetActive(false);
		// Stops at 8, so next on the last level replays level 8.
		if (nowLevel < 8)
		{
			nowLevel++;
		}
		SelectLevel(nowLevel);
	}
}
