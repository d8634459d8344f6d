/*
 * Checks the level select screen through host runs: paging, starting a level from a button, going
 * back to the menu, and which level buttons are open once a level is finished.
 */
using System.Linq;
using Xunit;

public class LevelsTests
{
    [Fact]
    public void LevelSelectSwitchesPagesStartsALevelAndGoesBack()
    {
        string[] shows = HostRun.Shows(HostRun.Run(HostRun.NewPrefs(), "click Levels", "click Next", "show",
            "click Previous", "click 2", "show", "click Menu", "click Levels", "click Back", "show"));

        // Page two starts at 26 and ends at 50, so a page holds 25 levels.
        Assert.Contains("text Number: 26\n", shows[0]);
        Assert.Contains("text Number: 50\n", shows[0]);
        Assert.Contains("button Page2: pressable, sprite page current", shows[0]);
        Assert.Contains("scene: Game", shows[1]);
        Assert.Contains("text LevelIndexText: 2\n", shows[1]);
        Assert.Contains("scene: Menu", shows[2]);
    }

    [Fact]
    public void LevelsOpenUpToTheThirdUnfinishedOne()
    {
        string[] shows = HostRun.Shows(HostRun.Run(HostRun.NewPrefs(), new[] { "click Levels", "click 3" }
            .Concat(HostRun.SolveLevelThree).Concat(new[] { "click Menu", "click Levels", "show" }).ToArray()));

        // With only level 3 finished, levels 1, 2 and 4 stay unfinished; 4 is the third of them,
        // so it opens and 5 stays shut.
        Assert.Contains("LevelButton(Clone) \"2\": pressable, sprite level open", shows[0]);
        Assert.Contains("LevelButton(Clone) \"3\": pressable, sprite level star", shows[0]);
        Assert.Contains("LevelButton(Clone) \"4\": pressable, sprite level open", shows[0]);
        Assert.Contains("LevelButton(Clone) \"5\": not pressable", shows[0]);
    }

    [Fact]
    public void PageStepsPastEitherEndAreIgnored()
    {
        string[] shows = HostRun.Shows(HostRun.Run(HostRun.NewPrefs(), "click Levels", "click Previous", "show", "click Page3", "click Next", "show"));

        // Previous on page one and Next on page three change nothing; the current page stays where
        // it was.
        Assert.Contains("text Number: 1\n", shows[0]);
        Assert.Contains("button Page1: pressable, sprite page current", shows[0]);
        Assert.Contains("text Number: 75\n", shows[1]);
        Assert.Contains("button Page3: pressable, sprite page current", shows[1]);
    }
}
