/*
 * Positions the title and stage area of one stage page from offset arrays set in the Inspector. It
 * picks the ad set or the ad-removed set by PlayerDataManager.IsRemoveAD, and tells its owner when
 * its hide animation ends.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Player;
using SelvaTec.Common.Data;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace SelvaTec.Stage.UI
{
    public class StageView : MonoBehaviour
    {
        public CommonData.STAGE_STYLE StageStyle;

        public RectTransform rectTransform;

        public RectTransform TitleRect;
        public float[] TitleADPos;
        public float[] TitleRemoveADPos;

        public RectTransform StageRect;
        public float[] StageADPos;
        public float[] StageRemoveADPos;


        public void Init() {
            InitADPos();
        }

        private void InitADPos() {
			float[] titlePos = null;
			float[] stagePos = null;

			bool state = PlayerDataManager.Instance.IsRemoveAD;

			if( CommonState.LETTER_BOX ){
				
			}

			if (state) {
				titlePos = TitleRemoveADPos;
				stagePos = StageRemoveADPos;
			} else {
				titlePos = TitleADPos;
				stagePos = StageADPos;
			}

            SetPos(TitleRect, titlePos);
            SetPos(StageRect, stagePos);
        }

        private void SetPos (RectTransform rect, float[] pos) {
			if (rect != null && pos != null) {
                // Entries are left, bottom, right and top, in SetOffset order. Missing ones
                // default to 0, so {10, 20} gives 10, 20, 0, 0. A null rect or array leaves the
                // rect as it is.
                float l = (pos.Length > 0) ? pos[0] : (0f);
                float d = (pos.Length > 1) ? pos [1] : (0f);
                float r = (pos.Length > 2) ? pos [2] : (0f);
                float u = (pos.Length > 3) ? pos [3] : (0f);

                CommonUtil.SetOffset(rect, l, d, r, u);
            }
        }

        public delegate void StageViewManagerDelegate(RectTransform rt);
        public event StageViewManagerDelegate OnHideCompleteEvent;

        public void OnHideComplete() {
            // Passes its own rectTransform so StageUIManager can move that page off screen and
            // deactivate it.
            if(OnHideCompleteEvent != null) OnHideCompleteEvent(rectTransform);
        }

    }
}
