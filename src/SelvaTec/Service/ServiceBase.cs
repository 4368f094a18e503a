/*
 * Abstract contract for a platform game service: own profile, player list, multiplayer sessions,
 * leaderboards, achievements and cloud saves. Derived classes implement the abstract calls and
 * report asynchronous results by calling the protected raisers, which fire the public events.
 * Subscribers such as GameServiceManager attach to these events once and receive, for example, the
 * loaded cloud bytes through loadComplete.
 */
using System.Collections.Generic;
using SelvaTec.Common;

namespace SelvaTec.Service
{
    /// <summary>
    /// Base of the platform game services. The platform's answers come back through the events below,
    /// raised by the implementation with the protected methods.
    /// </summary>
    public abstract class ServiceBase
    {
        public delegate void ServiceDelegate();
        /// <summary>
        /// Cloud data arrives as raw bytes; decoding is left to the receiver.
        /// </summary>
        public delegate void ServiceLoadDelegate(byte[] data);
        public delegate void ServiceStringDelegate(string data);
        public delegate void ServiceInviteDelegate(string id1, string inviterName);

        public event ServiceDelegate OnSaveCompleteEvent;
        public event ServiceDelegate OnSaveErrorEvent;
        public event ServiceLoadDelegate OnLoadCompleteEvent;
        public event ServiceDelegate OnLoadErrorEvent;
        /// <summary>
        /// Raised by CloudSaveTimeEvent with the time as a string; GameServiceManager does not
        /// forward this event.
        /// </summary>
        public event ServiceStringDelegate OnCloudSaveTimeEvent;
        public event ServiceInviteDelegate OnInviteNotiEvent;

        #region MyInfo
        public abstract string MyNick();
        public abstract string MyID();
        public abstract string MyAvatar();
        #endregion

        #region PlayerInfo
        public abstract List<string> PlayerIDs();
        #endregion

        #region Multi Connection
        public abstract void JoinGame();
        public abstract void Leave();
        public abstract bool IsConnected();
        /// <summary>
        /// One overload takes a fixed player count, the other a minimum and maximum.
        /// </summary>
        public abstract void CreateGame(uint player, uint gameType, bool withUI);
        public abstract void CreateGame(uint minPlayer, uint maxPlayer, uint gameType, bool withUI);
        public abstract void CreateInvitationGame(uint player, uint gameType, bool withUI);
        public abstract void CreateInvitationGame(uint minPlayer, uint maxPlayer, uint gameType, bool withUI);
        public abstract bool HasInvitation();
        public abstract bool SendReliableData(byte[] buff);
        public abstract bool SendData(byte[] buff);
        public abstract bool SendReliableData<T>(object obj);
        public abstract bool SendData<T>(object obj);
        #endregion

        #region GameCenter
        public abstract void UpdateLeaderBoard(CommonData.LEADERBOARD board, int score);
        public abstract void UpdateAchievement(CommonData.ACHIEVEMENT achievement);
        public abstract void ShowCloudSave();
        #endregion

        #region Cloud
        /// <summary>
        /// GameServiceManager calls this before starting the Social sign-in.
        /// </summary>
        public abstract void InitService();
        public abstract void SaveToCloud(string fileName, string saveData);
        public abstract void LoadFromCloud(string fileName);
        public abstract void CloudSaveTime(string fileName);

        /// <summary>
        /// Each raiser checks for null first, so raising with no subscriber does nothing instead of
        /// throwing.
        /// </summary>
        protected void saveComplete() { if (OnSaveCompleteEvent != null) OnSaveCompleteEvent(); }
        protected void saveError() { if (OnSaveErrorEvent != null) OnSaveErrorEvent(); }
        protected void loadComplete(byte[] data) { if (OnLoadCompleteEvent != null) OnLoadCompleteEvent(data); }
        protected void loadError() { if (OnLoadErrorEvent != null) OnLoadErrorEvent(); }
        protected void CloudSaveTimeEvent(string time) { if (OnCloudSaveTimeEvent != null) OnCloudSaveTimeEvent(time); }
        #endregion

        /// <summary>
        /// Invitation notice.
        /// </summary>
        protected void inviteNoti(string id1, string inviterName) { if (OnInviteNotiEvent != null) OnInviteNotiEvent(id1, inviterName); }
    }
}
