using UnityEngine;
using SelvaTec.Service;

namespace SelvaTec.Common
{
    /// <summary>
    /// 앱 실행 중 공유하는 상태
    /// </summary>
    public static class CommonState
    {
        public const string VERSION = "1.0.0";
        // 릴리즈 빌드가 아니므로 GameControlTower의 테스트 설정(TestMode, TestCar)이 적용된다.
        public const bool IsRelease = false;
        // 멀티 플레이 한 판 시간(초)
        public const int PLAY_TIME = 30;

        #region 사운드 설정 (PlayerPrefs)
        public static bool BGMState { get { return PlayerPrefs.GetInt("BGM_STATE", 1) == 1; } }
        public static bool EFFECTState { get { return PlayerPrefs.GetInt("EFFECT_STATE", 1) == 1; } }

        public static void UpdateBGMState()
        {
            PlayerPrefs.SetInt("BGM_STATE", BGMState ? 0 : 1);
            PlayerPrefs.Save();
        }

        public static void UpdateEffectState()
        {
            PlayerPrefs.SetInt("EFFECT_STATE", EFFECTState ? 0 : 1);
            PlayerPrefs.Save();
        }
        #endregion

        #region 게임 상태
        static CommonData.GAME_STATE playState, oldPlayState;
        public static CommonData.GAME_STATE PlayState
        {
            get { return playState; }
            set { oldPlayState = playState; playState = value; }
        }

        /// <summary>
        /// 마지막 변경 전 상태로 되돌린다
        /// </summary>
        public static void RollbackPlayState()
        {
            playState = oldPlayState;
        }

        public static CommonData.GAME Game;
        public static CommonNetData.GAME NetGameType;
        public static Data.Stage LoadStage;
        public static int LastPlayStage = -1;
        public static string StageName;
        public static string OldScene;
        public static CommonData.STAGE_STYLE StageStyle;
        public static CommonData.STAGE_TYPE StageType;
        public static CommonData.CAR_MODEL TestCar;
        public static CommonData.ADRewardType adRewardType;
        public static bool IsPause, IsTimeAttack, CHAPTER_CLEAR, GamePlayCheck, RunBanner, SetScreen, LETTER_BOX;
        public static int Star3TimeLimit, Star2TimeLimit, TotalTime, LapCount;
        public static float Gauge, LoadTime, MapSize, CamSize = 9.6f;
        public static Vector3 MapPosition;
        // 프로모 배너(2개) 중 이번 실행에 보여줄 것
        public static int DisplayBanner = Random.Range(0, 2);
        #endregion

        #region 전면 광고 카운터
        static int stageCount, retryCount;

        /// <summary>
        /// 스테이지 시작 3번마다 전면 광고
        /// </summary>
        public static bool StageAdvertie()
        {
            return ++stageCount % 3 == 0;
        }

        /// <summary>
        /// 재시도 5번마다 전면 광고
        /// </summary>
        public static bool RetryAdvertie()
        {
            return ++retryCount % 5 == 0;
        }
        #endregion

        /// <summary>
        /// 첫 실행이면 (로그인 후) 클라우드에 저장된 데이터를 불러온다. 결과는 GameServiceManager의 OnLoadCompleteEvent로 온다.
        /// </summary>
        public static void FirstRunCheck()
        {
            if (PlayerPrefs.GetInt("FIRST_RUN", 1) == 1)
            {
                PlayerPrefs.SetInt("FIRST_RUN", 0);
                PlayerPrefs.Save();
                GameServiceManager.Instance.LoadFromCloud("CLOUD_DATA");
            }
        }

        /// <summary>
        /// 플레이어 번호의 아바타 이미지
        /// </summary>
        public static Sprite GetPicture(int playerIndex)
        {
            return Resources.Load<Sprite>("Image/Multi/Avatar/avatar_" + playerIndex);
        }
    }
}
