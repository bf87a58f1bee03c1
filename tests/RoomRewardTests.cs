/*
 * Plays a new save through the reward spots reached with the arrow buttons (a wheel paid with gems
 * or an ad, a TV, a microwave, a rocket fed with oil, a pumpkin patch), plus the language setting,
 * and checks each payout against the save. Go moves between floors. Save snapshots coins, gems and
 * the summed inventory count before and after an action. Stopped reads the prize from the wheel's
 * final angle, so a spin's payout is predicted without fixing the random outcome. TaskKey reads
 * the daily counters several spots raise, and Restart proves what was written survives a reload.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomRewardTests : GameTest
{
    /// <summary>
    /// Path prefixes for the two reward panels; tests append child names to them.
    /// </summary>
    const string Wheel = "Canvas/zhuanpanPanel/";
    const string Rocket = "Canvas/huojianPanel/";

    // floors go up with the right arrow, down with the left one (1 → 6 → 5)
    static void Go(string arrow, int taps)
    {
        // Each tap is followed by 0.6 s of engine time before the next; from a new player, two
        // right taps reach the scene3 objects, one right tap scene2, one left tap scene6 and two
        // left taps scene5.
        for (int i = 0; i < taps; i++)
        {
            Engine.Tap("Canvas/" + arrow);
            Engine.Run(0.6f);
        }
    }

    static int TaskKey(string key)
    {
        // Daily counters are stored per day: the key gets "|" and the int saved under dayKey
        // appended, so key "k" with a day value of 4 reads "k|4", and a counter never written
        // reads 0.
        return PlayerPrefs.GetInt(key + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey));
    }

    // (coin, gem, items) the wheel's prize adds: the one under the pointer, straight up
    static (int, int, int) Stopped()
    {
        // The index comes from the final z rotation: (360 − z) is brought into 0..360, split into
        // 45° slots and rounded, then taken mod 8 because angles near a full turn round up to 8; z
        // = 90 gives 270 / 45 = 6, while z = 20 gives 340 / 45 ≈ 7.6, rounded to 8, which wraps to
        // slot 0.
        float z = GameObject.Find(Wheel + "root/zhuanpan").transform.eulerAngles.z;
        ZpGeft g = GameObject.Find("Canvas/zhuanpanPanel").GetComponent<zhuanpanPanel>().allGeft[(int)System.Math.Round(((360 - z) % 360 + 360) % 360 / 45) % 8];
        // Only an itemName equal to one of the two money strings, or starting with a digit,
        // counts; any other prize adds nothing to the three totals Save compares.
        return (g.itemName == "金币" ? g.itemCount : 0, g.itemName == "宝石" ? g.itemCount : 0, char.IsDigit(g.itemName[0]) ? g.itemCount : 0);
    }

    static (int, int, int) Save()
    {
        // Items are compared as the sum of all stack counts, so a prize that grows an existing
        // stack and one that opens a new entry both raise it by the count.
        return (Player.coin, Player.gem, Player.localInventory.Sum(i => i.itemCount));
    }

    static void Spin(string button)
    {
        Engine.Tap(Wheel + button);
        // Five seconds run after the tap, and the tests read the angle only afterwards, treating
        // the wheel as stopped by then.
        Engine.Run(5f);
    }

    [Fact]
    public void PaidSpinsCost3Then5Then10GemsAndPayWhatTheWheelStopsOn()
    {
        NewPlayer();
        Go("右移动", 2);
        // 100 gems cover all three paid spins, 3 + 5 + 10 = 18, leaving 82 plus any gem prizes.
        Player.gem = 100;
        Engine.Tap("scene3/转盘");
        Engine.Run(1f);
        // The price rises with each paid spin of the day, and every prize is checked against the
        // slot under the pointer, not a fixed outcome.
        foreach (int cost in new[] { 3, 5, 10 })
        {
            var (coin, gem, items) = Save();
            Spin("playeBtn");
            var (c, g, n) = Stopped();
            Assert.Equal((coin + c, gem - cost + g, items + n), Save());
        }
        // After the third paid spin the panel offers nextDay instead of its play button.
        string wheel = Engine.Show("Canvas/zhuanpanPanel");
        Assert.Contains("nextDay", wheel);
        Assert.DoesNotContain("playeBtn", wheel);
        Restart();
        // The spin count of 3 was saved under cur_play_zhuanpanPanel and is read back after the
        // reload.
        Assert.Equal(3, PlayerPrefs.GetInt("cur_play_zhuanpanPanel"));
    }

    [Fact]
    public void PaidSpinWithoutTheGemsOpensTheGoldStoreAndDoesNotTurn()
    {
        NewPlayer();
        Go("右移动", 2);
        // 2 gems are one short of the first spin's 3.
        Player.gem = 2;
        Engine.Tap("scene3/转盘");
        Engine.Run(1f);
        Spin("playeBtn");
        Assert.Equal(2, Player.gem);
        // A zero angle shows the wheel never turned, and the spin counter stays at 0.
        Assert.Equal(0f, GameObject.Find(Wheel + "root/zhuanpan").transform.eulerAngles.z);
        Assert.Contains("storePanelGold", Engine.Show("Canvas"));
        Assert.Equal(0, PlayerPrefs.GetInt("cur_play_zhuanpanPanel"));
    }

    [Fact]
    public void AnAdSpinPaysThePrizeTheWheelStopsOn()
    {
        NewPlayer();
        Go("右移动", 2);
        Engine.Tap("scene3/转盘");
        Engine.Run(1f);
        var (coin, gem, items) = Save();
        // yesBtn spins for an ad, so gems move only by the prize.
        Spin("yesBtn");
        var (c, g, n) = Stopped();
        Assert.Equal((coin + c, gem + g, items + n), Save());
    }

    [Fact]
    public void TvAdRewardLandsOnceThenTheTvCountsDown()
    {
        NewPlayer();
        Go("右移动", 2);
        var before = Save();
        Engine.Tap("scene3/电视");
        Engine.Run(1f);
        // The daily TV counter rises on opening the panel, before the ad is watched.
        Assert.Equal(1, TaskKey(MeiRiTaskManager.instance.dianshijiKey));
        Engine.Tap("Canvas/openTVPanel/yesBtn");
        Engine.Run(1f);
        var after = Save();
        Assert.NotEqual(before, after);
        Assert.Contains("itemText", Engine.Show("Canvas/GetItemPanel"));
        Engine.Tap("Canvas/GetItemPanel/getBtn");
        Engine.Run(1f);

        Engine.Tap("scene3/电视");
        Engine.Run(2f);
        // After 2 s of engine time the countdown reads 00:09:5x, a lock of about ten minutes,
        // during which yesBtn pays nothing and opens no GetItemPanel.
        Assert.Matches("showTime \"00:09:5\\d\"", Engine.Show("Canvas/openTVPanel"));
        Engine.Tap("Canvas/openTVPanel/yesBtn");
        Engine.Run(1f);
        Assert.Equal(after, Save());
        Assert.DoesNotContain("GetItemPanel", Engine.Show("Canvas"));
    }

    [Fact]
    public void MicrowaveAdGivesCheeseThenCountsDown()
    {
        NewPlayer();
        Go("右移动", 1);
        Engine.Tap("scene2/微波炉");
        Engine.Run(1f);
        Engine.Tap("Canvas/openWeiBoLuPanel/yesBtn");
        Engine.Run(1f);
        // Item 10022 is the single reward; its count stays 1 through the second, counted-down tap
        // below.
        Assert.Equal(1, Count(10022));
        Assert.Equal(1, TaskKey(MeiRiTaskManager.instance.weiboluKey));
        Assert.Contains("itemText \"奶酪 X1\"", Engine.Show("Canvas/GetItemPanel"));
        Engine.Tap("Canvas/GetItemPanel/getBtn");
        Engine.Tap("scene2/微波炉");
        Engine.Run(2f);
        Assert.Contains("showTime \"00:09:5", Engine.Show("Canvas/openWeiBoLuPanel"));
        Engine.Tap("Canvas/openWeiBoLuPanel/yesBtn");
        Engine.Run(1f);
        Assert.Equal(1, Count(10022));
    }

    [Fact]
    public void RocketWithEnoughOilTakesItAndTheOpenedBoxPaysIntoTheSave()
    {
        NewPlayer();
        var (coin, gem, items) = Save();
        // A new player's oil covers the launch: all of it is taken, leaving 0, and the rocket flag
        // is set.
        Engine.Tap("Canvas/oilBtn");
        Engine.Run(1f);
        Assert.Equal(0, Player.oil);
        Assert.True(GameManager.instance.ishuojian);
        string boxes = Engine.Show(Rocket + "boxs");
        // At a new player's level the box row reaches 2 and not 3; at level 15 the oil test below
        // sees 8.
        Assert.Contains("2", boxes);
        Assert.DoesNotContain("3", boxes);

        Engine.Tap(Rocket + "boxs/1");
        Engine.Run(1.5f);
        Engine.Tap(Rocket + "boxPanel/1");
        Engine.Run(2f);
        // Cards are taken from 4 down to 1; each card above the first vanishes once tapped, and
        // taking the last closes the panel and clears the flag.
        for (int card = 4; card > 0; card--)
        {
            Engine.Tap(Rocket + "getPanel/" + card + "/1");
            Engine.Run(2f);
            if (card > 1) Assert.Null(GameObject.Find(Rocket + "getPanel/" + card));
        }
        Assert.DoesNotContain("huojianPanel", Engine.Show("Canvas"));
        Assert.False(GameManager.instance.ishuojian);
        Assert.Equal(1, TaskKey(MeiRiTaskManager.instance.huojianKey));

        Restart();
        Assert.Equal(0, Player.oil);
        // The box paid 30 to 59 coins, 2 or 3 gems, one inventory item and exactly one decoration
        // or clothing item, all still there after the reload.
        Assert.InRange(Player.coin - coin, 30, 59);
        Assert.InRange(Player.gem - gem, 2, 3);
        Assert.Equal(items + 1, Player.localInventory.Sum(i => i.itemCount));
        Assert.Single(Player.buyDecorateItemList.Concat(Player.buyClothesItemList));
    }

    [Fact]
    public void RocketBoxWithoutGemsShowsNoGemCardAndStillGivesItsDecoration()
    {
        NewPlayer();
        int gem = Player.gem;
        Engine.Tap("Canvas/oilBtn");
        Engine.Run(1f);
        // Overwrites entry 2 of pipiboxlist once the panel exists and before a box is opened, so
        // the opened box reads this row; with it card 4 never shows, only three cards are taken
        // and gems stay unchanged.
        GameObject.Find("Canvas/huojianPanel").GetComponent<huojianPanel>().pipiboxlist[2] = "1\t30\t0\t10000\t10001\t10002\t10003\t10005";
        Engine.Tap(Rocket + "boxs/1");
        Engine.Run(1.5f);
        Engine.Tap(Rocket + "boxPanel/1");
        Engine.Run(2f);
        Assert.False(Shown(Rocket + "getPanel/4"));
        for (int card = 3; card > 0; card--)
        {
            Engine.Tap(Rocket + "getPanel/" + card + "/1");
            Engine.Run(2f);
        }
        Assert.DoesNotContain("huojianPanel", Engine.Show("Canvas"));
        Assert.Equal(gem, Player.gem);
        Assert.Single(Player.buyDecorateItemList.Concat(Player.buyClothesItemList));
    }

    [Fact]
    public void RocketWithoutEnoughOilShowsNeedOilOnceAndHigherBoxesOpenWithLevel()
    {
        NewPlayer();
        Go("左移动", 1);
        Player.oil = 9;
        // Two taps with no time between them must still raise a single NeedOil panel, and the 9
        // oil is not spent.
        Engine.Tap("scene6/球/星球/火箭");
        Engine.Tap("scene6/球/星球/火箭");
        Engine.Run(1f);
        Assert.Equal(9, Player.oil);
        string canvas = Engine.Show("Canvas");
        Assert.Single(canvas.Split('\n'), l => l.Trim() == "NeedOil");
        Assert.DoesNotContain("huojianPanel", canvas);
        Engine.Tap("Canvas/NeedOil/CloseBtn");
        Engine.Run(1f);
        Assert.DoesNotContain("NeedOil", Engine.Show("Canvas"));
        Assert.False(GameManager.instance.ishuojian);

        // 10 oil launches; at level 15 boxes up to 8 show, the suo3 lock is gone and suo4 remains.
        Player.oil = 10;
        Player.level = 15;
        Engine.Tap("scene6/球/星球/火箭");
        Engine.Run(1f);
        string boxes = Engine.Show(Rocket + "boxs");
        Assert.Contains("8", boxes);
        Assert.DoesNotContain("9", boxes);
        Assert.DoesNotContain("suo3", Engine.Show("Canvas/huojianPanel"));
        Assert.Contains("suo4", Engine.Show("Canvas/huojianPanel"));
    }

    [Fact]
    public void RipePumpkinIsPickedIntoTheInventoryAndThePatchCountsDownAgain()
    {
        NewPlayer();
        Go("左移动", 2);
        // the patch counts down on the real clock, from two hours
        Assert.Matches("syText \"1(20:0|19:\\d+)\"", Engine.Show("scene5/南瓜地"));
        // The pattern accepts 120:0x or 119:xx, a countdown just begun, and no getBtn shows while
        // it runs.
        Assert.DoesNotContain("getBtn", Engine.Show("scene5/南瓜地"));

        // A value of 1 under nanguatime0 makes the patch ready after the reload, so getBtn
        // appears.
        PlayerPrefs.SetInt("nanguatime0", 1);
        Restart();
        Go("左移动", 2);
        Engine.Tap("scene5/南瓜地/getBtn");
        Engine.Run(1f);
        Assert.Equal(1, Count(10006));
        Assert.Equal(1, TaskKey(MeiRiTaskManager.instance.getNanGuaKey));
        // Picking also records showInterteristalAd in TT_AD.calls, and the patch starts its
        // two-hour count again.
        Assert.Contains("showInterteristalAd", Toutiao.TT_AD.calls);
        string patch = Engine.Show("scene5/南瓜地");
        Assert.Matches("syText \"1(20:0|19:\\d+)\"", patch);
        Assert.DoesNotContain("getBtn", patch);
    }

    [Fact]
    public void EnglishChosenInTheSettingsIsTheLanguageTheGameReadsItsStringsIn()
    {
        NewPlayer();
        // getInfo(7) returns the Chinese string before the switch and "Unlock level" after, so it
        // reads the chosen language on each call.
        Assert.Equal("解锁等级", otherInfo.getInfo(7));
        Engine.Tap("Canvas/settingBtn");
        Engine.Run(1f);
        Engine.Tap("Canvas/settingPanel/languageBtn");
        Engine.Run(1f);
        Engine.Tap("Canvas/SeleLanguePanel/enTransform");
        Engine.Run(1f);
        Assert.Equal("Unlock level", otherInfo.getInfo(7));

        Restart();
        // The choice is saved under CurLanguage, and the reopened panel marks enTransform with a
        // sele child.
        Assert.Equal("English", PlayerPrefs.GetString("CurLanguage"));
        Engine.Tap("Canvas/settingBtn");
        Engine.Run(1f);
        Engine.Tap("Canvas/settingPanel/languageBtn");
        Engine.Run(1f);
        Assert.Contains("enTransform\n    sele", Engine.Show("Canvas/SeleLanguePanel"));
        Assert.Equal("Unlock level", otherInfo.getInfo(7));
    }
}
