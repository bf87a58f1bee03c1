/*
 * Tests the daily sign-in, the daily prize button and the three daily tasks by forging the save's
 * day keys in PlayerPrefs and restarting, so that the start sees a new day. NextDay writes
 * yesterday's day of the month as the save day and sets the last sign-in day and the streak. It
 * lets the test seed keys for the coming day number, mrddDay + 1, then restarts; StartNextDay
 * first gets a new player past the start panel. Assertions read the sign-in panel's height, button
 * states, currencies, owned-item counts and the panels shown, and a Restart on the same day checks
 * that each reward lands once.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyTests : GameTest
{
    /// <summary>
    /// Day of the month `days` days back, the form the save's day keys hold; e.g. on the 1st,
    /// Ago(1) is the last day of the month before.
    /// </summary>
    static int Ago(int days) => DateTime.Now.AddDays(-days).Day;

    static Button Day(int i) => GameObject.Find("Canvas/ggTr/day" + i).GetComponent<Button>();

    /// <summary>
    /// 0 while the sign-in panel is open and 618 once it has moved away, as the assertions check to
    /// one decimal.
    /// </summary>
    static float SignInY => GameObject.Find("Canvas/ggTr").transform.localPosition.y;

    /// <summary>
    /// Owned decorations plus owned clothes, so a prize item adds one here.
    /// </summary>
    static int Owned => Player.buyDecorateItemList.Count + Player.buyClothesItemList.Count;

    // The save's day keys say yesterday (the last sign-in `ago` days back, after `streak` days in a row);
    // `set` puts keys of the new day (its number given) before the game starts again.
    void NextDay(int streak = 1, int ago = 1, Action<int> set = null)
    {
        PlayerPrefs.SetInt("saveday", Ago(1));
        PlayerPrefs.SetInt("qiandaoday", Ago(ago));
        PlayerPrefs.SetInt("qiandaojd", streak);
        // mrddDay still holds the previous day's number, so +1 is the number the coming day will
        // use; the keys must be written before Restart for that start to read them.
        set?.Invoke(PlayerPrefs.GetInt("mrddDay") + 1);
        Restart();
    }

    void StartNextDay(int streak = 1, int ago = 1, Action<int> set = null)
    {
        Start();
        Engine.Tap("Canvas/newPlayerPanel/startBtn");
        NextDay(streak, ago, set);
    }

    [Fact]
    public void TheSignInOpensOnANewDayAndItsRewardLandsOnce()
    {
        StartNextDay(streak: 1);
        Assert.Equal(0f, SignInY, 1);
        // With a streak of 1, only day2's button is enabled, and day1's child 2 is active.
        Assert.True(Day(2).enabled);
        Assert.False(Day(1).enabled || Day(3).enabled);
        Assert.True(Day(1).transform.GetChild(2).gameObject.activeSelf);

        int gem = Player.gem;
        Engine.Tap("Canvas/ggTr/day2");
        Engine.Tap("Canvas/getRoot/getBtn");
        Engine.Run(1f);
        // Day 2 gives 5 gems, moves the panel away, closes getRoot and raises the streak to 2.
        Assert.Equal(gem + 5, Player.gem);
        Assert.Equal(618f, SignInY, 1);
        Assert.DoesNotContain("getRoot", Engine.Show("Canvas"));
        Assert.Equal(2, PlayerPrefs.GetInt("qiandaojd"));

        // A restart on the same day neither reopens the sign-in nor pays it again.
        Restart();
        Assert.Equal(618f, SignInY, 1);
        Assert.Equal(gem + 5, Player.gem);
    }

    [Fact]
    public void ARewardedVideoDoublesTheSignIn()
    {
        StartNextDay(streak: 0);
        int coin = Player.coin;
        Engine.Tap("Canvas/ggTr/day1");
        // Streak 0 offers day1; taking it through adBtn gives 100 coins and makes the streak 1.
        Engine.Tap("Canvas/getRoot/adBtn");
        Engine.Run(1f);
        Assert.Equal(coin + 100, Player.coin);
        Assert.Equal(618f, SignInY, 1);
        Assert.Equal(1, PlayerPrefs.GetInt("qiandaojd"));
    }

    [Fact]
    public void AMissedDayRestartsTheStreakItemsAndTheGrandPrizeLandAndItEndsAfter21()
    {
        // A last sign-in two days back breaks the streak: qiandaojd is reset to 0 and day1 is
        // offered instead of day5.
        StartNextDay(streak: 4, ago: 2);
        Assert.True(Day(1).enabled);
        Assert.False(Day(5).enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("qiandaojd"));

        // Streak 2 offers day3, whose reward of two 10029 shows as 2 under icons.
        NextDay(streak: 2);
        int fish = Count(10029);
        Engine.Tap("Canvas/ggTr/day3");
        Assert.Contains("icons\n    2\n", Engine.Show("Canvas/getRoot"));
        Engine.Tap("Canvas/getRoot/getBtn");
        Assert.Equal(fish + 2, Count(10029));

        // Day 7 pays 100 coins, 20 gems and two 10013 together, then the streak returns to 0.
        NextDay(streak: 6);
        int coin = Player.coin, gem = Player.gem, cake = Count(10013);
        Engine.Tap("Canvas/ggTr/day7");
        Engine.Tap("Canvas/getRoot/getBtn");
        Assert.Equal((coin + 100, gem + 20, cake + 2), (Player.coin, Player.gem, Count(10013)));
        Assert.Equal(0, PlayerPrefs.GetInt("qiandaojd"));

        // With 21 in qiandaozjd the panel stays away on the next day.
        PlayerPrefs.SetInt("qiandaozjd", 21);
        NextDay();
        Assert.Equal(618f, SignInY, 1);
    }

    [Fact]
    public void TheDailyRewardButtonGivesItsPrizeOnceADay()
    {
        StartNextDay();
        int gem = Player.gem, owned = Owned, furniture = Player.buyDecorateItemList.Count;
        Engine.Tap("Canvas/meirijlBut");
        Assert.Contains("meiRiDajiangPanel", Engine.Show("Canvas"));
        // The prize is either a new item with no gems, or 15 or 30 gems with nothing new.
        Assert.True(Owned == owned + 1 && Player.gem == gem || Owned == owned && (Player.gem == gem + 15 || Player.gem == gem + 30));
        // gouwuchehongdiandian shows exactly when the prize was a decoration.
        Assert.Equal(Player.buyDecorateItemList.Count > furniture, Engine.Show("Canvas").Contains("gouwuchehongdiandian"));
        Engine.Tap("Canvas/meiRiDajiangPanel");

        (int, int) got = (Player.gem, Owned);
        // A second tap the same day shows Canvas/Tip; after a restart it opens no prize panel and
        // leaves gems and owned items as they were.
        Engine.Tap("Canvas/meirijlBut");
        Assert.NotNull(GameObject.Find("Canvas/Tip"));
        Restart();
        Engine.Tap("Canvas/meirijlBut");
        Assert.Equal(got, (Player.gem, Owned));
        Assert.DoesNotContain("meiRiDajiangPanel", Engine.Show("Canvas"));
    }

    [Fact]
    public void NextDayAPrizeAlreadyOwnedGivesGems()
    {
        StartNextDay();
        Engine.Tap("Canvas/meirijlBut");
        // Marks every listed decoration and clothing id as owned: each info line after the first
        // holds its id in its first tab-separated field.
        Player.buyDecorateItemList.AddRange(MeiRiTaskManager.instance.jiajiinfos.Skip(1).Select(l => int.Parse(l.Split('\t')[0])));
        Player.buyClothesItemList.AddRange(MeiRiTaskManager.instance.shipininfos.Skip(1).Select(l => int.Parse(l.Split('\t')[0])));
        NextDay();
        int gem = Player.gem, owned = Owned;
        Engine.Tap("Canvas/meirijlBut");
        Assert.Equal(owned, Owned);
        // An already owned prize turns into 15 gems with 重复获得1, or 30 gems with 重复获得2.
        Assert.Contains(Player.gem - gem, new[] { 15, 30 });
        Assert.Contains(Player.gem - gem == 15 ? "重复获得1" : "重复获得2", Engine.Show("Canvas/meiRiDajiangPanel"));
    }

    [Fact]
    public void AMilkedCowShowsTheTaskDoneAndItsRewardLandsOnce()
    {
        StartNextDay(set: day =>
        {
            // Seeds the new day's first task and its 15-coin reward under keys ending in that day
            // number.
            PlayerPrefs.SetInt("dayTask1|" + day, (int)MeiRiTaskType.挤牛奶1次);
            PlayerPrefs.SetInt("dayTaskJl1|" + day, (int)MeiRiTaskJiangLiType.金币15个);
        });
        Engine.Tap("Canvas/meiriBut");
        Assert.Contains("task1Valuetext \"0/1\"", Engine.Show("Canvas/meiriPanel"));
        int coin = Player.coin;
        // An unfinished task's get button pays nothing.
        Engine.Tap("Canvas/meiriPanel/getBut1");
        Assert.Equal(coin, Player.coin);
        Engine.Tap("Canvas/meiriPanel/backBut");

        Engine.Tap("Canvas/gameBtn");
        Engine.Run(1f);
        // The milk game played for 65 seconds, then goHome, completes the task.
        Engine.Tap("milkGameBtn");
        Engine.Run(65f);
        Engine.Tap("goHome");
        Engine.Tap("Canvas/MiNiGamePanel/returnBtn");
        Engine.Run(1f);
        // coin is read again after the game so that only the task reward is measured.
        coin = Player.coin;

        Engine.Tap("Canvas/meiriBut");
        Assert.Contains("task1Valuetext \"1/1\"", Engine.Show("Canvas/meiriPanel"));
        Engine.Tap("Canvas/meiriPanel/getBut1");
        Assert.Equal(coin + 15, Player.coin);
        // Once claimed, the button reads 已领取, and another tap after closing getPanel pays nothing
        // more.
        Assert.Contains("getBut1\n    0 \"已领取\"", Engine.Show("Canvas/meiriPanel"));
        Engine.Tap("Canvas/meiriPanel/getPanel");
        Engine.Tap("Canvas/meiriPanel/getBut1");
        Assert.Equal(coin + 15, Player.coin);
    }

    [Fact]
    public void TheGrandPrizeComesAfterAllThreeRewardsAreTaken()
    {
        MeiRiTaskType[] tasks = { MeiRiTaskType.弹钢琴1次, MeiRiTaskType.打开一次电视, MeiRiTaskType.打开1次微波炉 };
        // Progress keys in the same order as the tasks; each is set to 1 for the day so all three
        // are complete.
        string[] keys = { "gangqignkey", "dianshijikey", "weibolukey" };
        StartNextDay(set: day =>
        {
            for (int i = 0; i < 3; i++)
            {
                PlayerPrefs.SetInt("dayTask" + (i + 1) + "|" + day, (int)tasks[i]);
                PlayerPrefs.SetInt(keys[i] + "|" + day, 1);
            }
        });
        Engine.Tap("Canvas/meiriBut");
        int owned = Owned, gem = Player.gem;
        Engine.Tap("Canvas/meiriPanel/getBut1");
        Engine.Tap("Canvas/meiriPanel/getBut2");
        // With two rewards taken, dajiangBut gives nothing.
        Engine.Tap("Canvas/meiriPanel/dajiangBut");
        Assert.Equal(owned, Owned);
        Engine.Tap("Canvas/meiriPanel/getBut3");
        // gem is read again so the third reward's own payout is left out.
        gem = Player.gem;
        Engine.Tap("Canvas/meiriPanel/dajiangBut");
        // The grand prize is one new item or more gems; then dajiangBut and btnGuang under
        // meiriBut are gone, also after a restart.
        Assert.True(Owned == owned + 1 && Player.gem == gem || Owned == owned && Player.gem > gem);
        Assert.Contains("dajiangPanel", Engine.Show("Canvas/meiriPanel"));
        Assert.DoesNotContain("dajiangBut", Engine.Show("Canvas/meiriPanel"));
        Assert.DoesNotContain("btnGuang", Engine.Show("Canvas/meiriBut"));

        Restart();
        Engine.Tap("Canvas/meiriBut");
        Assert.DoesNotContain("dajiangBut", Engine.Show("Canvas/meiriPanel"));
        Assert.DoesNotContain("btnGuang", Engine.Show("Canvas/meiriBut"));
    }

    [Fact]
    public void ANewDayDrawsThreeTasksAndProgressCountsOnlyForItsDay()
    {
        StartNextDay(set: day =>
        {
            PlayerPrefs.SetInt("dayTask1|" + day, (int)MeiRiTaskType.挤牛奶1次);
            // Progress for the milking task stored under the day before does not count: the task
            // still shows 0/1.
            PlayerPrefs.SetInt("jinaikey|" + (day - 1), 1);
        });
        int day = PlayerPrefs.GetInt("mrddDay");
        // The first start was day 1 and the forged new day is day 2.
        Assert.Equal(2, day);
        MeiRiTaskManager m = MeiRiTaskManager.instance;
        var drawn = (m.task1, m.task2, m.task3, m.taskjl1, m.taskjl2, m.taskjl3);
        // The draw gives three distinct tasks and three distinct rewards, none of them 无.
        Assert.Equal(3, new[] { m.task1, m.task2, m.task3 }.Distinct().Count(t => t != MeiRiTaskType.无));
        Assert.Equal(3, new[] { m.taskjl1, m.taskjl2, m.taskjl3 }.Distinct().Count(t => t != MeiRiTaskJiangLiType.无));
        Engine.Tap("Canvas/meiriBut");
        Assert.Contains("task1Valuetext \"0/1\"", Engine.Show("Canvas/meiriPanel"));

        // A restart on the same day keeps the day number and redraws nothing.
        Restart();
        m = MeiRiTaskManager.instance;
        Assert.Equal(day, PlayerPrefs.GetInt("mrddDay"));
        Assert.Equal(drawn, (m.task1, m.task2, m.task3, m.taskjl1, m.taskjl2, m.taskjl3));
    }
}
