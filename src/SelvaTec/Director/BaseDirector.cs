/*
 * Sets up each scene as the base director: it fixes frame rate, sleep and loading priority, and
 * places the alert view, loader and effect sound pool under the UI canvas. For stage scenes it
 * also tints the camera and loads side effect sprites by stage style. Unity lifecycle calls feed
 * virtual hooks that subclasses override: Awake ends in FirstRun, Start in Init, and Update in
 * GameUpdate unless paused. Loader and countdown events lead to OnLoadComplete and CountComplete.
 * Static CommonState values pick the stage style, the sound and effect switches and the previous
 * scene. Leaving a scene goes through LoadScene or BackwardScene, which drop the invite handler
 * and call Release before loading.
 */
using System;
using System.Collections;
using UnityEngine;
using SelvaTec.Advertie;
using SelvaTec.Common;
using SelvaTec.Common.Data;
using SelvaTec.Component;
using SelvaTec.Player;
using SelvaTec.Service;
using SelvaTec.Sound;

namespace SelvaTec.Director {
    public class BaseDirector : MonoBehaviour {

        /// <summary>
        /// When true, Awake starts no background music, whatever the global BGM setting is.
        /// </summary>
        public bool IsNoSound;

        public Camera mainCam;
        /// <summary>
        /// loadEffect and setEffect use entries 0 and 1 as the left and right effect, so a stage
        /// scene needs at least two renderers here.
        /// </summary>
        public SpriteRenderer[] backgroundEffect;

        /// <summary>
        /// 카운터 매니저
        /// </summary>
        public CounterManager countManager;
        /// <summary>
        /// 카운터 다운 사운드
        /// </summary>
        public AudioSource countDownSound;
        /// <summary>
        /// 시작 사운드
        /// </summary>
        public AudioSource startSound;
        /// <summary>
        /// 시작 사운드
        /// </summary>
        public AudioSource runZoneSound;
        /// <summary>
        /// 떨어짐 사운드
        /// </summary>
        public AudioSource fallSound;

        #region LOADER 제어 변수
        /// <summary>
        /// 로더 매니저
        /// </summary>
        private LoaderManager loaderManager;

        /// <summary>
        /// 로더 사용 여부
        /// </summary>
        public bool UseLoader = true;
        #endregion

        #region 앱 제어
        private bool isFirstRun;
        #endregion

        protected int gotCoin;
        protected GameObject startObj;
        protected GameObject targetObj;
        protected GameObject ParkZone;

        #region 배너 광고 사용 여부
        /// <summary>
        /// 배너 광고 사용 여부
        /// </summary>
        public bool ADBanner = true;
        #endregion

        #region 스테이지 여부
        /// <summary>
        /// Picks stage behaviour in Awake: camera tint, side effects, game rather than lobby music,
        /// and countdown wiring. When true, countManager must be assigned.
        /// </summary>
        public bool IsStage = true;
        #endregion

        #region 충돌

        private void Awake() {
            Application.targetFrameRate = 60;
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            SetScreen();
            // The scene must contain an object named UIView; if there is none, Find returns null
            // and the .gameObject access throws.
            GameObject canvas = GameObject.Find("UIView").gameObject;
            if (UseLoader) {
                GameObject alert = Resources.Load<GameObject>("Common/AlertView");
                GameObject alertObj = Instantiate(alert);
                RectTransform alertTrans = alertObj.GetComponent<RectTransform>();
                // Passing false keeps the prefab's local layout relative to the canvas instead of
                // preserving its world position.
                alertTrans.SetParent(canvas.transform, false);
                GameObject loader = Resources.Load<GameObject>("Common/Loader");
                GameObject loaderObj = Instantiate(loader);
                RectTransform loaderTrans = loaderObj.GetComponent<RectTransform>();
                // The loader is parented to UIFrontView when that object exists and to UIView
                // otherwise.
                GameObject frontUIView = GameObject.Find("UIFrontView");
                if (frontUIView != null) {
                    loaderTrans.SetParent(frontUIView.transform, false);
                } else {
                    loaderTrans.SetParent(canvas.transform, false);
                }

                GameObject effectSoundPool = Resources.Load<GameObject>("Common/EffectSoundPool");
                Instantiate(effectSoundPool);

                // loaderManager is set only on this path, so GoNextScene needs UseLoader to be
                // true; LoadScene and BackwardScene fall back to SceneManager when it is null.
                loaderManager = loaderObj.GetComponent<LoaderManager>();
                loaderManager.OnLoadCompleteEvent += LoaderManager_OnLoadCompleteEvent;
            }
            if (IsStage) {

                // A style with no case here leaves the camera colour and effect sprites as they
                // were.
                switch (CommonState.StageStyle) {
                    case CommonData.STAGE_STYLE.DESK:
                        // Colour parts are given as 0–255; setCameraBackColor scales them down.
                        setCameraBackColor(255f, 204f, 89f);
                        loadEffect("Image/Stage/Desk/desk_ef_1");

                        break;
                    case CommonData.STAGE_STYLE.KITCHEN:
                        setCameraBackColor(221f, 221f, 221f);
                        loadEffect("Image/Stage/Kitchen/cook_ef_1");
                        break;
                    case CommonData.STAGE_STYLE.GROUND:
                        setCameraBackColor(229f, 186f, 130f);
                        loadEffect("Image/Stage/Ground/street_ef_1");
                        break;
                    case CommonData.STAGE_STYLE.BEACH:
                        setCameraBackColor(238f, 222f, 175f);
                        loadEffect("Image/Stage/Desk/desk_ef_1");
                        break;
                }
            }
            // Music needs the scene unmuted, the global BGM switch on and a live SoundManager.
            if (!IsNoSound && CommonState.BGMState && SoundManager.Instance != null) {
                if (IsStage) {
                    SoundManager.Instance.PlayGameBGM();
                } else {
                    SoundManager.Instance.PlayLobbyBGM();
                }
            }
            if (IsStage) {
                // Each countdown tick plays countDownSound, and completion plays startSound and
                // then calls CountComplete.
                countManager.OnCompleteEvent += CountManager_OnCompleteEvent;
                countManager.OnCountDownEvent += CountManager_OnCountDownEvent;
            }
            // FirstRun comes last, so subclasses find the loader, effects, music and countdown
            // handlers already in place.
            FirstRun();
        }

