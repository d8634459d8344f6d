/*
 * Checks the main menu and its dialogs through host runs: the consent panel, the sound and music
 * switches, the colour choice, reset, the rating prompt and the ad calls. Several tests reuse one
 * prefs file across runs to see what a later start still shows. Count counts literal occurrences
 * of a piece of text. After cuts the output down to what follows a command's echo, so an assertion
 * sees only what that command and later ones printed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Regex.Escape makes the part match literally, so the parentheses in a colour string aren't
    /// read as a pattern.
    /// </summary>
    static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

    /// <summary>
    /// Uses the first echo of the command; if the command was never echoed, IndexOf gives -1 and
    /// Substring throws.
    /// </summary>
    static string After(string output, string command) => output.Substring(output.IndexOf("> " + command));

    [Fact]
    public void FirstStartShowsLevelOneAndAsksForConsent()
    {
        string output = HostRun.Run(HostRun.NewPrefs(), "show");

        Assert.Contains("scene: Menu", output);
        Assert.Contains("text LevelIndexText: 1\n", output);
        Assert.Contains("panel open: ConsentObject", output);
    }

    [Fact]
    public void SoundAndMusicSwitchOffAndStayOff()
    {
        string prefs = HostRun.NewPrefs();
        string output = HostRun.Run(prefs, "click Levels", "click Back", "click Sound", "click Music", "click Play");

        // Menu clicks make the click sound until Sound is switched off, after which no later
        // command in the run does.
        Assert.Contains("Sound: click", After(output, "click Levels"));
        Assert.DoesNotContain("Sound: click", After(output, "click Sound"));
        string next = HostRun.Run(prefs, "show", "click Sound");
        Assert.Contains("button Sound: pressable, sprite sound off", next);
        Assert.Contains("button Music: pressable, sprite music off", next);
        // In the next run both switches are still off, and clicking Sound turns it back on with a
        // click.
        Assert.Contains("Sound: click", After(next, "click Sound"));
    }

    [Fact]
    public void ColourButtonRecoloursTheMenuAndIsKept()
    {
        string prefs = HostRun.NewPrefs();
        string[] shows = HostRun.Shows(HostRun.Run(prefs, "show", "click Color2", "show"));

        // First the default menu background, then the one Color2 picks; a third run shows the pick
        // was kept.
        Assert.Contains("background: RGBA(66, 66, 66, 255)", shows[0]);
        Assert.Contains("background: RGBA(38, 70, 83, 255)", shows[1]);
        Assert.Contains("background: RGBA(38, 70, 83, 255)", HostRun.Run(prefs, "show"));
    }

    [Fact]
    public void ResetClearsProgressAndAsksForConsentAgain()
    {
        string prefs = HostRun.NewPrefs();
        HostRun.Run(prefs, new[] { "click Yes", "click Play" }.Concat(HostRun.SolveLevelOne).Append("click Menu").ToArray());
        string[] shows = HostRun.Shows(HostRun.Run(prefs, "show", "click Reset", "show"));

        Assert.Contains("text LevelIndexText: 2\n", shows[0]);
        // Answering Yes in the first run keeps the consent panel shut in later runs, until Reset
        // brings it back.
        Assert.DoesNotContain("panel open: ConsentObject", shows[0]);
        Assert.Contains("text LevelIndexText: 1\n", shows[1]);
        Assert.Contains("panel open: ConsentObject", shows[1]);
    }

    [Fact]
    public void ConsentDialogSpeaksBothLanguagesAndItsAnswerIsKept()
    {
        string prefs = HostRun.NewPrefs();
        string output = HostRun.Run(prefs, "click LearnMore", "click Language", "show", "click Language", "show", "click No", "show", "click Privacy", "show");
        string[] shows = HostRun.Shows(output);

        Assert.Contains("Open URL: https://www.appodeal.com/privacy-policy", output);
        Assert.Contains("text YesLabel: Я согласен\n", shows[0]);
        Assert.Contains("text RestoreLabel: Восстановить покупки (hidden)", shows[0]);
        Assert.Contains("text YesLabel: Yes, I agree\n", shows[1]);
        Assert.Contains("text RestoreLabel: Restore Purchases (hidden)", shows[1]);
        // Declining gives the ad service no consent but still shows the top banner, and the next
        // run repeats both without asking.
        Assert.Contains("Appodeal: initialize INTERSTITIAL | BANNER, consent False\nAppodeal: show BANNER_TOP", After(output, "click No"));
        Assert.DoesNotContain("panel open: ConsentObject", shows[2]);
        // Privacy opens the policy link and brings the consent panel back.
        Assert.Contains("panel open: ConsentObject", shows[3]);

        string next = HostRun.Run(prefs, "show");
        Assert.Contains("Appodeal: initialize INTERSTITIAL | BANNER, consent False\nAppodeal: show BANNER_TOP", next);
        Assert.DoesNotContain("panel open: ConsentObject", next);
    }

    [Fact]
    public void RatePromptComesAtTheThirdStartUntilItIsAnswered()
    {
        string prefs = HostRun.NewPrefs();
        // The first two starts show no prompt.
        Assert.DoesNotContain("panel open: RateGame", HostRun.Run(prefs, "click Yes", "show") + HostRun.Run(prefs, "show"));
        string[] shows = HostRun.Shows(HostRun.Run(prefs, "show", "click Play", "click Menu", "show", "click Later", "show"));
        // The third start shows it, and it is still open after Play and Menu; Later closes it.
        Assert.Contains("panel open: RateGame", shows[0]);
        Assert.Contains("panel open: RateGame", shows[1]);
        Assert.DoesNotContain("panel open: RateGame", shows[2]);

        // Later asks again three starts on; a star rates, lights itself and the ones before it, and ends the asking.
        Assert.DoesNotContain("panel open: RateGame", HostRun.Run(prefs, "show") + HostRun.Run(prefs, "show"));
        // Counting from the third start, the fourth and fifth skip the prompt and the sixth shows
        // it; Star3 opens the store link and paints three stars gold.
        string output = HostRun.Run(prefs, "show", "click Star3", "show");
        Assert.Contains("panel open: RateGame", HostRun.Shows(output)[0]);
        Assert.Contains("Open URL: https://play.google.com/store/apps/details", output);
        Assert.Equal(3, Count(HostRun.Shows(output)[1], "RGBA(255, 200, 0, 255)"));
        Assert.Contains("button Star3: not pressable, sprite none, RGBA(255, 200, 0, 255)", output);
        Assert.DoesNotContain("panel open: RateGame", HostRun.Run(prefs, "show"));
    }

    [Fact]
    public void BannerShowsOutsideLevelsAndEveryThirdFinishShowsAnInterstitial()
    {
        string output = HostRun.Run(HostRun.NewPrefs(), new[] { "click Yes", "click Levels", "click Back", "click Play" }
            .Concat(HostRun.SolveLevelOne).Concat(HostRun.SolveLevelTwo).Concat(HostRun.SolveLevelThree).ToArray());

        Assert.Contains("Appodeal: show BANNER_TOP", After(output, "click Levels"));
        Assert.Contains("Appodeal: hide BANNER", After(output, "click Play"));
        // Once a level is playing, the banner is hidden and not shown again for the rest of the
        // run.
        Assert.DoesNotContain("Appodeal: show BANNER_TOP", After(output, "click Play"));
        // Three finished levels give one interstitial, and the log line for level 2 being done
        // comes before it.
        Assert.Equal(1, Count(output, "Appodeal: show INTERSTITIAL"));
        Assert.Contains("so level is done ! 2", output.Substring(0, output.IndexOf("Appodeal: show INTERSTITIAL")));
    }
}
