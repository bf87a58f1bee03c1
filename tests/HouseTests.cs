using System.Linq;
using UnityEngine;
using Xunit;

public class HouseTests : GameTest
{
    static AI Cat => Player.OBJ.GetComponent<AI>();

    void NewPlayer()
    {
        Start();
        Engine.Tap("Canvas/newPlayerPanel/startBtn");
        Engine.Run(1f);
    }

    void Tap(string path)
    {
        Engine.Tap(path);
        Engine.Run(1f);
    }

    // the floor on screen and the cat on it
    static void OnFloor(int n)
    {
        Assert.Equal(n, GameManager.Cur_scene);
        string screen = Engine.Show();
        for (int i = 1; i <= GameManager.max_scene; i++)
        {
            Assert.Equal(i == n, screen.Contains("\nscene" + i + "\n"));
        }
        Assert.Contains("  avatar\n", Engine.Show("scene" + n));
    }

    [Fact]
    public void EachFloorButtonAndArrowChangesTheFloorAndTheCatComesAlong()
    {
        NewPlayer();
        OnFloor(1);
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
        Engine.Quit();
        PlayerPrefs.SetString("Avatar_eat", "20");
        PlayerPrefs.Save();
        Start();
        Assert.Contains("饥饿", Engine.Show("avatar/头顶"));
        Assert.Equal("idlejier", Player.OBJ.GetComponent<AnimationCtrl>().getCurPlayName());
        Transform button = GameObject.Find("Canvas/吃饭").transform;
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
        Tap("Canvas/左移动");
        OnFloor(6);
        Transform planet = GameObject.Find("scene6/球/星球").transform;
        Engine.Tap("scene6/球/墙");
        Engine.Run(1f);
        Assert.Equal(MainState.Run, Cat.mainState);
        Assert.Equal("run", Player.OBJ.GetComponent<AnimationCtrl>().getCurPlayName());
        Assert.NotEqual(0f, planet.eulerAngles.z);
        Engine.Run(9f);
        Assert.NotEqual(MainState.Run, Cat.mainState);
        Assert.InRange(GameObject.Find("scene6/球/星球/posTr").transform.position.x, -0.1f, 0.1f);
    }
}
