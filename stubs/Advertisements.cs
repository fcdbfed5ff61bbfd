// Stand-in for Unity Ads (UnityEngine.Advertisements), an advertising service: there is no advert
// to show here, so Show reports the advert as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported = true;
        public static bool isInitialized;

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Console.WriteLine("Advertisement: initialised for " + gameId);
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Console.WriteLine("Advertisement: " + zoneId + " shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
