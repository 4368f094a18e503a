/*
 * Shows and hides its own GameObject. When OnTimeoverComplete is called, it raises
 * OnAniCompleteEvent, and it skips the call when there are no subscribers.
 */
using UnityEngine;

namespace SelvaTec.Game.UI
{
    public class TimeroverAniManager : MonoBehaviour
    {
        #region events
        public delegate void TimeroverAniManagerDelegate();
        public event TimeroverAniManagerDelegate OnAniCompleteEvent;
        #endregion

        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void OnTimeoverComplete()
        {
            if (OnAniCompleteEvent != null) OnAniCompleteEvent();
        }
    }
}
