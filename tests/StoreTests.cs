/*
 * Drives a new player's store panel through its tabs: food and drinks for coins or gems, the gold
 * tab's hourly ad reward, buying, switching off and unlocking decorations and clothes, and the
 * links from a new-item panel. Purchases are checked on the player's money and lists, again after
 * Restart, and for decorations and clothes on the scene objects they change. A new player here has
 * 500 coins and 20 gems, and a failed purchase leaves money untouched and switches the store to
 * the gold tab. NewPlayer(level) writes the level to the save and restarts before setting coins.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    const string Store = "Canvas/storePanelGold";
    const string Food = Store + "/root/食品";
    const string Gold = Store + "/root/金币";
    const string Deco = Store + "/root/装饰管理";
    const string DecoInfo = Store + "/装饰显示";
    const string Clothes = Store + "/root/服装";

    // a new player at a higher level, set in the save (restarting skips the level-up panel), with 500 coins
    void NewPlayer(int level)
    {
        NewPlayer();
        Player.level = level;
        Restart();
        // Coins are set after the reload, so the restart cannot replace them.
        Player.coin = 500;
    }

    [Fact]
    public void TheFrameSwitchesTabsShowsLiveMoneyAndCloses()
    {
        NewPlayer();
        Tap("Canvas/storeBtn");
        Assert.Contains("装饰管理", Engine.Show(Store + "/root"));
        // The store opens on the decoration tab, marked by sele on its button and with no item
        // info panel, and 地板碰撞 is absent from the scene until the store closes.
        Assert.Contains("sele", Engine.Show(Store + "/decorateBtn"));
        Assert.DoesNotContain("装饰显示", Engine.Show(Store));
        Assert.DoesNotContain("地板碰撞", Engine.Show());

        Tap(Store + "/drinkBtn");
        Assert.Contains("20000", Engine.Show(Store + "/root/药品/pages/0"));
        Assert.DoesNotContain("sele", Engine.Show(Store + "/decorateBtn"));
        Tap(Store + "/addGemBtn");
        Assert.Contains("lookADBtn", Engine.Show(Gold));
        Tap(Store + "/clothBtn");
        Assert.Contains("yanjing", Engine.Show(Clothes));

        Player.AddGolds(7);
        Player.AddGem(3);
        // The labels follow the live values: 500 + 7 = 507 coins and 20 + 3 = 23 gems.
        Assert.Contains("\"507\"", Engine.Show(Store + "/coinText"));
        Assert.Contains("\"23\"", Engine.Show(Store + "/gemText"));

        Tap(Store + "/CloseBtn");
        Assert.DoesNotContain("storePanelGold", Engine.Show("Canvas"));
        Assert.Contains("地板碰撞", Engine.Show());
    }

    [Fact]
    public void BuyingFoodTakesItsPriceAndFillsTheInventory()
    {
        NewPlayer();
        Tap("Canvas/storeBtn");
        Tap(Store + "/foodBtn");
        // Item 10000 costs 10 coins, so two buys leave 500 − 20 = 480, stacked in one inventory
        // entry of count 2.
        Assert.Contains("\"10\"", Engine.Show(Food + "/pages/0/10000"));

        Tap(Food + "/pages/0/10000");
        Tap(Food + "/pages/0/10000");
        Assert.Equal(480, Player.coin);
        Assert.Equal(2, Count(10000));
        Assert.Single(Player.localInventory["itemID", "10000"]);

        // the gem-priced steak is on page 3 (l_btn turns forward)
        Tap(Food + "/l_btn");
        Tap(Food + "/l_btn");
        Assert.Contains("zs", Engine.Show(Food + "/pages/2/10018"));
        // The steak is priced in gems: 20 − 5 = 15, coins untouched.
        Tap(Food + "/pages/2/10018");
        Assert.Equal(15, Player.gem);
        Assert.Equal(480, Player.coin);

        Restart();
        Assert.Equal(2, Count(10000));
        Assert.Equal(1, Count(10018));
    }

    [Fact]
    public void TooLittleMoneyOpensTheGoldTabInstead()
    {
        NewPlayer();
        Tap("Canvas/storeBtn");
        Tap(Store + "/foodBtn");
        // 9 coins are one short of the 10-coin food, so the buy is refused and the gold tab opens.
        Player.coin = 9;
        Tap(Food + "/pages/0/10000");
        Assert.Equal(9, Player.coin);
        Assert.Equal(0, Count(10000));
        Assert.Contains("金币", Engine.Show(Store + "/root"));

        Tap(Store + "/drinkBtn");
        // With 2 gems item 20003 on drink page 1 is refused and the gold tab's lookADBtn shows.
        Player.gem = 2;
        Tap(Store + "/root/药品/l_btn");
        Tap(Store + "/root/药品/pages/1/20003");
        Assert.Equal(2, Player.gem);
        Assert.Equal(0, Count(20003));
        Assert.Contains("lookADBtn", Engine.Show(Store + "/root"));
    }

    [Fact]
    public void TheGoldTabAdRewardPaysOnceThenCountsDown()
    {
        NewPlayer();
        Tap("Canvas/coin");
        Assert.Contains("lookImage", Engine.Show(Gold));
        Tap(Gold + "/lookADBtn");
        // The ad pays one of two rewards, 50 coins or 5 gems, and the GetItemPanel text matches
        // the one paid.
        int coin = Player.coin, gem = Player.gem;
        Assert.True(coin == 550 && gem == 20 || coin == 500 && gem == 25);
        Assert.Contains(coin == 550 ? "50金币" : "5钻石", Engine.Show("Canvas/GetItemPanel"));
        // showTime reads 00:59:5x, an hour-long lock, during which a second tap pays nothing.
        Assert.Contains("\"00:59:5", Engine.Show(Gold + "/showTime"));

        Tap(Gold + "/lookADBtn");
        Assert.Equal(coin, Player.coin);
        Assert.Equal(gem, Player.gem);

        // an hour later the reward is back
        Restart();
        // Written after the reload and before the store opens, this backdates the last look by
        // exactly 3600 s, so the reward is offered again.
        PlayerPrefs.SetInt("lastLook_goldStore", WTime.instance.curTime - 3600);
        Tap("Canvas/coin");
        Assert.Contains("lookImage", Engine.Show(Gold));
        Tap(Gold + "/lookADBtn");
        Assert.True(Player.coin + Player.gem > coin + gem);
    }

    [Fact]
    public void ABoughtDecorationShowsOnItsFloorAfterTheStoreClosesAndAfterARestart()
    {
        NewPlayer(2);
        Tap("Canvas/storeBtn");
        Player.coin = 100;
        // changeBtn moves slot 10010 on to 10011, priced 120, so with 100 coins the buy fails and
        // the gold tab opens.
        Tap(Deco + "/1/10010/changeBtn");
        Assert.Contains("10011", Engine.Show(Deco + "/1/10010"));
        string info = Engine.Show(DecoInfo);
        Assert.Contains("\"布艺沙发\"", info);
        Assert.Contains("\"120\"", info);
        Tap(DecoInfo + "/购买");
        Assert.Equal(100, Player.coin);
        Assert.Empty(Player.buyDecorateItemList);
        Assert.Contains("lookADBtn", Engine.Show(Store + "/root"));

        Player.coin = 500;
        Tap(Store + "/decorateBtn");
        Tap(Deco + "/1/10010/changeBtn");
        Tap(DecoInfo + "/购买");
        // 500 − 120 = 380, and once bought the info panel offers 打开.
        Assert.Equal(380, Player.coin);
        Assert.Equal(new[] { 10011 }, Player.buyDecorateItemList);
        Assert.Contains("打开", Engine.Show(DecoInfo));

        Tap(Store + "/CloseBtn");
        // The scene object 装饰10010 shows the bought 10011 after the store closes and again after
        // the reload.
        Assert.Equal("装饰10010\n  10011\n", Engine.Show("装饰10010"));
        Restart();
        Assert.Equal("装饰10010\n  10011\n", Engine.Show("装饰10010"));

        // switched off, the old sofa is back
        Tap("Canvas/storeBtn");
        Tap(Deco + "/1/10010/changeBtn");
        Tap(DecoInfo + "/LBtn");
        // Switching off empties CurShowDecorateItemList, the button reads 关上 and the floor shows
        // 10010 again.
        Tap(DecoInfo + "/开关/打开");
        Assert.Empty(Player.CurShowDecorateItemList);
        Assert.Contains("关上", Engine.Show(DecoInfo));
        Tap(Store + "/CloseBtn");
        Assert.Equal("装饰10010\n  10010\n", Engine.Show("装饰10010"));
    }

    [Fact]
    public void ALockedDecorationUnlocksForGems()
    {
        NewPlayer();
        Tap("Canvas/storeBtn");
        // after a trip to another tab the page still answers once
        Tap(Store + "/goldBtn");
        Tap(Store + "/decorateBtn");
        // RightBtn pages to the set holding 20010 and LiftBtn back to the page with 10020.
        Tap(Deco + "/RightBtn");
        Assert.Contains("20010", Engine.Show(Deco));
        Tap(Deco + "/LiftBtn");
        Tap(Deco + "/1/10020/changeBtn");
        Assert.Contains("\"解锁等级:3\"", Engine.Show(DecoInfo + "/解锁"));
        // Unlocking 10021 before level 3 costs 10 gems, 20 − 10 = 10, and it shows on 装饰10020 once
        // the store closes.
        Tap(DecoInfo + "/解锁");
        Tap("Canvas/UnLockdecorateItemPanel/buyBtn");
        Assert.Equal(10, Player.gem);
        Assert.Equal(new[] { 10021 }, Player.buyDecorateItemList);
        Tap(Store + "/CloseBtn");
        Assert.Equal("装饰10020\n  10021\n", Engine.Show("装饰10020"));

        // too few gems: the gold tab, nothing unlocked
        Tap("Canvas/storeBtn");
        Tap(Deco + "/1/10010/changeBtn");
        Tap(DecoInfo + "/解锁");
        // Gems drop to 9 after the unlock panel opens, one short of the 10 needed.
        Player.gem = 9;
        Tap("Canvas/UnLockdecorateItemPanel/buyBtn");
        Assert.Equal(9, Player.gem);
        Assert.DoesNotContain(10011, Player.buyDecorateItemList);
        Assert.Contains("lookADBtn", Engine.Show(Store + "/root"));
    }

    [Fact]
    public void ABoughtAndWornClothingItemIsOnTheCatAfterARestart()
    {
        NewPlayer(2);
        Tap("Canvas/storeBtn");
        Tap(Store + "/clothBtn");
        Tap(Clothes + "/tabs/yanjing");
        Tap(Clothes + "/view/3/content/0(Clone)");
        // The glasses slot's item puts 80000 on the preview; buying for 100 leaves 400 and wears
        // it at position 3 at once, with no separate wear tap.
        Assert.Contains("80000", Engine.Show(Clothes + "/ModleRoot"));
        Assert.Contains("\"100\"", Engine.Show(Clothes + "/价格显示/购买"));
        Tap(Clothes + "/价格显示/购买");
        Assert.Equal(400, Player.coin);
        Assert.Contains(Player.CurShowClothesItemList, c => c.Position == 3 && c.itemID == 80000);
        Assert.DoesNotContain("购买", Engine.Show(Clothes + "/价格显示"));

        Tap(Store + "/CloseBtn");
        // The worn item sits under avatar/60000/眼镜 in the scene, before and after the reload.
        Assert.Contains("80000", Engine.Show("avatar/60000/眼镜"));
        Restart();
        Assert.Contains("80000", Engine.Show("avatar/60000/眼镜"));
    }

    [Fact]
    public void ALockedClothingItemUnlocksForGems()
    {
        NewPlayer();
        Tap("Canvas/storeBtn");
        Tap(Store + "/clothBtn");
        Tap(Clothes + "/tabs/maozi");
        Tap(Clothes + "/view/4/content/0(Clone)");
        Assert.Contains("\"解锁等级:3\"", Engine.Show(Clothes + "/价格显示/解锁"));

        Player.gem = 9;
        Tap(Clothes + "/价格显示/解锁");
        // 9 gems cannot pay the 10-gem unlock; the gold tab opens, so the clothes tab is reopened
        // and the item picked again before trying with 20.
        Tap(Clothes + "/UnLockItemPanel/buyBtn");
        Assert.Equal(9, Player.gem);
        Assert.Empty(Player.buyClothesItemList);
        Assert.Contains("lookADBtn", Engine.Show(Store + "/root"));

        Player.gem = 20;
        Tap(Store + "/clothBtn");
        Tap(Clothes + "/tabs/maozi");
        Tap(Clothes + "/view/4/content/0(Clone)");
        Tap(Clothes + "/价格显示/解锁");
        Tap(Clothes + "/UnLockItemPanel/buyBtn");
        Assert.Equal(10, Player.gem);
        Assert.Equal(new[] { 83000 }, Player.buyClothesItemList);
        // The unlocked 83000 is marked isBuy and after the reload shows under 头饰.
        Assert.Contains("isBuy", Engine.Show(Clothes + "/view/4/content/0(Clone)"));
        Tap(Store + "/CloseBtn");
        Restart();
        Assert.Contains("83000", Engine.Show("avatar/60000/头饰"));
    }

    [Fact]
    public void TheNewItemLinksLandOnTheItemAndTheDefaultsCountAsOwned()
    {
        NewPlayer();
        // Called with 0, the link from GetNewItemPanel opens the decoration tab at slot 1/10020
        // showing 10022 and its name.
        GameManager.GetInstance().ShowNewGet("10022", 0);
        Engine.Run(1f);
        Tap("Canvas/GetNewItemPanel/getBtn");
        Assert.Contains("10022", Engine.Show(Deco + "/1/10020"));
        Assert.Contains("\"猫爪地毯\"", Engine.Show(DecoInfo));
        Tap(Store + "/CloseBtn");

        // a body got at a level-up: the link shows it, wearing it changes the cat's model
        Player.buyClothesItemList.Add(60001);
        // With 60001 already in the bought list, a call with 1 opens the clothes tab showing its
        // name and model.
        GameManager.GetInstance().ShowNewGet("60001", 1);
        Engine.Run(1f);
        Tap("Canvas/GetNewItemPanel/getBtn");
        Assert.Contains("\"背带裤\"", Engine.Show(Clothes + "/价格显示"));
        Assert.Contains("60001", Engine.Show(Clothes + "/ModleRoot"));
        Tap(Clothes + "/价格显示/穿上");
        Tap(Store + "/CloseBtn");
        Assert.Contains("60001", Engine.Show("avatar"));
        Restart();
        // The body is the avatar's child at index 1, so its name gives the worn body after the
        // reload.
        Assert.Equal("60001", Player.OBJ.transform.GetChild(1).name);

        // the free default T-shirt (price 0) is owned: wear it, no price asked
        Tap("Canvas/storeBtn");
        Tap(Store + "/clothBtn");
        // The default item at view/0 is already owned with no buy button, so wearing it leaves 500
        // coins and child 1 returns to 60000.
        Assert.Contains("isBuy", Engine.Show(Clothes + "/view/0/content/0(Clone)"));
        Tap(Clothes + "/view/0/content/0(Clone)");
        Assert.DoesNotContain("购买", Engine.Show(Clothes + "/价格显示"));
        Tap(Clothes + "/价格显示/穿上");
        Assert.Equal(500, Player.coin);
        Tap(Store + "/CloseBtn");
        Assert.Equal("60000", Player.OBJ.transform.GetChild(1).name);
    }
}
