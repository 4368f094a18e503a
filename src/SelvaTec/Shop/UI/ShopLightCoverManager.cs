/*
 * Plays the cover's "LightOn" and "LightOff" animator states and reports when each one finishes.
 * Init must run first to cache the Animator. On activates the object before playing, while
 * OffComplete raises OnLightOffCompleteEvent and then deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Shop.UI
{
    // 샵 화면에 사용되는 암전 관리
    public class ShopLightCoverManager : MonoBehaviour
    {
        // 대리자 선언
        public delegate void LightCoverDelegate();

        // 닫히는 함수
        public event LightCoverDelegate OnCompleteEvent;

        // 열리는 함수
        public event LightCoverDelegate OnLightOffCompleteEvent;

        private Image img;

        private Animator anim;

        public void Init()
        {
            // 이미지 찾기
            img = GetComponent<Image>();

            // 애니메이터 찾기
            anim = GetComponent<Animator>();
        }

        public void On()
        {
            gameObject.SetActive(true);
            anim.Play("LightOn");
        }

        /// <summary>
        /// Only reports completion; the cover stays active until OffComplete runs.
        /// </summary>
        public void OnComplete()
        {
            if (OnCompleteEvent != null)
            {
                OnCompleteEvent();
            }
        }
        public void Off()
        {
            anim.Play("LightOff");
        }

        public void OffComplete()
        {
            if (OnLightOffCompleteEvent != null)
            {
                OnLightOffCompleteEvent();
            }
            gameObject.SetActive(false);
        }
    }
}
