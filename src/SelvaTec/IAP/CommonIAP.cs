/*
 * Lazily created singleton that wraps AppStore.RestoreTransactions and relays its success or
 * failure callback to the subscribers of OnRestoreEvent or OnRestoreFailEvent.
 */
using System.Collections.Generic;
using UnityEngine.Store;

namespace SelvaTec.IAP
{
    /// <summary>
    /// In-app purchases: restoring purchases. The store answers later; the matching event is raised then.
    /// </summary>
    public class CommonIAP
    {
        static CommonIAP _instance;
        public static CommonIAP Instance {
            get {
                if (_instance == null) _instance = new CommonIAP();
                return _instance;
            }
        }

        public delegate void CommonIAPRestoreDelegate(List<string> itemList);
        public delegate void CommonIAPFailDelegate(string code);
        public event CommonIAPRestoreDelegate OnRestoreEvent;
        public event CommonIAPFailDelegate OnRestoreFailEvent;

        /// <summary>
        /// Removes every subscriber of both events at once, including ones added by other screens.
        /// </summary>
        public void ReleaseEvent()
        {
            OnRestoreEvent = null;
            OnRestoreFailEvent = null;
        }

        #region 복원
        public void Restore()
        {
            // The events are checked when the store answers, not when Restore is called, so
            // handlers must be attached before that answer arrives.
            AppStore.RestoreTransactions((itemList) => {
                if (OnRestoreEvent != null) OnRestoreEvent(itemList);
            }, (code) => {
                if (OnRestoreFailEvent != null) OnRestoreFailEvent(code);
            });
        }
        #endregion
    }
}