        private void SetScreen() {
            // The static flag lets only the first call pass this check until something clears it,
            // so later scenes skip it.
            if (!CommonState.SetScreen) {

                CommonState.SetScreen = true;

                // 기본 9:4
                //  2. 3:2 스크린 (2) 		= 0.6666667f
                //  4. 3:4 스크린 (1) 		= 0.75f
                //  5. 10:16 스크린 (1) 	= 0.6f  
                //  6. 10 : 16 스크린 (2) 	= 0.625f

                float basic = 0.6666667f;
                float default34 = 0.75f;
                float default1116 = 0.6f;
                float default1016 = 0.625f;

                float r = (float)Screen.width / Screen.height;


                if (r / basic == 1f) {

                } else if (r / default34 == 1f) {
                } else if (r / default1116 == 1f) {
                } else if (r / default1016 == 1f) {

                }

            }
        }

        #region 이펙트 체크
        /// <summary>
        /// The tick sound plays only while the global effect switch is on.
        /// </summary>
        private void CountManager_OnCountDownEvent() {
            if (CommonState.EFFECTState) {
                countDownSound.Play();
            }
        }
        #endregion

        #region 로더 이벤트
        private void LoaderManager_OnLoadCompleteEvent() {
            OnLoadComplete();
        }
        #endregion

        #region OnLoadComplete 로드 완료
        /// <summary>
        /// Runs when the loader reports completion; it can fire only when UseLoader created a
        /// loader in Awake.
        /// </summary>
        protected virtual void OnLoadComplete() {

        }
        #endregion

        #region 다음 씬 실행
        protected void GoNextScene() {
            loaderManager.GoNextScene();
        }
        #endregion

        #region 카운트 다운 완료 이벤트
        private void CountManager_OnCompleteEvent() {
            if (CommonState.EFFECTState) {
                startSound.Play();

            }
            // CountComplete runs whether or not the start sound played.
            CountComplete();
        }
        #endregion

        #region CountComplete 카운트 완료 이벤트
        protected virtual void CountComplete() {
        }
        #endregion

        #region 카메라 배경색 변경
        private void setCameraBackColor(float r, float g, float b) {
            // With no camera assigned, the colour is left unchanged.
            if (mainCam != null) {
                // Components are divided by 255, so 204 gives 0.8.
                float red = r / 255f;
                float green = g / 255f;
                float blue = b / 255f;
                mainCam.backgroundColor = new Color(red, green, blue);
            }
        }
        #endregion

        #region 이펙트 로드
        private void loadEffect(string path) {
            // Both renderers get the same sprite; setEffect then places them at the screen edges
            // and hides them until a fade-in.
            backgroundEffect[0].sprite = Resources.Load<Sprite>(path);
            backgroundEffect[1].sprite = Resources.Load<Sprite>(path);
            setEffect();
        }

        protected void SetBackgroundEffectVisible(bool isShow) {
            for (int i = 0, c = backgroundEffect.Length; i < c; i++) {
                backgroundEffect[i].gameObject.SetActive(isShow);
            }
        }

