using UnityEngine;

namespace SelvaTec.Common
{
    public static class CommonUtil
    {
        // 프로모 앱 페이지 (CommonState.DisplayBanner 순서)
        static readonly string[] appUrls = { "https://apps.example/app1", "https://apps.example/app2" };

        /// <summary>
        /// 앵커 기준 좌하단(left, bottom), 우상단(right, top) 오프셋
        /// </summary>
        public static void SetOffset(RectTransform rect, float left, float bottom, float right, float top)
        {
            rect.offsetMin = new Vector2(left, bottom);
            rect.offsetMax = new Vector2(right, top);
        }

        public static void SetLocalPos(GameObject obj, float x, float y, float z)
        {
            obj.transform.localPosition = new Vector3(x, y, z);
        }

        /// <summary>
        /// 클리어 광고 보상 종류 (무작위)
        /// </summary>
        public static CommonData.ADRewardType GetReward()
        {
            return (CommonData.ADRewardType)Random.Range(0, 3);
        }

        /// <summary>
        /// 프로모 앱 페이지 열기. -1: 지금 보이는 배너(CommonState.DisplayBanner)의 앱
        /// </summary>
        public static void ConnectToWOB(int idx)
        {
            Application.OpenURL(appUrls[idx < 0 ? CommonState.DisplayBanner : idx]);
        }

        public static void ConnectToChef()
        {
            Application.OpenURL("https://apps.example/app3");
        }
    }
}
