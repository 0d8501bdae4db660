// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network; an ad "ends" at once with the result set here.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>How the next ads end; only a test's own call sets Skipped or Failed.</summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool isSupported => true;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("Ads initialised for " + gameId + (testMode ? " in test mode" : ""));
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult ended = isInitialized ? result : ShowResult.Failed;
            Debug.Log("Ad " + placementId + ": " + ended);
            options.resultCallback(ended);
        }
    }
}