        protected void SetBackgroundFadeIn() {
            // This reveals the effects that setEffect hid, fading them from transparent to opaque.
            StartCoroutine(backgroundFadeInProc());
        }

        private IEnumerator backgroundFadeInProc() {

            for (int i = 0, c = backgroundEffect.Length; i < c; i++) {
                backgroundEffect[i].color = new Color(1f, 1f, 1f, 0f);
            }

            // The hidden effects show again, still transparent.
            SetBackgroundEffectVisible(true);

            float alpha = 0f;
            // Each pass moves alpha halfway to 1: 0.5, 0.75, 0.875, 0.9375, with a 0.1 s wait
            // after each, so the loop ends after four steps, about 0.4 s.
            while (alpha < 0.9f) {
                alpha = Mathf.Lerp(alpha, 1f, 0.5f);

                for (int i = 0, c = backgroundEffect.Length; i < c; i++) {
                    backgroundEffect[i].color = new Color(1f, 1f, 1f, alpha);
                }

                yield return new WaitForSeconds(0.1f);
            }

            // The loop stops short of 1, so this pass sets full opacity.
            for (int i = 0, c = backgroundEffect.Length; i < c; i++) {
                backgroundEffect[i].color = new Color(1f, 1f, 1f, 1f);
            }
        }


        /// <summary>
        /// 이펙트 위치 조정
        /// 
        /// 디바이스의 width를 구하고 카메라의 orthographicSize를 곱해서 전체 width를 구한다.
        /// width - 이펙트의 width / 2 를 더하거나 뺀다.
        /// </summary>
        protected void setEffect() {


            if (mainCam != null) {
                // Example: orthographicSize 5 and aspect 1.6 give height 10 and width 16, so
                // effectPosX = 8 − 2.39 = 5.61 and the effects sit at x −5.61 and 5.61.
                float height = 2.0f * mainCam.orthographicSize;
                float width = height * Camera.main.aspect;
                float effectPosX = (width / 2) - 2.39f;


                // Only x changes; y and z keep the values set in the scene.
                backgroundEffect[0].transform.localPosition = new Vector3(-effectPosX, backgroundEffect[0].transform.localPosition.y, backgroundEffect[0].transform.localPosition.z);
                backgroundEffect[1].transform.localPosition = new Vector3(effectPosX, backgroundEffect[1].transform.localPosition.y, backgroundEffect[1].transform.localPosition.z);
            }

            // The effects start hidden; SetBackgroundFadeIn or SetBackgroundEffectVisible shows
            // them.
            SetBackgroundEffectVisible(false);
        }
        #endregion

        /// <summary>
        /// Called at the end of Awake, before Start and Init.
        /// </summary>
        protected virtual void FirstRun() {

        }
        #endregion

        #region 스타트
        private void Start() {
            // Shared play state is reset on each scene start so the previous scene's state does
            // not carry over.
            CommonState.PlayState = CommonData.GAME_STATE.NONE;
            CommonState.CHAPTER_CLEAR = false;
            Camera.main.aspect = (float)Screen.width / Screen.height;

            // Released in LoadScene and BackwardScene.
            GameServiceManager.Instance.OnInviteNotiEvent += Instance_OnInviteNotiEvent;

            // The banner is hidden on every scene start; subclasses show it with ShowAd or
            // ShowFrontAd.
            HideAd();
            Init();
        }

        private void Instance_OnInviteNotiEvent(string id1, string inviterName) {
            // Posts a local notification naming the inviter, then lets the subclass react.
            LocalNotification.SendNotification(1, 0, "미니스톱!", inviterName + "님이 함께 달리고 싶어하십니다.", new Color32(0xff, 0x44, 0x44, 255), true, true, true, "", LocalNotification.NotificationExecuteMode.Inexact);
            InviteAlarm(inviterName);
        }
        #endregion

        protected void ShakeCamera() {
            // Started by name, so StopCoroutine("ShakeProc") can stop it.
            StartCoroutine("ShakeProc");
        }

        private IEnumerator ShakeProc() {

            Vector3 originPos = mainCam.transform.localPosition;
            bool isLeft = true;
            // Five steps move the camera 0.1 left and right in turn, 0.02 s apart (about 0.1 s in
            // all), and the last line returns it to its start.
            for (int i = 0; i < 5; i++) {
                if (isLeft) {
                    mainCam.transform.localPosition = new Vector3(originPos.x - 0.1f, originPos.y, originPos.z);
                } else {
                    mainCam.transform.localPosition = new Vector3(originPos.x + 0.1f, originPos.y, originPos.z);
                }

                isLeft = !isLeft;
                yield return new WaitForSeconds(0.02f);
            }

            mainCam.transform.localPosition = originPos;
        }

        /// <summary>
        /// Called after the invite notification is posted, with the inviter's name.
        /// </summary>
        protected virtual void InviteAlarm(string userName) {
        }

