using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstStartShowsLevelOneAndAsksForConsent()
    {
        string output = HostRun.Run(HostRun.NewPrefs(), "show");

        Assert.Contains("scene: Menu", output);
        Assert.Contains("text LevelIndexText: 1\n", output);
        Assert.Contains("panel open: ConsentObject", output);
    }
}
