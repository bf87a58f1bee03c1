/*
 * Plays five mini-games end to end through the Engine input calls, reading scores, panels and
 * pay-outs back from Engine.Show and the saved player. Helper solvers turn the shown state into
 * moves: Swat taps visible flies, Links and Solve find an order that clears the link-up board, and
 * Deal forces known pictures onto a board. Cells with Lines pick block-puzzle placements. Pay-outs
 * are checked in coins, oil and happiness and in the per-day task counters read through Task, and
 * rewarded ads are counted through Ads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Fly swatting, link-up, card flip, block puzzle and tree climbing, opened from the games panel and played by taps, drags and keys.
public class MiniGame2Tests : GameTest
{
    // today's mini-game gold or oil for the daily tasks
    static int Task(bool gold)
    {
        // Daily counters are stored under the task key joined by '|' to the day number saved at
        // dayKey, so each day has its own count.
        MeiRiTaskManager m = MeiRiTaskManager.instance;
        return PlayerPrefs.GetInt((gold ? m.miniGamGetGoldKey : m.miniGamGetOilKey) + "|" + PlayerPrefs.GetInt(m.dayKey));
    }

    /// <summary>
    /// Counts rewarded ads requested so far; tests compare it before and after a button to prove
    /// exactly one ad per press.
    /// </summary>
    static int Ads() => Toutiao.TT_AD.calls.Count(c => c == "showRewardAd");

    // swats every fly on screen (a boss takes three swats) until the score reaches `score` and, if asked, a boss has fallen
    static bool Swat(string p, int score, bool boss)
    {
        // At most 2000 passes of 0.2 s each; the loop also goes on while a boss is still wanted,
        // whatever the score.
        for (int n = 0; n < 2000 && (Num(p + "gameScoreText") < score || boss); n++)
        {
            // Fly objects are named by one digit followed by (Clone); the digit gives the kind.
            foreach (Match m in Regex.Matches(Engine.Show(p + "cyRoot"), @"(\d)\(Clone\)"))
            {
                // Kinds 8 and 9 are bosses and get three taps, the others one.
                int before = Num(p + "gameScoreText"), hits = m.Groups[1].Value == "8" || m.Groups[1].Value == "9" ? 3 : 1;
                // Taps stop early once the fly disappears, so a boss gets at most three.
                for (int i = 0; i < hits && Shown(p + "cyRoot/" + m.Value); i++) Engine.Tap(p + "cyRoot/" + m.Value);
                // A boss counts as fallen only when its taps raised the score by exactly 3, for
                // example from 12 to 15.
                if (hits == 3 && Num(p + "gameScoreText") == before + 3) boss = false;
            }
            Engine.Run(0.2f);
        }
        // True when no boss was asked for or one fell.
        return !boss;
    }

    [Fact]
    public void FlySwattingScoresSwatsAndBossesAndPaysWhenAFlyGetsThrough()
    {
        OpenMiniGame("paichangyingGameBtn");
        string p = "Canvas/paichangyingPanel/", o = p + "jsroot/overPanel/";
        // The first 3 s let the game start before the pause button is pressed.
        Engine.Run(3f);
        Engine.Tap(p + "pauseBtn");
        Assert.Equal("0", Text(p + "jsroot/pausePanel/curScore"));
        Engine.Tap(p + "jsroot/pausePanel/goOnBtn");
        Assert.False(Shown(p + "jsroot"));
        Assert.True(Swat(p, 20, true));
        int coin = Player.coin, oil = Player.oil, gold = Task(true), taskOil = Task(false);
        // After the target no more swats happen, so a fly gets through and ends the game; wait up
        // to 30 s for the end panel.
        for (int i = 0; i < 30 && !Shown(p + "jsroot"); i++) Engine.Run(1f);

        int score = Num(o + "nowSocre");
        Assert.True(score >= 20);
        // Pay uses integer division of the score: 23 points give 23 / 5 = 4 gold and 23 / 20 = 1
        // oil, and the same amounts go to the daily task counters.
        Assert.Equal(score / 5, Num(o + "getGoldText"));
        Assert.Equal(score / 20, Num(o + "getOilText"));
        Assert.Equal(score, Num(o + "hightScore"));
        Assert.Equal(coin + score / 5, Player.coin);
        Assert.Equal(oil + score / 20, Player.oil);
        Assert.Equal(gold + score / 5, Task(true));
        Assert.Equal(taskOil + score / 20, Task(false));
        Assert.DoesNotMatch(@"\d\(Clone\)", Engine.Show(p + "cyRoot"));

        Engine.Tap(o + "btns2root/goHomeBtn");
        Engine.Run(0.5f);
        Assert.False(Shown(p));
        // The restart shows the coins were saved.
        Restart();
        Assert.Equal(coin + score / 5, Player.coin);
    }

    [Fact]
    public void ReviveAndDoubleEachWorkOnceAfterARewardedAd()
    {
        OpenMiniGame("paichangyingGameBtn");
        string p = "Canvas/paichangyingPanel/", o = p + "jsroot/overPanel/";
        Engine.Run(3f);
        Swat(p, 20, false);
        for (int i = 0; i < 30 && !Shown(p + "jsroot"); i++) Engine.Run(1f);
        int gold = Num(o + "getGoldText"), coin = Player.coin, ads = Ads(), score = Num(o + "nowSocre");
        Assert.True(gold >= 1);

        // Double pays the shown gold a second time after one ad and then hides itself.
        Engine.Tap(o + "DoubleBtn");
        Assert.Equal(coin + gold, Player.coin);
        Assert.Equal(ads + 1, Ads());
        Assert.False(Shown(o + "DoubleBtn"));

        // Revive costs another ad and resumes the same game with its score.
        Engine.Tap(o + "btns2root/FuHuoBtn");
        Assert.Equal(ads + 2, Ads());
        Assert.False(Shown(p + "jsroot"));
        Swat(p, score + 5, false);
        // at 0 the cat's happiness does not wear off (once in 30 s); frame by frame, none wears off after the end
        Player.happy = 0;
        for (int i = 0; i < 900 && !Shown(p + "jsroot"); i++) Engine.Step();
        // no second revive; the second end pays only the points made since the revive, its double once
        int end = Num(o + "nowSocre"), more = end / 5 - gold;
        // Only the restart button remains; btns2root, which holds the revive button, stays hidden
        // after the one revive.
        Assert.True(Shown(o + "btns1root/ResBtn"));
        Assert.False(Shown(o + "btns2root"));
        Assert.Equal(more, Num(o + "getGoldText"));
        Assert.Equal(coin + gold + more, Player.coin);
        // Happiness rose from 0 by end / 20 - score / 20, for example 47 / 20 - 25 / 20 = 2 - 1 =
        // 1.
        Assert.Equal(end / 20 - score / 20, Player.happy);
        Engine.Tap(o + "DoubleBtn");
        Assert.Equal(ads + 3, Ads());
        Assert.Equal(coin + gold + 2 * more, Player.coin);
    }

    // tiles i, j of a board `row` wide (null = gone) join by a line with at most two turns, around the edge too
    static bool Links(string[] t, int row, int i, int j)
    {
        // The board is padded by one empty cell on every side, so a line may run around the
        // outside; with 24 tiles six wide, w = 8, h = 6 and tile 7 sits at x = 2, y = 2.
        int w = row + 2, h = t.Length / row + 2;
        int[] dx = { 1, -1, 0, 0 }, dy = { 0, 0, 1, -1 };
        var q = new Queue<(int x, int y, int d, int turns)>();
        // Start from tile i in each of the four directions with no turns used.
        for (int d = 0; d < 4; d++) q.Enqueue((i % row + 1, i / row + 1, d, 0));
        while (q.Count > 0)
        {
            var (x, y, d, turns) = q.Dequeue();
            x += dx[d];
            y += dy[d];
            // Steps off the padded grid are dropped.
            if (x < 0 || y < 0 || x >= w || y >= h) continue;
            // Reaching j's cell ends the search even though j itself holds a tile.
            if (x == j % row + 1 && y == j / row + 1) return true;
            // Any other cell inside the board that still holds a tile blocks the line; padding
            // cells never do.
            if (x > 0 && y > 0 && x <= row && y < h - 1 && t[(y - 1) * row + x - 1] != null) continue;
            // Going straight on is free; any other direction, turning back included, costs a turn,
            // and none is taken after the second. With no visited set the search still ends,
            // because each path has at most three straight runs and each run leaves the padded
            // grid.
            for (int e = 0; e < 4; e++) if (e == d || turns < 2) q.Enqueue((x, y, e, e == d ? turns : turns + 1));
        }
        return false;
    }

    // the pairs to take, in order, that clear the board (null: none)
    static List<(int i, int j)> Solve(string[] t, HashSet<string> dead)
    {
        // An empty board needs no further moves.
        if (t.All(x => x == null)) return new List<(int, int)>();
        // Boards already found unsolvable, keyed by their joined pictures, are skipped; the set is
        // shared by the whole recursion.
        if (dead.Contains(string.Join(",", t))) return null;
        for (int i = 0; i < t.Length; i++)
            for (int j = i + 1; j < t.Length; j++)
            {
                // Only pairs still present, with the same picture, that link on the 6-wide board
                // are tried.
                if (t[i] == null || t[i] != t[j] || !Links(t, 6, i, j)) continue;
                string[] u = (string[])t.Clone();
                u[i] = u[j] = null;
                // Depth first: take this pair and try to clear the rest; on failure the next pair
                // is tried.
                var rest = Solve(u, dead);
                if (rest == null) continue;
                rest.Insert(0, (i, j));
                return rest;
            }
        // Record the board so the same state is not searched again.
        dead.Add(string.Join(",", t));
        return null;
    }

    /// <summary>
    /// Reads each tile's picture number under g1 in display order.
    /// </summary>
    static string[] Board(string p) => Regex.Matches(Engine.Show(p + "g1"), @"lianliankan/(\d+)").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public void LinkUpJoinsPairsToAWinAndRunsOutOfTimeOnTheNextLevel()
    {
        OpenMiniGame("lianliankanBtn");
        string p = "Canvas/lianliankanPanel/", w = p + "jsroot/winPanel/";
        Player.happy = 50;
        Engine.Tap(p + "selectRoot/1");
        Engine.Run(0.5f);
        string[] board = Board(p);
        // Level 1 deals 24 tiles.
        Assert.Equal(24, board.Length);
        int coin = Player.coin, oil = Player.oil;
        // a pair of different pictures stays
        Engine.Tap(p + "g1/tile(Clone)#0/2");
        Engine.Tap(p + "g1/tile(Clone)#" + Array.FindIndex(board, x => x != board[0]) + "/2");
        Assert.Equal(24, Regex.Matches(Engine.Show(p + "g1"), "tile").Count);

        // a board that cannot be cleared is dealt again by the restart button
        List<(int i, int j)> plan;
        // Restart and deal level 1 again until Solve finds an order that clears the board.
        while ((plan = Solve(board, new HashSet<string>())) == null)
        {
            Engine.Tap(p + "pauseBtn");
            Engine.Tap(p + "jsroot/pausePanel/ResBtn");
            Engine.Tap(p + "selectRoot/1");
            Engine.Run(0.5f);
            board = Board(p);
        }
        foreach (var (a, b) in plan)
        {
            // Cleared tiles leave the display, so a tile's shown index is the count of tiles still
            // before it: after tiles 0 and 1 go, original tile 5 is #3.
            Engine.Tap(p + "g1/tile(Clone)#" + board.Take(a).Count(x => x != null) + "/2");
            Engine.Tap(p + "g1/tile(Clone)#" + board.Take(b).Count(x => x != null) + "/2");
            board[a] = board[b] = null;
            Assert.Equal(board.Count(x => x != null), Regex.Matches(Engine.Show(p + "g1"), "tile").Count);
        }
        // 12 pairs gave 120 points, 10 each; the win pays 12 gold and 3 oil and raises happiness
        // from 50 to 61.
        Assert.Equal(120, Num(w + "nowSocreText"));
        Assert.Equal(12, Num(w + "getGoldText"));
        Assert.Equal(3, Num(w + "getOilText"));
        Assert.Equal(coin + 12, Player.coin);
        Assert.Equal(oil + 3, Player.oil);
        Assert.Equal(61, Player.happy);

        Engine.Tap(w + "NextBtn");
        Engine.Run(0.5f);
        // The next level deals 28 tiles.
        Assert.Equal(28, Regex.Matches(Engine.Show(p + "g1"), "tile").Count);
        // After 29 s the clock has not run out; 1.5 s later it has, with no pair taken, so the
        // score is 0, the revive button is offered and happiness goes from 50 to 55.
        Engine.Run(29f);
        Assert.False(Shown(p + "jsroot"));
        Player.happy = 50;
        Engine.Run(1.5f);
        Assert.Equal("0", Text(p + "jsroot/overPanel/nowSocreText"));
        Assert.True(Shown(p + "jsroot/overPanel/btns2root/FuHuoBtn"));
        Assert.Equal(55, Player.happy);
    }

    // deals level 1: tiles under the same letter of `pairs` show one picture, every later tile a picture of its own
    static void Deal(string p, string pairs)
    {
        Engine.Tap(p + "selectRoot/1");
        Engine.Run(0.5f);
        List<GameObject> tiles = GameObject.Find(p.TrimEnd('/')).GetComponent<lianliankanPanel>().syTile;
        for (int i = 0; i < tiles.Count; i++)
            tiles[i].transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("lianliankan/" + (i < pairs.Length ? pairs[i] + "" : "x" + i));
    }

    [Fact]
    public void LinkUpRestartStopsTheClockAReviveNeedsAMoveAndPaysOnlyTheNewPoints()
    {
        OpenMiniGame("lianliankanBtn");
        string p = "Canvas/lianliankanPanel/", o = p + "jsroot/overPanel/", tile = p + "g1/tile(Clone)#0/2";
        // Restarting from the pause panel right after choosing a level stops the clock: 31 s pass
        // without an end panel.
        Engine.Tap(p + "selectRoot/1");
        Engine.Run(0.5f);
        Engine.Tap(p + "pauseBtn");
        Engine.Tap(p + "jsroot/pausePanel/ResBtn");
        Engine.Run(31f);
        Assert.False(Shown(p + "jsroot"));

        // the last pair that links gone: no revive on a board without a move
        Deal(p, "AA");
        int coin = Player.coin;
        // Taking the only matching pair scores 10 points, paying 1 coin, and leaves no move, so
        // the end comes at once without the revive row.
        Engine.Tap(tile);
        Engine.Tap(tile.Replace("#0", "#1"));
        Assert.True(Shown(o + "btns1root"));
        Assert.False(Shown(o + "btns2root"));
        Assert.Equal(coin + 1, Player.coin);

        // out of time with a move left: revive, and the next end pays only the points made since
        Engine.Tap(o + "btns1root/ResBtn");
        // This time pair B is left, so when the clock runs out the revive row is offered, and the
        // first pair paid another coin.
        Deal(p, "AABB");
        Engine.Tap(tile);
        Engine.Tap(tile.Replace("#0", "#1"));
        Engine.Run(31f);
        Assert.Equal(coin + 2, Player.coin);
        Engine.Tap(o + "btns2root/FuHuoBtn");
        // With the A tiles gone, the B tiles are now #0 and #1; taking them ends at 20 points, of
        // which only the new 10 are paid, as 1 coin.
        Engine.Tap(tile);
        Engine.Tap(tile.Replace("#0", "#1"));
        Assert.Equal("20", Text(o + "nowSocreText"));
        Assert.Equal("1", Text(o + "getGoldText"));
        Assert.Equal(coin + 3, Player.coin);
    }

    [Fact]
    public void CardFlipShowsFacesKeepsPairsOpenAndPaysTheClearedBoard()
    {
        OpenMiniGame("fantuxingGameBtn");
        string p = "Canvas/fantuxingPanel/", c = p + "startRoot/1/";
        // Happiness is set to 50 so the end can be read as 61.
        Engine.Tap(p + "selectRoot/1");
        Player.happy = 50;
        int coin = Player.coin, oil = Player.oil, gold = Task(true);
        Assert.DoesNotContain("face", Engine.Show(p + "startRoot"));

        string[] face = new string[8];
        // First pass: tap cards 0 to 7 in order and record each face sprite; the pass stops if a
        // tapped card disappears.
        for (int i = 0; i < 8 && Shown(c + i); i++)
        {
            Engine.Tap(c + i);
            if (!Shown(c + i)) break;
            face[i] = Regex.Match(Engine.Show(c + i), @"fanfanle/\d+").Value;
            Assert.NotEqual("", face[i]);
            // Cards are judged in pairs, even index first, odd second.
            if (i % 2 == 0) continue;
            // two different cards turn back, a pair stays open
            Engine.Run(0.6f);
            Assert.Equal(face[i] == face[i - 1], Engine.Show(c + i).Contains("face"));
        }
        // Second pass: each card not already face up is tapped with the next card that showed the
        // same face.
        for (int i = 0; i < 8 && Shown(c + i); i++)
        {
            int j = Array.IndexOf(face, face[i], i + 1);
            if (j < 0 || Engine.Show(c + i).Contains("face")) continue;
            Engine.Tap(c + i);
            Engine.Tap(c + j);
        }

        string o = p + "jsroot/overPanel/";
        Assert.False(Shown(p + "startRoot"));
        // A cleared level-1 board pays 10 gold and 1 oil, adds 10 to the daily gold counter and
        // raises happiness from 50 to 61.
        Assert.Equal(10, Num(o + "getGoldText"));
        Assert.Equal(1, Num(o + "getOilText"));
        Assert.Equal(coin + 10, Player.coin);
        Assert.Equal(oil + 1, Player.oil);
        Assert.Equal(gold + 10, Task(true));
        Assert.Equal(61, Player.happy);

        Engine.Tap(o + "NextBtn");
        // The next board shows 8 cards (lines of two spaces then a digit under startRoot/1), all
        // face down.
        Assert.Equal(8, Regex.Matches(Engine.Show(p + "startRoot/1"), @"^\s{2}\d", RegexOptions.Multiline).Count);
        Assert.DoesNotContain("face", Engine.Show(p + "startRoot"));

        // a card left face up on a board that is left waits for no pair on the next board
        Engine.Tap(c + 0);
        Engine.Tap(p + "startRoot/backBtn");
        Engine.Tap(p + "selectRoot/1");
        // other is a card whose index differs from card 0's, so the two cannot pair.
        Func<int, int> Index = i => GameObject.Find(c + i).GetComponent<fanfanleItem>().index;
        int other = Enumerable.Range(1, 7).First(i => Index(i) != Index(0));
        Engine.Tap(c + other);
        Engine.Run(0.6f);
        Assert.Contains("face", Engine.Show(c + other));
    }

    // the 15 pieces: cells as row*10+column from the top left
    static readonly int[][] Shapes = {
        new[] { 0 }, new[] { 0, 1 }, new[] { 0, 10 }, new[] { 0, 1, 2 }, new[] { 0, 10, 20 },
        new[] { 0, 1, 2, 3 }, new[] { 0, 10, 20, 30 }, new[] { 0, 1, 2, 3, 4 }, new[] { 0, 10, 20, 30, 40 },
        new[] { 0, 1, 10, 11 }, new[] { 0, 1, 2, 10, 11, 12, 20, 21, 22 },
        new[] { 0, 10, 11 }, new[] { 0, 1, 10 }, new[] { 0, 1, 11 }, new[] { 1, 10, 11 } };

    /// <summary>
    /// Lists the 8x8 grid cells (row*8+column) a piece covers with its top-left at cell at, or null
    /// when it leaves the grid or covers a full cell. Shape 10, {0, 1, 10, 11}, at 9 (row 1, column
    /// 1) covers 9, 10, 17 and 18. The bounds test runs first in the &amp;&amp;, so full is never
    /// indexed past 63, and the column test stops a piece from wrapping onto the next row.
    /// </summary>
    static List<int> Cells(bool[] full, int shape, int at)
    {
        var cells = Shapes[shape - 1].Select(o => (at / 8 + o / 10) * 8 + at % 8 + o % 10).ToList();
        bool fits = Shapes[shape - 1].All(o => at / 8 + o / 10 < 8 && at % 8 + o % 10 < 8) && cells.All(x => !full[x]);
        return fits ? cells : null;
    }

    // the full lines once `cells` are filled too
    static int Lines(bool[] full, List<int> cells)
    {
        // A move that completes both a row and a column counts 2.
        bool[] f = full.Select((x, i) => x || cells.Contains(i)).ToArray();
        return Enumerable.Range(0, 8).Count(r => Enumerable.Range(0, 8).All(k => f[r * 8 + k]))
            + Enumerable.Range(0, 8).Count(k => Enumerable.Range(0, 8).All(r => f[r * 8 + k]));
    }

    [Fact]
    public void BlockPuzzlePlacesDraggedPiecesClearsFullLinesAndEndsWhenNoneFits()
    {
        OpenMiniGame("xiaochuGameBtn");
        string p = "Canvas/xiaochuPanel/";
        Engine.Run(0.5f);
        int coin = Player.coin, oil = Player.oil, score = 0, lines = 0;
        // a piece dropped off the grid goes back
        Engine.Drag(p + "itemRoot/0", 0, 0, 0.1f);
        Engine.Run(0.2f);
        Assert.Equal("0", Text(p + "gameScoreText"));

        while (!Shown(p + "jsroot"))
        {
            string grid = Engine.Show(p + "girdRoot");
            // A cell is full when its numbered line in the grid is followed by a child line
            // beginning with a digit.
            bool[] full = Enumerable.Range(0, 64).Select(i => Regex.IsMatch(grid, @"^  " + i + @"\n    \d", RegexOptions.Multiline)).ToArray();
            // of the pieces shown and the places they fit, the first that fills the most lines
            var piece = Enumerable.Range(0, 3).Where(i => Shown(p + "itemRoot/" + i))
                .Select(i => (i, shape: int.Parse(Regex.Match(Engine.Show(p + "itemRoot/" + i), @"^  (\d+)$", RegexOptions.Multiline).Groups[1].Value)))
                .SelectMany(x => Enumerable.Range(0, 64).Where(at => Cells(full, x.shape, at) != null).Select(at => (x.i, x.shape, at)))
                .OrderByDescending(x => Lines(full, Cells(full, x.shape, x.at))).First();
            List<int> cells = Cells(full, piece.shape, piece.at);
            int clear = Lines(full, cells);
            // The piece is dragged onto the grid cell of its top-left corner.
            Engine.Drag(p + "itemRoot/" + piece.i, p + "girdRoot/" + piece.at, 0.1f);
            Engine.Run(0.2f);
            score += cells.Count + 10 * clear;
            lines += clear;
            Assert.Equal(score, Num(p + "gameScoreText"));
        }
        Assert.True(lines > 0);
        string o = p + "jsroot/overPanel/";
        Assert.Equal(score, Num(o + "nowSocre"));
        // Gold is score / 20 and oil score / 80, so 170 points give 8 gold and 2 oil.
        Assert.Equal(score / 20, Num(o + "getGoldText"));
        Assert.Equal(coin + score / 20, Player.coin);
        Assert.Equal(oil + score / 80, Player.oil);

        // Restart clears the score and removes every placed block sprite.
        Engine.Tap(o + "ResBtn");
        Engine.Run(0.5f);
        Assert.Equal("0", Text(p + "gameScoreText"));
        Assert.DoesNotContain("xiaochu/", Engine.Show(p + "girdRoot"));
    }

    [Fact]
    public void TreeClimbingRestartGrowsTwoBranchesARowAndKeepsNoneOfTheOldTree()
    {
        OpenMiniGame("pashuGameBtn");
        string p = "Canvas/pashuPanel/";
        pashuPanel panel = GameObject.Find(p.TrimEnd('/')).GetComponent<pashuPanel>();
        // restart till a row with a breaking left branch (1) is on the tree
        do
        {
            Engine.Tap(p + "pauseBtn");
            Engine.Tap(p + "jsroot/pausePanel/ResBtn");
        } while (!panel.shuzhiIndexsL.Contains(1));
        // Each row has two branch objects, so after repeated restarts the clone count is still
        // twice the row count.
        Assert.Equal(2 * panel.shuzhiIndexsL.Count, Regex.Matches(Engine.Show(p + "mapRoot/shuzhiRoot"), @"\(Clone\)").Count);
    }

    [Fact]
    public void TreeClimbingJumpsByButtonsAndKeysPicksUpTimeAndEndsOnTheWrongSide()
    {
        OpenMiniGame("pashuGameBtn");
        string p = "Canvas/pashuPanel/", map = p + "mapRoot/";
        int coin = Player.coin, oil = Player.oil, row = 0;
        // t tracks the game time the jumps used, so the clock can later be run to exactly 25 s.
        float t = 0.5f;
        // the branch to jump to on this row (the tree drops the rows ten below the cat each time it grows, from row 50)
        Func<bool> Left = () =>
        {
            var sides = Regex.Matches(Engine.Show(map + "shuzhiRoot"), @"\[pashu/(zuo|you)\]").Select(m => m.Groups[1].Value == "zuo").ToList();
            // Row 50 reads index 50 - 40 = 10; row 85 reads 85 - (40 + 30) = 15.
            return sides[row - (row < 50 ? 0 : 40 + (row - 50) / 30 * 30)];
        };
        // Jump up to 150 rows, stopping once a time pick-up appears on the map.
        for (; row < 150 && !Engine.Show(map).Contains("timePrefab(Clone)"); row++)
        {
            // buttons (a tap: two frames) on the first rows, then the keys (one frame)
            if (row < 4) Engine.Tap(p + (Left() ? "leftBtn" : "rightBtn"));
            else Engine.Key(Left() ? "A" : "D");
            t += (row < 4 ? 2 : 1) * Engine.FrameTime;
            // Each right jump scores 1.
            Assert.Equal(row + 1, Num(p + "gameScoreText"));
        }
        Assert.False(Shown(p + "jsroot"));

        // 30 s on the clock: 5 s before its end a pick-up adds 5 s
        Engine.Run(25f - t);
        // The cat touches the pick-up and it disappears; 7 s more reach 32 s, past the 30 s clock,
        // yet the game goes on.
        Engine.Touch(map + "timePrefab(Clone)", p + "Player");
        Assert.DoesNotContain("timePrefab(Clone)", Engine.Show(map));
        Engine.Run(7f);
        Assert.False(Shown(p + "jsroot"));

        // A jump to the side without the branch ends the game and still counts, so the final score
        // is row + 1.
        Engine.Tap(p + (Left() ? "rightBtn" : "leftBtn"));
        string o = p + "jsroot/overPanel/";
        Assert.Equal(row + 1, Num(o + "nowSocreText"));
        // Pay uses integer division: 26 points give 5 gold and 1 oil.
        Assert.Equal((row + 1) / 5, Num(o + "getGoldText"));
        Assert.Equal(coin + (row + 1) / 5, Player.coin);
        Assert.Equal(oil + (row + 1) / 20, Player.oil);
    }
}
