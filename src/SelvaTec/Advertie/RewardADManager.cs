/*
 * Shows a rewarded ad from one lazily created instance and turns each outcome into an ADState
 * value. Callers add a handler to OnAdResultEvent and then call ShowRewardedAd. The result is
 * reported through result in both cases: when no ad is ready, and when the ad's result callback
 * fires.
 */
using UnityEngine.Advertisements;

namespace SelvaTec.Advertie
{
    /// <summary>
    /// Rewarded ads. Callers add a handler on every show, so the listeners are dropped when an ad
    /// answers: each show is answered once, to the handlers added for it.
    /// </summary>
    public class RewardADManager
    {
        const string REWARD = "rewardedVideo";

        public enum ADTYPE { RESULT_BONUS }

        public delegate void ADManagerDelegate(ADState.STATE state);
        public event ADManagerDelegate OnAdResultEvent;

        static RewardADManager _instance;
        public static RewardADManager Instance {
            get {
                if (_instance == null) _instance = new RewardADManager();
                return _instance;
            }
        }

        RewardADManager()
        {
            // Runs once, on the first read of Instance, so the ad service is initialized before
            // the first show.
            Advertisement.Initialize(AdmobManager.GAME_ID);
        }

        public void ShowRewardedAd(ADTYPE type)
        {
            // When no ad is ready, FAIL is reported at once, inside this call, to the handlers
            // added before it.
            if (!Advertisement.IsReady(REWARD)) {
                result(ADState.STATE.FAIL);
                return;
            }
            ShowOptions options = new ShowOptions();
            options.resultCallback = (r) => {
                switch (r) {
                    case ShowResult.Finished: result(ADState.STATE.FINISH); break;
                    case ShowResult.Skipped: result(ADState.STATE.SKIP); break;
                    default: result(ADState.STATE.FAIL); break;
                }
            };
            Advertisement.Show(REWARD, options);
        }

        void result(ADState.STATE state)
        {
            // The handlers are copied and the event cleared before any is called. A handler that
            // adds itself again for a new show is therefore kept for that show.
            ADManagerDelegate handlers = OnAdResultEvent;
            OnAdResultEvent = null;
            if (handlers != null) handlers(state);
        }
    }
}
