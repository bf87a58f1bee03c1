/*
 * Models one randomly rolled fishing task shown in a UI row under Root: either raise score to a
 * target or catch a number of one fish type, paired with one of two rewards. The constructor
 * caches the row's widgets, initTask resets and rolls goal and reward, and AddScore or AddFish
 * advance progress. On first completion isGet latches and isgetShow flies a copy of the reward
 * icon to posTr while paying through the fishPanel's getGoft.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FishTask
{
	public enum TaskType
	{
		积分,
		鱼数量
	}

	public int targetScore;

	public int Cur_Score;

	public int targetfishType;

	public int targetfishCount;

	public int Cur_fishCount;

	public int rewardGold;

	public int rewardItemId;

	public int rewardItemCount;

	public bool isGet;

	public TaskType taskType;

	public Transform Root;

	public Transform scoreImageTr;

	public Text targtScoreText;

	public Text cur_ScoreText;

	public Text rewardColdText;

	public Text rewardfishCount;

	private Image fishIcon;

	private fishPanel fish;

	private int goftType;

	private Transform posTr;

	public FishTask(Transform tr, fishPanel _fish)
	{
		Root = tr;
		fish = _fish;
		targtScoreText = Root.Find("targetText").GetComponent<Text>();
		cur_ScoreText = Root.Find("targetText2").GetComponent<Text>();
		rewardColdText = Root.Find("积分/targetText1").GetComponent<Text>();
		rewardfishCount = Root.Find("鱼/targetText1").GetComponent<Text>();
		fishIcon = Root.Find("fishIcon").GetComponent<Image>();
		scoreImageTr = Root.Find("scoreIcon");
		posTr = Root.Find("posTr");
	}

	public TaskType getTaskType()
	{
		return taskType;
	}

	public void initTask()
	{
		init();
		// Random.Range with int bounds excludes the max, so taskKind is 0 or 1, as is rewardKind
		// below.
		int taskKind = Random.Range(0, 2);
		if (taskKind == 0)
		{
			taskType = TaskType.积分;
			targetScore = 400;
			fishIcon.gameObject.SetActive(false);
			scoreImageTr.gameObject.SetActive(true);
		}
		else
		{
			taskType = TaskType.鱼数量;
			// Yields fish types 1 to 10, which the minus one maps to FishScores entries 0 to 9.
			targetfishType = Random.Range(1, 11);
			targetfishCount = 5;
			fishIcon.sprite = Root.parent.GetComponent<fishPanel>().FishScores[targetfishType - 1].Fish;
			fishIcon.gameObject.SetActive(true);
			scoreImageTr.gameObject.SetActive(false);
		}
		int rewardKind = Random.Range(0, 2);
		// Remembered so isgetShow, called later on completion, pays the reward rolled here.
		goftType = rewardKind;
		if (rewardKind == 0)
		{
			rewardGold = 50;
			Root.Find("积分").gameObject.SetActive(true);
			Root.Find("鱼").gameObject.SetActive(false);
			rewardColdText.text = "+" + rewardGold;
		}
		else
		{
			rewardItemId = 10016;
			rewardItemCount = 2;
			Root.Find("积分").gameObject.SetActive(false);
			Root.Find("鱼").gameObject.SetActive(true);
			rewardfishCount.text = "+" + rewardItemCount;
		}
		if (taskKind == 0)
		{
			cur_ScoreText.text = Cur_Score + "/" + targetScore;
		}
		else
		{
			cur_ScoreText.text = Cur_fishCount + "/" + targetfishCount;
		}
	}

	private void init()
	{
		targetScore = 0;
		Cur_Score = 0;
		targetfishType = 0;
		targetfishCount = 0;
		rewardGold = 0;
		rewardItemId = 0;
		rewardItemCount = 0;
		Cur_fishCount = 0;
		goftType = 0;
		isGet = false;
	}

	public void AddScore(int score)
	{
		// isGet gates all progress, so a finished task ignores later score; e.g. with target 400,
		// Cur_Score 380 plus 30 gives 410, which latches isGet and pays once.
		if (!isGet && taskType == TaskType.积分)
		{
			Cur_Score += score;
			cur_ScoreText.text = Cur_Score + "/" + targetScore;
			if (Cur_Score >= targetScore && !isGet)
			{
				isGet = true;
				isgetShow();
			}
		}
	}

	public void AddFish(int fty)
	{
		// Only a catch matching targetfishType counts, one per call; with the target of 5 the
		// fifth match completes the task.
		if (!isGet && taskType == TaskType.鱼数量 && fty == targetfishType)
		{
			Cur_fishCount++;
			cur_ScoreText.text = Cur_fishCount + "/" + targetfishCount;
			if (Cur_fishCount >= targetfishCount && !isGet)
			{
				isGet = true;
				isgetShow();
			}
		}
	}

	public void isgetShow()
	{
		if (goftType == 0)
		{
			Transform tr = Object.Instantiate(Root.Find("积分/Image"));
			tr.SetParent(Root, worldPositionStays: false);
			Util.DoBtnAnim(tr, 0.15f);
			// Gold is paid only when the tween is killed, which DOTween also does on completion,
			// so it lands after the icon arrives.
			tr.DOMove(posTr.position, 1f).OnKill(delegate
			{
				Object.Destroy(tr.gameObject);
				fish.getGoft(goftType, rewardGold);
			});
		}
		else
		{
			// The item reward is paid at once, before its icon animation plays.
			fish.getGoft(goftType, rewardItemCount);
			Transform tr = Object.Instantiate(Root.Find("鱼/Image"));
			tr.SetParent(Root, worldPositionStays: false);
			Util.DoBtnAnim(tr, 0.15f);
			tr.DOMove(posTr.position, 1f).OnKill(delegate
			{
				Object.Destroy(tr.gameObject);
			});
		}
	}

	public void showTask()
	{
	}
}
