/*
 * Shows a popup for the achievement that PlayerDataManager reports as rewardable, pairing it with
 * a car sprite and two localized messages. AchievementCheck picks the sprite and word keys, fills
 * the view, activates the object and raises OnOpenEvent. Close is also reached through the confirm
 * button once Init has run; it raises OnClosedEvent and then deactivates the object. IsOpen only
 * mirrors whether the object is active, so the open or closed state lives solely in the
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Player;

namespace SelvaTec.Shop.UI
{
    public class AchievementPopupManager : MonoBehaviour
    {
        // 대리자 선언
        public delegate void AchievementPopupManagerDelegate();
        /// <summary>
        /// Raised after the popup has been filled and activated, so handlers see IsOpen as true.
        /// </summary>
        public event AchievementPopupManagerDelegate OnOpenEvent;
        public event AchievementPopupManagerDelegate OnClosedEvent;

        // 업적 기념 팝업 메시지
        public Text AchievementMessage;

        // 자동차 기념 팝업 멧세지
        public Text CarMessage;

        // 자동자 이미지 뷰
        public Image CarView;

        // 확인 버튼
        public UIButton ConfirmBtn;

        // 자동차 리스트
        public Sprite[] CarList;

        // 초기화 
        public void Init()
        {
            // Init must run before the confirm button can close anything. Calling it again
            // subscribes a second handler, so one click would run Close twice.
            ConfirmBtn.OnClickEvent += ConfirmBtn_OnClickEvent;
        }


        // 확인 버튼 눌림
        private void ConfirmBtn_OnClickEvent()
        {
            Close();
        }

        // 팝업을 닫는다
        public void Close()
        {
            // Closing listeners run before deactivation, so IsOpen is still true inside them.
            // Close raises this event even when the popup was never opened.
            if (OnClosedEvent != null)
            {
                OnClosedEvent();
            }
            gameObject.SetActive(false);
        }

        // 팝업이 켜져 있는지 체크
        public bool IsOpen { get { return gameObject.activeSelf; } }

        // 업적 체크
        public void AchievementCheck()
        {
            // Reads the achievement whose reward is pending; only the cases listed below map to a
            // car.
            CommonData.ACHIEVEMENT achievement = PlayerDataManager.Instance.GetRewardAchievement();
            Sprite sprite = null;
            CommonLanguage.WORD achievementWord = CommonLanguage.WORD.NONE;
            CommonLanguage.WORD carWord = CommonLanguage.WORD.NONE;
            switch (achievement)
            {
                // The CarList index does not follow case order: ACHIEVEMENT_14 uses slot 3 and
                // ACHIEVEMENT_80 uses slot 2. Reordering the array in the inspector therefore
                // changes which car each achievement shows. ACHIEVEMENT_107 reads slot 11, so
                // CarList needs at least 12 sprites.
                case CommonData.ACHIEVEMENT.ACHIEVEMENT_04:
                    sprite = CarList[0];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENET_04;
                    carWord = CommonLanguage.WORD.CAR_04;
                    break;

                case CommonData.ACHIEVEMENT.ACHIEVEMENT_09:
                    sprite = CarList[1];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENET_09;
                    carWord = CommonLanguage.WORD.CAR_09;
                    break;

                case CommonData.ACHIEVEMENT.ACHIEVEMENT_14:
                    sprite = CarList[3];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENET_14;
                    carWord = CommonLanguage.WORD.CAR_14;
                    break;

                case CommonData.ACHIEVEMENT.ACHIEVEMENT_58:
                    sprite = CarList[4];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENET_58;
                    carWord = CommonLanguage.WORD.CAR_58;
                    break;

                case CommonData.ACHIEVEMENT.ACHIEVEMENT_80:
                    sprite = CarList[2];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENET_80;
                    carWord = CommonLanguage.WORD.CAR_80;
                    break;

                case CommonData.ACHIEVEMENT.ACHIEVEMENT_85:
                    sprite = CarList[5];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENET_85;
                    carWord = CommonLanguage.WORD.CAR_85;
                    break;

                case CommonData.ACHIEVEMENT.ACHIEVEMENT_87:
                    sprite = CarList[6];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENET_87;
                    carWord = CommonLanguage.WORD.CAR_87;
                    break;
                // 차량 추가 
                case CommonData.ACHIEVEMENT.ACHIEVEMENT_103:
                    sprite = CarList[7];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENT_103;
                    carWord = CommonLanguage.WORD.CAR_103;
                    break;
                case CommonData.ACHIEVEMENT.ACHIEVEMENT_104:
                    sprite = CarList[8];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENT_104;
                    carWord = CommonLanguage.WORD.CAR_104;
                    break;
                case CommonData.ACHIEVEMENT.ACHIEVEMENT_105:
                    sprite = CarList[9];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENT_105;
                    carWord = CommonLanguage.WORD.CAR_105;
                    break;
                case CommonData.ACHIEVEMENT.ACHIEVEMENT_106:
                    sprite = CarList[10];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENT_106;
                    carWord = CommonLanguage.WORD.CAR_106;
                    break;
                case CommonData.ACHIEVEMENT.ACHIEVEMENT_107:
                    sprite = CarList[11];
                    achievementWord = CommonLanguage.WORD.ACHIEVEMENT_107;
                    carWord = CommonLanguage.WORD.CAR_107;
                    break;
            }

            // NONE means there is nothing to show and leaves the popup untouched. A value outside
            // the switch still opens it, keeps the previous car sprite and sets both texts from
            // WORD.NONE.
            if (achievement != CommonData.ACHIEVEMENT.NONE)
            {
                if (sprite != null)
                {
                    CarView.sprite = sprite;
                    // Resizes the image rect to match the pixel size of whichever car sprite was
                    // chosen.
                    CarView.SetNativeSize();
                }
                CommonLanguage.Instance.SetText(AchievementMessage, achievementWord);
                CommonLanguage.Instance.SetText(CarMessage, carWord);
                gameObject.SetActive(true);
                if (OnOpenEvent != null)
                {
                    OnOpenEvent();
                }
            }
        }
    }
}
