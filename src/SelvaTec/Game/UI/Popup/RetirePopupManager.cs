/*
 * Connects four buttons in Awake to the base-class stage-select, retry, main and collection
 * events. On each Show, it sets the banner image to BannerList[CommonState.DisplayBanner].
 */
using UnityEngine;
using SelvaTec.Component;
using UnityEngine.UI;
using SelvaTec.Common;

namespace SelvaTec.Game.UI.Popup
{
    public class RetirePopupManager : BasePopup
    {
        public UIButton stageBtn;
        public UIButton retryBtn;
        public UIButton mainBtn;
        public UIButton shopBtn;

        public Image BannerImage;
        public Sprite[] BannerList;

        void Awake()
        {
            stageBtn.OnClickEvent += StageBtn_OnClickEvent;
            retryBtn.OnClickEvent += RetryBtn_OnClickEvent;
            mainBtn.OnClickEvent += MainBtn_OnClickEvent;
            shopBtn.OnClickEvent += ShopBtn_OnClickEvent;
        }

        protected override void ShowEvent()
        {
            BannerImage.sprite = BannerList[CommonState.DisplayBanner];
        }

        public void OnGoApp()
        {
            CommonUtil.ConnectToWOB(-1);
        }

        void ShopBtn_OnClickEvent()
        {
            GoCollection();
        }

        void MainBtn_OnClickEvent()
        {
            GoMain();
        }

        /// <summary>
        /// Retry also closes the popup after raising OnRetryEvent; the other buttons leave it open.
        /// </summary>
        void RetryBtn_OnClickEvent()
        {
            Retry();
        }

        void StageBtn_OnClickEvent()
        {
            GoStageSelect();
        }
    }
}
