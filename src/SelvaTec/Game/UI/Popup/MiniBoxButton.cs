/*
 * Lays out the open box message button in a popup. SetLanguage fills the localized text and sets a
 * font size per language, and for English it also sets the box icon's offsets. SetPosition picks
 * one of two offset pairs, depending on whether the ad reward was used. Show activates the object
 * and then places the box icon just right of the text. Show should run after SetLanguage, because
 * the icon position is computed from the text's preferred width.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;

namespace SelvaTec.Game.UI.Popup
{
    public class MiniBoxButton : MonoBehaviour
    {
        public Text MessageText;
        public RectTransform MessageTextRect;

        public RectTransform boxView;

        /// <summary>
        /// Button offset pairs (min, max). offsetsAfterAD sits 155 units lower and is used once the
        /// ad reward has been taken.
        /// </summary>
        Vector2[] offsetsBeforeAD = { new Vector2(-968.5f, -484.5f), new Vector2(968.5f, -339.5f) };
        Vector2[] offsetsAfterAD = { new Vector2(-968.5f, -639.5f), new Vector2(968.5f, -494.5f) };

        public void SetLanguage()
        {
            CommonLanguage.Instance.SetText(MessageText, CommonLanguage.WORD.STAGE_OPEN_BOX);

            // Languages other than ENG and KOR keep whatever font size and box offsets were
            // already set.
            switch (CommonLanguage.Language)
            {
                case Common.CommonData.Language.ENG:
                    boxView.offsetMin = new Vector2(384f, -104.5f);
                    boxView.offsetMax = new Vector2(532f, 104.5f);
                    MessageText.fontSize = 60;
                    break;
                case Common.CommonData.Language.KOR:
                    MessageText.fontSize = 75;
                    break;
            }
        }

        /// <summary>
        /// 광고보상을 사용했는지에 따라 위치를 변경
        /// </summary>
        /// <param name="usedADReward"></param>
        public void SetPosition(bool usedADReward)
        {
            RectTransform rect = GetComponent<RectTransform>();

            if (usedADReward == false)
            {
                rect.offsetMin = offsetsBeforeAD[0];
                rect.offsetMax = offsetsBeforeAD[1];
            }
            else
            {
                rect.offsetMin = offsetsAfterAD[0];
                rect.offsetMax = offsetsAfterAD[1];
            }
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // The icon is recomputed on every Show, so a changed message is taken into account
            // each time the button appears.
            SetBoxIconPos();
        }

        void SetBoxIconPos()
        {
            // The icon keeps its width and vertical offsets, and only its horizontal center moves
            // to half the message's preferred width plus 60. Example: a 400-wide message and a
            // 100-wide icon give center 260, so offsetMin.x is 210 and offsetMax.x is 310.
            float halfIconWidth = boxView.rect.width / 2f;
            float halfMessageWidth = LayoutUtility.GetPreferredWidth(MessageTextRect) / 2f;

            float adjustCenter = halfMessageWidth + 60f;

            boxView.offsetMin = new Vector2(adjustCenter - halfIconWidth, boxView.offsetMin.y);
            boxView.offsetMax = new Vector2(adjustCenter + halfIconWidth, boxView.offsetMax.y);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
