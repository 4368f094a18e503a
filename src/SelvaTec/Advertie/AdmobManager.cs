/*
 * Shows ads through the advertisement service. The first access to Instance creates the one shared
 * manager, whose constructor initializes the service with the game id. The other methods then show
 * or hide the banner or show the full-screen ad.
 */
using UnityEngine.Advertisements;

namespace SelvaTec.Advertie
{
    /// <summary>
    /// Banner and interstitial ads.
    /// </summary>
    public class AdmobManager
    {
        internal const string GAME_ID = "1000000";
        const string BANNER = "banner";
        const string FRONT = "video";

        static AdmobManager _instance;
        public static AdmobManager Instance {
            get {
                if (_instance == null) _instance = new AdmobManager();
                return _instance;
            }
        }

        AdmobManager()
        {
            Advertisement.Initialize(GAME_ID);
        }

        #region 배너
        public void ShowBanner()
        {
            Advertisement.Banner.Show(BANNER);
        }

        public void HideBanner()
        {
            Advertisement.Banner.Hide();
        }
        #endregion

        #region 전면 광고
        public void ShowFrontBanner()
        {
            // Shown only once the full-screen placement is ready; otherwise the call does nothing.
            if (Advertisement.IsReady(FRONT)) Advertisement.Show(FRONT, new ShowOptions());
        }
        #endregion
    }
}
