// Starts the game as the host does, on a save folder of its own.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each test instance saves into its own fresh folder under the temp path.
    /// </summary>
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "catgame-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(saveDir);
        // The folder is set through GAME_DATA_DIR before any start, so no test reads another's
        // save.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", saveDir);
    }

    protected static Avatar Player => (Avatar)GameManager.entityManager.Player;

    /// <summary>A start of the game, as `dotnet run --project example` does it.</summary>
    protected void Start()
    {
        Engine.Reset();
        // Engine.Reset first, so nothing from an earlier start is still running.
        new GameObject("GameManager").AddComponent<GameManager>();
        // A second of frames lets the game's start-up run before the test acts.
        Engine.Run(1f);
    }

    /// <summary>Quits (saving), then starts again.</summary>
    protected void Restart()
    {
        Engine.Quit();
        Start();
    }

    /// <summary>A new player's start, past the new-player panel.</summary>
    protected void NewPlayer()
    {
        Start();
        Engine.Tap("Canvas/newPlayerPanel/startBtn");
        Engine.Run(1f);
    }

    /// <summary>A tap, then a second of frames.</summary>
    protected static void Tap(string path)
    {
        Engine.Tap(path);
        Engine.Run(1f);
    }

    /// <summary>How many of that item the inventory holds.</summary>
    protected static int Count(int itemID)
    {
        return Player.localInventory["itemID", itemID + ""].Sum(i => i.itemCount);
    }

    /// <summary>A new player opens that game from the games panel.</summary>
    protected void OpenMiniGame(string button)
    {
        NewPlayer();
        Engine.Tap("Canvas/gameBtn");
        Engine.Run(0.5f);
        Engine.Tap("Canvas/MiNiGamePanel/" + button);
        Engine.Run(0.5f);
    }

    /// <summary>The first text shown under that path.</summary>
    protected static string Text(string path) => Regex.Match(Engine.Show(path), "\"(.*)\"").Groups[1].Value;

    /// <summary>
    /// Throws when that text is not a whole number.
    /// </summary>
    protected static int Num(string path) => int.Parse(Text(path));

    /// <summary>Whether that path is on screen (active).</summary>
    protected static bool Shown(string path)
    {
        // Engine.Show throws ArgumentException for a path that is not on screen.
        try { Engine.Show(path); return true; }
        catch (ArgumentException) { return false; }
    }

    public void Dispose()
    {
        Engine.Reset();
        // A folder that cannot be deleted is left behind rather than failing the test.
        try { Directory.Delete(saveDir, true); } catch (IOException) { }
    }
}
