/*
 * Runs the shop's ad reward button through the hooks that BaseRewardManager declares. init wires
 * the button to OnReward. DisplayTimeStart and DisplayTime show a disabled, dimmed countdown, and
 * DisplayReward makes the button clickable again. AdvertComplete and AdvertFail report the outcome
 * to OnRewardEvent subscribers as a single int.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Advertie;
using SelvaTec.Component;
using SelvaTec.Common;

namespace SelvaTec.Shop.UI
{
    // 보상우 광고 매니저
    public class ADShopRewardManager : BaseRewardManager
    {
        // 보상 아이콘
        public UIButton rewardBtn;

        // 골드 뷰
        public GameObject goldView;

        // 광고 배너
        public Image adBanner;

        // 광고 배경
        public Image adBackground;

        // 타이머
        public Text timer;

        // 광고 애니메이션 
        public Animator adAni;

        // 초기화
        protected override void init()
        {
            rewardBtn.OnClickEvent += RewardBtn_OnClickEvent;
        }

        private void RewardBtn_OnClickEvent()
        {
            OnReward();
        }

        // -1 노광고
        // 500 : 상점 얻은 돈 

        // 광고 보상 지급
        protected override void AdvertComplete()
        {
            // Logs the shop ad reward to analytics whether or not anyone listens, then passes 500
            // to subscribers. A failed ad passes -1 instead, so listeners tell the two outcomes
            // apart by the value alone.
            CommonAnalytics.Instance.ADReward(CommonData.LogADReward.SHOP);
            if (OnRewardEvent != null)
            {
                OnRewardEvent(500);
            }
        }

        // 광고 실패
        protected override void AdvertFail()
        {
            if (OnRewardEvent != null)
            {
                OnRewardEvent(-1);
            }
        }

        public delegate void ADShopRewardDelegate(int c);
        public event ADShopRewardDelegate OnRewardEvent;

        // 보상 표시
        protected override void DisplayReward()
        {
            rewardBtn.IsEnabled = true;
            timer.gameObject.SetActive(false);
            goldView.SetActive(true);
            adBanner.color = new Color(1f, 1f, 1f);
            adBackground.color = new Color(1f, 1f, 1f);
            adAni.enabled = true;
        }

        // 시간 표시 시작
        protected override void DisplayTimeStart()
        {
            rewardBtn.IsEnabled = false;
            timer.gameObject.SetActive(true);
            goldView.SetActive(false);
            // Dims the banner and background to 30% grey while waiting; DisplayReward sets both
            // back to full white.
            adBanner.color = new Color(0.3f, 0.3f, 0.3f);
            adBackground.color = new Color(0.3f, 0.3f, 0.3f);
            adAni.enabled = false;
            // Starts the countdown at whole minutes, so a TermMinute of 5 shows "05:00".
            // DisplayTime then writes values such as min 3 and sec 7 as "03:07".
            timer.text = string.Format("{0:00}:00",TermMinute);
        }

        // 시간 표시
        protected override void DisplayTime(int min, int sec)
        {
            timer.text = string.Format("{0:00}:{1:00}", min, sec);
        }
    }
}