        #region Init 초기화
        protected virtual void Init() {

        }
        #endregion

        #region 업데이트
        private void Update() {
            // The back key is handled even while paused; only GameUpdate is skipped.
            if (Input.GetKeyDown(KeyCode.Escape)) {
                OnBackKeyEvent();
            }
            if (!CommonState.IsPause) {
                GameUpdate();
            }
        }
        #endregion

        #region GameUpdate
        protected virtual void GameUpdate() {

        }
        #endregion

        #region FixedGameUpdate
        protected virtual void GameFixedUpdate() {
        }
        #endregion

        #region OnBackKeyEvent 뒤로가기 이벤트
        protected virtual void OnBackKeyEvent() {

        }
        #endregion

        #region 씬 이동
        protected void LoadScene(CommonData.SCENE_TYPE scene) {
            // This overload always asks for the loader UI.
            LoadScene(CommonData.SceneName(scene), true);
        }

        /// <summary>
        /// 씬 로드
        /// </summary>
        /// <param name="sceneName"></param>
        protected void LoadScene(string sceneName, bool useLoaderUI = true) {
            // Dropping the invite handler and calling Release first stops the outgoing director's
            // hooks before the new scene loads.
            GameServiceManager.Instance.ReleaseInviteNotiEvent();
            Release();

            if (loaderManager != null) {
                if (UseLoader) {
                    loaderManager.LoadScene(sceneName, useLoaderUI);
                } else {
                    UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
                }
            } else {
                UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
            }

        }

        /// <summary>
        /// 이전 씬으로 이동
        /// </summary>
        protected void BackwardScene() {
            // Does nothing when no previous scene is recorded (null or empty); otherwise it saves
            // player data before leaving.
            if (CommonState.OldScene != null && !string.Empty.Equals(CommonState.OldScene)) {
                PlayerDataManager.Instance.Save();
                GameServiceManager.Instance.ReleaseInviteNotiEvent();
                Release();
                if (loaderManager != null) {
                    if (UseLoader) {
                        loaderManager.LoadScene(CommonState.OldScene);
                    } else {
                        UnityEngine.SceneManagement.SceneManager.LoadScene(CommonState.OldScene);
                    }
                } else {
                    UnityEngine.SceneManagement.SceneManager.LoadScene(CommonState.OldScene);
                }
            }
        }
        #endregion

        void OnApplicationPause(bool pauseStatus) {
            // Data is saved only when going into pause; resuming just forwards to OnPause.
            if (pauseStatus) {
                PlayerDataManager.Instance.Save();
            }
            OnPause(pauseStatus);
        }

        #region OnPause 앱 포즈 이벤트
        protected virtual void OnPause(bool isPause) {

        }
        #endregion

        #region Release 릴리즈
        /// <summary>
        /// LoadScene and BackwardScene call this just before switching scenes, so subclasses free
        /// their resources here.
        /// </summary>
        protected virtual void Release() {

        }
        #endregion

        #region 배너 광고 함수

        /// <summary>
        /// 배너 광고 보이기
        /// </summary>
        protected void ShowAd() {
            // The banner is skipped when IsRemoveAD is set; HideAd hides it without checking that
            // flag.
            if (!PlayerDataManager.Instance.IsRemoveAD) {
                AdmobManager.Instance.ShowBanner();
            }
        }

        /// <summary>
        /// 배너 광고 숨기기
        /// </summary>
        protected void HideAd() {
            AdmobManager.Instance.HideBanner();
        }

        #endregion

        #region FrontUI -> 배너 광고 함수

        /// <summary>
        /// 배너 광고 보이기
        /// </summary>
        protected void ShowFrontAd() {
            if (!PlayerDataManager.Instance.IsRemoveAD) {
                AdmobManager.Instance.ShowFrontBanner();
            }
        }

        #endregion
        #region 클라우드 저장
        protected void SaveCloud() {
            Debug.Log("데이터 저장 합니다..");
            CloudData cloud = new CloudData();
            // The whole CloudData snapshot is stored under one fixed key.
            GameServiceManager.Instance.SaveToCloud("STOP_MINICARS_CLOUD_DATA", cloud.LoadData());
        }
        #endregion

        #region 종료
        protected void Exit() {
            // The app quits only when the confirm callback reports true.
            AlertManager.Instance.Confirm(CommonLanguage.Instance.Message(CommonLanguage.WORD.ALERT_TITLE_CONFIRM), CommonLanguage.Instance.Message(CommonLanguage.WORD.COMMON_EXIT), onExitConfirm);
        }

        private void onExitConfirm(bool isConfirm) {
            if (isConfirm) {
                Application.Quit();
            }
        }
        #endregion
    }
}
