/*
 * Acts as the hub for the in-game UI. Child managers (controller, pause, retire and clear popups,
 * light cover, timeover animation) and the extract-box buttons report to private handlers here,
 * and those handlers re-raise the class's own parameterless or rotation events for the game logic.
 * The game logic in turn calls the public methods to show or hide views, animate gold and set
 * tire, distance and tip displays. Init must run first, because it localizes labels, subscribes
 * every handler and hides the popups. Three fields hold shared state: useTire is set by
 * SetTotalTire, carModelCode is set by ShowExtractView and read by onCarUse, and oldState is saved
 * by OnPause and restored by OnContinue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SelvaTec.Component;
using SelvaTec.Game.UI.Popup;
using SelvaTec.MultiPlay.UI;
using SelvaTec.Shop.UI;
using SelvaTec.Common;
using SelvaTec.Player;

namespace SelvaTec.Game.UI
{
    public class UIManager : MonoBehaviour
    {
        /// <summary>
        /// Signature shared by every outward notification that carries no data; each is raised with
        /// a null check, so having no subscriber is harmless.
        /// </summary>
        public delegate void UIManagerDelegate();

        /// <summary>
        /// Passes the ControllerManager.ROTATE value straight through from the controller to the
        /// subscribers of OnControllerDownEvent and OnControllerUpEvent.
        /// </summary>
        public delegate void UIManagerControlDelegate(ControllerManager.ROTATE r);

        public Canvas UICanvas;
        public GameObject gameView;
        public GaugeManager gaugeManager;
        public ControllerManager controllerManager;
        public StopPopupManager stopPopupManager;
		public RetirePopupManager retirePopupManager;
        public ClearPopupManager clearPopupManager;
        public StageTitleManager titleManager;
        public MapItemManager mapItemManager;
        public GoldManager goldManager;
        public GameObject DistanceView;
        public Text distanceDisplay;
        public TireManager tireManager;
        public GameObject skipBtn;
        public GameObject pauseBtn;
        public GameObject mapItemView;
        public ShopLightCoverManager lightManager;
        public AudioSource boxSound;
        
        /// <summary>
        /// Second gold display used while paying for an extract box. SetGoldVisible shows at most
        /// one of it and goldManager at a time.
        /// </summary>
        public GoldManager extractGoldView;
        
        /// <summary>
        /// Shown by ShowExtractView whenever the extracted car is not new, on top of whichever
        /// result subview is chosen.
        /// </summary>
        public GameObject ExtractAlreadyHasView;
        public GameObject extractView;
        public Text extractCarName;
        /// <summary>
        /// Each pair of buttons below is bound to one shared handler, so both copies act the same.
        /// The pairs sit on different result subviews.
        /// </summary>
        public UIButton CarUseBtn1;
        public UIButton CarUseBtn2;
        public UIButton BoxMoreBtn1;
        public UIButton BoxMoreBtn2;
        public UIButton OkBtn1;
        public UIButton OkBtn2;
        public UIButton OkBtn3;
        public UIButton OkBtn4;
        /// <summary>
        /// The four result subviews. ShowExtractView only turns one of them on, and they stay on
        /// until SetExtractUIVisible(false) clears all four, as ReleaseBoxView does.
        /// </summary>
        public GameObject ExtractFullView;
        public GameObject ExtractUseView;
        public GameObject ExtractMoreView;
        public GameObject ExtractCompleteView;
        
        public UIButton ExtractCancelBtn;
        
        public GameObject ChapterClearView;
        public Text ClearTitleText;
        public Text MessageText;
        public Text CarTitleText;
        public UIButton ChapterClearBtn;
        public UIButton ChapterCarUseBtn;
        public GameObject TipView;
        public Text TipText;
        
        /// <summary>
        /// Outward events. The game subscribes to these instead of to the child managers, so one
        /// popup or button can be swapped without touching game code.
        /// </summary>
        public event UIManagerDelegate OnGoCollectionEvent;
        public event UIManagerDelegate OnStageSelectEvent;
        public event UIManagerDelegate OnGoMainEvent;
        public event UIManagerDelegate OnRetryEvent;
        public event UIManagerDelegate OnNextStageEvent;
        public event UIManagerDelegate OnPauseEvent;
        public event UIManagerDelegate OnUnPauseEvent;
        public event UIManagerDelegate OnADEvent;
        public event UIManagerDelegate OnLightCompleteEvent;
        public event UIManagerDelegate OnLightOffCompleteEvent;
        public event UIManagerDelegate OnBoxViewCloseEvent;
        public event UIManagerDelegate OnMapItemUseEvent;
        public event UIManagerDelegate OnSkipEvent;
        public event UIManagerDelegate OnExtractCancelEvent;
        public event UIManagerDelegate OnExtractOnceMoreEvent;
        public event UIManagerDelegate OnPayExtractMiniBoxEvent;
        public event UIManagerDelegate OnCarChangeEvent;
        public event UIManagerDelegate OnChapterClearEvent;
        public event UIManagerDelegate OnExtractUIViewCompleteEvent;
        public event UIManagerDelegate OnTimerAniCompleteEvent;
        public event UIManagerDelegate OnShowFrontADEvent;
        
        public event UIManagerControlDelegate OnControllerDownEvent;
        public event UIManagerControlDelegate OnControllerUpEvent;

        /// <summary>
        /// True when the current stage has tires (set by SetTotalTire). It gates tire display in
        /// InitTire, SetBirdViewMode and SetTireVisible, and stays false until SetTotalTire is
        /// called.
        /// </summary>
        private bool useTire;
        /// <summary>
        /// Car code of the most recent extract result, stored by ShowExtractView and written to
        /// player data by onCarUse when a "use" button is pressed.
        /// </summary>
        private string carModelCode;
        /// <summary>
        /// PlayState captured by the latest OnPause so that OnContinue can put the game back into
        /// that state.
        /// </summary>
        private CommonData.GAME_STATE oldState;

        public TimeroverAniManager timeoverAniManager;

        [Header("언어")]
        public Text ExtractCancelText;

        public Text ExtractFullUseText;
        public Text ExtractFullMoreText;
        public Text ExtractFullConfirmText;

        public Text ExtractUseUseText;
        public Text ExtractUseConfirmText;

        public Text ExtractMoreMoreText;
        public Text ExtractMoreConfirmText;

        public Text ExtractCompleteConfirmText;
        public Text ChapterConfirmText;
        public Text ChapterUseText;

        public Text AlreadyHasText;

        public Text SkipText;
        
        [Header("Pause")]
        public Text PauseTitleText;
        
        [Header("Retire")]
        public Text RetireTitleText;

        #region INIT

        /// <summary>
        /// Must be called once before any other member. Each call adds every handler again with +=,
        /// so a second call would make each forwarded event fire twice. Texts are localized first,
        /// and clearPopupManager and lightManager are initialized after their handlers are
        /// attached.
        /// </summary>
        public void Init()
        {
            SetLanguage();

            controllerManager.OnDownEvent += ControllerManager_OnDownEvent;
            controllerManager.OnUpEvent += ControllerManager_OnUpEvent;

            stopPopupManager.OnGoCollectionEvent += StopPopupManager_OnGoCollectionEvent;
            stopPopupManager.OnStageSelectEvent += StopPopupManager_OnStageSelectEvent;
            stopPopupManager.OnContinueEvent += StopPopupManager_OnContinueEvent;
            stopPopupManager.OnRetryEvent += StopPopupManager_OnRetryEvent;
            // The stop popup's go-main event uses the retire popup's handler. The two popups share
            // handlers so the game sees the same events whichever popup the player used.
            stopPopupManager.OnGoMainEvent += RetirePopupManager_OnGoMainEvent;

			retirePopupManager.OnGoCollectionEvent += StopPopupManager_OnGoCollectionEvent;
			retirePopupManager.OnStageSelectEvent += StopPopupManager_OnStageSelectEvent;
			retirePopupManager.OnGoMainEvent += RetirePopupManager_OnGoMainEvent;
            retirePopupManager.OnRetryEvent += StopPopupManager_OnRetryEvent;
            
            clearPopupManager.OnStageSelectEvent += StopPopupManager_OnStageSelectEvent;
            clearPopupManager.OnRetryEvent += StopPopupManager_OnRetryEvent;
            clearPopupManager.OnNextStageEvent += ClearPopupManager_OnNextStageEvent;
            clearPopupManager.OnAdRewardEvent += ClearPopupManager_OnAdRewardEvent;
            clearPopupManager.OnMiniBoxOpenEvent += ClearPopupManager_OnMiniBoxOpenEvent;
            
            clearPopupManager.Init();
            
            mapItemManager.OnMapViewEvent += MapItemManager_OnMapViewEvent;

            lightManager.Init();
            
            lightManager.OnCompleteEvent += LightManager_OnCompleteEvent;
            lightManager.OnLightOffCompleteEvent += LightManager_OnLightOffCompleteEvent;

            ExtractCancelBtn.OnClickEvent += ExtractCancelBtn_OnClickEvent;
            
            CarUseBtn1.OnClickEvent += CarUseBtn1_OnClickEvent;
            CarUseBtn2.OnClickEvent += CarUseBtn2_OnClickEvent;
            BoxMoreBtn1.OnClickEvent += BoxMoreBtn1_OnClickEvent;
            BoxMoreBtn2.OnClickEvent += BoxMoreBtn2_OnClickEvent;
            OkBtn1.OnClickEvent += OkBtn1_OnClickEvent;
            OkBtn2.OnClickEvent += OkBtn2_OnClickEvent;
            OkBtn3.OnClickEvent += OkBtn3_OnClickEvent;
            OkBtn4.OnClickEvent += OkBtn4_OnClickEvent;

            ChapterClearBtn.OnClickEvent += ChapterClearBtn_OnClickEvent;
            ChapterCarUseBtn.OnClickEvent += ChapterCarUseBtn_OnClickEvent;

            // Ends by hiding the timeover animation, all popups, the title, the gold view, the
            // extract view and its cancel button, so they stay hidden until the game calls the
            // matching show methods.
            timeoverAniManager.OnAniCompleteEvent += TimeoverAniManager_OnAniCompleteEvent;
            timeoverAniManager.Hide();
            stopPopupManager.Close();
            retirePopupManager.Close();
            clearPopupManager.Close();
            titleManager.Hide();
            goldManager.Hide();
            extractView.SetActive(false);
            ExtractCancelBtn.Hide();
        }

        /// <summary>
        /// The animation hides itself before the game is told, so a subscriber that shows other UI
        /// is not covered by it.
        /// </summary>
        private void TimeoverAniManager_OnAniCompleteEvent()
        {
            timeoverAniManager.Hide();
            if (OnTimerAniCompleteEvent != null) OnTimerAniCompleteEvent();
        }

        /// <summary>
        /// Only starts the animation. Completion comes back through
        /// TimeoverAniManager_OnAniCompleteEvent as OnTimerAniCompleteEvent.
        /// </summary>
        public void ShowTimeover()
        {
            timeoverAniManager.Show();
        }

        /// <summary>
        /// A canvas in Screen Space - Camera or World Space mode renders and receives input through
        /// this camera, so it must match the active game camera.
        /// </summary>
        public void SetCamera(Camera cam)
        {
            UICanvas.worldCamera = cam;
        }

        /// <summary>
        /// Picks the chapter reward car from CommonState.StageStyle, for example KITCHEN gives
        /// "Car40", then saves it as the player's car and raises OnCarChangeEvent. A style not
        /// listed, such as NONE, leaves code empty, so player data is untouched and no car-change
        /// event fires, but OnChapterClearEvent is still raised.
        /// </summary>
        private void ChapterCarUseBtn_OnClickEvent()
        {
            string code = string.Empty;
            switch (CommonState.StageStyle)
            {
                case CommonData.STAGE_STYLE.DESK:
                    code = "Car29";
                    break;
                case CommonData.STAGE_STYLE.KITCHEN:
                    code = "Car40";
                    break;
                case CommonData.STAGE_STYLE.GROUND:
                    code = "Car50";
                    break;
                case CommonData.STAGE_STYLE.BEACH:
                    code = "Car58";
                    break;
            }

            if (!string.Empty.Equals(code))
            {
                PlayerDataManager.Instance.CarModel = code;
                PlayerDataManager.Instance.Save();
                if (OnCarChangeEvent != null) OnCarChangeEvent();
            }

            if (OnChapterClearEvent != null) OnChapterClearEvent();            
        }

        /// <summary>
        /// Pushes localized strings into every static label. Several labels share a word key, such
        /// as EXTRACT_CONFIRM for each confirm button, so one translation covers them all.
        /// </summary>
        private void SetLanguage()
        {
            CommonLanguage.Instance.SetText(ExtractCancelText, CommonLanguage.WORD.CANCEL);
            
            CommonLanguage.Instance.SetText(ExtractFullUseText, CommonLanguage.WORD.EXTRACT_USE);
            CommonLanguage.Instance.SetText(ExtractFullMoreText, CommonLanguage.WORD.EXTRACT_MORE);
            CommonLanguage.Instance.SetText(ExtractFullConfirmText, CommonLanguage.WORD.EXTRACT_CONFIRM);

            CommonLanguage.Instance.SetText(ExtractUseUseText, CommonLanguage.WORD.EXTRACT_USE);
            CommonLanguage.Instance.SetText(ExtractUseConfirmText, CommonLanguage.WORD.EXTRACT_CONFIRM);

            CommonLanguage.Instance.SetText(ExtractMoreMoreText, CommonLanguage.WORD.EXTRACT_MORE);
            CommonLanguage.Instance.SetText(ExtractMoreConfirmText, CommonLanguage.WORD.EXTRACT_CONFIRM);

            CommonLanguage.Instance.SetText(ExtractCompleteConfirmText, CommonLanguage.WORD.EXTRACT_CONFIRM);
            CommonLanguage.Instance.SetText(ChapterConfirmText, CommonLanguage.WORD.EXTRACT_CONFIRM);
            CommonLanguage.Instance.SetText(ChapterUseText, CommonLanguage.WORD.EXTRACT_USE);
            CommonLanguage.Instance.SetText(AlreadyHasText, CommonLanguage.WORD.EXTRACT_ALREADY_HAS);
            
            CommonLanguage.Instance.SetText(PauseTitleText, CommonLanguage.WORD.SINGLE_PAUSE_TITLE);
            CommonLanguage.Instance.SetText(RetireTitleText, CommonLanguage.WORD.SINGLE_RETIRE_TITLE);
            CommonLanguage.Instance.SetText(AlreadyHasText, CommonLanguage.WORD.EXTRACT_ALREADY_HAS);
            
            CommonLanguage.Instance.SetText(SkipText, CommonLanguage.WORD.SKIP);
        }
        
        /// <summary>
        /// Closes the chapter-clear screen without changing the car, unlike
        /// ChapterCarUseBtn_OnClickEvent, which saves a car first.
        /// </summary>
        private void ChapterClearBtn_OnClickEvent()
        {
            if (OnChapterClearEvent != null)
            {
                OnChapterClearEvent();
            }
        }

        /// <summary>
        /// The clear popup's mini-box button becomes the request to pay for and open a mini box;
        /// the payment itself is left to subscribers.
        /// </summary>
        private void ClearPopupManager_OnMiniBoxOpenEvent()
        {            
            if (OnPayExtractMiniBoxEvent != null) OnPayExtractMiniBoxEvent();
            
        }
        
        /// <summary>
        /// All four OK buttons close the extract view the same way, through BoxCloseEvent.
        /// </summary>
        private void OkBtn4_OnClickEvent()
        {
            BoxCloseEvent();
        }

        private void OkBtn3_OnClickEvent()
        {
            BoxCloseEvent();
        }

        private void OkBtn2_OnClickEvent()
        {
            BoxCloseEvent();
        }

        private void OkBtn1_OnClickEvent()
        {
            BoxCloseEvent();
        }

        /// <summary>
        /// Both "more" buttons ask for another extraction through onOnceMore.
        /// </summary>
        private void BoxMoreBtn2_OnClickEvent()
        {
            onOnceMore();
        }

        private void BoxMoreBtn1_OnClickEvent()
        {
            onOnceMore();
        }

        /// <summary>
        /// Both "use" buttons equip the extracted car through onCarUse.
        /// </summary>
        private void CarUseBtn2_OnClickEvent()
        {
            onCarUse();
        }

        private void CarUseBtn1_OnClickEvent()
        {
            onCarUse();
        }

        /// <summary>
        /// Saves the car from the last ShowExtractView as the player's model and raises
        /// OnCarChangeEvent before closing. Subscribers therefore see the new car while the box
        /// view is still open, and BoxCloseEvent then restores the gold display.
        /// </summary>
        private void onCarUse()
        {
            PlayerDataManager.Instance.CarModel = carModelCode;
            PlayerDataManager.Instance.Save();

            if (OnCarChangeEvent != null) OnCarChangeEvent();
            BoxCloseEvent();            
        }

        /// <summary>
        /// Hides only the extract view and leaves the gold displays as they are (unlike
        /// BoxCloseEvent), so the paid gold view stays up for the next extraction.
        /// </summary>
        private void onOnceMore()
        {     
            extractView.SetActive(false);
            if (OnExtractOnceMoreEvent != null) OnExtractOnceMoreEvent();            
        }

        /// <summary>
        /// Hides the view and its cancel button before raising OnExtractCancelEvent, so subscribers
        /// start from a closed box view.
        /// </summary>
        private void ExtractCancelBtn_OnClickEvent()
        {
            extractView.SetActive(false);            
            ExtractCancelBtn.Hide();
            if (OnExtractCancelEvent != null) OnExtractCancelEvent();
        }

        private void MapItemManager_OnMapViewEvent()
        {
            if (OnMapItemUseEvent != null) OnMapItemUseEvent();
        }

        /// <summary>
        /// Public so the game can close the box too. It swaps from the extract gold view back to
        /// the main gold view, then raises OnBoxViewCloseEvent.
        /// </summary>
        public void BoxCloseEvent()
        {          
            extractView.SetActive(false);           
            extractGoldView.Hide();
            goldManager.Show();
            if (OnBoxViewCloseEvent != null) OnBoxViewCloseEvent();            
        }

        /// <summary>
        /// Stores the car code for a later "use", shows the view and hides main gold, then picks
        /// one result subview. FREE: Use if not used, else Complete. PAY: with PayCheck(500) true,
        /// Full if not used, else More; with it false, Use if not used, else Complete. A box type
        /// not listed shows no subview. OnExtractUIViewCompleteEvent fires in every case.
        /// </summary>
        public void ShowExtractView(string carName, string carModel, bool isNewCar, bool isUsed, CommonData.MINIBOX_TYPE boxType)
        {            
            carModelCode = carModel;
            extractCarName.text = carName;

            extractView.SetActive(true);
            goldManager.Hide();
            
            if (!isNewCar)            
            {
                ExtractAlreadyHasView.SetActive(true);
            }
            else
            {
                ExtractAlreadyHasView.SetActive(false);
            }

            switch (boxType)
            {
                case CommonData.MINIBOX_TYPE.FREE:
                    if (!isUsed)
                        ExtractUseView.SetActive(true);
                    else
                        ExtractCompleteView.SetActive(true);
                    break;
                case CommonData.MINIBOX_TYPE.PAY:
                    // Only the Full and More views, whose labels include EXTRACT_MORE, are
                    // reachable when this check passes. So a player who fails it is never offered
                    // another paid extraction here.
                    var enough = PlayerDataManager.Instance.PayCheck(500);

                    if (enough && !isUsed)
                    {
                        ExtractFullView.SetActive(true);
                    }
                    else if (enough)
                    {
                        ExtractMoreView.SetActive(true);
                    }
                    else if (!isUsed)
                    {
                        ExtractUseView.SetActive(true);
                    }
                    else
                    {
                        ExtractCompleteView.SetActive(true);
                    }

                    break;
            }

            if (OnExtractUIViewCompleteEvent != null) OnExtractUIViewCompleteEvent();
        }

        public void SetMapItemVisible(bool isShow)
        {
            mapItemView.SetActive(isShow);
        }

        /// <summary>
        /// The box sound plays only when the chapter is not cleared and effect sounds are on. The
        /// completion event is forwarded either way.
        /// </summary>
        private void LightManager_OnCompleteEvent()
        {
            if (!CommonState.CHAPTER_CLEAR)
            {
                if (CommonState.EFFECTState)
                    boxSound.Play();
            }            
            if (OnLightCompleteEvent != null) OnLightCompleteEvent();
        }

        private void LightManager_OnLightOffCompleteEvent()
        {
            if (OnLightOffCompleteEvent != null) OnLightOffCompleteEvent();
        }

        /// <summary>
        /// Completion of each direction comes back separately, through LightManager_OnCompleteEvent
        /// and LightManager_OnLightOffCompleteEvent.
        /// </summary>
        public void SetLight(bool isOn)
        {
            if (isOn)
            {
                lightManager.On();
            }
            else
            {
                lightManager.Off();
            }
        }

        public void ShowTitle(string title)
        {
            titleManager.Show(title);
        }

        public void HideTitle()
        {
            titleManager.Hide();
        }

        public void setGameViewDisplay(bool isShow)
        {
            gameView.SetActive(isShow);
        }
        
        #region 팝업 Event
        private void ClearPopupManager_OnAdRewardEvent()
        {
            if (OnADEvent != null) OnADEvent();
        }

        private void ClearPopupManager_OnNextStageEvent()
        {
            if (OnNextStageEvent != null) OnNextStageEvent();
        }
        
        private void RetirePopupManager_OnGoMainEvent()
        {
            if (OnGoMainEvent != null) OnGoMainEvent();
        }

        /// <summary>
        /// Resets the tire display, when tires are used, before telling the game to retry, so the
        /// retried run starts with a full display.
        /// </summary>
        private void StopPopupManager_OnRetryEvent()
        {
            InitTire();
            if (OnRetryEvent != null) OnRetryEvent();
        }

        /// <summary>
        /// Continue from the stop popup restores the saved play state through OnContinue. Closing
        /// the popup is left to OnReleasePauseView.
        /// </summary>
        private void StopPopupManager_OnContinueEvent()
        {
            OnContinue();            
        }

        private void StopPopupManager_OnStageSelectEvent()
        {
            if (OnStageSelectEvent != null) OnStageSelectEvent();
        }

        private void StopPopupManager_OnGoCollectionEvent()
        {
            if (OnGoCollectionEvent != null) OnGoCollectionEvent();
        }
        #endregion

        private void ControllerManager_OnUpEvent(ControllerManager.ROTATE r)
        {
            if (OnControllerUpEvent != null) OnControllerUpEvent(r);
        }

        private void ControllerManager_OnDownEvent(ControllerManager.ROTATE r)
        {
            if (OnControllerDownEvent != null) OnControllerDownEvent(r);
        }

        public void UpdateGauge()
        {
            gaugeManager.UpdateGauge();
        }
        
        #region 게임 진행
        /// <summary>
        /// Saves the current PlayState before setting PAUSE, so OnContinue can restore it. Calling
        /// this twice without OnContinue in between would save PAUSE itself, and continuing would
        /// then leave the game paused.
        /// </summary>
        public void OnPause()
        {
            oldState = CommonState.PlayState;
            CommonState.PlayState = CommonData.GAME_STATE.PAUSE;
            stopPopupManager.Show();            
            if (OnPauseEvent != null) OnPauseEvent();
        }

        /// <summary>
        /// Only closes the popup and does not restore play state; the game must also call
        /// OnContinue.
        /// </summary>
        public void OnReleasePauseView()
        {
            stopPopupManager.Close();
        }

        /// <summary>
        /// Restores the state saved by the latest OnPause and raises OnUnPauseEvent. It does not
        /// close the stop popup.
        /// </summary>
        public void OnContinue()
        {
            CommonState.PlayState = oldState;            
            if (OnUnPauseEvent != null) OnUnPauseEvent();
        }

        /// <summary>
        /// Raises the same event as the popup's retry, but skips the tire reset that
        /// StopPopupManager_OnRetryEvent does first.
        /// </summary>
        public void OnRestart()
        {
            Debug.Log("다시시작..");
            if (OnRetryEvent != null) OnRetryEvent();
        }

        public void OnStage()
        {            
            if (OnStageSelectEvent != null) OnStageSelectEvent();
        }

        /// <summary>
        /// Returns at once; the clear sequence runs over the next frames in OnClearProc.
        /// </summary>
        public void OnClear(CommonData.SCORE score, int coin, bool clearView, bool usedADReward)
        {
            StartCoroutine(OnClearProc(score, coin, clearView, usedADReward));            
        }

        /// <summary>
        /// Fills the three chapter texts for the given style, then shows the view. A style not
        /// listed, including the default NONE, shows the view with whatever text it held from the
        /// previous call.
        /// </summary>
        public void SetChapterClear(bool isShow, CommonData.STAGE_STYLE stageStyle = CommonData.STAGE_STYLE.NONE)
        {
            if (isShow)
            {
                switch (stageStyle)
                {
                    case CommonData.STAGE_STYLE.DESK:
                        CommonLanguage.Instance.SetText(ClearTitleText, CommonLanguage.WORD.STAGE_CLEAR_DESK_TITLE);
                        CommonLanguage.Instance.SetText(MessageText, CommonLanguage.WORD.STAGE_CLEAR_DESK_MESSAGE);
                        CommonLanguage.Instance.SetText(CarTitleText, CommonLanguage.WORD.STAGE_CLEAR_DESK_CAR);
                        break;
                    case CommonData.STAGE_STYLE.KITCHEN:
                        CommonLanguage.Instance.SetText(ClearTitleText, CommonLanguage.WORD.STAGE_CLEAR_TABLE_TITLE);
                        CommonLanguage.Instance.SetText(MessageText, CommonLanguage.WORD.STAGE_CLEAR_TABLE_MESSAGE);
                        CommonLanguage.Instance.SetText(CarTitleText, CommonLanguage.WORD.STAGE_CLEAR_TABLE_CAR);
                        break;
                    case CommonData.STAGE_STYLE.GROUND:
                        CommonLanguage.Instance.SetText(ClearTitleText, CommonLanguage.WORD.STAGE_CLEAR_GROUND_TITLE);
                        CommonLanguage.Instance.SetText(MessageText, CommonLanguage.WORD.STAGE_CLEAR_GROUND_MESSAGE);
                        CommonLanguage.Instance.SetText(CarTitleText, CommonLanguage.WORD.STAGE_CLEAR_GROUND_CAR);
                        break;
                    case CommonData.STAGE_STYLE.BEACH:
                        CommonLanguage.Instance.SetText(ClearTitleText, CommonLanguage.WORD.STAGE_CLEAR_BEACH_TITLE);
                        CommonLanguage.Instance.SetText(MessageText, CommonLanguage.WORD.STAGE_CLEAR_BEACH_MESSAGE);
                        CommonLanguage.Instance.SetText(CarTitleText, CommonLanguage.WORD.STAGE_CLEAR_BEACH_CAR);
                        break;
                }
                ChapterClearView.SetActive(true);
            }
            else
            {
                ChapterClearView.SetActive(false);
            }
        }
        
        
        /// <summary>
        /// Picks the ad reward type first and starts the gold animation in parallel. It then sets
        /// the popup's coin and offers the ad reward only when it has not been used. After 0.05 s
        /// it applies the used state, and if clearView is set it shows the popup and may queue the
        /// full-screen ad.
        /// </summary>
        IEnumerator OnClearProc(CommonData.SCORE score, int coin, bool clearView, bool usedADReward)
        {            
            CommonState.adRewardType = CommonUtil.GetReward();

            StartCoroutine(AddCoinProc(coin));            
            clearPopupManager.setCoin(coin);
            clearPopupManager.SetReward(!usedADReward);
            yield return new WaitForSeconds(0.05f);
            clearPopupManager.ADReward(usedADReward);
            if (clearView)
            {
            	SetClearViewVisible(true);
            	if(CommonState.StageAdvertie()){
             		//전면 광고 호출
                	StartCoroutine("showAdDelay");
                }
            }
        }
        
        /// <summary>
        /// Waits 0.2 s after the clear popup appears before asking subscribers to show the
        /// full-screen ad.
        /// </summary>
        IEnumerator showAdDelay(){
        	yield return new WaitForSeconds(0.2f);
        	if(OnShowFrontADEvent != null)OnShowFrontADEvent();
        }

        /// <summary>
        /// Shows the gold view and waits 0.05 s before starting the coin count, so the animation
        /// plays on a visible view.
        /// </summary>
        IEnumerator AddCoinProc(int coin)
        {
            goldManager.Show();
            yield return new WaitForSeconds(0.05f);
            goldManager.AddCoinPlay(coin);
        }

        public void SetClearViewVisible(bool isShow)
        {
            if (isShow)
            {
                clearPopupManager.Show();
            }
            else
            {
                clearPopupManager.Close();
            }
        }

        public void OnRetire()
        {
            retirePopupManager.Show();
        }
        #endregion

        #region DISTANCE

        /// <summary>
        /// Formats with one decimal and an "m" suffix under the current culture: 12.34 gives
        /// "12.3m" and 7 gives "7.0m".
        /// </summary>
        public void DisplayDistance(float distance)
        {            
            distanceDisplay.text = System.String.Format("{0:F1}m", distance);
        }
        #endregion

        #region TIRE

        /// <summary>
        /// Zero turns tire display off for the stage. Any other value, negative included, turns it
        /// on and resets the tire display at once.
        /// </summary>
        public void SetTotalTire(int totalTire)
        {
            if (totalTire == 0)
            {
                useTire = false;
            }
            else
            {
                useTire = true;
                tireManager.InitTire();
            }
        }

        /// <summary>
        /// Called between runs, such as on retry, to reset the display only for stages that use
        /// tires.
        /// </summary>
        public void InitTire()
        {
            if (useTire)
                tireManager.InitTire();
        }

        /// <summary>
        /// The display changes only through TireHit, and only while the tire view is visible, so
        /// hits during bird view or with tires hidden are not shown.
        /// </summary>
        public void AddTireCount(int haveTire, int totalTire)
        {
            if (tireManager.IsVisible)
            {
                tireManager.TireHit();
            }
        }
        #endregion

        public void SetController(bool isShow)
        {
            controllerManager.SetVisible(isShow);
        }

        /// <summary>
        /// Clears the result popup and distance readout so the box-opening scene has the screen to
        /// itself.
        /// </summary>
        public void SetBoxView()
        {            
            clearPopupManager.Close();
            SetDistanceVisible(false);
        }

        public void SetDistanceVisible(bool isShow)
        {
            DistanceView.SetActive(isShow);
        }
        
        public void SetBoxCancelButtonVisible(bool isShow)
        {          
            if (isShow)
            {
                ExtractCancelBtn.Show();
            }
            else
            {
                ExtractCancelBtn.Hide();
            }
        }

        /// <summary>
        /// isShow true with isPay true shows only the extract gold view; with isPay false it shows
        /// only main gold; isShow false hides both.
        /// </summary>
        public void SetGoldVisible(bool isShow, bool isPay = true)
        {
            if (isShow)
            {
                if (isPay)
                {
                    extractGoldView.Show();
                    goldManager.Hide();
                }
                else
                {
                    extractGoldView.Hide();
                    goldManager.Show();
                }
            }
            else
            {
                goldManager.Hide();
                extractGoldView.Hide();
            }
        }

        public void AddCoin(int coin)
        {
            goldManager.AddCoinPlay(coin);
        }

        /// <summary>
        /// Returns from the box scene to the clear popup. It refreshes the ad reward state, hides
        /// both gold displays and switches all four extract result subviews off for the next
        /// ShowExtractView.
        /// </summary>
        public void ReleaseBoxView(bool usedADReward)
        {
            clearPopupManager.ADReward(usedADReward);
            clearPopupManager.Show();
            goldManager.Hide();
            extractGoldView.Hide();
            SetExtractUIVisible(false);
        }

        public void SetRewardVisible(bool isShow)
        {
            clearPopupManager.SetRewardVisible(isShow);
        }

        /// <summary>
        /// Hides the reward offer, shows the multiplier, then animates a fixed extra amount: times
        /// 2 adds 100, times 4 adds 400, and any other value adds 0.
        /// </summary>
        public void ADRewardDoubleCoin(int times)
        {
            clearPopupManager.SetReward(false);
            clearPopupManager.SetDoubleCoin(times);
            var addCoin = 0;
            switch (times)
            {
                case 2:
                    addCoin = 100;
                    break;
                case 4:
                    addCoin = 400;
                    break;
            }
            
            goldManager.AddCoinPlay(addCoin);    
        }

        /// <summary>
        /// Leaving bird view shows the tire display only when the stage uses tires, so tire-less
        /// stages never show it.
        /// </summary>
        public void SetBirdViewMode(bool isOn)
        {
            if (isOn)
            {
                mapItemView.SetActive(false);
                tireManager.SetVisible(false);
                gameView.SetActive(false);
                SetDistanceVisible(false);
            }
            else
            {
                mapItemView.SetActive(true);
                gameView.SetActive(true);
                SetDistanceVisible(true);
                if(useTire)tireManager.SetVisible(true);
            }
        }

        public void OnSkipClick()
        {
            if (OnSkipEvent != null)
            {
                OnSkipEvent();
            }
        }

        public void SetSkipVisible(bool isShow)
        {
            skipBtn.SetActive(isShow);
        }

        public void SetPauseVisible(bool isShow)
        {
            pauseBtn.SetActive(isShow);
        }

        /// <summary>
        /// Uses activeSelf, so this is true whenever the button itself is active, even if a parent
        /// object is inactive.
        /// </summary>
        public bool IsPauseShow()
        {
            return pauseBtn.activeSelf;
        }

        /// <summary>
        /// Shows the tires only when both the stage uses them and the caller asks; every other
        /// combination hides them.
        /// </summary>
        public void SetTireVisible(bool isShow)
        {
            if (useTire&&isShow)
                tireManager.SetVisible(true);
            else
            {
                tireManager.SetVisible(false);    
            }
                
                        
        }

        /// <summary>
        /// At box-open start only the cancel button is hidden; the gold view stays as it is.
        /// </summary>
        public void BoxOpenStart()
        {
            SetBoxCancelButtonVisible(false);
        }

        /// <summary>
        /// Hides the cancel button, waits 0.5 s, then fades the main gold view out.
        /// </summary>
        IEnumerator BoxOpenStartProc()
        {
            SetBoxCancelButtonVisible(false);
            
            yield return new WaitForSeconds(0.5f);            
            
            goldManager.FadeOut();            
        }

        /// <summary>
        /// The deduction is animated on the extract gold view, so SetGoldVisible(true) with isPay
        /// true should make it visible first.
        /// </summary>
        public void PayCoin(int coin)
        {            
            extractGoldView.PayCoin(coin);
        }
        
        /// <summary>
        /// Sets all four result subviews together; false is the reset used before the next
        /// ShowExtractView.
        /// </summary>
        public void SetExtractUIVisible(bool isShow)
        {
            ExtractFullView.SetActive(isShow);
            ExtractUseView.SetActive(isShow); 
            ExtractMoreView.SetActive(isShow); 
            ExtractCompleteView.SetActive(isShow); 
        }        
        
        public void SetMiniBoxButtonPosition(bool usedADReward)
        {
            clearPopupManager.SetMiniBoxPosition(usedADReward);
        }

        /// <summary>
        /// A null or empty string forces the tip hidden even when isShow is true, and the text is
        /// changed only when it is shown. Font size starts at 44 and shrinks for long text.
        /// English: over 60 characters gives 34, 53–60 gives 36, 46–52 gives 40. Other languages:
        /// over 32 gives 34, 29–32 gives 36. For example, a 55-character English tip gets size 36.
        /// </summary>
        public void SetTipVisible(bool isShow, string str = null)
        {
            if (isShow)
            {
                if (str != null && !string.Empty.Equals(str))
                {
                    TipText.fontSize = 44;
                    switch (CommonLanguage.Language)
                    {
                        case CommonData.Language.ENG:
                            if (str.Length > 60)
                            {
                                TipText.fontSize = 34;
                            }
                            else if (str.Length > 52)
                            {
                                TipText.fontSize = 36;
                            }
                            else if (str.Length > 45)
                            {
                                TipText.fontSize = 40;
                            }
                            break;
                        default:
                            if (str.Length > 32)
                            {
                                TipText.fontSize = 34;
                            }
                            else if(str.Length > 28)
                            {
                                TipText.fontSize = 36;
                            }
                            break;
                    }

                    TipText.text = str;                    
                }
                else
                {
                    isShow = false;
                }                
            }

            TipView.SetActive(isShow);
        }
        #endregion
    }
}
