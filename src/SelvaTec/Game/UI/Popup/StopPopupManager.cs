/*
 * Pause popup that wires seven UIButton clicks to navigation and sound handlers in Awake. The
 * navigation handlers forward to the BasePopup methods GoMain, GoCollection, GoStageSelect, Retry
 * and GameContinue. Each time the popup is shown, ShowEvent sets the banner sprite from
 * CommonState.DisplayBanner and refreshes the BGM and effect icons from the stored states. The
 * sound buttons first toggle the state in CommonState and then redraw the icon from the new value.
 * The BGM button also starts the lobby music or stops playback.
 */
using UnityEngine;
using SelvaTec.Component;
using SelvaTec.Common;
using SelvaTec.Shop;
using SelvaTec.Sound;
using UnityEngine.UI;

namespace SelvaTec.Game.UI.Popup
{
    public class StopPopupManager : BasePopup
    {
        #region components
        public UIButton stageBtn; //스테이지선택으로 바로가는 버튼
        public UIButton retryBtn; //다시하기버튼
        public UIButton resumeBtn; //이어하기 버튼
        public UIButton BGMSoundBtn; //BGM사운드
        public UIButton EffectSoundBtn; //이펙트 사운드
        public UIButton homeBtn; //타이틀로 가는버튼
        public UIButton shopBtn; //다른 게임 요소로 바로가는 버튼
        public Image BGMTitle; //BGM Title
        public Image BGMImage; //BGM sound
        public Image EffectTitle; //Effect Title
        public Image EffectImage; //Effect sound
        public Sprite[] SoundSprite; // BGM & 효과음 실제 사운드 스프라이트
        public Image BannerImage; // 광고 배너
        public Sprite[] BannerList; //광고 배너 리스트
        #endregion

        bool isFirst = true;

        #region unityEngine
        void Awake()
        {
            // Awake runs once per component, so each handler is subscribed a single time;
            // subscribing again elsewhere would make one click run its handler more than once.
            stageBtn.OnClickEvent += StageBtn_OnClickEvent;
            retryBtn.OnClickEvent += RetryBtn_OnClickEvent;
            resumeBtn.OnClickEvent += ResumeBtn_OnClickEvent;
            BGMSoundBtn.OnClickEvent += BGMSoundBtn_OnClickEvent;
            EffectSoundBtn.OnClickEvent += EffectSoundBtn_OnClickEvent;
            homeBtn.OnClickEvent += HomeBtn_OnClickEvent;
            shopBtn.OnClickEvent += ShopBtn_OnClickEvent;
        }
        #endregion


        protected override void ShowEvent()
        {
            if(isFirst)
            {
                isFirst = false;
            }

            // DisplayBanner indexes BannerList directly, so it must lie between 0 and
            // BannerList.Length - 1.
            BannerImage.sprite = BannerList[CommonState.DisplayBanner];

            updateSoundImage(BGMImage, CommonState.BGMState);
            updateSoundImage(EffectImage, CommonState.EFFECTState);
        }


        private void EffectSoundBtn_OnClickEvent() //이펙트 사운드를 수정
        {
            CommonState.UpdateEffectState();
            updateSoundImage(EffectImage, CommonState.EFFECTState);
        }

        private void BGMSoundBtn_OnClickEvent() //BGM 사운드를 수정
        {
            CommonState.UpdateBGMState();

            // The state is read after the toggle, so a BGM that was off is now on and the lobby
            // track starts.
            if(CommonState.BGMState)
            {
                SoundManager.Instance.PlayLobbyBGM();
                updateSoundImage(BGMImage, true);
            }
            else
            {
                SoundManager.Instance.StopBGM();
                updateSoundImage(BGMImage, false);
            }
        }

        /// <summary>
        /// SoundSprite[0] is the on icon and SoundSprite[1] the off icon, so the array needs at
        /// least two entries.
        /// </summary>
        void updateSoundImage(Image img, bool isOn)
        {
            if(isOn)
                img.sprite = SoundSprite[0];
            else
                img.sprite = SoundSprite[1];
        }

        private void ShopBtn_OnClickEvent() //다른 게임요소로 바로가는버튼
        {
            OnGoCollection();
        }

        private void HomeBtn_OnClickEvent() //타이틀로 가는버튼
        {
            OnGoTitle();
        }

        private void ResumeBtn_OnClickEvent() //이어하기버튼
        {
            OnContinue();
        }

        private void RetryBtn_OnClickEvent() //다시하기버튼
        {
            OnRetry();
        }

        private void StageBtn_OnClickEvent() //스테이지선택으로 바로가는버튼
        {
            OnGoStageSelect();
        }

        /// <summary>
        /// Not wired to any button in Awake; it passes -1 to CommonUtil.ConnectToWOB.
        /// </summary>
        public void OnGoApp()
        {
            CommonUtil.ConnectToWOB(-1);
        }

        /// <summary>
        /// 타이틀화면으로 이동
        /// </summary>
        public void OnGoTitle()
        {
            GoMain();
        }

        /// <summary>
        /// 도감화면으로 이동
        /// </summary>
        public void OnGoCollection()
        {
            GoCollection();
        }

        /// <summary>
        /// 스테이지 선택화면으로 이동
        /// </summary>
        public void OnGoStageSelect()
        {
            GoStageSelect();
        }

        /// <summary>
        /// 재시도
        /// </summary>
        public void OnRetry()
        {
            Retry();
        }

        /// <summary>
        /// 이어하기
        /// </summary>
        public void OnContinue()
        {
            // GameContinue runs before Close, so the game is resumed before the popup is
            // dismissed.
            GameContinue();
            Close();
        }
    }
}
