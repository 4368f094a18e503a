/*
 * Lazily created singleton that creates one iOSService in its constructor and forwards cloud save,
 * cloud load and achievement calls to it. Each service event is re-raised as this manager's own
 * event, so listeners subscribe here and can be cleared with ReleaseEvent or
 * ReleaseInviteNotiEvent without touching the service's handlers. InitService starts the service
 * and then signs the local user in through Social; when the answer arrives it runs
 * PlayerDataManager.Check, so achievements earned while signed out get reported, and then raises
 * OnSigninCompleteEvent.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Player;

namespace SelvaTec.Service
{
    /// <summary>
    /// Game service manager: signs the local user in and runs through the iOSService it creates,
    /// relaying the service's answers as its own events.
    /// </summary>
    public class GameServiceManager
    {
        static GameServiceManager _instance;
        public static GameServiceManager Instance {
            get {
                if (_instance == null) _instance = new GameServiceManager();
                return _instance;
            }
        }

        public delegate void GameServiceSigninDelegate(bool isSignin);

        public event ServiceBase.ServiceInviteDelegate OnInviteNotiEvent;
        public event GameServiceSigninDelegate OnSigninCompleteEvent;
        public event ServiceBase.ServiceDelegate OnSaveCompleteEvent;
        public event ServiceBase.ServiceDelegate OnSaveErrorEvent;
        public event ServiceBase.ServiceLoadDelegate OnLoadCompleteEvent;
        public event ServiceBase.ServiceDelegate OnLoadErrorEvent;

        ServiceBase service;

        GameServiceManager()
        {
            service = new iOSService();
            // The lambdas read this manager's events at the moment the service fires, so handlers
            // added or removed later still take effect.
            service.OnInviteNotiEvent += (id1, inviterName) => { if (OnInviteNotiEvent != null) OnInviteNotiEvent(id1, inviterName); };
            service.OnSaveCompleteEvent += () => { if (OnSaveCompleteEvent != null) OnSaveCompleteEvent(); };
            service.OnSaveErrorEvent += () => { if (OnSaveErrorEvent != null) OnSaveErrorEvent(); };
            service.OnLoadCompleteEvent += (data) => { if (OnLoadCompleteEvent != null) OnLoadCompleteEvent(data); };
            service.OnLoadErrorEvent += () => { if (OnLoadErrorEvent != null) OnLoadErrorEvent(); };
        }

        #region 이벤트 해제
        public void ReleaseInviteNotiEvent()
        {
            OnInviteNotiEvent = null;
        }

        /// <summary>
        /// OnInviteNotiEvent is left in place; it has its own release method.
        /// </summary>
        public void ReleaseEvent()
        {
            OnSigninCompleteEvent = null;
            OnSaveCompleteEvent = null;
            OnSaveErrorEvent = null;
            OnLoadCompleteEvent = null;
            OnLoadErrorEvent = null;
        }
        #endregion

        #region 서비스
        public void InitService()
        {
            service.InitService();
            Social.localUser.Authenticate((success) => {
                // Check runs whether sign-in succeeded or failed; it reports achievements only
                // when localUser.authenticated is true.
                PlayerDataManager.Instance.Check();
                if (OnSigninCompleteEvent != null) OnSigninCompleteEvent(success);
            });
        }

        public void SaveToCloud(string fileName, string saveData)
        {
            service.SaveToCloud(fileName, saveData);
        }

        public void LoadFromCloud(string fileName)
        {
            service.LoadFromCloud(fileName);
        }

        public void ShowCloudSave()
        {
            service.ShowCloudSave();
        }

        public void UpdateAchievement(CommonData.ACHIEVEMENT achievement)
        {
            service.UpdateAchievement(achievement);
        }

        public void ShowAchievement()
        {
            // The achievement and leaderboard screens are opened through Social directly, not
            // through the service.
            Social.ShowAchievementsUI();
        }

        public void ShowLeaderBoard()
        {
            Social.ShowLeaderboardUI();
        }
        #endregion
    }
}
