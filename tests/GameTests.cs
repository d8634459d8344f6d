/*
 * Plays the puzzle through the host's text commands and checks what each show prints: the board
 * rows, the move count and the level number. Each test starts from a fresh prefs file, so play
 * begins at level one.
 */
using System.Linq;
using Xunit;

public class GameTests
{
    [Fact]
    public void PlaysLevelOneFromPlayToTheNextLevel()
    {
        string prefs = HostRun.NewPrefs();
        string[] shows = HostRun.Shows(HostRun.Run(prefs, "click Play", "show", "swipe 300 0", "swipe 0 300", "swipe 300 0", "swipe 0 300", "show", "wait 1", "show", "click Menu", "show"));

        Assert.Contains("board:\n  ..T\n  .o.\n  P..\ntutorial: yes", shows[0]);
        Assert.Contains("MOVES: 4\n", shows[1]);
        Assert.Contains("star: yes", shows[1]);
        Assert.Contains("text LevelIndexText: 2\n", shows[2]);
        Assert.Contains("board:\n  T#o\n  #o#\n  P..\ntutorial: no", shows[2]);
        Assert.Contains("text LevelIndexText: 2\n", shows[3]);
        // A second run on the same prefs file starts at level 2, so the progress reached the file.
        Assert.Contains("text LevelIndexText: 2\n", HostRun.Run(prefs, "show"));
    }

    [Fact]
    public void SwipesThatMoveNothingCountNoMove()
    {
        string[] shows = HostRun.Shows(HostRun.Run(HostRun.NewPrefs(), "click Play",
            "swipe 0 50", "swipe 200 200", "swipe -300 0", "show",
            "swipe 0 300", "swipe 300 0", "swipe 300 0", "show",
            "swipe 0 -300", "swipe 300 0", "swipe 0 300", "show"));

        // Too short, too diagonal, and into the edge.
        Assert.Contains("MOVES: 0\n", shows[0]);
        Assert.Contains("board:\n  ..T\n  .o.\n  P..", shows[0]);
        // A pushed fill can't go off the board.
        Assert.Contains("MOVES: 2\n", shows[1]);
        // From P at the bottom left, 0 300 steps up and 300 0 pushes the fill to the right edge;
        // the next right swipe counts nothing.
        Assert.Contains("board:\n  ..T\n  .Po\n  ...", shows[1]);
        // Nor onto the target.
        Assert.Contains("MOVES: 4\n", shows[2]);
        Assert.Contains("board:\n  ..T\n  ..o\n  ..P", shows[2]);
    }

    [Fact]
    public void HolesStopThePlayerAndTakeTheFrontOfAPushedChain()
    {
        string[] shows = HostRun.Shows(HostRun.Run(HostRun.NewPrefs(), new[] { "click Play" }.Concat(HostRun.SolveLevelOne)
            .Concat(new[] { "swipe 0 300", "show" }).Concat(HostRun.SolveLevelTwo).Concat(new[] { "show", "swipe 0 300", "show" }).ToArray()));

        Assert.Contains("MOVES: 0\n", shows[0]);
        Assert.Contains("board:\n  T#o\n  #o#\n  P..", shows[0]);
        Assert.Contains("board:\n  T#.\n  #o.\n  .o.\n  .P.", shows[1]);
        Assert.Contains("MOVES: 1\n", shows[2]);
        // The up swipe pushes a chain of two fills; the front one drops into the hole above and
        // leaves a plain cell, for one move.
        Assert.Contains("board:\n  T..\n  #o.\n  .P.\n  ...", shows[2]);
    }
}
