/*
 * Starts a game from an empty save, taps through the new-player panel and checks that the HUD
 * shows the player's coin, gem and oil values, then adds 123 coins and restarts to confirm the
 * total was saved and the new-player panel stays gone.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewPlayerTapsThroughToTheHudAndTheSaveSurvivesARestart()
    {
        Start();
        Assert.Contains("newPlayerPanel", Engine.Show("Canvas"));

        Engine.Tap("Canvas/newPlayerPanel/startBtn");
        Engine.Run(1f);
        string hud = Engine.Show("Canvas");
        Assert.DoesNotContain("newPlayerPanel", hud);
        Assert.Contains("\"" + Player.coin + "\"", Engine.Show("Canvas/coin"));
        Assert.Contains("\"" + Player.gem + "\"", Engine.Show("Canvas/gem"));
        Assert.Contains("\"" + Player.oil + "\"", hud);

        Player.AddGolds(123);
        int coins = Player.coin;
        Restart();
        Assert.Equal(coins, Player.coin);
        Assert.DoesNotContain("newPlayerPanel", Engine.Show("Canvas"));
        Assert.Contains("\"" + coins + "\"", Engine.Show("Canvas/coin"));
    }
}
