/*
 * Sets up the ad reward button for the reward type in CommonState.adRewardType, then places the ad
 * image relative to the message. Show switches the box image, the pop background and the plain
 * message text on or off, fills the localized message, sets a font size per language, and stores
 * the message rect in use in RefRect. SetADImagePos reads RefRect and the same reward type. For
 * coin x2 it centers the ad image from the plain message's preferred width; box and coin x4 use
 * the fixed PopADPos offsets. SetADImagePos does nothing until Show has stored a rect, so Show
 * must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;

namespace SelvaTec.Game.UI.Popup
{
    public class RewardButton : MonoBehaviour
    {
        public GameObject BoxImage;
        public Text NormalRewardMessageText;
        public RectTransform NormalMessageRect;

        public Text RewardMessageText;
        public RectTransform RewardMessageTextRect;

        public GameObject PopBackground;
        public Animator PopAni;

        public RectTransform ADTransform;

        /// <summary>
        /// Message rect chosen by the last Show; it stays null until Show has handled one of the
        /// three reward types.
        /// </summary>
        RectTransform RefRect;
        Vector2[] PopADPos = { new Vector2(320.5f, -33f), new Vector2(429.5f, 39f) };
        Vector2[] NormalADKorPos = { new Vector2(173.5f, -33f), new Vector2(282.5f, 39f) };
        Vector2[] NormalADEngPos = { new Vector2(195.5f, -33f), new Vector2(304.5f, 39f) };

        // Start is called before the first frame update
        void Start()
        {

        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);

            // A reward type outside these three cases leaves every child and RefRect as they were.
            switch (CommonState.adRewardType)
            {
                case CommonData.ADRewardType.BOX:
                    BoxImage.SetActive(true);
                    PopBackground.SetActive(true);
                    // BOX uses the pop-style message with its background and the box image, and
                    // hides the plain message text.
                    NormalRewardMessageText.gameObject.SetActive(false);

                    CommonLanguage.Instance.SetText(RewardMessageText, CommonLanguage.WORD.GAME_ADREWARD_BOX);
                    switch (CommonLanguage.Language)
                    {
                        case Common.CommonData.Language.ENG:
                            RewardMessageText.fontSize = 50;
                            break;
                        case Common.CommonData.Language.KOR:
                            RewardMessageText.fontSize = 70;
                            break;
                        case Common.CommonData.Language.JPN:
                            RewardMessageText.fontSize = 60;
                            break;
                    }
                    SetMessageRect(RewardMessageTextRect);
                    break;
                // COINx2 shows the plain message text and hides the pop background.
                case CommonData.ADRewardType.COINx2:
                    BoxImage.SetActive(false);
                    PopBackground.SetActive(false);
                    NormalRewardMessageText.gameObject.SetActive(true);

                    CommonLanguage.Instance.SetText(NormalRewardMessageText, CommonLanguage.WORD.GAME_ADREWARD_COIN_X2);
                    switch (CommonLanguage.Language)
                    {
                        case Common.CommonData.Language.ENG:
                            NormalRewardMessageText.fontSize = 70;
                            break;
                        case Common.CommonData.Language.KOR:
                            NormalRewardMessageText.fontSize = 70;
                            break;
                    }
                    SetMessageRect(NormalMessageRect);
                    break;
                // COINx4 shares the pop message and background with BOX, but hides the box image.
                case CommonData.ADRewardType.COINx4:
                    BoxImage.SetActive(false);
                    PopBackground.SetActive(true);
                    NormalRewardMessageText.gameObject.SetActive(false);

                    CommonLanguage.Instance.SetText(RewardMessageText, CommonLanguage.WORD.GAME_ADREWARD_COIN_X4);
                    switch (CommonLanguage.Language)
                    {
                        case Common.CommonData.Language.ENG:
                            RewardMessageText.fontSize = 70;
                            break;
                        case Common.CommonData.Language.KOR:
                            RewardMessageText.fontSize = 70;
                            break;
                    }
                    SetMessageRect(RewardMessageTextRect);
                    break;
            }
        }

        void SetMessageRect(RectTransform rect)
        {
            RefRect = rect;
        }

        public void SetADImagePos()
        {
            if (RefRect != null)
            {
                // These defaults stay in effect for a reward type with no case below, which sets
                // both ADTransform offsets to zero.
                float adCenterX = 0;
                float adHalfWidth = ADTransform.rect.width * 0.5f;

                Vector2 vMin = Vector2.zero;
                Vector2 vMax = Vector2.zero;

                switch (CommonState.adRewardType)
                {
                    case CommonData.ADRewardType.COINx2:
                        // Example: a 300-wide message gives center 150 + 70 = 220. A 100-wide ad
                        // image then spans 170 to 270 horizontally and keeps its own vertical
                        // offsets.
                        adCenterX = LayoutUtility.GetPreferredWidth(RefRect) * 0.5f;
                        adCenterX += 70f;

                        vMin = new Vector2(adCenterX - adHalfWidth, ADTransform.offsetMin.y);
                        vMax = new Vector2(adCenterX + adHalfWidth, ADTransform.offsetMax.y);
                        break;
                    case CommonData.ADRewardType.COINx4:
                    case CommonData.ADRewardType.BOX:
                        vMin = PopADPos[0];
                        vMax = PopADPos[1];
                        break;
                }

                ADTransform.offsetMin = vMin;
                ADTransform.offsetMax = vMax;
            }
        }
    }
}
