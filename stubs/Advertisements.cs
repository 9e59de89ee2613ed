// Stand-in for the rewarded-video ad service: it shows nothing and reports every video watched to the end.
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
        public static void Show(string placementId, ShowOptions showOptions) { showOptions.resultCallback(ShowResult.Finished); }
    }
}
