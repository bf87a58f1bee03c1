/*
 * Plays five more mini-games from the games panel, plus its pause and return buttons, by feeding
 * taps, drags, touches and time into Engine. Under turns the indented text from Engine.Show into
 * paths of objects that match a pattern, so tests can find fish, fruit, lit teats and bombs by
 * name and sprite; Catch builds on it to land a chosen fish. Each test notes coins, experience,
 * happiness and the per-day counters from Key before a round, then checks the end panel and what
 * was paid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The games panel and its fishing, fruit, milking, piano and jigsaw games, played by taps, drags, touches and waits.
public class MiniGameTests : GameTest
{
    /// <summary>
    /// Panel roots; piano and jigsaw sit under Canvas-EffectUI instead of Canvas.
    /// </summary>
    const string F = "Canvas/fishPanel/", Fr = "Canvas/fruitPanel/", M = "Canvas/MilkPanel/", Pi = "Canvas-EffectUI/Root/PianoPanel/", Pt = "Canvas-EffectUI/Root/ptPanel/";

    /// <summary>
    /// Per-day counter: the key joined by '|' to the day number saved at dayKey.
    /// </summary>
    static int Key(string key) => PlayerPrefs.GetInt(key + "|" + PlayerPrefs.GetInt(MeiRiTaskManager.instance.dayKey));

    // paths of the shown objects under root (a path ending in '/') whose name and text match
    static List<string> Under(string root, string pattern)
    {
        var names = new List<string>();
        var found = new List<string>();
        foreach (string line in Engine.Show(root).Split('\n').Where(l => l != ""))
        {
            // Depth is half the leading spaces, two per level of the tree.
            int depth = (line.Length - line.TrimStart().Length) / 2;
            // Drop names from the previous deeper branch and keep the ancestors before adding this
            // line's first word.
            names.RemoveRange(depth, names.Count - depth);
            names.Add(line.Trim().Split(' ')[0]);
            // The root line at depth 0 is never matched and its name is left out of the path, as
            // root already ends with it; the pattern sees the whole trimmed line with its sprite
            // text, such as 3(Clone) [fish/3].
            if (depth > 0 && Regex.IsMatch(line.Trim(), pattern)) found.Add(root + string.Join("/", names.Skip(1)));
        }
        return found;
    }

    // waits for a swimming fish matching the pattern (the rarest, fish 10, comes about once a minute: wait long enough to be sure), drops the hook and the fish touches it
    static string Catch(string pattern)
    {
        List<string> fish = Under(F, pattern).Where(p => p.Contains("FishRoot")).ToList();
        // Waits at most 10000 x 0.2 s.
        for (int i = 0; i < 10000 && fish.Count == 0; i++)
        {
            Engine.Run(0.2f);
            fish = Under(F, pattern).Where(p => p.Contains("FishRoot")).ToList();
        }
        // Of the matching fish, the one with the highest number before (Clone) is chosen.
        string best = fish.OrderBy(p => int.Parse(Regex.Match(p, @"(\d+)\(Clone\)$").Groups[1].Value)).Last();
        Engine.Tap(F + "opBtn");
        // opBtn drops the hook, the fish is touched against yugou, and 3 s let the catch finish.
        Engine.Touch(best, F + "yugou");
        Engine.Run(3f);
        return best;
    }

    [Fact]
    public void FishingScoresCaughtFishPaysTheSideTaskAndTheBadCatchEndsWithPay()
    {
        OpenMiniGame("fishGameBtn");
        Engine.Run(3f);
        Player.happy = 0;
        int coin = Player.coin, exp = Player.exp, gold = Key("miniGoldTaskJl");
        string task = Engine.Show(F + "taskPanel");
        // An empty match means the task names no fish kind; whether the task text contains 积分 sets
        // which reward the test expects.
        string kind = Regex.Match(task, @"fishIcon \[fish/(\d+)\]").Groups[1].Value;
        bool goldReward = task.Contains("积分");

        // Fish 1 to 10 are good catches; 11 is caught below to end the round.
        string good = @"^\d+\(Clone\) \[fish/([1-9]|10)\]$";
        Catch(good);
        int score = Num(F + "ui/scoreText");
        Assert.True(score >= 10);
        // With no task fish, keep catching good fish to 400 points; otherwise catch the task fish
        // five times.
        for (int n = 0; kind == "" ? Num(F + "ui/scoreText") < 400 : n < 5; n++) Catch(kind == "" ? good : "^" + kind + @"\(Clone\)");
        Engine.Run(1.5f);
        score = Num(F + "ui/scoreText");
        // Milk is score / 20, plus 50 when the task pays gold; otherwise the task pays 2 of item
        // 10029. For example 420 points give 21, or 71 with the gold task.
        int milk = score / 20 + (goldReward ? 50 : 0);
        Assert.Equal(milk, Num(F + "ui/milkCountText"));
        Assert.Equal(goldReward ? 0 : 2, Count(10029));

        Catch(@"^11\(Clone\)");
        Assert.Equal(score, Num(F + "settingPanel/over/score"));
        Assert.Equal(milk, Num(F + "settingPanel/over/gold"));
        Assert.True(GameObject.Find(F + "cat").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("fail"));
        Assert.Equal(coin + milk, Player.coin);
        // Happiness, from 0, rises by the milk but not past 100.
        Assert.Equal(Math.Min(milk, 100), Player.happy);
        Assert.Equal(exp + 5, Player.exp);
        Assert.Equal(1, Key("daoyukey"));
        Assert.Equal(gold + milk, Key("miniGoldTaskJl"));
        Assert.Equal(score, PlayerPrefs.GetInt("fishHighScore"));
    }

    [Fact]
    public void FruitBasketDragsInItsRangeFiveFruitsMakeAMilkAndTheBombEndsWithPay()
    {
        OpenMiniGame("frutGameBtn");
        Engine.Run(4f);
        // A drag 1000 to the right stops the basket at x = 400.
        Engine.Drag(Fr + "lanzi", 1000, 0);
        Assert.Equal(400, GameObject.Find(Fr + "lanzi").transform.localPosition.x);
        Player.happy = 0;
        int coin = Player.coin, exp = Player.exp, gold = Key("miniGoldTaskJl");

        for (int caught = 0; caught < 5; Engine.Run(0.2f))
        {
            // Kinds 1, 2, 3, 5 and 6 are fruit, 4 the bomb; no more are taken than still needed
            // for five.
            foreach (string fruit in Under(Fr + "pos/", @"^[12356] ").Take(5 - caught))
            {
                Engine.Touch(fruit, Fr + "lanzi");
                caught++;
                Assert.Equal(caught, Num(Fr + "scoreText"));
            }
        }
        // Five fruits make one milk, and the basket's child 1 is gone again.
        Assert.Equal(1, Num(Fr + "milkCountText"));
        Assert.DoesNotContain("  1", Engine.Show(Fr + "lanzi"));

        List<string> bomb = Under(Fr + "pos/", "^4 ");
        // Wait up to 100 s for a bomb.
        for (int i = 0; i < 500 && bomb.Count == 0; i++, bomb = Under(Fr + "pos/", "^4 ")) Engine.Run(0.2f);
        Engine.Touch(bomb[0], Fr + "lanzi");
        Engine.Run(1f);
        Assert.Equal(5, Num(Fr + "settingPanel/over/score"));
        Assert.Equal(1, Num(Fr + "settingPanel/over/gold"));
        Assert.Equal(coin + 1, Player.coin);
        // The round pays 1 coin and raises happiness from 0 to 3.
        Assert.Equal(3, Player.happy);
        Assert.Equal(exp + 5, Player.exp);
        Assert.Equal(gold + 1, Key("miniGoldTaskJl"));
    }

    [Fact]
    public void FruitRoundEndsWhenItsNinetySecondsRunOutAndNoMoreFruitFalls()
    {
        OpenMiniGame("frutGameBtn");
        // At 90 s the round is not over; by 95 s the end panel shows, and 3 s later no fruit is
        // left.
        Engine.Run(90f);
        Assert.False(Shown(Fr + "settingPanel"));
        Engine.Run(5f);
        Assert.True(Shown(Fr + "settingPanel/over"));
        Engine.Run(3f);
        Assert.Empty(Under(Fr + "pos/", @"^\d "));
    }

    [Fact]
    public void MilkingLitTeatsFillsBucketsAndTheEndPutsTheMilkInTheInventory()
    {
        OpenMiniGame("milkGameBtn");
        // A teat dragged before it lights scores nothing.
        Engine.Drag(M + "naidi/1", 0, -50, 0.1f);
        Assert.Equal(0, Num(M + "scoreText"));
        Engine.Run(2.5f);
        Player.happy = 0;
        int exp = Player.exp;

        while (Num(M + "milkCountText") < 2)
        {
            // Each teat with a light child is pulled 50 down.
            foreach (string lit in Under(M + "naidi/", "^light$")) Engine.Drag(lit.Replace("/light", ""), 0, -50, 0.1f);
            Engine.Run(0.2f);
        }
        int score = Num(M + "scoreText");
        Assert.True(score >= 100);
        // overMilk lists the filled buckets 1 and 2.
        Assert.Contains("overMilk\n    1\n    2", Engine.Show(M));
        // Wait up to 70 s for the round to end.
        for (int i = 0; i < 700 && !Shown(M + "settingPanel"); i++) Engine.Run(0.1f);

        Assert.Equal(score, Num(M + "settingPanel/over/score"));
        Assert.Equal(2, Num(M + "settingPanel/over/gold"));
        // The two milks go in as 2 of item 10023, and happiness goes from 0 to 16.
        Assert.Equal(2, Count(10023));
        Assert.Equal(16, Player.happy);
        Assert.Equal(exp + 5, Player.exp);
        Assert.Equal(1, Key("jinaikey"));
    }

    [Fact]
    public void PianoAnimalTabsKeysPlayAndLeavingPaysHappinessAndTheTask()
    {
        OpenMiniGame("pianoGameBtn");
        // Canvas is hidden while the piano plays, and the day's counter is set on opening.
        Assert.False(Shown("Canvas"));
        Assert.Equal(1, Key("gangqignkey"));
        Assert.True(Shown(Pi + "dog/7"));
        Engine.Tap(Pi + "sele_niao");
        Assert.True(Shown(Pi + "niao/1"));
        Assert.False(Shown(Pi + "dog"));

        // Dragging across keys plays the key reached with its own clip and spawns a numbered
        // clone.
        Engine.Drag(Pi + "niao/1", Pi + "niao/2");
        Assert.True(GameObject.Find(Pi + "niao/2").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("piano/niao/2", GameObject.Find(Pi + "niao/2").GetComponent<AudioSource>().clip.name);
        Assert.Matches(@"\d\(Clone\)", Engine.Show(Pi));
        Assert.DoesNotContain("priceSprite", Engine.Show(Pi));

        Player.happy = 50;
        int exp = Player.exp;
        // Leaving raises happiness from 50 to 61 and experience by 5 and returns to the games
        // panel.
        Engine.Tap(Pi + "returnBtn");
        Engine.Run(0.5f);
        Assert.False(Shown(Pi));
        Assert.True(Shown("Canvas/MiNiGamePanel"));
        Assert.Equal(61, Player.happy);
        Assert.Equal(exp + 5, Player.exp);
    }

    [Fact]
    public void JigsawPiecesOnTheirSlotsFinishThePictureMarkTheLevelAndPay()
    {
        OpenMiniGame("PTGameBtn");
        Engine.Tap(Pt + "startPanel/2");
        Engine.Run(4f);
        Player.happy = 0;
        int coin = Player.coin, exp = Player.exp;
        Assert.Contains("[pt/2/6]", Engine.Show(Pt + "fk"));

        // A piece dropped on another slot stays; each on its own slot disappears, and the finished
        // picture over/2 shows.
        Engine.Drag(Pt + "fk/1", Pt + "board/2");
        Assert.True(Shown(Pt + "fk/1"));
        for (int i = 1; i <= 6; i++) Engine.Drag(Pt + "fk/" + i, Pt + "board/" + i);
        Assert.False(Shown(Pt + "fk/1"));
        Assert.True(Shown(Pt + "over/2"));
        Engine.Run(1.5f);

        // The win scores 10 and pays 1 gold, happiness goes from 0 to 10, and PTGame_2 marks level
        // 2 as done.
        Assert.Equal(10, Num(Pt + "settingPanel/over/score"));
        Assert.Equal(1, Num(Pt + "settingPanel/over/gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("PTGame_2"));
        Assert.Equal(coin + 1, Player.coin);
        Assert.Equal(10, Player.happy);
        Assert.Equal(exp + 5, Player.exp);

        // Restart resets the time scale to 1 and shows level 2 with its yes mark; choosing it
        // again deals all six pieces.
        Engine.Tap(Pt + "settingPanel/reStartBtn");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown(Pt + "startPanel/2/yes"));
        Engine.Tap(Pt + "startPanel/2");
        Engine.Tap(Pt + "startPanel/seleOBJ/goBtn");
        Assert.False(Shown(Pt + "startPanel"));
        Assert.True(Shown(Pt + "fk/6"));
    }

    [Fact]
    public void DoubleButtonAfterAnAdPaysTheCoinsAgainOnceAlsoAfterARestart()
    {
        OpenMiniGame("PTGameBtn");
        // Round 0 plays level 0; round 1 restarts first and plays level 1, so the double is
        // checked after a restart too.
        for (int round = 0; round < 2; round++)
        {
            if (round == 1) Engine.Tap(Pt + "settingPanel/reStartBtn");
            Engine.Tap(Pt + "startPanel/" + round);
            Engine.Run(4f);
            for (int i = 1; i <= 6; i++) Engine.Drag(Pt + "fk/" + i, Pt + "board/" + i);
            Engine.Run(1.5f);
            int coin = Player.coin, gold = Key("miniGoldTaskJl");
            Engine.Tap(Pt + "settingPanel/over/doubleGoldBtn");
            // Doubling adds the 1 coin again to coins and to the daily gold counter, shows 2 and
            // hides the button.
            Assert.Equal(coin + 1, Player.coin);
            Assert.Equal(gold + 1, Key("miniGoldTaskJl"));
            Assert.Equal(2, Num(Pt + "settingPanel/over/gold"));
            Assert.False(Shown(Pt + "settingPanel/over/doubleGoldBtn"));
        }
    }

    [Fact]
    public void PauseShowsScoreAndBestGoOnResumesAndReturnClosesTheGamesPanel()
    {
        OpenMiniGame("frutGameBtn");
        // The best score is set before pausing so the pause panel's value can be checked.
        PlayerPrefs.SetInt("fruitHighScore", 7);
        Engine.Tap(Fr + "puseBtn");
        // Pausing stops time and GoOn restores it.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(7, Num(Fr + "settingPanel/pause/highScore"));
        Assert.True(Shown(Fr + "settingPanel/GoOnBtn"));
        Engine.Tap(Fr + "settingPanel/GoOnBtn");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown(Fr + "settingPanel"));
        Engine.Run(4f);
        // the first fruit may be the bomb, hidden behind its warning for 1.5 s; the next one (never a second bomb) falls 1 s later
        for (int i = 0; i < 10 && Under(Fr + "pos/", @"^\d ").Count == 0; i++) Engine.Run(0.2f);
        Assert.NotEmpty(Under(Fr + "pos/", @"^\d "));

        // Return from the game, then from the games panel, closes both.
        Engine.Tap(Fr + "returnBtn");
        Engine.Tap("Canvas/MiNiGamePanel/returnBtn");
        Engine.Run(0.5f);
        Assert.False(Shown("Canvas/MiNiGamePanel"));
    }
}
