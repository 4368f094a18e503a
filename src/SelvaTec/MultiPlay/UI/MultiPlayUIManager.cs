/*
 * Drives the multiplayer screen by sitting between the game logic and several child UI managers.
 * Init subscribes to the controller, result and emotion managers, and each handler re-raises the
 * event through this class's own events, so game code subscribes in one place. Init must run
 * before the rest because it also hides the title, lap and start views and loads the localized
 * texts and emoji sprites. During play, avatar, distance, order and emotion updates go to the
 * avatar manager, while this class formats the player's own distance and countdown. InitResult
 * then hides the play views and picks the rank or friendly result flow from the game type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Common.Data;
using SelvaTec.Game.UI;
using SelvaTec.Player;

namespace SelvaTec.MultiPlay.UI
{
    public class MultiPlayUIManager : MonoBehaviour
    {
        // 게이지 UI 매니저
        public GaugeManager gaugeManager;
        // 다이아몬드 컨트롤러 관리자
        public ControllerManager controllerManager;
        // READY UI
        public MPUIReadyManager readyManager;
        // 다른 플레이어의 거리를 표시해주는 UI관리자
        public MPUIPlayerAvatarManager playerAvatarManager;
        // 결과를 보여주는 UI관리자
        public MPUIResultManager resultManager;
        // 맞대결 시작을 나타낼 UI 타이틀 표시 관리자
        public StageTitleManager titleManager;
        // 시작 밑둥지 UI
        public GameObject startView;
        // 플레이중 UI 영역
        public GameObject GameView;
        // 시간 표시 View
        public GameObject TimerView;
        // 나의 거리 표시 View
        public GameObject DistanceDisplayView;
        // 나의 거리 표시 Text
        public Text distanceView;
        // 제한 시간 표시 Text
        public Text playTime;
        // 제한 시간 표시 Title Text
        public Text playTimeTitle;

        /// <summary>
        /// Only ShowTitle makes the lap view visible, and only in friendly games; Init and
        /// HideTitle hide it.
        /// </summary>
        public GameObject LapView;
        public Text lapText;

        public SelvaTec.Component.GoldManager goldManager;
        public EmotionManager EmotionManager;

        /// <summary>
        /// SetLanguage fills these result and lobby labels with localized words. Both lobby labels
        /// get the same word.
        /// </summary>
        [Header("언어")]
        public Text resultRankText;
        public Text resultNameText;
        public Text resultDistanceText;
        public Text resultRankPointText;
        public Text resultGoldText;
        public Text RankLobbyText;
        public Text FriendLobbyText;

        public Image p1RetireImage;
        public Image p1DisconnectImage;

        public Image p2RetireImage;
        public Image p2DisconnectImage;

        public Image p3RetireImage;
        public Image p3DisconnectImage;

        public Image p4RetireImage;
        public Image p4DisconnectImage;

        /// <summary>
        /// SetLanguage gives these emoji images language-specific sprites, so they need no sprite
        /// assigned in the scene.
        /// </summary>
        public Image Emo13;
        public Image Emo14;
        public Image Emo15;
        public Image Emo16;
        public Image Emo17;
        public Image Emo18;
        public Image Emo19;
        public Image Emo20;
        public Image Emo21;

        /// <summary>
        /// These parameterless events are re-raised from the result manager's matching events after
        /// Init has subscribed.
        /// </summary>
        public delegate void MultiPlayUIManagerDelegate();
        public event MultiPlayUIManagerDelegate OnNewGameEvent;
        public event MultiPlayUIManagerDelegate OnRobbyEvent;
        public event MultiPlayUIManagerDelegate OnRematchEvent;
        public event MultiPlayUIManagerDelegate OnRewardEvent;

        /// <summary>
        /// Controller events pass on the rotation value from the controller manager unchanged.
        /// </summary>
        public delegate void MultiPlayUIManagerControlDelegate(ControllerManager.ROTATE r);
        public event MultiPlayUIManagerControlDelegate OnControllerDownEvent;
        public event MultiPlayUIManagerControlDelegate OnControllerUpEvent;

        public delegate void MultiPlayUIManagerEmotionDelegate(CommonData.EMOTION emo);
        public event MultiPlayUIManagerEmotionDelegate OnEmotionEvent;
        
        /// <summary>
        /// Each call adds another subscription to the child managers. Calling it twice would make
        /// every forwarded event fire twice, so call it once per instance.
        /// </summary>
        public void Init()
        {
            // 컨트롤러 UP/DOWN 이벤트 처리
            controllerManager.OnDownEvent += new ControllerManager.ControllerManagerPushDelegate(ControllerManager_OnDownEvent);
            controllerManager.OnUpEvent += new ControllerManager.ControllerManagerPushDelegate(ControllerManager_OnUpEvent);

            // 리절트 이벤트 처리
            resultManager.OnNewGameEvent += new MPUIResultManager.MPUIResultManagerDelegate(ResultManager_OnNewGameEvent);          // 새로운 게임
            resultManager.OnRobbyEvent += new MPUIResultManager.MPUIResultManagerDelegate(ResultManager_OnRobbyEvent);  // 로비로 이동
            resultManager.OnRematchEvent += new MPUIResultManager.MPUIResultManagerDelegate(ResultManager_OnRematchEvent);  // 다시하기
            resultManager.OnRewardEvent += new MPUIResultManager.MPUIResultManagerDelegate(ResultManager_OnRewardEvent);  // 광고 보여주기

            // The emotion panel starts hidden and is shown later through SetEmotionVisible.
            EmotionManager.OnEmotionEvent += new EmotionManager.EmotionManagerDelegate(EmotionManager_OnEmotionEvent);
            EmotionManager.SetEmotionVisible(false);

            titleManager.Hide();

            LapView.SetActive(false);
            startView.SetActive(false);

            SetLanguage();
        }


        private void EmotionManager_OnEmotionEvent(CommonData.EMOTION emo)
        {
            // A C# event with no subscribers is null, so this check keeps an unhandled emotion
            // from throwing.
            if (OnEmotionEvent != null)
            {
                OnEmotionEvent(emo);
            }
        }


        /// <summary>
        /// Set the localized texts and sprites once from Init, using the language current at that
        /// moment.
        /// </summary>
        private void SetLanguage()
        {
            // 결과
            CommonLanguage.Instance.SetText(resultRankText, CommonLanguage.WORD.MULTI_RESULT_RANK);
            CommonLanguage.Instance.SetText(resultNameText, CommonLanguage.WORD.MULTI_RESULT_NAME);
            CommonLanguage.Instance.SetText(resultDistanceText, CommonLanguage.WORD.MULTI_RESULT_DISTANCE);
            CommonLanguage.Instance.SetText(resultRankPointText, CommonLanguage.WORD.MULTI_RESULT_RANKPOINT);
            CommonLanguage.Instance.SetText(resultGoldText, CommonLanguage.WORD.MULTI_RESULT_GOLD);

            CommonLanguage.Instance.SetText(RankLobbyText, CommonLanguage.WORD.GAME_LOBBY);
            CommonLanguage.Instance.SetText(FriendLobbyText, CommonLanguage.WORD.GAME_LOBBY);
            // 이모지
            LoadSprite(Emo13, "Image/Multi/Emotion/{0}/Emo13");
            LoadSprite(Emo14, "Image/Multi/Emotion/{0}/Emo14");
            LoadSprite(Emo15, "Image/Multi/Emotion/{0}/Emo15");
            LoadSprite(Emo16, "Image/Multi/Emotion/{0}/Emo16");
            LoadSprite(Emo17, "Image/Multi/Emotion/{0}/Emo17");
            LoadSprite(Emo18, "Image/Multi/Emotion/{0}/Emo18");
            LoadSprite(Emo19, "Image/Multi/Emotion/{0}/Emo19");
            LoadSprite(Emo20, "Image/Multi/Emotion/{0}/Emo20");
            LoadSprite(Emo21, "Image/Multi/Emotion/{0}/Emo21");

        }


        private void LoadSprite(Image img, string path)
        {
            // Resources.Load returns null when no sprite exists at the built path. SetNativeSize
            // then resizes the image to the loaded sprite's pixel size.
            img.sprite = Resources.Load<Sprite>(string.Format(path, CommonLanguage.Language));
            img.SetNativeSize();
        }

        /// <summary>
        /// Moves the gold, avatar and timer panels vertically and keeps each panel's height. The
        /// height is offsetMax.y minus offsetMin.y. The new bottom is a fixed y, and the top
        /// becomes bottom plus height. Example: with a gold height of 60, the gold offsets become
        /// -270 and -210.
        /// </summary>
        private void AdjustUI()
        {
            RectTransform rectGoldTr = goldManager.GetComponent<RectTransform>();
            float gx = (rectGoldTr.offsetMax.y - rectGoldTr.offsetMin.y);

            RectTransform rectAvatarTr = playerAvatarManager.GetComponent<RectTransform>();
            float ax = (rectAvatarTr.offsetMax.y - rectAvatarTr.offsetMin.y);

            RectTransform rectTimeTr = playTime.GetComponent<RectTransform>();
            float tx = (rectTimeTr.offsetMax.y - rectTimeTr.offsetMin.y);

            float gy = -270;
            float ay = -690;
            float ty = -235;

            // With ads removed, each panel moves up. Gold and avatar move by 145 and the timer by
            // 150, e.g. gold goes from -270 to -125.
            if (PlayerDataManager.Instance.IsRemoveAD)
            {
                Debug.Log("광고제거됨");
                gy = -125;
                ay = -545;
                ty = -85;
            }

            // Only the y offsets change; x offsets are written back as they were to keep the
            // horizontal layout.
            rectGoldTr.offsetMin = new Vector2(rectGoldTr.offsetMin.x, gy);
            rectGoldTr.offsetMax = new Vector2(rectGoldTr.offsetMax.x, gy + gx);

            rectAvatarTr.offsetMin = new Vector2(rectAvatarTr.offsetMin.x, ay);
            rectAvatarTr.offsetMax = new Vector2(rectAvatarTr.offsetMax.x, ay + ax);

            rectTimeTr.offsetMin = new Vector2(rectTimeTr.offsetMin.x, ty);
            rectTimeTr.offsetMax = new Vector2(rectTimeTr.offsetMax.x, ty + tx);
        }

        private void ResultManager_OnRewardEvent()
        {
            // Like every re-raise here, this null check skips the call when no game-side handler
            // is attached.
            if (OnRewardEvent != null)
            {
                OnRewardEvent();
            }
        }

        private void ResultManager_OnRematchEvent()
        {
            if(OnRematchEvent != null)
            {
                OnRematchEvent();
            }
        }

        private void ResultManager_OnRobbyEvent()
        {
            if(OnRobbyEvent != null)
            {
                OnRobbyEvent();
            }
        }

        private void ResultManager_OnNewGameEvent()
        {
            if (OnNewGameEvent != null)
            {
                OnNewGameEvent();
            }
        }

        /// <summary>
        /// Hides the ready and result panels first, so the given panel is the only one of them
        /// showing.
        /// </summary>
        private void ShowUI(BaseMPUIManager ui)
        {
            HideUI();
            ui.Show();
        }



        /// <summary>
        /// This covers only the ready and result panels. The avatar manager is not hidden here, so
        /// InitResult hides it separately.
        /// </summary>
        private void HideUI()
        {
            readyManager.Hide();
            resultManager.Hide();
        }

        // 컨트롤러의 UP 이벤트
        private void ControllerManager_OnUpEvent(ControllerManager.ROTATE r)
        {
            if (OnControllerUpEvent != null)
            {
                OnControllerUpEvent(r);
            }
        }

        // 컨트롤러의 DOWN 이벤트
        private void ControllerManager_OnDownEvent(ControllerManager.ROTATE r)
        {
            if (OnControllerDownEvent != null)
            {
                OnControllerDownEvent(r);
            }
        }

        // 게이지 갱신
        public void UpdateGauge()
        {
            gaugeManager.UpdateGauge();
        }

        // Ready 화면에 텍스트를 표시해준다
        public void ReadyShow(string msg)
        {
            readyManager.Show(msg);
        }

        // Ready 화면을 감춘다
        public void ReadyHide()
        {
            // HideUI hides the result panel as well as the ready panel.
            HideUI();
        }

        // 아바타 초기화
        public void InitAvatar()
        {
            Debug.Log("아바타 초기화..");
            // ShowUI hides the ready and result panels before the avatar panel shows and resets.
            ShowUI(playerAvatarManager);

            playerAvatarManager.InitAvatar();
        }

        // 아바타 세팅
        public void SetAvatar(int i, int idx, string path, bool isMe = false)
        {
            playerAvatarManager.SetAvatar(i, idx, path, isMe);
        }

        // 거리 설정
        public void SetDistance(int i, string str)
        {
            playerAvatarManager.SetDistance(i, str);
        }

        // 감정표현
        public void SetEmotion(int i, CommonData.EMOTION emo)
        {
            playerAvatarManager.SetEmotion(i, emo);
        }

        // 연결끊김
        public void SetDisconnected(int i)
        {
            playerAvatarManager.SetDisconnected(i);
        }

        // 결과화면 초기화
        public void TestInitResult(int t)
        {
            // Unlike InitResult, only initializes the result panel for t players. No play views
            // are hidden and no result flow is shown.
            resultManager.Init(t);
        }

        // 결과화면 초기화
        public void InitResult(bool isHost, CommonNetData.GAME g,int totalPlayerCount, int connectPlayerCount)
        {
            // 모든 visible 은 끈다.
            startView.SetActive(false);
            DistanceDisplayView.SetActive(false);
            GameView.SetActive(false);
            goldManager.Show();
            playTimeTitle.gameObject.SetActive(false);
            playTime.gameObject.SetActive(false);

            // 가려질 List 
            HideUI();
            // HideUI leaves the avatar panel alone, so it is hidden here explicitly.
            playerAvatarManager.Hide();

            // 결과 초기화
            resultManager.Init(totalPlayerCount);
            // totalPlayerCount sizes the result panel, while connectPlayerCount is what the
            // friendly host waits for.
            EmotionManager.Hide();


            // Rank games show results at once. In friendly games the host waits for the connected
            // players and a client shows the wait-for-host message. Any other game value leaves
            // the result panel initialized but not shown.
            switch (g)
            {
                case CommonNetData.GAME.RANK_1ON1:
                case CommonNetData.GAME.RANK_4P:

                    // 랭크에서는 일반 결과를 보여준다
                    ShowRankResult();
                    break;
                case CommonNetData.GAME.FRIENDLY:
                    // 친선 경기에서는 결과를 기다린다.
                    if (isHost)
                    {
                        // 내가 방장은 다른 사람의 결과 대기..
                        ShowFriendResult(true, connectPlayerCount);
                    }
                    else
                    {
                        // 내가 방장이 아니면 방장의 결과 대기..
                        ShowFriendResult(false, connectPlayerCount, CommonLanguage.Instance.Message(CommonLanguage.WORD.MULTI_WAIT_HOST));
                    }
                    break;
            }
        }

        // 랭크게임 결과 보여주기
        public void ShowRankResult()
        {
            resultManager.ShowRank();
        }

        // 친선게임 결과 보여주기
        public void ShowFriendResult(bool isHost, int playerCount, string msg = null)
        {
            // The message is used only on the client path; the host path uses only playerCount.
            if (isHost)
            {
                resultManager.ShowFriendHost(playerCount);
            }
            else
            {
                resultManager.ShowFriendClient(msg);
            }
        }

        // 등수 결과 보여주기
        public void SetRank(GameData.ResultData rd)
        {
            // Changes the caller's ResultData: the sprite is always replaced by the picture for
            // rd.Index before the row is handed over.
            rd.Sprite = CommonState.GetPicture(rd.Index);
            resultManager.SetRank(rd);
        }

        // RP 등수 결과 보여주기
        public void UpdateRPRank(List<RPResultData> list)
        {
            resultManager.UpdateRPRank(list);
        }

        public void setResultMessage(string msg)
        {
            resultManager.setMessage(msg);
        }

        // 스테이지 타이틀 보여주기
        public void ShowTitle(string t)
        {
            titleManager.Show(t);

            // The lap label is shown only for friendly games. A LapCount of 3 reads "LAP - 3".
            if(CommonState.NetGameType == CommonNetData.GAME.FRIENDLY)
            {
                lapText.text = string.Format("LAP - {0}", CommonState.LapCount);
                LapView.SetActive(true);
            }
            else
            {
                LapView.SetActive(false);
            }
        }

        // 스테이지 타이틀 감추기
        public void HideTitle()
        {
            titleManager.Hide();
            LapView.SetActive(false);
        }


        // START UI 보여주기
        public void ShowStart()
        {
            startView.SetActive(true);
        }

        // START UI 감추기
        public void HideStart()
        {
            startView.SetActive(false);
        }


        // Diamond 컨트롤러
        public void SetController()
        {
            controllerManager.SetController();
        }

        // 자신의 거리 갱신
        public void UpdateDistance(float d)
        {
            // F3 rounds to three decimals, so 12.3456 shows as "12.346m".
            distanceView.text = string.Format("{0:F3}m", d);
        }

        // 제한시간 초기화
        public void InitPlayTime()
        {
            Debug.Log("시간 초기화");
            // Fixed text, not derived from CommonState.PLAY_TIME.
            playTime.text = "00:30";
        }

        // 제한시간 변경(return 결과는 0이면 게임종료)
        public int UpdatePlayTime(float t)
        {
            // The int cast drops the fraction. If PLAY_TIME is 30 and t is 12.7, remain is 17 and
            // "00:17" shows. At t = 29.4 it is already 0.
            int remain = (int)(CommonState.PLAY_TIME - t);

            // The full value matches only before any time has passed, and then shows the same
            // fixed text as InitPlayTime.
            if (remain == CommonState.PLAY_TIME)
            {
                playTime.text = "00:30";
            }
            else
            {
                playTime.text = string.Format("00:{0:00}", remain);
            }
            // Callers treat 0 as the end of the game; t past PLAY_TIME gives negative values.
            return remain;
        }

        public void AddCoin(int c)
        {
            goldManager.AddCoin(c);
        }

        public void OnBannerConnect()
        {
            CommonUtil.ConnectToWOB(-1);
        }

        // 코인 
        public void SetGoldVisible(bool isShow)
        {
            // The same GoldManager Show/Hide that InitResult uses to force the gold display on.
            if(isShow)
            {
                goldManager.Show();
            }
            else
            {
                goldManager.Hide();
            }
        }

        public void AddCoinAni(int c)
        {
            goldManager.AddCoinPlay(c);
        }

        public bool IsEmotionOpen
        {
            get
            {
                // Reads the emotion manager's state, so it reflects the panel opened by
                // SetEmotionVisible or by the user.
                return EmotionManager.IsEmotionOpen;
            }
        }

        // 이모지 보여주기
        public void SetEmotionVisible(bool isShow)
        {
            EmotionManager.SetEmotionVisible(isShow);
        }

        // 순위 변경
        public void UpdateOrder(int userNumber, int rankIndex, Rank rank)
        {
            // Passes the reordering through to the avatar panel, which shows each player's
            // position.
            playerAvatarManager.UpdateOrder(userNumber, rankIndex, rank);
        }
    }
}
