/*
 * Moves a bar's bottom edge up from its empty position by CommonState.Gauge, and derives the
 * static maximum and half-size deceleration zone from that empty offset.
 */
using UnityEngine;
using SelvaTec.Player;
using SelvaTec.Common;

namespace SelvaTec.Game.UI
{
    public class GaugeManager : MonoBehaviour
    {

        public static float MAX_GAUGE;
        public static float DECELERATION_ZONE;

        public RectTransform gauge;
        float emptyOffsetY;

        void Awake()
        {
            emptyOffsetY = gauge.offsetMin.y;

            MAX_GAUGE = Mathf.Abs(gauge.offsetMin.y);
            DECELERATION_ZONE = MAX_GAUGE * 0.5f; //감속구간을 전체게이지의 반

            UpdateGauge();
        }

        public void UpdateGauge()
        {
            float offsetY = emptyOffsetY + CommonState.Gauge;

            // Example: an empty offset of -300 gives MAX_GAUGE 300, and a Gauge of 350 gives 50,
            // so the bar pins full and Gauge is clamped back to 300.
            if (offsetY > 0)
            {
                offsetY = 0;
                CommonState.Gauge = MAX_GAUGE;
            }

            gauge.offsetMin = new Vector2(gauge.offsetMin.x, offsetY);
            gauge.offsetMax = new Vector2(gauge.offsetMax.x, gauge.offsetMax.y);
            
        }
    }
}
