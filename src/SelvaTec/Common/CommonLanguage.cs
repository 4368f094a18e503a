/*
 * Supplies localized strings and sprites for three languages. The language is chosen once, when
 * the class is first initialized, from the device's system language. It is held in a public static
 * field that Message, SetSprite and the car and stage name lookups read at call time. Text rows
 * live in one array that parallels the WORD enum, and each row holds the three translations
 * separated by '|'. Message picks the row by enum value and the column by language.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelvaTec.Common
{
    /// <summary>
    /// 다국어 텍스트와 이미지. 언어는 기기 언어로 정한다 (한국어, 일본어, 그 밖에는 영어).
    /// </summary>
    public class CommonLanguage
    {
        /// <summary>
        /// Created on first use. Only the text and sprite methods live on the instance; the chosen
        /// language is static and shared.
        /// </summary>
        static CommonLanguage _instance;
        public static CommonLanguage Instance {
            get {
                if (_instance == null) _instance = new CommonLanguage();
                return _instance;
            }
        }

        /// <summary>
        /// Set once during static initialization from the device language. The field is public, so
        /// other code can assign it, and every reader then sees the new value.
        /// </summary>
        public static CommonData.Language Language = DeviceLanguage();

        /// <summary>
        /// Values count up from NONE = 0, and each later value reads TEXT at its own value minus
        /// one. A new word must therefore go into the enum and into TEXT at the same position.
        /// </summary>
        public enum WORD
        {
            NONE,
            ACHIEVEMENET_04, ACHIEVEMENET_09, ACHIEVEMENET_14, ACHIEVEMENET_58,
            ACHIEVEMENET_80, ACHIEVEMENET_85, ACHIEVEMENET_87, ACHIEVEMENT_103,
            ACHIEVEMENT_104, ACHIEVEMENT_105, ACHIEVEMENT_106, ACHIEVEMENT_107,
            ALERT_TITLE_CONFIRM, ALL_CLEAR, CANCEL, CAR_04,
            CAR_09, CAR_103, CAR_104, CAR_105,
            CAR_106, CAR_107, CAR_14, CAR_58,
            CAR_80, CAR_85, CAR_87, COMMON_EXIT,
            EXTRACT_ALREADY_HAS, EXTRACT_CONFIRM, EXTRACT_MORE, EXTRACT_USE,
            GAME_ADREWARD_BOX, GAME_ADREWARD_COIN_X2, GAME_ADREWARD_COIN_X4, GAME_LOBBY,
            GAME_RETRY_TIP, MULTI_RESULT_DISTANCE, MULTI_RESULT_GOLD, MULTI_RESULT_NAME,
            MULTI_RESULT_RANK, MULTI_RESULT_RANKPOINT, MULTI_WAIT_HOST, SHOP_ABILITY_CORNERING,
            SHOP_ABILITY_DEFENSE, SHOP_ABILITY_FUELREDUCTION, SHOP_ABILITY_GOLDDOUBLE, SHOP_ABILITY_GOLDMAGNET,
            SHOP_ABILITY_SPEED, SHOP_GOLDDOUBLE_OFF, SHOP_GOLDDOUBLE_ON, SINGLE_PAUSE_TITLE,
            SINGLE_RETIRE_TITLE, SKIP, STAGE_CLEAR_BEACH_CAR, STAGE_CLEAR_BEACH_MESSAGE,
            STAGE_CLEAR_BEACH_TITLE, STAGE_CLEAR_DESK_CAR, STAGE_CLEAR_DESK_MESSAGE, STAGE_CLEAR_DESK_TITLE,
            STAGE_CLEAR_GROUND_CAR, STAGE_CLEAR_GROUND_MESSAGE, STAGE_CLEAR_GROUND_TITLE, STAGE_CLEAR_TABLE_CAR,
            STAGE_CLEAR_TABLE_MESSAGE, STAGE_CLEAR_TABLE_TITLE, STAGE_OPEN_BOX, STAGE_UNLOCK_INFO,
            TITLE_RESTORE_COMPLETE, TITLE_RESTORE_FAIL, TITLE_RESTORE_MESSAGE
        }

        /// <summary>
        /// SetSprite uses the member names as file names, so renaming a member also means renaming
        /// its sprite in every language folder.
        /// </summary>
        public enum Image { SHOP_TOUCHBOX, SHOP_CONGRATULATION }

        #region 텍스트 표
        // WORD 순서대로 (NONE 제외) "영어|한국어|일본어"
        static readonly string[] TEXT = {
            "Achievement! You collected 150 stars.|업적 달성! 별 150개를 모았습니다.|実績達成！スターを150個集めました。",
            "Achievement! 30 perfect stops.|업적 달성! 퍼펙트 30회를 달성했습니다.|実績達成！パーフェクトを30回達成しました。",
            "Achievement! 100 three-star clears.|업적 달성! 별 3개 클리어 100회!|実績達成！星3つクリア100回！",
            "Achievement! You played 30 times.|업적 달성! 30번 플레이했습니다.|実績達成！30回プレイしました。",
            "Achievement! You opened 30 mini boxes.|업적 달성! 미니 박스를 30번 열었습니다.|実績達成！ミニボックスを30回開けました。",
            "Achievement! 30 clears with all tires.|업적 달성! 타이어를 모두 모아 30번 클리어!|実績達成！タイヤを全部集めて30回クリア！",
            "Achievement! You pulled back 1000 times.|업적 달성! 1000번 당겼습니다.|実績達成！1000回引きました。",
            "Achievement! You collected 200 stars.|업적 달성! 별 200개를 모았습니다.|実績達成！スターを200個集めました。",
            "Achievement! You collected every star.|업적 달성! 모든 별을 모았습니다.|実績達成！すべてのスターを集めました。",
            "Achievement! 50 perfect stops.|업적 달성! 퍼펙트 50회를 달성했습니다.|実績達成！パーフェクトを50回達成しました。",
            "Achievement! Every stage perfect.|업적 달성! 모든 스테이지 퍼펙트!|実績達成！全ステージパーフェクト！",
            "Achievement! 200 three-star clears.|업적 달성! 별 3개 클리어 200회!|実績達成！星3つクリア200回！",
            "Confirm|확인|確認",
            "You cleared every stage!|모든 스테이지를 클리어했습니다!|すべてのステージをクリアしました！",
            "Cancel|취소|キャンセル",
            "You got the Fire Truck!|소방차를 얻었습니다!|消防車を手に入れました！",
            "You got the Pink Beetle!|핑크 비틀을 얻었습니다!|ピンクビートルを手に入れました！",
            "You got the Army Truck!|군용 트럭을 얻었습니다!|軍用トラックを手に入れました！",
            "You got the Muscle Car!|머슬카를 얻었습니다!|マッスルカーを手に入れました！",
            "You got the Electric Car!|전기차를 얻었습니다!|電気自動車を手に入れました！",
            "You got the Rocket Car!|로켓 카를 얻었습니다!|ロケットカーを手に入れました！",
            "You got the Hover Car!|호버카를 얻었습니다!|ホバーカーを手に入れました！",
            "You got the Classic Roadster!|클래식 로드스터를 얻었습니다!|クラシックロードスターを手に入れました！",
            "You got the Rally Car!|랠리카를 얻었습니다!|ラリーカーを手に入れました！",
            "You got the Silver Coupe!|실버 쿠페를 얻었습니다!|シルバークーペを手に入れました！",
            "You got the Formula Racer!|포뮬러 레이서를 얻었습니다!|フォーミュラレーサーを手に入れました！",
            "You got the Hot Rod!|핫로드를 얻었습니다!|ホットロッドを手に入れました！",
            "Do you want to quit the game?|게임을 종료하시겠습니까?|ゲームを終了しますか？",
            "You already have this car.|이미 가지고 있는 자동차입니다.|すでに持っている車です。",
            "OK|확인|OK",
            "Once more|한 번 더|もう一回",
            "Use|사용하기|使う",
            "Free mini box!|무료 미니 박스!|無料ミニボックス！",
            "Coins x2|코인 x2|コイン x2",
            "Coins x4|코인 x4|コイン x4",
            "Lobby|로비|ロビー",
            "Tip: use the map to see the whole course.|팁: 지도를 보면 코스 전체를 볼 수 있어요.|ヒント：マップでコース全体を見られます。",
            "Distance|거리|距離",
            "Gold|골드|ゴールド",
            "Name|이름|名前",
            "Rank|순위|順位",
            "Rank Points|랭크 포인트|ランクポイント",
            "Waiting for the host...|방장을 기다리는 중...|ホストを待っています...",
            "Cornering|코너링|コーナリング",
            "Defense|방어력|防御力",
            "Fuel Saving|연료 절약|燃料節約",
            "Gold x2|골드 2배|ゴールド2倍",
            "Gold Magnet|골드 자석|ゴールドマグネット",
            "Speed|속도|スピード",
            "OFF|OFF|OFF",
            "ON|ON|ON",
            "Pause|일시정지|一時停止",
            "Retired|리타이어|リタイア",
            "Skip|건너뛰기|スキップ",
            "Shell Cruiser|조개 크루저|貝殻クルーザー",
            "You cleared every beach stage!|해변 스테이지를 모두 클리어했습니다!|ビーチのステージをすべてクリアしました！",
            "Beach Clear!|해변 클리어!|ビーチクリア！",
            "Pencil Racer|연필 레이서|えんぴつレーサー",
            "You cleared every desk stage!|책상 스테이지를 모두 클리어했습니다!|机のステージをすべてクリアしました！",
            "Desk Clear!|책상 클리어!|机クリア！",
            "Soccer Ball Car|축구공 카|サッカーボールカー",
            "You cleared every ground stage!|운동장 스테이지를 모두 클리어했습니다!|グラウンドのステージをすべてクリアしました！",
            "Ground Clear!|운동장 클리어!|グラウンドクリア！",
            "Toaster Car|토스터 카|トースターカー",
            "You cleared every kitchen stage!|주방 스테이지를 모두 클리어했습니다!|キッチンのステージをすべてクリアしました！",
            "Kitchen Clear!|주방 클리어!|キッチンクリア！",
            "Open a mini box|미니 박스 열기|ミニボックスを開ける",
            "Collect {0} stars to unlock.|별 {0}개를 모으면 열립니다.|スターを{0}個集めると解放されます。",
            "Your purchases have been restored.|구매 내역을 복원했습니다.|購入を復元しました。",
            "Could not restore your purchases.|구매 복원에 실패했습니다.|購入の復元に失敗しました。",
            "Restoring purchases...|구매 내역을 복원하는 중...|購入を復元しています...",
        };
        #endregion

        static CommonData.Language DeviceLanguage()
        {
            // Only Korean and Japanese are mapped; every other system language, including Unknown,
            // falls back to English.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean: return CommonData.Language.KOR;
                case SystemLanguage.Japanese: return CommonData.Language.JPN;
            }
            return CommonData.Language.ENG;
        }

        /// <summary>
        /// Placeholders such as the {0} in STAGE_UNLOCK_INFO come back as they are, unformatted.
        /// </summary>
        public string Message(WORD word)
        {
            // NONE has no row in TEXT, so it yields an empty string instead of reading TEXT[-1].
            if (word == WORD.NONE) return string.Empty;
            // e.g. CANCEL is 15, so it reads TEXT[14], "Cancel|취소|キャンセル", and takes the piece at
            // index (int)Language. The column order must match the language enum's values, and
            // every row needs three pieces.
            return TEXT[(int)word - 1].Split('|')[(int)Language];
        }

        public void SetText(Text text, WORD word)
        {
            // Sets the Text component's content once; the text does not follow later changes of
            // Language.
            text.text = Message(word);
        }

        // 언어별 이미지: Resources/Image/Language/{언어}/{이미지}
        public void SetSprite(SpriteRenderer renderer, Image image)
        {
            // Enum values become their names in the path, e.g. "Image/Language/KOR/SHOP_TOUCHBOX".
            // If no sprite exists there, Resources.Load returns null and the renderer is left
            // without a sprite.
            renderer.sprite = Resources.Load<Sprite>("Image/Language/" + Language + "/" + image);
        }
    }
}
