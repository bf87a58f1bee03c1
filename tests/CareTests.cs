/*
 * Drives the care routines end to end through the GameTest helpers. Each test starts a fresh save
 * with NewPlayer, sets stats or inventory on Player directly, then taps or drags scene paths and
 * runs seconds of frames. It then asserts on stats, inventory counts, the active tree from
 * Engine.Show and the daily-task counters kept in PlayerPrefs. Feeding, sleeping, bathing, hand
 * washing and the toilet are covered, along with how a pending need or sleep makes her refuse
 * food. Tap adds a second of frames after each tap, and Engine.Tap is used where no frames may
 * pass between taps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CareTests : GameTest
{
    /// <summary>
    /// Paths where the taps and Engine.Show find each panel; Tub is also the root of the soap, the
    /// shower and the bubble spots.
    /// </summary>
    const string Eat = "Canvas/Root_op/eatPanel";
    const string Drink = "Canvas/Root_op/drinkPanel";
    const string Bed = "Canvas/selpPanel";
    const string Wash = "Canvas-EffectUI/Root/WashHandsPanel";
    const string Tub = "scene1/浴缸";

    /// <summary>
    /// Daily-task counters are stored under the key plus "|" plus the current day number read from
    /// dayKey, so this reads only today's count; e.g. key K on day 2 is read from "K|2".
    /// </summary>
    static string TaskKey(string key)
    {
        return key + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey);
    }

    /// <summary>
    /// Counts soaped spots: a child of 泡泡 counts when its own first child is active, so 0 means no
    /// soap is left on her.
    /// </summary>
    static int Bubbles()
    {
        return GameObject.Find(Tub + "/猫/泡泡").transform.Cast<Transform>().Count(t => t.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void FoodDraggedToHerMouthRaisesHerStatsAndLeavesOneLess()
    {
        NewPlayer();
        // Two of item 10001 fill content/0 of the eat panel; 20000 is not listed there, so
        // content/1 is the shop button that follows the last food slot.
        Player.GetItenByID(10001, 2);
        Player.GetItenByID(20000);
        Player.eat = 50;
        Player.happy = 50;
        Tap("Canvas/吃饭");
        Tap("scene2/冰箱");
        Assert.Contains("open", Engine.Show("scene2/冰箱"));
        Assert.Contains("itemCount \"2\"", Engine.Show(Eat + "/content/0"));
        Assert.Contains("shopBtn", Engine.Show(Eat + "/content/1"));

        Engine.Drag(Eat + "/content/0/itemShowImage", "scene2/avatar/嘴");
        // From eat 50 and happy 50, one item dragged to 嘴 gives 58 and 54 (+8 and +4), and the
        // stack drops from 2 to 1.
        Engine.Run(1f);
        Assert.Equal(58, Player.eat);
        Assert.Equal(54, Player.happy);
        Assert.Equal(1, Count(10001));
        Assert.Contains("itemCount \"1\"", Engine.Show(Eat + "/content/0"));

        // A plain tap on the item feeds her too, 58 → 66; at 0 left the slot goes and the shop
        // button moves up to content/0.
        Tap(Eat + "/content/0/itemShowImage");
        Assert.Equal(66, Player.eat);
        Assert.Equal(0, Count(10001));
        Assert.Contains("shopBtn", Engine.Show(Eat + "/content/0"));

        Tap(Eat + "/closeBtn");
        // Closing the panel also closes the fridge, and the drink 20000 is untouched by feeding.
        Assert.DoesNotContain("eatPanel", Engine.Show("Canvas"));
        Assert.DoesNotContain("open", Engine.Show("scene2/冰箱"));
        Assert.Equal(1, Count(20000));
    }

    [Fact]
    public void TheDrinkCupboardListsDrinksItsShopButtonOpensTheDrinkStoreAndANeedToPoopRefusesFood()
    {
        NewPlayer();
        Player.GetItenByID(10000);
        Player.GetItenByID(20000);
        Tap("Canvas/吃饭");
        Tap("scene2/饮料柜");
        Assert.Contains("20000", Engine.Show(Drink + "/content/0"));
        // content/1 is the shop button after the one drink; it opens the gold store on its 药品 tab.
        Tap(Drink + "/content/1/shopBtn");
        Assert.Contains("药品", Engine.Show("Canvas/storePanelGold/root"));
        // An item gained while the store is open shows in the drink list once the store closes: 2
        // instead of 1.
        Player.GetItenByID(20000);
        Tap("Canvas/storePanelGold/CloseBtn");
        Assert.Contains("itemCount \"2\"", Engine.Show(Drink + "/content/0"));
        Tap(Drink + "/closeBtn");

        // At shit 20, a second of frames makes the toilet her need; food tapped then is refused,
        // so 10000 stays at 1.
        Player.shit = 20;
        Engine.Run(1f);
        Tap("scene2/冰箱");
        Tap(Eat + "/content/0/itemShowImage");
        Assert.Equal(1, Count(10000));
    }

    [Fact]
    public void GettingItemsAddsTheirCountToTheStack()
    {
        NewPlayer();
        // A second grant of the same id joins the existing stack: one inventory entry holding 3 +
        // 2 = 5.
        Player.GetItenByID(10000, 3);
        Player.GetItenByID(10000, 2);
        Assert.Single(Player.localInventory["itemID", "10000"]);
        Assert.Equal(5, Count(10000));
    }

    [Fact]
    public void LightsOffPutsHerToSleepAndHerSleepRisesUntilTheLightGoesOn()
    {
        NewPlayer();
        Player.sleep = 50;
        Tap("Canvas/睡觉");
        Tap("scene4/床");
        Assert.Contains("closeBtn", Engine.Show(Bed));
        // At sleep 50 the bed panel has no quick-sleep button; at 35, in
        // QuickSleepCostsTwoGemsElseOpensTheGoldStore, it has one.
        Assert.DoesNotContain("quickSleepBtn", Engine.Show(Bed));

        // closeBtn puts her to sleep; a minute asleep takes sleep from 50 to 54.
        Tap(Bed + "/closeBtn");
        Assert.True(Player.sleeping);
        Assert.Contains("deepSelpImage", Engine.Show(Bed));
        Engine.Run(60f);
        Assert.Equal(54, Player.sleep);

        // Awake again and back from the bed, the avatar shows on scene4 and a minute lowers sleep
        // from 54 to 52.
        Tap(Bed + "/openBtn");
        Assert.False(Player.sleeping);
        Tap(Bed + "/returnBtn");
        Assert.DoesNotContain("selpPanel", Engine.Show("Canvas"));
        Assert.Contains("60000", Engine.Show("scene4/avatar"));
        Engine.Run(60f);
        Assert.Equal(52, Player.sleep);
    }

    [Fact]
    public void ReturningFromTheBedAsleepLeavesHerAsleepOutOfSightAndRefusingFood()
    {
        NewPlayer();
        Player.GetItenByID(10001);
        Player.eat = 50;
        Tap("Canvas/睡觉");
        Tap("scene4/床");
        Tap(Bed + "/closeBtn");
        // Returning while asleep keeps her asleep and hides the avatar on scene4; food tapped on
        // floor 2 is then refused, so eat stays at 50.
        Tap(Bed + "/returnBtn");
        Assert.True(Player.sleeping);
        Assert.False(Shown("scene4/avatar"));
        Tap("Canvas/吃饭");
        Tap("scene2/冰箱");
        Tap(Eat + "/content/0/itemShowImage");
        Assert.Equal(50, Player.eat);
    }

    [Fact]
    public void QuickSleepCostsTwoGemsElseOpensTheGoldStore()
    {
        NewPlayer();
        Player.sleep = 35;
        Tap("Canvas/睡觉");
        Tap("scene4/床");
        // With enough gems quick sleep fills sleep from 35 to 100, leaves 18 gems and closes the
        // bed panel.
        Tap(Bed + "/quickSleepBtn");
        Assert.Equal(100, Player.sleep);
        Assert.Equal(18, Player.gem);
        Assert.DoesNotContain("selpPanel", Engine.Show("Canvas"));

        Player.sleep = 35;
        // With 1 gem quick sleep does nothing and opens the gold store on its 金币 tab instead; 床 is
        // tapped directly because she is still on floor 4.
        Player.gem = 1;
        Tap("scene4/床");
        Tap(Bed + "/quickSleepBtn");
        Assert.Equal(35, Player.sleep);
        Assert.Contains("金币", Engine.Show("Canvas/storePanelGold/root"));
    }

    [Fact]
    public void TheSleepTipUsesAPotionFromTheInventoryElseOpensTheDrinkStore()
    {
        NewPlayer();
        Player.GetItenByID(20003, 2);
        Player.sleep = 20;
        // At sleep 20, two seconds of frames bring up Canvas/睡觉Tip.
        Engine.Run(2f);
        Tap("Canvas/睡觉Tip");
        // The tip uses one 20003 from the inventory: sleep 20 + 50 = 70, one of the two left, and
        // both the tip and the head mark go.
        Assert.Equal(70, Player.sleep);
        Assert.Equal(1, Count(20003));
        Assert.DoesNotContain("睡觉Tip", Engine.Show("Canvas"));
        Assert.DoesNotContain("睡觉", Engine.Show("avatar/头顶"));

        // With an empty inventory the tip opens the 药品 tab of the store instead, and its free-ad
        // button sets sleep to 100.
        Player.localInventory.Clear();
        Player.sleep = 20;
        Engine.Run(2f);
        Tap("Canvas/睡觉Tip");
        Assert.Equal(20, Player.sleep);
        Assert.Contains("药品", Engine.Show("Canvas/storePanelGold/root"));

        Tap("Canvas/storePanelGold/root/药品/StoreFreeADBut");
        Assert.Equal(100, Player.sleep);
    }

    [Fact]
    public void SoapThenTheShowerLeaveHerCleanAndSetTheBathTask()
    {
        NewPlayer();
        Player.healthy = 20;
        // Health 20 makes the avatar dirty (脏) within a second; tapping the tub then takes 60000
        // out of scene1/avatar.
        Engine.Run(1f);
        Assert.Contains("脏", Engine.Show("scene1/avatar/60000"));
        Tap(Tub);
        Assert.DoesNotContain("60000", Engine.Show("scene1/avatar"));

        Engine.Drag(Tub + "/肥皂", Tub + "/猫/泡泡/0");
        Engine.Drag(Tub + "/肥皂", Tub + "/猫/泡泡/1");
        Assert.Equal(2, Bubbles());
        // Two soaped spots do not yet count as a bath.
        Assert.Equal(0, PlayerPrefs.GetInt(TaskKey(MeiRiTaskManager.instance.xizaoCountKey)));

        // The shower drag after soaping rinses all soap away, restores health to 100 and counts
        // one bath for today.
        Engine.Drag(Tub + "/花洒", 1.2f, 0, 3f);
        Engine.Run(1f);
        Assert.Equal(0, Bubbles());
        Assert.Equal(100, Player.healthy);
        Assert.Equal(1, PlayerPrefs.GetInt(TaskKey(MeiRiTaskManager.instance.xizaoCountKey)));

        // On floor 2 she is clean, and back on floor 1 the tub no longer holds 猫.
        Tap("Canvas/吃饭");
        Assert.Contains("60000", Engine.Show("scene2/avatar"));
        Assert.DoesNotContain("脏", Engine.Show("scene2/avatar"));
        Tap("Canvas/健康值");
        Assert.DoesNotContain("猫", Engine.Show(Tub));
    }

    [Fact]
    public void TheShowerOutsideABathDoesNothingAndEightSoapedSpotsEndTheBath()
    {
        NewPlayer();
        Player.healthy = 50;
        // With no bath under way the shower changes nothing: health stays 50 and no bath is
        // counted.
        Engine.Drag(Tub + "/花洒", 1.2f, 0, 3f);
        Engine.Run(1f);
        Assert.Equal(50, Player.healthy);
        Assert.Equal(0, PlayerPrefs.GetInt(TaskKey(MeiRiTaskManager.instance.xizaoCountKey)));

        Tap(Tub);
        // Seven soaped spots leave health alone; the eighth ends the bath by itself, setting
        // health to 100 and counting it without the shower.
        for (int i = 0; i < 7; i++) Engine.Drag(Tub + "/肥皂", Tub + "/猫/泡泡/" + i);
        Assert.Equal(50, Player.healthy);
        Engine.Drag(Tub + "/肥皂", Tub + "/猫/泡泡/7");
        Assert.Equal(100, Player.healthy);
        Assert.Equal(1, PlayerPrefs.GetInt(TaskKey(MeiRiTaskManager.instance.xizaoCountKey)));
    }

    [Fact]
    public void WashingHandsUnderRunningWaterCountsOnceEveryThreeHours()
    {
        NewPlayer();
        Player.healthy = 50;
        Tap("scene1/水池");
        // The hand-washing panel hides storeBtn from the whole screen until returnBtn.
        Assert.DoesNotContain("storeBtn", Engine.Show());
        // With the tap off, a hand held in the sink for 5 seconds washes nothing.
        Engine.Drag(Wash + "/左手", Wash + "/水槽");
        Engine.Run(5f);
        Assert.Equal(0, Player.lastClearnHandTime);

        // Tap on, but one second in the sink then pulling the hand away by (0, -300) is too short
        // and counts nothing.
        Tap(Wash + "/shuiLongtou");
        Engine.Drag(Wash + "/左手", Wash + "/水槽");
        Engine.Run(1f);
        Engine.Drag(Wash + "/左手", 0, -300);
        Engine.Run(1f);
        Assert.Equal(0, Player.lastClearnHandTime);
        // Five seconds held under running water counts: lastClearnHandTime becomes the current
        // WTime (within the 5 s run), health goes 50 → 70 and today's task is set.
        Engine.Drag(Wash + "/左手", Wash + "/水槽");
        Engine.Run(5f);
        int washed = Player.lastClearnHandTime;
        Assert.InRange(washed, WTime.instance.curTime - 5, WTime.instance.curTime);
        Assert.Equal(70, Player.healthy);
        Assert.Equal(1, PlayerPrefs.GetInt(TaskKey(MeiRiTaskManager.instance.xishouKey)));
        Tap(Wash + "/returnBtn");
        Assert.Contains("storeBtn", Engine.Show("Canvas"));

        // With the counter cleared, a wash within three hours is ignored entirely: the time,
        // health 70 and the counter all stay.
        PlayerPrefs.SetInt(TaskKey(MeiRiTaskManager.instance.xishouKey), 0);
        Tap("scene1/水池");
        Tap(Wash + "/shuiLongtou");
        Engine.Drag(Wash + "/右手", Wash + "/水槽");
        Engine.Run(5f);
        Assert.Equal(washed, Player.lastClearnHandTime);
        Assert.Equal(70, Player.healthy);
        Assert.Equal(0, PlayerPrefs.GetInt(TaskKey(MeiRiTaskManager.instance.xishouKey)));
        Tap(Wash + "/returnBtn");

        // Moving the last wash 3 × 3600 + 1 = 10801 seconds back lets the next wash count again.
        Player.lastClearnHandTime = WTime.instance.curTime - 3 * 3600 - 1;
        Tap("scene1/水池");
        Tap(Wash + "/shuiLongtou");
        Engine.Drag(Wash + "/右手", Wash + "/水槽");
        Engine.Run(5f);
        Assert.NotEqual(washed, Player.lastClearnHandTime);
        Assert.Equal(1, PlayerPrefs.GetInt(TaskKey(MeiRiTaskManager.instance.xishouKey)));
    }

    [Fact]
    public void LeavingTheFloorEndsTheToiletUndoneAndABathThereIsNotCutShort()
    {
        NewPlayer();
        Player.shit = 20;
        AI ai = Player.OBJ.GetComponent<AI>();
        // Engine.Tap runs no frames between taps, so she leaves the toilet's floor and comes back
        // before the toilet can finish.
        Engine.Tap("scene1/马桶");
        Engine.Tap("Canvas/吃饭");
        Engine.Tap("Canvas/健康值");
        Engine.Tap(Tub);
        // The tub replaces the toilet at once; two seconds later, long enough for the toilet in
        // TheToiletRestoresHerAndSetsTheToiletTask, the bath still runs, shit stays 20 and no
        // toilet is counted.
        Assert.Equal(OPName.洗澡, ai.curOPName);
        Engine.Run(2f);
        Assert.Equal(OPName.洗澡, ai.curOPName);
        Assert.Equal(20, Player.shit);
        Assert.Equal(0, PlayerPrefs.GetInt(TaskKey(MeiRiTaskManager.instance.shangcesuoKey)));
    }

    [Fact]
    public void TheToiletRestoresHerAndSetsTheToiletTask()
    {
        NewPlayer();
        Player.GetItenByID(10000);
        Player.shit = 20;
        // Restarting with shit 20 in the save makes the toilet her current need on start.
        Restart();
        AI ai = Player.OBJ.GetComponent<AI>();
        Assert.True(ai.isCurNeed(Needs.要拉屎));
        Engine.Tap("scene1/马桶");
        // The toilet starts at once but restores nothing until it ends.
        Assert.Equal(OPName.拉屎, ai.curOPName);
        Assert.Equal(20, Player.shit);

        // Within two seconds it ends: no op, Idel, shit 100 and today's toilet counted, and food
        // is accepted again (10000 down to 0).
        Engine.Run(2f);
        Assert.Equal(OPName.无, ai.curOPName);
        Assert.Equal(MainState.Idel, ai.mainState);
        Assert.Equal(100, Player.shit);
        Assert.Equal(1, PlayerPrefs.GetInt(TaskKey(MeiRiTaskManager.instance.shangcesuoKey)));
        Tap("Canvas/吃饭");
        Tap("scene2/冰箱");
        Tap(Eat + "/content/0/itemShowImage");
        Assert.Equal(0, Count(10000));
    }
}
