using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Runs the built host as a child process, as a user would: the game keeps its state in statics.</summary>
public static class HostRun
{
    /// <summary>Swipes that solve levels 1, 2 and 3 in their fewest moves, then the second the next level takes to come.</summary>
    public static readonly string[] SolveLevelOne = { "swipe 300 0", "swipe 0 300", "swipe 300 0", "swipe 0 300", "wait 1" };
    public static readonly string[] SolveLevelTwo = { "swipe 300 0", "swipe 0 300", "swipe 0 300", "swipe -300 0", "wait 1" };
    public static readonly string[] SolveLevelThree = { "swipe 0 300", "swipe 300 0", "swipe 0 300", "swipe 0 300", "swipe -300 0", "swipe -300 0", "wait 1" };

    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    public static string Run(string prefs, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add(prefs);
        using Process host = Process.Start(start);
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        return output;
    }

    /// <summary>What each `show` printed, in order.</summary>
    public static string[] Shows(string output) => output.Split("> show").Skip(1).ToArray();
}
