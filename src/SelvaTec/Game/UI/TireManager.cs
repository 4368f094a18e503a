/*
 * Shows up to three tire slots in a UI, each with a tire icon and a star that switches between an
 * on and an off look. InitTire resets the count and turns all three slots off. Each later TireHit
 * turns on the next slot in order, until three hits. Sprites are loaded from Resources by path,
 * and each star's Animator plays a matching state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Game.UI
{
    public class TireManager : MonoBehaviour
    {
        public Image[] TireImage;
        public Image[] StarImage;
        public Animator[] StarAni;

        /// <summary>
        /// Number of slots turned on so far, from 0 to 3.
        /// </summary>
        private int tireCount;

        public int TireCount
        {
            get
            {
                return this.tireCount;
            }
        }
        public void InitTire()
        {
            tireCount = 0;
            SetTireState(0, false);
            SetTireState(1, false);
            SetTireState(2, false);
        }

        public void TireHit()
        {
            // Hits after the third do nothing, so the count stays at 3.
            if (tireCount < 3)
            {
                tireCount++;
                // The new count is one past the slot's index, so the second hit makes the count 2
                // and turns on slot 1.
                SetTireState(tireCount - 1, true);
            }
        }

        public void SetVisible(bool isShow)
        {
            gameObject.SetActive(isShow);
        }
        public bool IsVisible
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        /// <summary>
        /// UI상태 바꿔주기
        /// </summary>
        /// <param name="idx">바꾸려는 인덱스</param>
        /// <param name="isOn">On/Off상태</param>
        private void SetTireState(int idx, bool isOn)
        {
            // Slots at or past TireImage.Length are skipped; StarImage and StarAni use the same
            // index.
            if (idx < TireImage.Length)
            {
                string imageName = string.Empty;
                string starImageName = string.Empty;
                string starAni = string.Empty;

                if (isOn)
                {
                    imageName = "Image/Stage/item_tire_ui1";
                    // For idx 0 this gives "Image/Common/tire_star_11"; the off state gives
                    // "tire_star_12".
                    starImageName = "Image/Common/tire_star_" + (idx + 1) + "1";
                    starAni = "TireStarPop";
                }
                else
                {
                    imageName = "Image/Stage/item_tire_ui2";
                    starImageName = "Image/Common/tire_star_" + (idx + 1) + "2";
                    starAni = "TireStarDefault";
                }

                TireImage[idx].sprite = Resources.Load<Sprite>(imageName);
                TireImage[idx].SetNativeSize();

                StarImage[idx].sprite = Resources.Load<Sprite>(starImageName);
                StarImage[idx].SetNativeSize();

                StarAni[idx].Play(starAni);
            }
        }
    }


}
