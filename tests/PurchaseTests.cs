/*
 * Runs the program on scripted console commands and checks its printed output for the purchase
 * panel, store callbacks and ad calls. The unpaid test closes the panel with Background and Escape
 * and expects no ad teardown. The paid test marks the product paid, calls Main in this process
 * with swapped console streams, then reruns on the same prefs to check that ads stay off.
 */
using System;
using System.IO;
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests
{
    [Fact]
    public void TheStoreAnswersUnpaidAndThePanelCloses()
    {
        string output = HostRun.Run(HostRun.NewPrefs(), "click AdFree", "show", "click RemoveAds", "click Restore", "click Background", "show", "click AdFree", "press Escape", "show");
        // shows[0] to shows[2] are read as the three show snapshots: after opening, after
        // Background, and after Escape.
        string[] shows = HostRun.Shows(output);

        Assert.Contains("panel open: Purchases", shows[0]);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'no_ads'", output);
        Assert.DoesNotContain("Appodeal: destroy", output);
        Assert.DoesNotContain("Purchased = true", output);
        Assert.DoesNotContain("panel open: Purchases", shows[1]);
        Assert.DoesNotContain("panel open: Purchases", shows[2]);
        Assert.Contains("panel open: ConsentObject", shows[2]);
    }

    /// <summary>Runs in this process: only a test's own call marks the product paid on the store stand-in.</summary>
    [Fact]
    public void PaidRemoveAdsTurnsTheAdsOffAcrossStarts()
    {
        string prefs = HostRun.NewPrefs();
        // This is called before Main so the purchase during the run is answered as paid.
        UnityPurchasing.MarkPaidForTest("no_ads");
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        var printed = new StringWriter();
        try
        {
            Console.SetIn(new StringReader("click AdFree\nclick RemoveAds\nclick Restore\nquit\n"));
            Console.SetOut(printed);
            Program.Main(new[] { prefs });
        }
        finally
        {
            // The console is restored even if Main throws, so later output does not land in
            // printed.
            Console.SetIn(input);
            Console.SetOut(output);
        }

        Assert.Contains("ProcessPurchase: PASS. Product: 'no_ads'", printed.ToString());
        Assert.Contains("Appodeal: destroy INTERSTITIAL | BANNER", printed.ToString());
        Assert.Contains("Purchased = true", printed.ToString());
        // IndexOf returns -1 if Restore was never echoed, and Substring then throws and fails the
        // test.
        Assert.Contains("Initialize", printed.ToString().Substring(printed.ToString().IndexOf("> click Restore")));
        // A second run on the same prefs shows whether the purchase persisted.
        string next = HostRun.Run(prefs, "show");
        Assert.DoesNotContain("panel open: ConsentObject", next);
        Assert.DoesNotContain("Appodeal: show", next);
        Assert.DoesNotContain("Appodeal: initialize", next);
    }
}
