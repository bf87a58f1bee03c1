/*
 * Checks life on the house floors: floor changes by buttons and arrows, needs over her head, stats
 * wearing down on screen or away, and her movement when dragged, tapped toward or walking the
 * planet on floor 6. OnFloor compares GameManager.Cur_scene with the screen dump from Engine.Show.
 * In that dump, active objects are listed one per line, indented two spaces per level.
 */
using UnityEngine;
using Xunit;

public class HouseTests : GameTest
{
    static AI Cat => Player.OBJ.GetComponent<AI>();

    // the floor on screen and the cat on it
    static void OnFloor(int n)
    {
        Assert.Equal(n, GameManager.Cur_scene);
        string screen = Engine.Show();
        // Only floor n may appear as its own top-level line; the newline on both sides keeps
        // scene1 from matching scene10.
        for (int i = 1; i <= GameManager.max_scene; i++)
        {
            Assert.Equal(i == n, screen.Contains("\nscene" + i + "\n"));
        }
        // Two spaces of indent place avatar directly under sceneN.
        Assert.Contains("  avatar\n", Engine.Show("scene" + n));
    }

    [Fact]
    public void EachFloorButtonAndArrowChangesTheFloorAndTheCatComesAlong()
    {
        NewPlayer();
        OnFloor(1);
        // 吃饭, 玩耍, 睡觉 and 健康值 go to floors 2, 3, 4 and 1, and the arrows step one floor right or
        // left.
        Tap("Canvas/吃饭");
        OnFloor(2);
        Tap("Canvas/玩耍");
        OnFloor(3);
        Tap("Canvas/睡觉");
        OnFloor(4);
        Tap("Canvas/健康值");
        OnFloor(1);
        Tap("Canvas/右移动");
        OnFloor(2);
        Tap("Canvas/左移动");
        OnFloor(1);
    }

    [Fact]
    public void ALowFoodStatInTheSaveShowsTheHungerNeedAndPulsesTheFoodButton()
    {
        NewPlayer();
        // Quits first so that the edited eat value is what the next start reads, not something the
        // quitting save writes over.
        Engine.Quit();
        PlayerPrefs.SetString("Avatar_eat", "20");
        PlayerPrefs.Save();
        Start();
        Assert.Contains("饥饿", Engine.Show("avatar/头顶"));
        Assert.Equal("idlejier", Player.OBJ.GetComponent<AnimationCtrl>().getCurPlayName());
        Transform button = GameObject.Find("Canvas/吃饭").transform;
        // Over 100 frames the 吃饭 button's scale has to pass 1.1 at least once.
        float most = 0;
        for (int i = 0; i < 100; i++)
        {
            Engine.Step();
            most = System.Math.Max(most, button.localScale.x);
        }
        Assert.True(most > 1.1f);
    }

    [Fact]
    public void MinutesOfWaitingLowerHerStats()
    {
        NewPlayer();
        // Three minutes take each of the five stats to 94; this and the 80 after ten minutes away
        // in TimeAwayWearsHerStatsDown both fit a loss of 2 points a minute from 100.
        Engine.Run(180f);
        Assert.Equal(94, Player.eat);
        Assert.Equal(94, Player.happy);
        Assert.Equal(94, Player.sleep);
        Assert.Equal(94, Player.healthy);
        Assert.Equal(94, Player.shit);
    }

    [Fact]
    public void OnFloorSixATapOnTheWallWalksHerRoundThePlanet()
    {
        NewPlayer();
        // Left from floor 1 wraps to floor 6.
        Tap("Canvas/左移动");
        OnFloor(6);
        Transform planet = GameObject.Find("scene6/球/星球").transform;
        // A tap on 墙 sets her running with the run animation and turns 星球; within ten seconds she
        // stops, with posTr within 0.1 of x 0.
        Engine.Tap("scene6/球/墙");
        Engine.Run(1f);
        Assert.Equal(MainState.Run, Cat.mainState);
        Assert.Equal("run", Player.OBJ.GetComponent<AnimationCtrl>().getCurPlayName());
        Assert.NotEqual(0f, planet.eulerAngles.z);
        Engine.Run(9f);
        Assert.NotEqual(MainState.Run, Cat.mainState);
        Assert.InRange(GameObject.Find("scene6/球/星球/posTr").transform.position.x, -0.1f, 0.1f);
    }

    [Fact]
    public void ArrowsWrapAtBothEndsAndASecondTapWithinHalfASecondIsIgnored()
    {
        NewPlayer();
        Tap("Canvas/左移动");
        OnFloor(GameManager.max_scene);
        Tap("Canvas/右移动");
        OnFloor(1);
        // Two taps with no frames between: the second falls inside half a second and is ignored,
        // so she moves one floor, not two.
        Engine.Tap("Canvas/右移动");
        Engine.Tap("Canvas/右移动");
        Engine.Run(1f);
        OnFloor(2);
    }

    /// <summary>
    /// Whether the prop's _2dxFX_Shiny_Reflect is enabled, which is how the current need's prop is
    /// lit.
    /// </summary>
    static bool Lit(string prop)
    {
        return GameObject.Find(prop).GetComponent<_2dxFX_Shiny_Reflect>().enabled;
    }

