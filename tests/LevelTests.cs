/*
 * Drives the game through Engine and Player from GameTest to check the HUD, the player's levelling
 * and the two level panels. Each test starts from NewPlayer or Start, changes the player directly
 * or through GameManager, and advances time with Engine.Run so panels can open or close. It then
 * reads the UI as the indented text tree that Engine.Show returns. Restart reloads the game from
 * the save, so a value asserted after it proves it was stored and not only held in memory.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Path prefix of the level map's reused row; appending a level number picks the element
    /// showing that level, as in Row + "3".
    /// </summary>
    const string Row = "Canvas/levelShowPanel/infinityScrollView/levelItemShow(Clone)/";

    [Fact]
    public void HudFollowsTheCatsValuesAndItsCoinsOpenTheGoldStore()
    {
        // The values asserted below are the new player's starting amounts plus these changes: 7
        // added gold shows as 507 coins and 3 added oil as 13.
        NewPlayer();
        Player.AddGolds(7);
        Player.useGem(5);
        Player.AddOil(3);
        // With the level-1 cap of 100 experience shown by the levelling tests, 50 gives the
        // half-filled bar checked below.
        Player.exp = 50;
        Engine.Run(0.5f);
        Assert.Contains("Text \"507\"", Engine.Show("Canvas/coin"));
        Assert.Contains("Text \"15\"", Engine.Show("Canvas/gem"));
        Assert.Contains("oilText \"13\"", Engine.Show("Canvas"));
        Assert.Equal(0.5f, GameObject.Find("Canvas/expTr").GetComponent<Image>().fillAmount, 2);
        Assert.Equal(100f, GameObject.Find("Canvas/expTr").GetComponent<RectTransform>().sizeDelta.y, 1);

        // The food bar shows its warning colour at 30 and not at 41, so the threshold lies between
        // those values.
        Player.eat = 30;
        Assert.Contains("bar [LessColor]", Engine.Show("Canvas/吃饭"));
        Player.eat = 41;
        Assert.DoesNotContain("LessColor", Engine.Show("Canvas/吃饭"));
        Assert.DoesNotContain("LessColor", Engine.Show("Canvas/睡觉"));

        // Tapping the gem counter opens the gold store once the half-second run lets the panel
        // appear.
        Engine.Tap("Canvas/gem");
        Engine.Run(0.5f);
        Assert.Contains("storePanelGold", Engine.Show("Canvas"));
    }

    [Fact]
    public void CoinsOpenNoStoreBeforeTheNewPlayerStartsNorTheLevelMap()
    {
        // Without NewPlayer, neither tap may open a panel, even after time passes.
        Start();
        Engine.Tap("Canvas/coin");
        Engine.Tap("Canvas/levelBtn");
        Engine.Run(0.5f);
        string canvas = Engine.Show("Canvas");
        Assert.DoesNotContain("storePanelGold", canvas);
        Assert.DoesNotContain("levelShowPanel", canvas);
    }

    [Fact]
    public void ExpPastTheCapRaisesTheLevelAndThePanelPaysItsRewardsIntoTheSave()
    {
        NewPlayer();
        // 95 + 10 = 105 passes the level-1 cap of 100, so the player rises to level 2 and keeps
        // the 5 left over.
        Player.exp = 95;
        int coins = Player.coin;
        GameManager.GetInstance().AddPlayerExp(10);
        Engine.Run(1f);
        Assert.Equal(2, Player.level);
        Assert.Equal(5, Player.exp);
        Assert.Contains("levelText \"2\"", Engine.Show("Canvas"));
        string panel = Engine.Show("Canvas/levelUpPanel");
        Assert.Contains("item1 [item/10004]", panel);
        Assert.Contains("item2 [item/20001]", panel);
        // The level-up gold is added at once, before the reward button is pressed.
        Assert.Equal(coins + GameData.GetLevelUpGold(2), Player.coin);

        // Only the get button closes the panel; the item rewards are checked after the restart to
        // show they reached the save.
        Engine.Tap("Canvas/levelUpPanel/getBtn");
        Engine.Run(1.5f);
        Assert.DoesNotContain("levelUpPanel", Engine.Show("Canvas"));

        Restart();
        Assert.Equal(2, Player.level);
        // The saved coins equal the start plus 100, the same total asserted before the restart
        // through GetLevelUpGold(2).
        Assert.Equal(coins + 100, Player.coin);
        Assert.Equal(2, Count(10004));
        Assert.Equal(1, Count(20001));
    }

    [Fact]
    public void ExpBelowTheCapStaysAndExactlyTheCapRaisesToZero()
    {
        NewPlayer();
        // 99 is one short of the level-1 cap, so there is no level-up and no panel.
        GameManager.GetInstance().AddPlayerExp(99);
        Assert.Equal(1, Player.level);
        Assert.DoesNotContain("levelUpPanel", Engine.Show("Canvas"));
        // Reaching the cap exactly also levels up, leaving exp at 0.
        GameManager.GetInstance().AddPlayerExp(1);
        Assert.Equal(2, Player.level);
        Assert.Equal(0, Player.exp);
        // Level 2's cap is 130: 129 stays below it, and the next point raises the player to level
        // 3.
        GameManager.GetInstance().AddPlayerExp(129);
        Assert.Equal(2, Player.level);
        GameManager.GetInstance().AddPlayerExp(1);
        Assert.Equal(3, Player.level);
    }

    // a player who reached that level earlier (no panel open)
    void AtLevel(int level)
    {
        // Restart reloads from the save, so the next AddPlayerExp counts from this level's cap.
        Player.level = level;
        Restart();
    }

    [Fact]
    public void FurnitureAndClothesRewardsAreOwnedAndTheGetButtonShowsThem()
    {
        NewPlayer();
        AtLevel(2);
        // 131 passes level 2's cap of 130 and reaches level 3, whose decoration reward 10021 is
        // added to buyDecorateItemList at once and named in the zhuanshiItem slot.
        GameManager.GetInstance().AddPlayerExp(131);
        Engine.Run(1f);
        Assert.Equal(3, Player.level);
        Assert.Contains(10021, Player.buyDecorateItemList);
        Assert.Contains("Text \"圆形地毯\"", Engine.Show("Canvas/levelUpPanel/zhuanshiItem"));
        Engine.Tap("Canvas/levelUpPanel/getBtn");
        Engine.Run(1.5f);
        Assert.Contains("itemText \"圆形地毯\"", Engine.Show("Canvas/GetNewItemPanel"));

        AtLevel(4);
        // 220 carries a level-4 player to level 5: reward 80001 goes into buyClothesItemList and
        // item 10010 is counted twice.
        GameManager.GetInstance().AddPlayerExp(220);
        Engine.Run(1f);
        Assert.Equal(5, Player.level);
        Assert.Contains(80001, Player.buyClothesItemList);
        Assert.Equal(2, Count(10010));
        string panel = Engine.Show("Canvas/levelUpPanel");
        Assert.Contains("item1 [item/10010]", panel);
        Assert.Contains("item2 [item/80001]", panel);
        Engine.Tap("Canvas/levelUpPanel/getBtn");
        Engine.Run(1.5f);
        Assert.Contains("itemText \"墨镜\"", Engine.Show("Canvas/GetNewItemPanel"));
        Assert.Contains("itemIcon [item/80001]", Engine.Show("Canvas/GetNewItemPanel"));
    }

    [Fact]
    public void LevelMapShowsEachLevelsTwoRewardsAndARowOpensThatLevelsPreview()
    {
        NewPlayer();
        AtLevel(3);
        // At level 3 the map marks level 2 as ok, level 3 as cur and level 4 as no with its NO
        // background.
        Engine.Tap("Canvas/levelBtn");
        Engine.Run(1f);
        string level2 = Engine.Show(Row + "2");
        // Each reward in a row is an icon followed by a Text of X and its count.
        Assert.Contains("icon [item/10004]\n      Text \"X2\"", level2);
        Assert.Contains("icon [item/20001]\n      Text \"X1\"", level2);
        Assert.Contains("  ok\n", level2);
        Assert.DoesNotContain("cur", level2);
        Assert.Contains("icon [item/zsIcon/5]", Engine.Show(Row + "3"));
        Assert.Contains("  cur\n", Engine.Show(Row + "3"));
        Assert.Contains("  no\n  bg1-NO\n", Engine.Show(Row + "4"));
        Assert.Contains("Text \"36\"", Engine.Show("Canvas/levelShowPanel"));

        // the scroll view reuses a row for later levels: level 6's place shows 15 without a second reward, then 24 without a third
        LevelItemShow row = GameObject.Find(Row).GetComponent<LevelItemShow>();
        // Reload's second argument shifts which later level the row shows; 0 restores it before
        // the row is tapped below.
        row.Reload(null, 1);
        Assert.Contains("Text \"15\"", Engine.Show(Row + "6"));
        Assert.DoesNotContain("20000", Engine.Show(Row + "6"));
        row.Reload(null, 2);
        Assert.DoesNotContain("zsIcon", Engine.Show(Row + "6"));
        row.Reload(null, 0);

        // Tapping a row opens that level's preview: its gold (150 for level 3), its items with
        // counts, a third item icon and the isDaoDa mark, since level 3 is reached.
        Engine.Tap(Row + "3");
        Engine.Run(1f);
        string preview = Engine.Show("Canvas/levelUpShowPanel");
        Assert.Contains("taitalText \"3\"", preview);
        Assert.Contains("GoldCountText \"✖️150\"", preview);
        Assert.Contains("item1\n      icon [item/10006]\n      Text \"X2\"", preview);
        Assert.Contains("item3\n      icon [item/zsIcon/5]", preview);
        Assert.Contains("isDaoDa", preview);
        Assert.Contains("Text \"圆形地毯\\n\"", preview);

        // The next button moves the preview to level 4: 200 gold, no item3, no decoration name and
        // no isDaoDa, as level 4 is not reached.
        Engine.Tap("Canvas/levelUpShowPanel/nextLevelBtn");
        Engine.Run(0.5f);
        preview = Engine.Show("Canvas/levelUpShowPanel");
        Assert.Contains("taitalText \"4\"", preview);
        Assert.Contains("GoldCountText \"✖️200\"", preview);
        Assert.DoesNotContain("圆形地毯", preview);
        Assert.Contains("item1\n      icon [item/10008]\n      Text \"X2\"", preview);
        Assert.DoesNotContain("item3", preview);
        Assert.DoesNotContain("isDaoDa", preview);

        Engine.Tap("Canvas/levelUpShowPanel/CloseBtn");
        Engine.Run(0.5f);
        Assert.DoesNotContain("levelUpShowPanel", Engine.Show("Canvas"));
    }

    [Fact]
    public void PreviewOfALevelNotReachedAndItsRowButtonOpensTheStore()
    {
        NewPlayer();
        // The preview can be opened for any level straight from GameManager; level 6 is above a
        // new player's level, so no isDaoDa mark shows.
        GameManager.GetInstance().showlevelUpShowPanel(6);
        Engine.Run(1f);
        string preview = Engine.Show("Canvas/levelUpShowPanel");
        Assert.DoesNotContain("isDaoDa", preview);
        Assert.Contains("item3\n      icon [item/zsIcon/14]", preview);
        // The button on the preview's content row closes the preview and opens the gold store.
        Engine.Tap("Canvas/levelUpShowPanel/Content/profb(Clone)/root/Button");
        Engine.Run(1f);
        string canvas = Engine.Show("Canvas");
        Assert.Contains("storePanelGold", canvas);
        Assert.DoesNotContain("levelUpShowPanel", canvas);
    }
}
