/*
 * Serves as the base for popups: Show and Close toggle the GameObject and then call the ShowEvent
 * or CloseEvent hooks that subclasses override. Subclasses forward button clicks to the protected
 * helpers, and each helper raises one event for whoever owns the popup. With no subscriber, a
 * helper does nothing else. Only Retry and GameContinue also close the popup, after raising their
 * event, so the owner's handler runs while the popup is still active.
 */
using UnityEngine;


namespace SelvaTec.Game.UI.Popup
{
    public class BasePopup : MonoBehaviour
    {
        public delegate void PopupDelegate();
        public event PopupDelegate OnStageSelectEvent;
        public event PopupDelegate OnRetryEvent;
        public event PopupDelegate OnNextStageEvent;
        public event PopupDelegate OnGoMainEvent;
        public event PopupDelegate OnContinueEvent;
        public event PopupDelegate OnGoCollectionEvent;
        public event PopupDelegate OnAdRewardEvent;


        public void Show()
        {
            gameObject.SetActive(true);
            ShowEvent();
        }

        public void Close()
        {
            gameObject.SetActive(false);
            CloseEvent();
        }

        protected void GoStageSelect()
        {
            if (OnStageSelectEvent != null)
            {
                OnStageSelectEvent();
            }
        }

        protected void Retry()
        {
            if (OnRetryEvent != null)
            {
                OnRetryEvent();
            }
            // Closing after the event means the CloseEvent hook runs after the retry handler.
            Close();
        }

        protected void GoNextStage()
        {
            if (OnNextStageEvent != null)
            {
                OnNextStageEvent();
            }
        }

        protected void GoMain()
        {
            if (OnGoMainEvent != null)
            {
                OnGoMainEvent();
            }
        }

        protected void GameContinue()
        {
            if (OnContinueEvent != null)
            {
                OnContinueEvent();
            }

            Close();
        }

        protected void GoCollection()
        {
            if (OnGoCollectionEvent != null)
            {
                OnGoCollectionEvent();
            }
        }

        protected void AdvertiePlay()
        {
            if (OnAdRewardEvent != null)
            {
                OnAdRewardEvent();
            }
        }

        /// <summary>
        /// Empty by default; overrides run after the popup has been activated.
        /// </summary>
        protected virtual void ShowEvent()
        {
        }

        protected virtual void CloseEvent()
        {
        }

    }
}
