// Stand-in for the Appodeal ad plug-in: a plain ad service that shows nothing. It records the ad
// types and the consent it was initialised with, and prints what it is asked to show, hide or destroy.
using System;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER = 2;
        public const int BANNER_TOP = 4;

        static int initialized;
        public static bool consent { get; private set; }

        public static void initialize(string appKey, int adTypes, bool hasConsent)
        {
            initialized |= adTypes;
            consent = hasConsent;
            Debug.Log($"Appodeal: initialize {Names(adTypes)}, consent {hasConsent}");
        }

        public static bool isLoaded(int adTypes) => (initialized & adTypes) == adTypes;

        public static bool show(int adTypes)
        {
            Debug.Log("Appodeal: show " + Names(adTypes));
            return true;
        }

        public static void hide(int adTypes) => Debug.Log("Appodeal: hide " + Names(adTypes));

        public static void destroy(int adTypes)
        {
            initialized &= ~adTypes;
            Debug.Log("Appodeal: destroy " + Names(adTypes));
        }

        static string Names(int adTypes)
        {
            string[] names = { "INTERSTITIAL", "BANNER", "BANNER_TOP" };
            return string.Join(" | ", Array.FindAll(names, n => (adTypes & (1 << Array.IndexOf(names, n))) != 0));
        }
    }
}