    [Fact]
    public void TheFirstNeedShowsAndLightsItsPropUntilItIsMet()
    {
        NewPlayer();
        // The play need comes first, then hunger; the head then shows only 饥饿, and only 冰箱 is lit,
        // not 电视.
        Player.happy = 10;
        Engine.Run(1f);
        Assert.Contains("玩游戏", Engine.Show("avatar/头顶"));
        Player.eat = 10;
        Engine.Run(1f);
        Assert.Equal("头顶\n  饥饿\n", Engine.Show("avatar/头顶"));
        Tap("Canvas/玩耍");
        Assert.False(Lit("scene3/电视"));
        Tap("Canvas/吃饭");
        Assert.True(Lit("scene2/冰箱"));

        // Meeting hunger unlights 冰箱 and brings the play need back, now lighting 电视.
        Player.eat = 100;
        Engine.Run(1f);
        Assert.False(Lit("scene2/冰箱"));
        Assert.Equal("头顶\n  玩游戏\n", Engine.Show("avatar/头顶"));
        Tap("Canvas/玩耍");
        Assert.True(Lit("scene3/电视"));
    }

    [Fact]
    public void LowHealthMakesHerDirtyUntilItIsRestored()
    {
        NewPlayer();
        // Health 20 adds 脏 under avatar/60000 within a second, and 100 removes it.
        Player.healthy = 20;
        Engine.Run(1f);
        Assert.Contains("脏", Engine.Show("avatar/60000"));
        Player.healthy = 100;
        Engine.Run(1f);
        Assert.DoesNotContain("脏", Engine.Show("avatar/60000"));
    }

    [Fact]
    public void TimeAwayWearsHerStatsDownAndAsleepSheGainsSleepButLosesFood()
    {
        NewPlayer();
        Engine.Quit();
        // The exit time is set 600 seconds before the saved WTime, so the start counts ten minutes
        // away and eat and happy stand at 80.
        PlayerPrefs.SetString("Avatar_lastExitGameTime", (PlayerPrefs.GetInt("WTime") - 600).ToString());
        PlayerPrefs.Save();
        Start();
        Assert.Equal(80, Player.eat);
        Assert.Equal(80, Player.happy);

        // A minute asleep: sleep 50 → 54, eat 80 → 78, happy unchanged.
        Player.sleeping = true;
        Player.sleep = 50;
        Engine.Run(60f);
        Assert.Equal(54, Player.sleep);
        Assert.Equal(78, Player.eat);
        Assert.Equal(80, Player.happy);
    }

    [Fact]
    public void WithoutNeedsSheWandersAndANewNeedStopsHerAtTheNextTick()
    {
        NewPlayer();
        // Ten seconds without needs set her wandering; a new hunger does not show within a second,
        // but 30 seconds later she is Idel and shows it.
        Engine.Run(10f);
        Assert.Equal(MainState.WanderAbout, Cat.mainState);
        Player.eat = 10;
        Engine.Run(1f);
        Assert.DoesNotContain("饥饿", Engine.Show("avatar/头顶"));
        Engine.Run(30f);
        Assert.Equal(MainState.Idel, Cat.mainState);
        Assert.Contains("饥饿", Engine.Show("avatar/头顶"));
    }

    [Fact]
    public void DraggedUpSheLandsOnTheFloorAndATapOnTheFloorWalksHerThere()
    {
        NewPlayer();
        Transform cat = Player.OBJ.transform;
        Vector3 floor = cat.position;
        // Dragged by (1, 1), half a second later she is back at floor height one unit to the
        // right, idle.
        Engine.Drag("avatar", 1, 1);
        Engine.Run(0.5f);
        Assert.Equal(MainState.Idel, Cat.mainState);
        Assert.Equal(floor + new Vector3(1, 0, 0), cat.position);

        // A floor tap sets her running from the next frame; within a second she stands at x 0 to
        // three decimals.
        Engine.Tap("scene1/地板碰撞");
        Engine.Step();
        Assert.Equal(MainState.Run, Cat.mainState);
        Engine.Run(1f);
        Assert.Equal(MainState.Idel, Cat.mainState);
        Assert.Equal(0, cat.position.x, 3);
    }

    [Fact]
    public void DroppedOnTheSofaSheSitsOnIt()
    {
        NewPlayer();
        // Dropped on 10010, she is parented to its root.
        Engine.Drag("avatar", "scene1/装饰10010/10010");
        Engine.Run(0.5f);
        Assert.Equal(GameObject.Find("scene1/装饰10010/10010/root").transform, Player.OBJ.transform.parent);
    }

    [Fact]
    public void HungrySheWalksThePlanetAtHalfSpeedAndTheLeftWallTurnsItTheOtherWay()
    {
        NewPlayer();
        Player.eat = 10;
        Tap("Canvas/左移动");
        Transform planet = GameObject.Find("scene6/球/星球").transform;
        // Hungry, 左墙 turns 星球 the other way (z above 180) and she plays run_er; she still runs
        // after 11 seconds, where the full-speed walk ended within 10, and has stopped by 21.
        Engine.Tap("scene6/球/左墙");
        Engine.Run(1f);
        Assert.True(planet.eulerAngles.z > 180);
        Assert.Equal("run_er", Player.OBJ.GetComponent<AnimationCtrl>().getCurPlayName());
        Engine.Run(10f);
        Assert.Equal(MainState.Run, Cat.mainState);
        Engine.Run(10f);
        Assert.NotEqual(MainState.Run, Cat.mainState);
    }
}
