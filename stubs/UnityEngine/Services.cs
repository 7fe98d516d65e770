// Stand-in for the Unity engine's ad and analytics services, which are not rebuilt here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>Always initialised and supported; a shown ad is watched to the end.</summary>
    public static class Advertisement
    {
        /// <summary>
        /// Set by tests only: the next ad's result, or null for no ad ready. Back to Finished after
        /// an ad is shown.
        /// </summary>
        public static ShowResult? testNextResult = ShowResult.Finished;

        public static bool isInitialized => true;
        public static bool isSupported => true;
        public static bool IsReady(string zoneId) => testNextResult != null;

        public static void Show(string zoneId, ShowOptions options)
        {
            ShowResult result = testNextResult ?? ShowResult.Failed;
            if (testNextResult != null)
                testNextResult = ShowResult.Finished;
            Console.WriteLine("Ad shown: " + result);
            options.resultCallback(result);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Prints the event's name and values.</summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("Analytics " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}");
        }
    }
}
