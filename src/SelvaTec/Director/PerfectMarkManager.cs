/*
 * Shows and hides its own GameObject, and passes a call to OnPopAniComplete on to
 * OnPopCompleteEvent subscribers; when no one has subscribed, the call does nothing.
 */
using UnityEngine;

namespace SelvaTec.Director
{
    public class PerfectMarkManager : MonoBehaviour
    {
        #region events
        public delegate void PerfectMarkManagerDelegate();
        public event PerfectMarkManagerDelegate OnPopCompleteEvent;
        #endregion

        public void OnPopAniComplete()
        {
            if (OnPopCompleteEvent != null) OnPopCompleteEvent();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
