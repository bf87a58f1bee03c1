/*
 * Runs a timed catch-the-falling-fruit round. A 0.2 s heartbeat grows the time bar, and through
 * doLogic it starts faster and faster spawn timers, while lanzi reports each caught object to
 * getFruit. Each caught fruit lights the next basket slot, and a full basket becomes one milk
 * point. A caught bomb or the time limit ends the round in gameOver, which pays out milk and shows
 * the result panel. initGame resets all counters and timers, and it serves both the first start
 * and every restart.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class fruitPanel : uiPanelBase {
	public Transform returnBtn;
	public Transform puseBtn;

	public List<Transform> fruitSponPosRoot;
	public List<Transform> allImage;
	public List<Transform> LanZiFruits;

	/// <summary>
	/// Round length in seconds; with 0.2 added per heartbeat this is about 450 ticks.
	/// </summary>
	private float gameTime = 90f;

	Avatar avatar;

	AI aI;
	OPContral oPContral;

	/// <summary>
	/// Heartbeat timer ID; gameOver sets it to 0, and gameOver uses 0 to tell that the round has
	/// already ended.
	/// </summary>
	int timerID;

	int cur_value;
	int cur_fruit_index;

	/// <summary>
	/// Live bomb instance; creatFruit keeps it non-null from spawn until its fall tween ends, so
	/// only one bomb exists at a time.
	/// </summary>
	Transform zhadan;

	public Transform settingPanel;
	public Transform settingPanel_goHomeBtn;
	public Transform settingPanel_reStartBtn;
	public Transform settingPanel_goOnBtn;
	public Transform tishi;

	float cur_PlayTime = 0;

	int score = 0;
	int milkCount = 0;

	public RectTransform bar;
	public Text scoreText;
	public Text milkCountText;
	public Text addMilk;

	public MilkPanel_settingPanel MilkPanel_Setting;

	/// <summary>
	/// Full width of the time bar, read once in Start.
	/// </summary>
	private float max_expValue;
	Transform daijishi;

	public override void Start () {
		avatar = (Avatar)(GameManager.entityManager.Player);
		aI = avatar.OBJ.gameObject.GetComponent<AI> ();
		showUIHeidScene = true;
		oPContral = aI.transform.GetComponent<OPContral> ();
		base.Start ();
		daijishi = transform.Find ("倒计时");
		EventInterface.AddOnEvent (returnBtn, Click);
		if (settingPanel == null) {
			settingPanel = transform.parent.Find ("settingPanel");
		}
		settingPanel_goHomeBtn = settingPanel.Find ("goHome");
		settingPanel_reStartBtn = settingPanel.Find ("reStartBtn");
		settingPanel_goOnBtn = settingPanel.Find ("GoOnBtn");

		MilkPanel_Setting = settingPanel.GetComponent <MilkPanel_settingPanel> ();

		// This must be read before initGame, which shrinks the bar to zero width.
		max_expValue = bar.sizeDelta.x;
		EventInterface.AddOnEvent (puseBtn, Click);
		EventInterface.AddOnEvent (settingPanel_goHomeBtn, settingPanel_Click);
		EventInterface.AddOnEvent (settingPanel_reStartBtn, settingPanel_Click);
		EventInterface.AddOnEvent (settingPanel_goOnBtn, settingPanel_Click);

		initGame ();
	}

	private void settingPanel_Click(Transform tr){
		audioManager.GetInstance ().PlayButtonClick ();
		// Time scale is restored first, because pausing set it to 0 and every option here leaves
		// the paused state.
		Time.timeScale = 1;
		if (tr == settingPanel_goHomeBtn) {//返回主界面
			Destroy (gameObject);
		} else if (tr == settingPanel_reStartBtn) {//重新开始
			initGame ();
			settingPanel.gameObject.SetActive (false);
		} else if (tr == settingPanel_goOnBtn) {//继续
			settingPanel.gameObject.SetActive (false);
			// Resuming restarts the heartbeat and each spawn timer that has been created, meaning
			// a nonzero ID.
			timerManager.GetInstance ().RestartTimer (transform, timerID);
			if (firstTime != 0) {
				timerManager.GetInstance ().RestartTimer (transform, firstTime);
			}
			if (twoTime != 0) {
				timerManager.GetInstance ().RestartTimer (transform, twoTime);
			}
			if (threeTime != 0) {
				timerManager.GetInstance ().RestartTimer (transform, threeTime);
			}
		} 
	}

	int ticks;
	/// <summary>
	/// Cancels every live timer and zeroes all counters before starting a new heartbeat, so a
	/// restart leaves no old spawner running. The heartbeat uses the same 4 s value as the timer
	/// that hides the countdown.
	/// </summary>
	void initGame(){
		if (this.timerID != 0) {
			timerManager.GetInstance ().cancelTimer (transform, this.timerID);
		}
		if (firstTime != 0) {
			timerManager.GetInstance ().cancelTimer (transform, firstTime);
		}
		if (twoTime != 0) {
			timerManager.GetInstance ().cancelTimer (transform, twoTime);
		}
		if (threeTime != 0) {
			timerManager.GetInstance ().cancelTimer (transform, threeTime);
		}

		cur_PlayTime = 0;

		firstTime = 0;
		twoTime = 0;
		threeTime = 0;
		score = 0;
		milkCount = 0;
		cur_fruit_index = 0;
		ticks = 0;
		scoreText.text = score + string.Empty;
		milkCountText.text = milkCount + string.Empty;
		this.timerID = timerManager.GetInstance ().addTimer(transform, 4, 0.2f, heartbeat);
		daijishi.gameObject.SetActive (true);

		audioManager.GetInstance().PlaySoundEffect("music/eff/321开始");
		 timerManager.GetInstance ().addTimer (transform, 4, (int timerID, object[] userData) => {
			daijishi.gameObject.SetActive (false);
		});

		// getCurExpValue(0) is 0, so the bar starts empty.
		bar.sizeDelta = new Vector2 (getCurExpValue (0), bar.sizeDelta.y);

		for (int i = 0; i < LanZiFruits.Count; i++) {
			LanZiFruits [i].gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Grows the bar linearly with elapsed time. For example, a max of 600 at 45 s gives 600 * 45 /
	/// 90 = 300.
	/// </summary>
	private float getCurExpValue(float ti){
		return max_expValue * (ti / gameTime);
	}

	/// <summary>
	/// Result state: the resume button is hidden and restart is shown, and the panel gets the final
	/// score and milk count.
	/// </summary>
	private void RestartOP(){
		settingPanel_goOnBtn.gameObject.SetActive (false);
		settingPanel_reStartBtn.gameObject.SetActive (true);
		MilkPanel_Setting.showOver (score,milkCount);
	}

	/// <summary>
	/// Freezes game time and pauses the heartbeat; Click shows the settings panel before calling
	/// this.
	/// </summary>
	private void puseOP(){
		Time.timeScale = 0;
		timerManager.GetInstance ().PuseTimer (transform, timerID);
		settingPanel_goOnBtn.gameObject.SetActive (true);
		settingPanel_reStartBtn.gameObject.SetActive (true);

		MilkPanel_Setting.showPause (score);
	}

	/// <summary>
	/// The guard keeps the payout from running twice when both the bomb's delayed timer and the
	/// time limit call this.
	/// </summary>
	private void gameOver(){
		if (timerID == 0) {//已结束（时间到后炸弹的延时结束）
			return;
		}
		GetInstance<ADManager>.Instance().showInter();

		timerManager.GetInstance ().cancelTimer (transform, timerID);
		timerManager.GetInstance ().cancelTimer (transform, firstTime);
		timerManager.GetInstance ().cancelTimer (transform, twoTime);
		timerManager.GetInstance ().cancelTimer (transform, threeTime);

		settingPanel.gameObject.SetActive (true);

		timerID = 0;

		// Each milk point gives 3 happiness and 1 coin, so 4 milk gives 12 happiness and 4 coins.
		// The same count is also added to a per-day PlayerPrefs tally whose key combines the
		// daily-task gold key and the stored day value.
		avatar.happy += milkCount * 3;
		avatar.coin += milkCount;
		PlayerPrefs.SetInt (MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt (MeiRiTaskManager.instance.dayKey), PlayerPrefs.GetInt (MeiRiTaskManager.instance.miniGamGetGoldKey + "|" + PlayerPrefs.GetInt (MeiRiTaskManager.instance.dayKey)) + milkCount);

		avatar.writeToDB (null);

		RestartOP ();
	}

	/// <summary>
	/// Each 0.2 s tick counts up, lets doLogic switch spawn rate at fixed ticks, grows the bar, and
	/// ends the round once elapsed time reaches gameTime.
	/// </summary>
	void heartbeat(int _timerID, object[] args)
	{
		ticks++;

		doLogic ();
		cur_PlayTime += 0.2f;
		bar.sizeDelta = new Vector2 (getCurExpValue(cur_PlayTime), bar.sizeDelta.y);
		if (cur_PlayTime >= gameTime) {
			gameOver ();
		}
	}

	int firstTime;
	int twoTime;
	int threeTime;

	/// <summary>
	/// Spawn rate steps up with ticks: tick 1 starts one fruit per second, tick 50 (about 10 s in)
	/// starts two per second, and tick 100 (about 20 s in) starts five per second. Each stage
	/// cancels the previous spawner so that only one runs.
	/// </summary>
	void doLogic(){
		if (ticks == 1) {
			firstTime = timerManager.GetInstance ().addTimer (transform, 0, 1, (int timerID, object[] args) => {
				creatFruit ();
			});
		} else if (ticks == 50) {
			timerManager.GetInstance ().cancelTimer (transform, firstTime);
			twoTime = timerManager.GetInstance ().addTimer (transform, 0, 0.5f, (int timerID, object[] args) => {
				creatFruit ();
			});
		} else if (ticks == 100) {
			timerManager.GetInstance ().cancelTimer (transform, twoTime);
			threeTime = timerManager.GetInstance ().addTimer (transform, 0, 0.2f, (int timerID, object[] args) => {
				creatFruit ();
			});
		}
	}

	/// <summary>
	/// Index 3 of allImage is the bomb prefab. If a bomb is already live, the pick is redrawn by
	/// recursion.
	/// </summary>
	void creatFruit(){
		int index = UnityEngine.Random.Range (0, allImage.Count);
		if (zhadan != null && index == 3) {
			print (zhadan);
			creatFruit ();
			return;
		}

		Transform fruit = Instantiate (allImage [index]);
		// Stripping the clone suffix keeps the prefab's own name, which lanzi parses as an integer
		// to tell getFruit what was caught.
		fruit.name = fruit.name.Replace ("(Clone)", string.Empty);
		if (index == 3) {
			zhadan = fruit;
			fruit.gameObject.SetActive (false);
		}
		int spos = UnityEngine.Random.Range (0, fruitSponPosRoot.Count);
		fruit.SetParent (fruitSponPosRoot [spos], false);
		// Starts 100 units above the chosen spawn point.
		fruit.localPosition += new Vector3 (0, 100f, 0);
		// The bomb stays hidden for 1.5 s while tishi marks its spawn column, then falls like a
		// fruit. Clearing zhadan when its tween is killed allows the next bomb.
		if (index == 3) {
			tishi.gameObject.SetActive (true);
			tishi.localPosition = fruitSponPosRoot [spos].localPosition;

			timerManager.GetInstance ().addTimer (1.5f, (int timerID, object userData) => {
				tishi.gameObject.SetActive (false);
				fruit.gameObject.SetActive (true);
				fruit.DORotate (new Vector3 (0, 0, index * 180), 1, RotateMode.Fast);
				// Falls to local y -700 in 1 s. DOTween also fires OnKill when the tween
				// completes, so the object is destroyed whether it lands or is cut short.
				fruit.DOLocalMoveY (-700, 1).SetEase (Ease.Linear).OnKill (() => {
					Destroy (fruit.gameObject);
					zhadan = null;
				});
			});

		} else {
			fruit.DORotate (new Vector3 (0, 0, index * 180), 1, RotateMode.Fast);
			fruit.DOLocalMoveY (-700, 1).SetEase (Ease.Linear).OnKill (() => {
				Destroy (fruit.gameObject);
			});
		}
	}

	/// <summary>
	/// The pause button shows the settings panel first, and then puseOP fills it with the pause
	/// state.
	/// </summary>
	void Click(Transform tr){
		audioManager.GetInstance ().PlayButtonClick ();

		if (tr == returnBtn) {
			Destroy (gameObject);
		} else if (tr == puseBtn) {
			settingPanel.gameObject.SetActive (true);
			puseOP ();
		}
	}

	public GameObject baozhaFX;

	/// <summary>
	/// lanzi passes the caught object's parsed name. A 4 empties the basket and ends the round
	/// after a 0.5 s explosion; any other value scores one point and fills a basket slot.
	/// </summary>
	public void getFruit(int index){
		if (index == 4) {//炸弹
			KBEngine.Event.fireOut ("catAnimShowCb", "fail");
			cur_fruit_index = 0;

			for (int i = 0; i < LanZiFruits.Count; i++) {
				LanZiFruits [i].gameObject.SetActive (false);
			}

			baozhaFX.SetActive(true);

			audioManager.GetInstance ().PlaySoundEffect ("music/eff/炸弹");

			// If time ran out during this delay, gameOver's timerID guard makes this call do
			// nothing.
			timerManager.GetInstance().addTimer(.5f,(int timerID, object userData) =>{
				baozhaFX.SetActive (false);
				gameOver ();
			});
		} else {
			cur_value++;

			score += 1;

			scoreText.text = score + string.Empty;
			addFruie ();
		}

	}

	/// <summary>
	/// Lights basket slots in order. Once every slot is lit (with 5 slots, on the 5th catch), the
	/// basket empties into one milk point and the milk label flashes.
	/// </summary>
	private void addFruie(){
		LanZiFruits [cur_fruit_index].gameObject.SetActive (true);
		cur_fruit_index += 1;

		if (cur_fruit_index >= LanZiFruits.Count) {
			cur_fruit_index = 0;

			print ("+1");

			// Snapping to opaque first means the 2 s fade-out always starts from full.
			addMilk.DOFade (1, 0);
			addMilk.DOFade (0, 2);

			milkCount += 1;
			milkCountText.text = milkCount + string.Empty;

			KBEngine.Event.fireOut ("catAnimShowCb", "get");

			for (int i = 0; i < LanZiFruits.Count; i++) {
				LanZiFruits [i].gameObject.SetActive (false);
			}
		}
	}
}
