// Stand-in for Unity's ads service (UnityEngine.Advertisements): ready once initialized; a shown ad reports
// Finished (watched to the end) on the next frame (Failed after a test's FailNextShow); the banner keeps
// whether it is showing.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool isInitialized, failNext;

        public static void Initialize(string gameId) { isInitialized = true; }
        public static bool IsReady(string placementId) { return isInitialized; }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = failNext ? ShowResult.Failed : ShowResult.Finished;
            failNext = false;
            Debug.Log("Ad shown: " + placementId);
            FrameLoop.Later(() => showOptions?.resultCallback?.Invoke(result));
        }

        #region Tests
        // The next shown ad reports Failed instead of Finished.
        public static void FailNextShow() { failNext = true; }
        #endregion

        public static class Banner
        {
            public static bool IsShowing { get; private set; }
            public static void Show(string placementId) { IsShowing = true; }
            public static void Hide(bool destroy = false) { IsShowing = false; }
            internal static void Reset() { IsShowing = false; }
        }

        internal static void Reset() { isInitialized = false; failNext = false; Banner.Reset(); }
    }
}
