using UnityEngine.Advertisements;

namespace SelvaTec.Advertie
{
    /// <summary>
    /// Banner and interstitial ads. The banner's shown state is kept so repeated calls do nothing.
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

        bool isBannerShow;

        AdmobManager()
        {
            Advertisement.Initialize(GAME_ID);
        }

        #region 배너
        public void ShowBanner()
        {
            if (isBannerShow) return;
            isBannerShow = true;
            Advertisement.Banner.Show(BANNER);
        }

        public void HideBanner()
        {
            if (!isBannerShow) return;
            isBannerShow = false;
            Advertisement.Banner.Hide();
        }
        #endregion

        #region 전면 광고
        public void ShowFrontBanner()
        {
            if (Advertisement.IsReady(FRONT)) Advertisement.Show(FRONT, new ShowOptions());
        }
        #endregion
    }
}
