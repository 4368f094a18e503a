/*
 * Writes gameplay analytics events as lines in the Unity console, through a singleton created on
 * first use. Stage stay time is measured on the real-time clock from a StartStageStay call to the
 * next EndStageStay call.
 */
using UnityEngine;

namespace SelvaTec.Common
{
    /// <summary>
    /// 분석 로그 (콘솔 기록)
    /// </summary>
    public class CommonAnalytics
    {
        static CommonAnalytics instance;
        public static CommonAnalytics Instance { get { if (instance == null) instance = new CommonAnalytics(); return instance; } }

        /// <summary>
        /// -1 means no stay is being timed. EndStageStay resets it, so a second End with no new
        /// Start logs nothing, while a second Start restarts the clock.
        /// </summary>
        float stayStart = -1;

        #region 체류 시간
        public void StartStageStay()
        {
            stayStart = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// 시작하지 않았으면 기록하지 않는다
        /// </summary>
        public void EndStageStay()
        {
            if (stayStart < 0) return;
            Debug.Log(string.Format("[Analytics] StageStay {0:0.0}s", Time.realtimeSinceStartup - stayStart));
            stayStart = -1;
        }
        #endregion

        public void StageClear(string stage, string car, float playTime, int coin, CommonData.LogClearResult result)
        {
            Debug.Log(string.Format("[Analytics] StageClear {0} car={1} time={2:0.00} coin={3} result={4}", stage, car, playTime, coin, result));
        }

        public void BuyBox()
        {
            Debug.Log("[Analytics] BuyBox");
        }

        public void ADReward(CommonData.LogADReward type)
        {
            Debug.Log("[Analytics] ADReward " + type);
        }
    }
}
