/*
 * Turns a call to OnShowComplete into the OnShowCompleteEvent event, raised only when at least one
 * handler has subscribed.
 */
using UnityEngine;

namespace SelvaTec.MultiPlay.UI
{
    public class PlayerEmotionManager : MonoBehaviour
    {
        public delegate void PlayerEmotionManagerDelegate();
        public event PlayerEmotionManagerDelegate OnShowCompleteEvent;

        public void OnShowComplete()
        {
            if(OnShowCompleteEvent != null)
            {
                OnShowCompleteEvent();
            }
        }
    }
}
