// Stand-in for Unity Ads: nothing is fetched or shown. A shown ad stays pending until the host gives
// the viewer's outcome, which reaches the caller's resultCallback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static ShowOptions shown;

        // For the host: false when no ad is ready.
        public static bool Ready { get; set; } = true;

        public static bool IsReady(string placementId) => Ready;
        public static void Show(string placementId, ShowOptions options) => shown = options;

        // For the host: the viewer's outcome of the shown ad; false when none is shown.
        public static bool Answer(ShowResult result)
        {
            var options = shown;
            shown = null;
            options?.resultCallback?.Invoke(result);
            return options != null;
        }

        internal static void Reset()
        {
            shown = null;
            Ready = true;
        }
    }
}
