/*
 * Runs one stage scene on top of GameBaseDirector. Init subscribes to the UI, box, timer,
 * perfect-mark and star-animation events, and the base-class phase hooks (intro, countdown, play,
 * pull, complete) then drive the HUD and CommonState.PlayState. A finished run goes from
 * Game_Complete to ClearShow, then the gameComplete coroutine, then the star animation's
 * completion, then SetStageClear, and finally uiManager.OnClear. Mini boxes, paid or unlocked by a
 * rewarded ad, are shown on BoxCam: DirectorUpdate polls for a tap while boxState is TOUCH, and
 * the light events then reveal either a drawn car or a chapter reward car. Fields such as
 * usedADReward, retryCount, TipUsed and HideTip carry state between handlers, and the back key
 * walks the same states in a fixed priority order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SelvaTec.Advertie;
using SelvaTec.Common;
using SelvaTec.Common.Data;
using SelvaTec.Component;
using SelvaTec.Game;
using SelvaTec.Game.UI;
using SelvaTec.Player;
using SelvaTec.Shop;
namespace SelvaTec.Director
{
    using Stage = SelvaTec.Common.Data.Stage;
    public class GameDirector : GameBaseDirector
    {

        [Header("광고상단")]
        public RectTransform SkipBtnRect;
        public RectTransform PauseBtnRect;
        public RectTransform TireViewRect;
        public RectTransform GoldViewRect;
        public GameObject TimerView;
        public RectTransform TimerGaugeViewRect;

        public GameObject ExtractNewView;

        public UIManager uiManager;
        /// <summary>
        /// BoxCam is handed to uiManager while a mini box is open. ClearCam is handed to it for the
        /// chapter reward view, and mainCam is restored when either view closes.
        /// </summary>
        public Camera BoxCam;
        public Camera ClearCam;
        public Spine.Unity.SkeletonAnimation starSpineAni;

        public ParticleSystem[] PerfectEffect;
        public TimerManager Timer;
        public PerfectMarkManager PerfectMark;

        public GameObject PerfectLight;

        public AudioSource PerfectSound;
        public AudioSource StarSound;
        public AudioSource BoxOpenSound;
        public AudioSource ClapSound;
        public GameObject RewardView;

        public BoxManager boxManager;
        public GameObject PullBackView;
        public GameObject CoinBackground;
        public GameObject ChapterClearView;
        public GameObject CarContainer;
        public ParticleSystem[] ChapterPaticle;

        public ReviewManager ReviewManager;

        [Header("언어")]
        public SpriteRenderer TouchLabelSprite;
        public SpriteRenderer CongraturationTitleSprite;
        /// <summary>
        /// DirectorUpdate acts only while this is TOUCH. BoxManager_OnReadyToTouchEvent sets it to
        /// TOUCH and a successful tap sets it to COMPLETE, so each box is opened by one tap.
        /// </summary>
        CommonData.BOX_STATE boxState;
        /// <summary>
        /// Cleared before every box opening. It is then filled with the car drawn in
        /// UiManager_OnLightCompleteEvent and handed to boxManager.Extract.
        /// </summary>
        PlayerData.Bonus extractBonus;
        /// <summary>
        /// Set in RewardAction once a rewarded ad finishes and cleared only on retry. It decides
        /// whether the reward button stays visible and where the mini-box button sits, and it is
        /// passed to uiManager.OnClear.
        /// </summary>
        bool usedADReward = false;


        /// <summary>
        /// True only while a paid box waits for its tap. The back key uses it to cancel the box,
        /// and a tap or a cancel clears it again.
        /// </summary>
        bool isCanBoxCancel = false;

        /// <summary>
        /// Set when the player starts pulling the car and cleared when the countdown ends.
        /// BirdViewEnd puts the pull-back marker back only while this is false.
        /// </summary>
        private bool HideTip = false;

        /// <summary>
        /// CarPlayStart stores the start time here and CarPlayEnd replaces it with the elapsed
        /// seconds. For example, a start at 12.5 and an end at 20.0 leave 7.5, which
        /// GameCompleteLog reports.
        /// </summary>
        float playTime;

        /// <summary>
        /// Counts retries since the last reset. Init, gameComplete and the fifth-retry tip in
        /// DisplayTip each set it back to 0.
        /// </summary>
        private int retryCount = 0;

        /// <summary>
        /// Limits the stage tip to one showing per attempt. UiManager_OnRetryEvent resets it.
        /// </summary>
        private bool TipUsed = false;
        /// <summary>
        /// Starts stage-stay analytics and hides the reward and pull-back views before the scene's
        /// sprites are localised.
        /// </summary>
        protected override void FirstRun()
        {
            CommonAnalytics.Instance.StartStageStay();
            RewardView.SetActive(false);
            PullBackView.SetActive(false);
            SetLanguage();

        }

        private void SetLanguage()
        {
            CommonLanguage.Instance.SetSprite(TouchLabelSprite, CommonLanguage.Image.SHOP_TOUCHBOX);
            CommonLanguage.Instance.SetSprite(CongraturationTitleSprite, CommonLanguage.Image.SHOP_CONGRATULATION);

        }

        /// <summary>
        /// Called once from Init. It subscribes every UI handler, hides the map item, pause, tire
        /// and tip widgets before uiManager.Init, and then lays out the top HUD.
        /// </summary>
        private void initDirector()
        {
            CommonStage stageManager = CommonStage.Instance;

            uiManager.OnControllerDownEvent += UiManager_OnControllerDownEvent;
            uiManager.OnControllerUpEvent += UiManager_OnControllerUpEvent;
            uiManager.OnGoCollectionEvent += UiManager_OnGoCollectionEvent;
            uiManager.OnStageSelectEvent += UiManager_OnStageSelectEvent;
            uiManager.OnGoMainEvent += UiManager_OnGoMainEvent;
            uiManager.OnRetryEvent += UiManager_OnRetryEvent;
            uiManager.OnNextStageEvent += UiManager_OnNextStageEvent;
            uiManager.OnPauseEvent += UiManager_OnPauseEvent;
            uiManager.OnUnPauseEvent += UiManager_OnUnPauseEvent;
            uiManager.OnADEvent += UiManager_OnADEvent;
            uiManager.OnLightCompleteEvent += UiManager_OnLightCompleteEvent;
            uiManager.OnLightOffCompleteEvent += UiManager_OnLightOffCompleteEvent;
            uiManager.OnBoxViewCloseEvent += UiManager_OnBoxViewCloseEvent;
            uiManager.OnExtractOnceMoreEvent += UiManager_OnExtractOnceMoreEvent;
            uiManager.OnPayExtractMiniBoxEvent += UiManager_OnPayExtractMiniBoxEvent;
            uiManager.OnCarChangeEvent += UiManager_OnCarChangeEvent;
            uiManager.OnMapItemUseEvent += UiManager_OnMapItemUseEvent;
            uiManager.OnSkipEvent += UiManager_OnSkipEvent;
            uiManager.OnExtractCancelEvent += UiManager_OnExtractCancelEvent;
            uiManager.OnExtractUIViewCompleteEvent += UiManager_OnExtractUIViewCompleteEvent;
            uiManager.OnChapterClearEvent += UiManager_OnChapterClearEvent;
            uiManager.OnTimerAniCompleteEvent += UiManager_OnTimerAniCompleteEvent;
            uiManager.OnShowFrontADEvent += UiManager_OnShowFrontADEvent;

            uiManager.SetMapItemVisible(false);
            uiManager.SetPauseVisible(false);
            uiManager.SetTireVisible(false);

            uiManager.SetTipVisible(false, null);
            uiManager.Init();

            InitADPos();
        }

        private void UiManager_OnShowFrontADEvent()
        {
            ShowFrontAd();
        }

        /// <summary>
        /// Calls ShowAd first, then places the skip, pause, tire, timer and gauge elements using
        /// one of two fixed layouts chosen by IsRemoveAD. When it is true the higher y values are
        /// used; for example the skip button spans 846.3 to 909.7 instead of 658.3 to 721.7.
        /// </summary>
        private void InitADPos()
        {

            ShowAd();
            bool isAdFull = PlayerDataManager.Instance.IsRemoveAD;

            if (isAdFull)
            {
                CommonUtil.SetOffset(SkipBtnRect, 18.75f, 846.3f, 239.25f, 909.7f);
                CommonUtil.SetOffset(PauseBtnRect, -220, 735.5f, -4, 934.5f);

                CommonUtil.SetOffset(TireViewRect, 9, 760, 127, 878);
                CommonUtil.SetLocalPos(TimerView, 0, 8.532f, 10f);
                CommonUtil.SetOffset(TimerGaugeViewRect, 0, 827.4f, 0, 827.4f);

            }
            else
            {
                CommonUtil.SetOffset(SkipBtnRect, 18.75f, 658.3f, 239.25f, 721.7f);
                CommonUtil.SetOffset(PauseBtnRect, -220, 584.5f, -4, 783.5f);

                CommonUtil.SetOffset(TireViewRect, 9, 584, 127, 702);
                CommonUtil.SetLocalPos(TimerView, 0, 6.88f, 10f);
                CommonUtil.SetOffset(TimerGaugeViewRect, 0, 669f, 0, 669f);
            }
        }

        private void UiManager_OnExtractUIViewCompleteEvent()
        {
        }

        private void UiManager_OnCarChangeEvent()
        {
            UpdateCar();


        }

        /// <summary>
        /// Opening a paid box from the result screen must first set PlayState to BOX and switch to
        /// BoxCam. The "once more" handler below skips both steps because the box view is already
        /// active.
        /// </summary>
        private void UiManager_OnPayExtractMiniBoxEvent()
        {
            CommonState.PlayState = CommonData.GAME_STATE.BOX;
            uiManager.SetCamera(BoxCam);
            PayMiniBox();
        }

        private void UiManager_OnExtractOnceMoreEvent()
        {
            PayMiniBox();
        }

        private void UiManager_OnExtractCancelEvent()
        {
            MiniBoxCancel();
        }
        /// <summary>
        /// RollbackPlayState restores the state that held before the box opened. isCanBoxCancel is
        /// cleared so the back key cannot cancel twice, and the main camera and gold display come
        /// back.
        /// </summary>
        private void MiniBoxCancel()
        {
            ShowAd();
            CommonState.RollbackPlayState();
            isCanBoxCancel = false;
            RewardView.SetActive(false);
            uiManager.ReleaseBoxView(usedADReward);
            uiManager.SetMiniBoxButtonPosition(usedADReward);
            uiManager.SetGoldVisible(true, false);
            uiManager.SetMapItemVisible(false);
            uiManager.SetCamera(mainCam);
        }
        private void UiManager_OnSkipEvent()
        {
            uiManager.SetSkipVisible(false);
            CancelCameraIntro();
        }

        private void UiManager_OnMapItemUseEvent()
        {
            ShowBirdView();
            DisplayPullBack(false);
        }

        /// <summary>
        /// Unlike MiniBoxCancel, this sets PlayState straight to RESULT instead of rolling it back.
        /// The reward button returns only if the ad reward is still unused.
        /// </summary>
        private void UiManager_OnBoxViewCloseEvent()
        {
            ShowAd();
            RewardView.SetActive(false);
            uiManager.ReleaseBoxView(usedADReward);
            uiManager.SetRewardVisible(!usedADReward);
            uiManager.SetMiniBoxButtonPosition(usedADReward);
            uiManager.SetGoldVisible(true, false);
            uiManager.SetCamera(mainCam);
            CommonState.PlayState = CommonData.GAME_STATE.RESULT;
        }

        /// <summary>
        /// Subscribes to the ad outcome before requesting the RESULT_BONUS rewarded ad, so the
        /// result reaches Instance_OnAdResultEvent.
        /// </summary>
        private void UiManager_OnADEvent()
        {
            RewardADManager.Instance.OnAdResultEvent += Instance_OnAdResultEvent;
            RewardADManager.Instance.ShowRewardedAd(RewardADManager.ADTYPE.RESULT_BONUS);


        }
        /// <summary>
        /// Only FINISH grants the reward: it sets PlayState to BOX and runs RewardAction. Any other
        /// state leaves PlayState as it was.
        /// </summary>
        private void Instance_OnAdResultEvent(ADState.STATE state)
        {
            switch (state)
            {
                case ADState.STATE.FINISH:
                    {
                        CommonState.PlayState = CommonData.GAME_STATE.BOX;
                        RewardAction();
                        break;
                    }
            }
        }

        /// <summary>
        /// usedADReward is set first so the visibility calls that follow already hide the reward
        /// button. BOX opens a free mini box on BoxCam. COINx2 and COINx4 multiply the coins by 2
        /// or 4 and return to RESULT one second later, so in those cases the BOX state set by the
        /// caller lasts about one second.
        /// </summary>
        private void RewardAction()
        {
            usedADReward = true;
            switch (CommonState.adRewardType)
            {
                case CommonData.ADRewardType.BOX:
                    {

                        HideAd();
                        extractBonus = null;
                        RewardView.SetActive(true);
                        uiManager.SetBoxView();
                        boxManager.Show(CommonData.MINIBOX_TYPE.FREE);
                        uiManager.SetCamera(BoxCam);
                        break;
                    }
                case CommonData.ADRewardType.COINx2:
                    {
                        uiManager.ADRewardDoubleCoin(2);
                        uiManager.SetRewardVisible(!usedADReward);
                        uiManager.SetMiniBoxButtonPosition(usedADReward);
                        ReleasePlayState();
                        break;
                    }
                case CommonData.ADRewardType.COINx4:
                    {
                        uiManager.ADRewardDoubleCoin(4);
                        uiManager.SetRewardVisible(!usedADReward);
                        uiManager.SetMiniBoxButtonPosition(usedADReward);
                        ReleasePlayState();
                        break;
                    }
            }

        }
        private void ReleasePlayState()
        {
            StartCoroutine("PlayStateToResult");
        }

        /// <summary>
        /// Started by name, so it can also be stopped by name. After one second it moves the
        /// coin-reward flow back to RESULT.
        /// </summary>
        IEnumerator PlayStateToResult()
        {
            yield return new WaitForSeconds(1f);
            CommonState.PlayState = CommonData.GAME_STATE.RESULT;
        }

        /// <summary>
        /// Clears extractBonus so an earlier draw is not reused. The PAY type makes the
        /// ready-to-touch handler show the cancel button and the gold display.
        /// </summary>
        private void PayMiniBox()
        {
            HideAd();
            extractBonus = null;
            RewardView.SetActive(true);
            uiManager.ReleaseBoxView(usedADReward);
            uiManager.SetBoxView();
            boxManager.Show(CommonData.MINIBOX_TYPE.PAY);
        }
        /// <summary>
        /// Opens a free box in the reward view without changing the camera or PlayState.
        /// </summary>
        private void ClearReward()
        {
            HideAd();
            RewardView.SetActive(true);

            uiManager.SetBoxView();
            boxManager.Show(CommonData.MINIBOX_TYPE.FREE);


        }

        private void UiManager_OnUnPauseEvent()
        {
            carManager.UnPause();
            Timer.TimerPause(false);
        }

        /// <summary>
        /// Pausing calls ShowAd and freezes both the car and the timer. Unpausing resumes the same
        /// two but leaves the ad alone.
        /// </summary>
        private void UiManager_OnPauseEvent()
        {
            ShowAd();
            carManager.Pause();
            Timer.TimerPause(true);
        }

        /// <summary>
        /// If the active scene name matches a stage, that stage's PageIndex is recorded as
        /// LastPlayStage. Handlers are subscribed and the timer is initialised before initDirector
        /// and loadGame run. retryCount and the gauge are reset to 0, and then the title sequence
        /// starts.
        /// </summary>
        protected override void Init()
        {
            string currentScene = SceneManager.GetActiveScene().name;
            Stage stage = CommonStage.Instance.GetSingleStageByName(currentScene);
            if (stage != null)
            {
                CommonState.LastPlayStage = stage.PageIndex;
            }
            boxManager.OnReadyToTouchEvent += BoxManager_OnReadyToTouchEvent;
            boxManager.OnExtractTitleEvent += BoxManager_OnExtractTitleEvent;

            PerfectMark.OnPopCompleteEvent += PerfectMark_OnPopCompleteEvent;

            starSpineAni.state.Complete += State_Complete;
            Timer.OnTimeOverEvent += Timer_OnTimeOverEvent;
            Timer.Init();
            HideAd();
            initDirector();
            loadGame();
            setTire();

            uiManager.SetSkipVisible(false);

            uiManager.SetPauseVisible(false);
            uiManager.SetTireVisible(false);
            uiManager.setGameViewDisplay(false);
            CoinBackground.SetActive(false);
            retryCount = 0;
            CommonState.Gauge = 0;
            UpdateGauge();
            StartCoroutine("startProc");
        }

        /// <summary>
        /// Waits 0.5 s, shows the stage name for 1.5 s, then enters INTRO and starts the camera, so
        /// the intro begins about 2 s after Init.
        /// </summary>
        IEnumerator startProc()
        {

            yield return new WaitForSeconds(0.5f);
            uiManager.ShowTitle(CommonState.StageName);
            yield return new WaitForSeconds(1.5f);
            uiManager.HideTitle();
            CommonState.PlayState = CommonData.GAME_STATE.INTRO;
            StartCamera(0f);
        }

        /// <summary>
        /// Tells the UI how many tires the stage requires; TireAdded then reports progress against
        /// that same total.
        /// </summary>
        private void setTire()
        {

            uiManager.SetTotalTire(COMPLETE_TIRE);
        }

        protected override void TireAdded()
        {
            uiManager.AddTireCount(haveTire, COMPLETE_TIRE);
        }
        /// <summary>
        /// gotCoin only accumulates during a run. The total is later passed to uiManager.OnClear
        /// and to the analytics call.
        /// </summary>
        protected override void UpdateCoin(int c)
        {
            gotCoin += c;
        }
        protected override void UpdateGauge()
        {
            uiManager.UpdateGauge();
        }


        /// <summary>
        /// Uses LoadStage's name when a stage was loaded through CommonState and falls back to the
        /// active scene name otherwise. When no next stage exists, the all-clear message is shown
        /// instead.
        /// </summary>
        private void UiManager_OnNextStageEvent()
        {
            string stageName = string.Empty;
            if (CommonState.LoadStage == null)
            {
                stageName = SceneManager.GetActiveScene().name;
            }
            else
            {
                stageName = CommonState.LoadStage.Name;
            }
            Stage nextStage = CommonStage.Instance.GetNextSingleStageByName(stageName);
            if (nextStage != null)
            {
                GoNextStage(nextStage);
            }
            else
            {
                AlertManager.Instance.Message(CommonLanguage.Instance.Message(CommonLanguage.WORD.ALL_CLEAR), Instance_OnConfirmEvent);
            }

        }

        /// <summary>
        /// Loads stage select whatever the answer is, because isYes is not read.
        /// </summary>
        private void Instance_OnConfirmEvent(bool isYes)
        {
            LoadScene(CommonData.SCENE_TYPE.STAGE);
        }



        /// <summary>
        /// LoadStage is stored before loading so that gameComplete and GameCompleteLog in the next
        /// scene refer to the new stage.
        /// </summary>
        private void GoNextStage(Stage s)
        {
            CommonState.LoadStage = s;
            LoadScene(CommonState.LoadStage.Name, true);
        }

        /// <summary>
        /// Resets the timer, the counters, the chapter flag and the ad-reward flag before InitGame.
        /// Setting "result_star_none" afterwards matters because State_Complete ignores that
        /// animation, so the reset cannot trigger a stage clear. After ReStart the distance is
        /// shown from the car's position, and a front ad follows 0.2 s later only when
        /// RetryAdvertie returns true.
        /// </summary>
        private void UiManager_OnRetryEvent()
        {
            retryCount++;
            Timer.TimerInit();
            PlayerDataManager.Instance.AddRetryCount();
            DisplayTip(false);
            CommonState.CHAPTER_CLEAR = false;
            usedADReward = false;
            InitGame();
            starSpineAni.state.SetAnimation(0, "result_star_none", false);
            uiManager.SetMapItemVisible(false);
            uiManager.SetPauseVisible(false);
            uiManager.SetGoldVisible(false, true);
            uiManager.SetTireVisible(false);
            CoinBackground.SetActive(false);
            TipUsed = false;
            DisplayPullBack(false);
            uiManager.InitTire();

            ReStart(true);
            UpdateDistance(carManager.transform.localPosition);
            if (CommonState.RetryAdvertie())
            {
                StartCoroutine("showAdDelay");
            }
        }

        /// <summary>
        /// Shows the distance from the camera rather than the car, and hides the perfect mark and
        /// light left over from an earlier clear.
        /// </summary>
        protected override void InitGameEvent()
        {
            UpdateDistance(mainCam.transform.localPosition);
            PerfectMark.Hide();
            PerfectLight.SetActive(false);
        }

        /// <summary>
        /// A tip is shown only when ParkZone exists. On exactly the fifth retry the retry tip is
        /// shown and retryCount drops to 0, so the sixth retry counts as 1 again. Otherwise the
        /// scene's stage tip is shown once per attempt, guarded by TipUsed. Passing false always
        /// hides the tip.
        /// </summary>
        private void DisplayTip(bool isShow = true)
        {
            if (isShow)
            {
                if (ParkZone != null)
                {
                    if (retryCount == 5)
                    {
                        uiManager.SetTipVisible(true, CommonLanguage.Instance.Message(CommonLanguage.WORD.GAME_RETRY_TIP));
                        retryCount = 0;
                    }
                    else
                    {
                        if (!TipUsed)
                        {
                            TipUsed = true;
                            String scene = SceneManager.GetActiveScene().name;
                            string tip = CommonStage.Instance.StageTip(scene);

                            uiManager.SetTipVisible(true, tip);
                        }
                    }
                }
            }
            else
            {
                uiManager.SetTipVisible(false, null);
            }
        }

        /// <summary>
        /// Moves the pull-back marker to 4 units above ParkZone in local x and y, keeping its own
        /// z. This happens even when hiding, so ParkZone must be set before any call. The tip then
        /// follows the same visibility.
        /// </summary>
        private void DisplayPullBack(bool isShow)
        {
            PullBackView.transform.localPosition = new Vector3(ParkZone.transform.localPosition.x, ParkZone.transform.localPosition.y + 4, PullBackView.transform.localPosition.z);
            PullBackView.SetActive(isShow);
            DisplayTip(isShow);
        }

        private void UiManager_OnGoMainEvent()
        {
            LoadScene(CommonData.SCENE_TYPE.TITLE);
        }
        /// <summary>
        /// Going to the collection or to stage select ends stage-stay analytics first. The
        /// main-menu handler above does not.
        /// </summary>
        private void UiManager_OnGoCollectionEvent()
        {
            CommonAnalytics.Instance.EndStageStay();
            LoadScene(CommonData.SCENE_TYPE.SHOP);
        }
        private void UiManager_OnStageSelectEvent()
        {
            CommonAnalytics.Instance.EndStageStay();
            LoadScene(CommonData.SCENE_TYPE.STAGE);
        }

        /// <summary>
        /// Pressing a control reports true for the rotation direction and releasing it reports
        /// false, so the car rotates only while the control is held.
        /// </summary>
        private void UiManager_OnControllerUpEvent(ControllerManager.ROTATE r)
        {

            UpdateCarRotate(r, false);
        }

        private void UiManager_OnControllerDownEvent(ControllerManager.ROTATE r)
        {
            UpdateCarRotate(r, true);
        }
        /// <summary>
        /// When the stage needs no tires, stars come from score: SCORE_100 gives 3, SCORE_80 gives
        /// 2, SCORE_60 or SCORE_20 gives 1, and anything else gives 0. Otherwise only SCORE_IN
        /// earns stars, one per collected tire; for example SCORE_IN with 2 tires gives 2.
        /// Collecting 3 tires also increments the all-tire clear count.
        /// </summary>
        IEnumerator gameComplete()
        {
            yield return new WaitForSeconds(1f);
            retryCount = 0;

            int star = 0;
            string starAni = string.Empty;
            if (COMPLETE_TIRE == 0)
            {
                switch (score)
                {
                    case CommonData.SCORE.SCORE_100:
                        {
                            star = 3;
                            break;
                        }
                    case CommonData.SCORE.SCORE_80:
                        {
                            star = 2;
                            break;
                        }
                    case CommonData.SCORE.SCORE_60:
                    case CommonData.SCORE.SCORE_20:
                        {
                            star = 1;
                            break;
                        }
                }
            }
            else
            {
                if (score == CommonData.SCORE.SCORE_IN)
                {
                    star = haveTire;
                    if (haveTire == 3)
                    {
                        PlayerDataManager.Instance.AddClearAllTireCount();
                    }
                }
                else
                {
                    star = 0;
                }
            }
            // Maps the star count to an animation name. Zero stars leave starAni empty, so no
            // animation and no star sound play.
            switch (star)
            {
                case 3: // 3성
                    {
                        PlayerDataManager.Instance.AddClearThreeStarCount();
                        ClapSound.Play();
                        starAni = "result_star3";
                        break;
                    }
                case 2:// 2성
                    {
                        starAni = "result_star2";
                        break;
                    }
                case 1:// 1성
                    {
                        starAni = "result_star1";
                        break;
                    }
            }
            uiManager.setGameViewDisplay(false);

            uiManager.SetDistanceVisible(false);
            uiManager.SetTireVisible(false);
            // SetStageClear is reached through State_Complete once the chosen star animation
            // finishes. Star sounds play only when effects are enabled.
            if (!string.Empty.Equals(starAni))
            {
                starSpineAni.state.SetAnimation(0, starAni, false);
                if (CommonState.EFFECTState)
                {
                    StartCoroutine(PlayStarSound(star));
                }
            }

            // Progress is saved only when LoadStage is set. ClearLevel is only ever raised; a
            // stage at 2 stars cleared again with 1 stays at 2. A perfect clear needs 3 stars and
            // a rounded distance of 0, and otherwise the star count is logged (0 stars logs
            // nothing). CommonStage.Save runs in either case.
            Stage stage = CommonState.LoadStage;
            if (stage != null)
            {
                if (stage.ClearLevel < star)
                {
                    stage.ClearLevel = star;
                }
                PlayerDataManager.Instance.StarChecker();

                float distance = CurrentDistance(carManager.transform.localPosition);
                if (star == 3 && distance == 0)
                {
                    stage.PerfectClear = true;
                    GameCompleteLog(CommonData.LogClearResult.PERFECT);
                    PlayerDataManager.Instance.PerfectChecker();
                }
                else
                {
                    switch (star)
                    {
                        case 1:
                            {
                                GameCompleteLog(CommonData.LogClearResult.STAR1);
                                break;
                            }
                        case 2:
                            {
                                GameCompleteLog(CommonData.LogClearResult.STAR2);
                                break;
                            }
                        case 3:
                            {
                                GameCompleteLog(CommonData.LogClearResult.STAR3);
                                break;
                            }
                    }
                }
                CommonStage.Instance.UnlockStage(stage.Index);
            }
            CommonStage.Instance.Save();
        }

        /// <summary>
        /// Resolves the stage name the same way as the next-stage handler. It then reports the car
        /// model, the elapsed playTime and the coins gathered with the given result.
        /// </summary>
        private void GameCompleteLog(CommonData.LogClearResult result)
        {
            string name = string.Empty;
            if (CommonState.LoadStage == null)
            {
                name = SceneManager.GetActiveScene().name;
            }
            else
            {
                name = CommonState.LoadStage.Name;
            }
            CommonAnalytics.Instance.StageClear(name, PlayerDataManager.Instance.CarModel, playTime, gotCoin, result);
        }

        /// <summary>
        /// Plays one star sound per star, the first after 0.3 s and the rest 0.2 s apart; 3 stars
        /// sound at about 0.3, 0.5 and 0.7 s.
        /// </summary>
        IEnumerator PlayStarSound(int count)
        {
            yield return new WaitForSeconds(0.3f);
            for (int i = 0; i < count; i++)
            {
                StarSound.Play();
                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// Fires for any completed animation on the star skeleton. The name check keeps the retry's
        /// reset animation from starting a stage clear.
        /// </summary>
        private void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            if (!starSpineAni.AnimationName.Equals("result_star_none"))
                SetStageClear();
        }
        #region 게임 종료에 맞춘 담당 처리 부분
        /// <summary>
        /// The perfect effect plays on SCORE_IN, or on SCORE_100 with every required tire
        /// collected. Indices 19, 39, 59 and 79 count as a chapter clear only when
        /// GetStageClearCount is 0, which is checked before AddStageClear records this clear. A
        /// non-empty car name from AddStageClear makes isClear false. Without a chapter clear,
        /// PlayState becomes REVIEW when ReviewManager.Show returns true and RESULT otherwise.
        /// </summary>
        private void SetStageClear()
        {


            if (score == CommonData.SCORE.SCORE_IN || (score == CommonData.SCORE.SCORE_100 && haveTire == COMPLETE_TIRE))
            {
                playPerfectEffect();
            }

            bool isClear = true;
            string scene = SceneManager.GetActiveScene().name;
            int idx = CommonStage.Instance.GetSingleStageIdx(scene);
            bool isChapterClear = false;
            switch (idx)
            {
                case 19:
                case 39:
                case 59:
                case 79:
                    {
                        if (PlayerDataManager.Instance.GetStageClearCount(idx) == 0)
                        {
                            isChapterClear = true;
                        }
                        break;
                    }
            }
            string unlockCar = PlayerDataManager.Instance.AddStageClear(idx);
            if (unlockCar != null && !string.Empty.Equals(unlockCar))
            {
                isClear = false;
            }
            if (isChapterClear)
            {
                CommonState.PlayState = CommonData.GAME_STATE.CHAPTER;
                SetChapterClear(true);
            }
            else
            {
                if (ReviewManager.Show())
                {
                    CommonState.PlayState = CommonData.GAME_STATE.REVIEW;
                }
                else
                {
                    CommonState.PlayState = CommonData.GAME_STATE.RESULT;
                }

            }
            uiManager.OnClear(score, gotCoin, isClear, usedADReward);

        }

        /// <summary>
        /// CHAPTER_CLEAR steers the later light events: the light-on handler shows the reward car
        /// instead of drawing a box car, and LightOffDelay moves to CHAPTER_COMPLETE.
        /// </summary>
        private void SetChapterClear(bool isShow)
        {
            HideAd();
            CommonState.CHAPTER_CLEAR = true;
            uiManager.SetLight(true);

        }
        IEnumerator showAdDelay()
        {
            yield return new WaitForSeconds(0.2f);
            ShowFrontAd();
        }
        IEnumerator UpdateClearAchievementProc()
        {

            yield return new WaitForSeconds(1.0f);
            ClearReward();
        }

        private void StarManager_OnDisplayCompleteEvent()
        {
        }
        /// <summary>
        /// Each particle system is stopped so that it restarts from the beginning, and it is
        /// replayed only when effects are enabled. The perfect light is shown regardless. The
        /// perfect mark pops 0.2 s later only when the rounded distance is 0.
        /// </summary>
        private void playPerfectEffect()
        {

            for (int i = 0, m = PerfectEffect.Length; i < m; i++)
            {
                ParticleSystem p = PerfectEffect[i];
                p.Stop();
                if (CommonState.EFFECTState)
                {
                    p.Play();
                }
            }
            PerfectLight.SetActive(true);
            float distance = CurrentDistance(carManager.transform.localPosition);
            if (distance == 0)
            {
                StartCoroutine("ShowPerfect");
            }
        }
        IEnumerator ShowPerfect()
        {
            yield return new WaitForSeconds(0.2f);
            PerfectMark.Show();

        }
        /// <summary>
        /// The perfect sound waits for the mark's pop to finish so it lines up with the animation.
        /// </summary>
        private void PerfectMark_OnPopCompleteEvent()
        {
            PerfectSound.Play();
        }


        #endregion

        /// <summary>
        /// While the camera anchor runs, the background effect is hidden and the skip button is
        /// offered. Game_IntroComplete and Game_IntroLast hide the button again.
        /// </summary>
        protected override void HasAnchor()
        {
            SetBackgroundEffectVisible(false);
            uiManager.SetSkipVisible(true);
        }

        protected override void AnchorMoveComplete()
        {
            SetBackgroundFadeIn();
        }

        protected override void Game_Intro()
        {
            UpdateDistance(mainCam.transform.localPosition);
        }

        /// <summary>
        /// At the end of the intro the game HUD appears, and the distance display switches from the
        /// camera to the car.
        /// </summary>
        protected override void Game_IntroComplete()
        {
            uiManager.SetSkipVisible(false);
            uiManager.setGameViewDisplay(true);
            UpdateDistance(carManager.transform.localPosition);
        }

        protected override void Game_Play()
        {
            UpdateDistance(carManager.transform.localPosition);
        }

        protected override void Game_Ready()
        {
            UpdateDistance(carManager.transform.localPosition);
        }
        /// <summary>
        /// Stops the car, hides the pause button and sets PlayState to COMPLETE.
        /// </summary>
        private void Timer_OnTimeOverEvent()
        {
            EffectSoundManager.Instance.PlayTimeover();
            uiManager.SetPauseVisible(false);
            carManager.TimeOver();
            CommonState.PlayState = CommonData.GAME_STATE.COMPLETE;
        }

        /// <summary>
        /// A retry from a pit happens only when PitCount is non-zero and the score is
        /// SCORE_RESTART. With no pits, SCORE_RESTART is turned into SCORE_0 and treated as a
        /// retire. On a retry the car is returned to the pit's zone, the pull-back marker is shown
        /// and the pullback count is incremented.
        /// </summary>
        protected override void Game_Complete()
        {
            bool tryAgain = false;
            if (PitCount != 0)
            {
                if (score == CommonData.SCORE.SCORE_RESTART)
                {
                    tryAgain = true;
                }
            }
            else
            {
                if (score == CommonData.SCORE.SCORE_RESTART)
                {
                    score = CommonData.SCORE.SCORE_0;
                }
            }


            if (tryAgain)
            {
                Debug.Log("다시뛰자!");
                CommonState.PlayState = CommonData.GAME_STATE.NONE;
                score = CommonData.SCORE.SCORE_0;

                ParkZone = carManager.GetPitZone();

                DisplayPullBack(true);
                carManager.RunReady();
                if (CommonState.EFFECTState)
                {
                    runZoneSound.Play();
                }
                uiManager.SetPauseVisible(true);
                uiManager.SetMapItemVisible(true);
                PlayerDataManager.Instance.AddPullbackCount();
            }
            else
            {
                Timer.Stop();
                // TARGET and DISTANCE stages clear on any non-zero score. ITEM stages need
                // SCORE_IN and, when tires are required, at least one collected; COMPLETE_TIRE 3
                // with haveTire 0 retires. TIMEATTACK stages show the time-over animation when the
                // timer score is 0, and otherwise replace the score with the timer's score.
                switch (CommonState.StageType)
                {
                    case CommonData.STAGE_TYPE.TARGET:
                    case CommonData.STAGE_TYPE.DISTANCE:
                        {
                            if (score == CommonData.SCORE.SCORE_0)
                            {
                                RetireShow();
                            }
                            else
                            {
                                ClearShow();
                            }
                            break;

                        }
                    case CommonData.STAGE_TYPE.ITEM:
                        {
                            if (score != CommonData.SCORE.SCORE_IN || (score == CommonData.SCORE.SCORE_IN && COMPLETE_TIRE != 0 && haveTire == 0))
                            {
                                RetireShow();
                            }
                            else
                            {
                                ClearShow();
                            }
                            break;
                        }
                    case CommonData.STAGE_TYPE.TIMEATTACK:
                        {
                            CommonData.SCORE timerScore = Timer.Score;
                            if (timerScore == CommonData.SCORE.SCORE_0)
                            {
                                TimeoverShow();
                            }
                            else
                            {
                                if (score == CommonData.SCORE.SCORE_0)
                                {
                                    RetireShow();
                                }
                                else
                                {
                                    score = timerScore;
                                    ClearShow();
                                }
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Each call moves the camera 10% of the way toward the score view. Only once it is within
        /// 0.1 of the target does it set NONE and start gameComplete. A gap of 10 units shrinks by
        /// a factor of 0.9 per call, so it takes about 44 calls.
        /// </summary>
        private void ClearShow()
        {
            Timer.Stop();
            Vector3 goalCam = CameraToScore();
            Vector3 next = Vector3.Lerp(mainCam.transform.position, goalCam, 0.1f);
            setCameraPosition(next.x, next.y);
            if (Vector3.Distance(next, goalCam) < 0.1f)
            {
                CommonState.PlayState = CommonData.GAME_STATE.NONE;
                StartCoroutine(gameComplete());
            }
        }
        /// <summary>
        /// Shows an ad, sets RETIRE, opens the retire view and logs the run as RETIRE.
        /// </summary>
        private void RetireShow()
        {
            ShowAd();
            CommonState.PlayState = CommonData.GAME_STATE.RETIRE;
            uiManager.OnRetire();
            GameCompleteLog(CommonData.LogClearResult.RETIRE);
        }
        private void TimeoverShow()
        {
            uiManager.ShowTimeover();
        }
        /// <summary>
        /// After a time-over, the end of the timer animation leads to the same retire path.
        /// </summary>
        private void UiManager_OnTimerAniCompleteEvent()
        {
            RetireShow();
        }
        protected override void CarPlayStart()
        {
            playTime = Time.time;
            uiManager.SetMapItemVisible(false);
        }

        protected override void CarPlayEnd()
        {
          
            playTime = Time.time - playTime;
          
        }

        /// <summary>
        /// Hides the map item and pull-back marker while the player pulls. HideTip stays true so a
        /// bird view ending during this time does not bring the marker back.
        /// </summary>
        protected override void CarPullReady()
        {
            uiManager.SetMapItemVisible(false);
            DisplayPullBack(false);
            HideTip = true;
        }

        protected override void CarPullCancel()
        {
            uiManager.SetMapItemVisible(true);
        }

        /// <summary>
        /// The rotation controller is hidden only on DISTANCE stages.
        /// </summary>
        protected override void StageType()
        {
            if (CommonState.StageType == CommonData.STAGE_TYPE.DISTANCE)
            {
                uiManager.SetController(false);
            }
            else
            {
                uiManager.SetController(true);
            }
        }

        protected override void Game_IntroLast()
        {

            uiManager.SetSkipVisible(false);
        }

        /// <summary>
        /// The countdown end starts the timer and brings up the pause, map item, distance and tire
        /// widgets and the pull-back marker with its tip.
        /// </summary>
        protected override void Game_CountComplete()
        {
            Timer.Play();
            uiManager.SetPauseVisible(true);
            uiManager.SetMapItemVisible(true);
            uiManager.SetDistanceVisible(true);
            uiManager.SetTireVisible(true);
            DisplayPullBack(true);
            HideTip = false;
        }

        /// <summary>
        /// The last flag tells the extract view whether the drawn car is the player's current car
        /// model.
        /// </summary>
        private void BoxManager_OnExtractTitleEvent(string carModel, string carName, bool isNewCar, CommonData.MINIBOX_TYPE boxType)
        {
            uiManager.ShowExtractView(carName, carModel, isNewCar, PlayerDataManager.Instance.CarModel.Equals(carModel), boxType);
        }

        /// <summary>
        /// A PAY box can be cancelled and shows the gold display with its second flag true. A FREE
        /// box hides the cancel button and passes false for the gold display instead.
        /// </summary>
        private void BoxManager_OnReadyToTouchEvent()
        {
            boxState = CommonData.BOX_STATE.TOUCH;

            switch (boxManager.BoxType)
            {
                case CommonData.MINIBOX_TYPE.PAY:
                    {
                        isCanBoxCancel = true;
                        uiManager.SetBoxCancelButtonVisible(true);
                        uiManager.SetGoldVisible(true, true);
                        break;
                    }
                case CommonData.MINIBOX_TYPE.FREE:
                    {
                        uiManager.SetBoxCancelButtonVisible(false);
                        uiManager.SetGoldVisible(false, true);
                        break;
                    }
            }
        }

        /// <summary>
        /// Per-frame hook. Tap polling runs only while the box waits for a touch.
        /// </summary>
        protected override void DirectorUpdate()
        {
            switch (boxState)
            {
                case CommonData.BOX_STATE.TOUCH:
                    {
                        BoxTouch();
                        break;
                    }

            }
        }

        private void UiManager_OnChapterClearEvent()
        {
            ChapterClear();
        }

        /// <summary>
        /// Destroys CarContainer's first child, which is the reward car created when the light came
        /// on, and returns to RESULT on the main camera with CHAPTER_CLEAR cleared.
        /// </summary>
        private void ChapterClear()
        {
            ShowAd();
            ChapterClearView.SetActive(false);
            uiManager.SetClearViewVisible(true);
            uiManager.SetChapterClear(false, CommonData.STAGE_STYLE.NONE);
            uiManager.SetGoldVisible(true, false);
            uiManager.SetCamera(mainCam);
            CommonState.CHAPTER_CLEAR = false;

            Destroy(CarContainer.transform.GetChild(0).gameObject);
            CommonState.PlayState = CommonData.GAME_STATE.RESULT;


        }
        /// <summary>
        /// On a chapter clear, the reward-car prefab is chosen from Resources by StageStyle, and
        /// styles other than the four listed leave carFile empty. It is then instantiated under
        /// CarContainer at unit scale and set running. Otherwise a car is drawn from
        /// CommonCarManager and passed to the box as a new Bonus.
        /// </summary>
        private void UiManager_OnLightCompleteEvent()
        {

            if (CommonState.CHAPTER_CLEAR)
            {
                string carFile = string.Empty;
                switch (CommonState.StageStyle)
                {
                    case CommonData.STAGE_STYLE.DESK:
                        {
                            carFile = "Car/Car29";
                            break;
                        }
                    case CommonData.STAGE_STYLE.KITCHEN:
                        {
                            carFile = "Car/Car40";

                            break;
                        }
                    case CommonData.STAGE_STYLE.GROUND:
                        {
                            carFile = "Car/Car50";
                            break;
                        }
                    case CommonData.STAGE_STYLE.BEACH:
                        {
                            carFile = "Car/Car58";
                            break;
                        }
                }
                Debug.Log("보상 차 : " + carFile);
                GameObject carFab = (GameObject)Resources.Load(carFile);

                GameObject carMain = Instantiate(carFab);
                carMain.transform.SetParent(CarContainer.transform, false);
                carMain.transform.localScale = new Vector3(1, 1, 1);
                CarManager car = carMain.GetComponent<CarManager>();
                car.Init();
                car.SetAnimation(CarManager.CAR_ANI.RUNNING);

                ChapterClearView.SetActive(true);
                uiManager.SetClearViewVisible(false);
                uiManager.SetGoldVisible(false, true);
                uiManager.SetLight(false);
                uiManager.SetChapterClear(true, CommonState.StageStyle);
                uiManager.SetCamera(ClearCam);
                BoxOpenSound.Play();
                ClapSound.Play();
                StartCoroutine("PlayChapterParticle");
            }
            else
            {
                string car = CommonCarManager.Instance.CarExtract();
                extractBonus = new PlayerData.Bonus(car);
                boxManager.Extract(extractBonus);
                uiManager.SetLight(false);
            }
        }
        private void UiManager_OnLightOffCompleteEvent()
        {
            StartCoroutine("LightOffDelay");
        }

        /// <summary>
        /// After 0.5 s, PlayState becomes CHAPTER_COMPLETE or BOX_COMPLETE. The back key maps these
        /// to ChapterClear or to the UI's box-close event.
        /// </summary>
        IEnumerator LightOffDelay()
        {
            yield return new WaitForSeconds(0.5f);

            if (CommonState.CHAPTER_CLEAR)
            {
                CommonState.PlayState = CommonData.GAME_STATE.CHAPTER_COMPLETE;
            }
            else
            {
                CommonState.PlayState = CommonData.GAME_STATE.BOX_COMPLETE;
            }
        }
        /// <summary>
        /// Every chapter particle system is restarted one second after the reward view appears.
        /// </summary>
        IEnumerator PlayChapterParticle()
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0, m = ChapterPaticle.Length; i < m; i++)
            {
                ParticleSystem p = ChapterPaticle[i];
                p.Stop();
                p.Play();
            }
        }
        /// <summary>
        /// Casts a ray from the box camera through the click point, and only a collider named
        /// "box_ani" counts. A PAY box is charged 500 through PayCoin and counted as an extraction.
        /// Setting boxState to COMPLETE stops further polling, and the light is turned on 0.5 s
        /// later.
        /// </summary>
        private void BoxTouch()
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = boxManager.BoxCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.gameObject.name.Equals("box_ani"))
                    {
                        if (boxManager.BoxType == CommonData.MINIBOX_TYPE.PAY)
                        {
                            PlayerDataManager.Instance.AddExtractCount();
                            uiManager.PayCoin(500);
                            CommonAnalytics.Instance.BuyBox();
                        }
                        isCanBoxCancel = false;
                        boxState = CommonData.BOX_STATE.COMPLETE;
                        boxManager.ShowTouchAction();

                        uiManager.BoxOpenStart();
                        StartCoroutine(lightAct());
                    }
                }
            }
        }
        IEnumerator lightAct()
        {
            yield return new WaitForSeconds(0.5f);
            uiManager.SetLight(true);
        }

        protected override void BirdViewStart()
        {
            uiManager.SetBirdViewMode(true);
            Timer.Hide();
        }

        protected override void BirdViewing()
        {

        }

        /// <summary>
        /// Restores the timer, and puts the pull-back marker back unless a pull has begun since the
        /// countdown.
        /// </summary>
        protected override void BirdViewEnd()
        {
            uiManager.SetBirdViewMode(false);
            Timer.Show();
            if (!HideTip)
            {
                DisplayPullBack(true);

            }
        }

        /// <summary>
        /// Falling into a hole stops the timer and removes the pause button, and the fall sound
        /// plays only when effects are enabled.
        /// </summary>
        protected override void HoleEnter()
        {
            Timer.Stop();
            uiManager.SetPauseVisible(false);
            if (CommonState.EFFECTState)
            {
                fallSound.Play();
            }
        }

        protected override void LastGauge()
        {
            Timer.Stop();
            uiManager.SetPauseVisible(false);
        }

        /// <summary>
        /// The first matching branch wins, so the order matters: PAUSE resumes, READY or PLAY
        /// pauses, INTRO skips only while PlayCamDirector is set, and a cancellable paid box is
        /// checked before BOX_COMPLETE. RESULT and RETIRE end stage-stay analytics and go to stage
        /// select.
        /// </summary>
        protected override void OnBackKeyEvent()
        {
            if (CommonState.PlayState == CommonData.GAME_STATE.PAUSE)
            {
                uiManager.OnReleasePauseView();
                uiManager.OnContinue();
            }
            else if (CommonState.PlayState == CommonData.GAME_STATE.READY || CommonState.PlayState == CommonData.GAME_STATE.PLAY)
            {
                uiManager.OnPause();
            }
            else if (CommonState.PlayState == CommonData.GAME_STATE.INTRO && PlayCamDirector)
            {
                uiManager.SetSkipVisible(false);
                CancelCameraIntro();
            }
            else if (isCanBoxCancel)
            {
                MiniBoxCancel();
                uiManager.SetBoxCancelButtonVisible(false);
            }
            else if (CommonState.PlayState == CommonData.GAME_STATE.BOX_COMPLETE)
            {
                uiManager.BoxCloseEvent();
            }
            else if (CommonState.PlayState == CommonData.GAME_STATE.CHAPTER_COMPLETE)
            {
                ChapterClear();
            }
            else if (CommonState.PlayState == CommonData.GAME_STATE.REVIEW)
            {
                ReviewManager.Hide();
                CommonState.PlayState = CommonData.GAME_STATE.RESULT;
            }
            else if (CommonState.PlayState == CommonData.GAME_STATE.RESULT || CommonState.PlayState == CommonData.GAME_STATE.RETIRE)
            {
                CommonAnalytics.Instance.EndStageStay();
                LoadScene(CommonData.SCENE_TYPE.STAGE);
            }
        }

        /// <summary>
        /// Stage-stay analytics stop while the application is paused and restart when it resumes.
        /// </summary>
        protected override void OnPause(bool isPause)
        {
            if (isPause)
            {
                CommonAnalytics.Instance.EndStageStay();
            }
            else
            {
                CommonAnalytics.Instance.StartStageStay();
            }
        }

        private void UpdateDistance(Vector3 p)
        {
            uiManager.DisplayDistance(DistanceToGoal(p));
        }

        /// <summary>
        /// Rounds the distance to one decimal through string formatting and then takes the ceiling.
        /// A distance of 0.04 becomes 0.0 and then 0, which counts as perfect, while 0.06 becomes
        /// 0.1 and then 1.
        /// </summary>
        private float CurrentDistance(Vector3 p)
        {
            float d = DistanceToGoal(p);
            d = float.Parse(string.Format("{0:F1}", d));
            d = Mathf.Ceil(d);
            return d;
        }

        // Coin 2배용 보너스 테스트 코드

        public void OnCoinAddTest()
        {
            // Goes through the same coin-doubling call as the COINx2 reward, but leaves
            // usedADReward and PlayState unchanged.
            uiManager.ADRewardDoubleCoin(2);
        }
    }
}
