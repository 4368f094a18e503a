/*
 * Drives a results popup. Init wires its buttons to the base-class events and resets the coin
 * counter. setCoin shows the coins earned, and ADReward or SetMiniBoxPosition set the bonus text
 * and the mini-box button. SetDoubleCoin starts upCoinAni, which counts the displayed number up in
 * steps of 10 while cycling coin animations and sounds. displayCoin draws a number from per-digit
 * sprites and shifts the digit row by digit count, and the mini-box button is re-checked against
 * 500 coins on every Show.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SelvaTec.Component;
using SelvaTec.Common;
using SelvaTec.Player;
using Spine.Unity;

namespace SelvaTec.Game.UI.Popup
{
    public class ClearPopupManager : BasePopup
    {
        public UIButton StageBtn;
        public UIButton RetryBtn;
        public UIButton NextBtn;

        public GameObject miniBox;
        public Text bonusText;
        public RectTransform adTransform;
        public RectTransform coinImage;
        public RectTransform numView;
        public Image[] numberList;
        public Sprite[] numSprite;
        /// <summary>
        /// Keeps the amount passed to setCoin; unlike coin, it is not raised by the bonus
        /// animation, so GotCoin reports the pre-bonus amount.
        /// </summary>
        private int gotCoin;

        /// <summary>
        /// The number currently shown; upCoinAni sets it to the end value before animating.
        /// </summary>
        private int coin;

        public AudioSource[] coinSound;
        public GameObject coinAniView;
        public SkeletonAnimation[] coinAni;

        public Image MagnifiView;
        public MiniBoxButton MiniBoxBtn;
        public RewardButton RewardBtn;

        /// <summary>
        /// Wires the three buttons to the base-class events, then hides the multiplier icon and
        /// coin animation and shows 0.
        /// </summary>
        public void Init()
        {
            StageBtn.OnClickEvent += StageBtn_OnClickEvent;
            RetryBtn.OnClickEvent += RetryBtn_OnClickEvent;
            NextBtn.OnClickEvent += NextBtn_OnClickEvent;

            //set init
            MiniBoxBtn.SetLanguage();
            coinAniView.SetActive(false);
            MagnifiView.gameObject.SetActive(false);

            coin = 0;
            displayCoin(0);
        }

        void NextBtn_OnClickEvent()
        {
            GoNextStage();
        }

        void RetryBtn_OnClickEvent()
        {
            Debug.Log("다시하기.");
            Retry();
        }

        void StageBtn_OnClickEvent()
        {
            GoStageSelect();
        }

        public void setCoin(int c)
        {
            coin = c;
            gotCoin = c;
            MagnifiView.gameObject.SetActive(false);
            displayCoin(coin);
        }

        public int GotCoin
        {
            get
            {
                return gotCoin;
            }
        }
        /// <summary>
        /// Offsets for numView, indexed by digit count minus one, covering one to four digits, so
        /// that longer numbers shift the row left.
        /// </summary>
        private Vector2[][] Pos = new Vector2[4][] {
            new Vector2[2]{new Vector2(-97.5f, -57), new Vector2(13.5f, 57)}, //1자리수 
            new Vector2[2]{new Vector2(-122.5f, -57), new Vector2(-11.5f, 57)}, //2자리수
            new Vector2[2]{new Vector2(-151.5f, -57), new Vector2(-40.5f, 57)}, //3자리수
            new Vector2[2]{new Vector2(-184.5f, -57), new Vector2(-73.5f, 57)}  //4자리수
        };
        void displayCoin(int displayCoin)
        {
            // Example: 350 gives "350", which selects Pos[2], sets numberList[0..2] to
            // numSprite[3], [5] and [0], and hides any later images.
            string displayString = displayCoin.ToString();

            //set Position offset
            Vector2[] pos = Pos[displayString.Length - 1];
            numView.offsetMin = pos[0];
            numView.offsetMax = pos[1];

            for (int i = 0, size = displayString.Length; i < size; i++)
            {
                Image numImage = numberList[i];

                numImage.sprite = numSprite[int.Parse(displayString[i].ToString())];
                numImage.SetNativeSize();

                numImage.gameObject.SetActive(true);
            }


            // Hiding the rest clears digits left over from a longer number shown earlier.
            for (int i = displayString.Length, size = numberList.Length; i < size; i++)
            {
                numberList[i].gameObject.SetActive(false);
            }
        }

        public void OnADReward()
        {
            Debug.Log("광고..");
            AdvertiePlay();
        }

        public delegate void ClearPopupManagerDelegate();
        public event ClearPopupManagerDelegate OnMiniBoxOpenEvent;
        public void OnMiniBoxOpen()
        {
            if (OnMiniBoxOpenEvent != null)
            {
                OnMiniBoxOpenEvent();
            }
        }

        /// <summary>
        /// Only the BOX reward shows the mini box; the coin rewards hide it and change only the
        /// bonus text.
        /// </summary>
        public void ADReward(bool usedADReward)
        {
            switch (CommonState.adRewardType)
            {
                case CommonData.ADRewardType.BOX:
                    miniBox.SetActive(true);
                    CommonLanguage.Instance.SetText(bonusText, CommonLanguage.WORD.GAME_ADREWARD_BOX);
                    break;
                case CommonData.ADRewardType.COINx2:
                    miniBox.SetActive(false);
                    CommonLanguage.Instance.SetText(bonusText, CommonLanguage.WORD.GAME_ADREWARD_COIN_X2);
                    break;
                case CommonData.ADRewardType.COINx4:
                    miniBox.SetActive(false);
                    CommonLanguage.Instance.SetText(bonusText, CommonLanguage.WORD.GAME_ADREWARD_COIN_X4);
                    break;
            }

            MiniBoxBtn.SetPosition(usedADReward);
            CheckMiniBox();

        }

        public void SetRewardVisible(bool isShow)
        {
            if (isShow)
            {
                RewardBtn.Show();
            }
            else
            {
                RewardBtn.Hide();
            }
        }

        /// <summary>
        /// Values other than 2 or 4 keep the previous multiplier sprite but still show it and start
        /// the animation.
        /// </summary>
        public void SetDoubleCoin(int times)
        {
            switch (times)
            {
                case 2:
                    MagnifiView.sprite = Resources.Load<Sprite>("Image/GameResult/coinx2_icon");
                    MagnifiView.SetNativeSize();

                    break;
                case 4:
                    MagnifiView.sprite = Resources.Load<Sprite>("Image/GameResult/coinx4_icon");
                    MagnifiView.SetNativeSize();

                    break;
            }

            MagnifiView.gameObject.SetActive(true);

            coinAniView.SetActive(true);
            // The static coin icon stays hidden during the count-up and is shown again when the
            // coroutine ends; ShowEvent also restores it.
            coinImage.gameObject.SetActive(false);

            StartCoroutine(upCoinAni(times));
        }

        /// <summary>
        /// X positions for coinAniView, indexed by digit count minus one, matching the width of the
        /// number.
        /// </summary>
        private float[] CoinAniPos = new float[]{
            -0.312f, -0.659f, -0.994f, -1.3f
        };

        /// <summary>
        /// Adds a fixed bonus rather than multiplying: x2 adds 100, x4 adds 400. Any other value gives
        /// endCoin 0, so the loop does not run.
        /// </summary>
        IEnumerator upCoinAni(int times)
        {
            int startCoin = coin;
            int endCoin = 0;

            switch (times)
            {
                case 2:
                    endCoin = coin + 100;
                    break;
                case 4:
                    endCoin = coin + 400;
                    break;
            }

            coin = endCoin;

            int soundIdx = 0;
            int aniIdx = 0;

            int aniNameIdx = 0;
            int aniCount = 0;
            int aniCountLimit = 3;

            // Example: coin 250 with x2 counts 250, 260 … 350, which is eleven steps at least 0.02
            // s apart; the difference is a multiple of 10, so endCoin itself is displayed.
            for (int i = startCoin;
                i <= endCoin;
                i += 10)
            {
                //number display
                displayCoin(i);

                //coin view position
                if (aniCount == aniCountLimit)
                {
                    string displayString = i.ToString();
                    float pos = CoinAniPos[displayString.Length - 1];
                    coinAniView.transform.localPosition = new Vector3(pos, coinAniView.transform.localPosition.y, coinAniView.transform.localPosition.z);

                    //coin ani play
                    aniIdx = playCoinAni(aniIdx, aniNameIdx);
                    aniNameIdx++;

                    // Cycles through the three animation names.
                    if (aniNameIdx == 3)
                    {
                        aniNameIdx = 0;
                    }

                    aniCount = 0;
                }
                else
                {
                    aniCount++;
                }

                //coin sound play
                soundIdx = playCoinSound(soundIdx);

                yield return new WaitForSeconds(0.02f);
            }

            coinImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Plays the chosen clip on skeleton idx and returns the next index, wrapping to 0, so
        /// consecutive animations use different skeletons and can overlap.
        /// </summary>
        private int playCoinAni(int idx, int aniNameIdx)
        {
            string aniName = string.Empty;
            switch (aniNameIdx)
            {
                case 0:
                    aniName = "coin_ani_21";
                    break;
                case 1:
                    aniName = "coin_ani_22";
                    break;
                case 2:
                    aniName = "coin_ani_23";
                    break;
            }

            coinAni[idx].state.SetAnimation(0, aniName, false);
            idx++;
            if (idx == coinAni.Length)
            {
                idx = 0;
            }
            return idx;
        }

        /// <summary>
        /// Uses the same round-robin over the AudioSources so that rapid coin sounds can overlap;
        /// the index advances even with effects off.
        /// </summary>
        private int playCoinSound(int idx)
        {
            if (CommonState.EFFECTState)
            {
                coinSound[idx].Play();
                Debug.Log("코인");
            }

            idx++;
            if (idx == coinSound.Length)
            {
                idx = 0;
            }

            return idx;
        }


        /// <summary>
        /// Same behaviour as SetRewardVisible.
        /// </summary>
        public void SetReward(bool isShow)
        {
            if (isShow)
            {
                RewardBtn.Show();
            }
            else
            {
                RewardBtn.Hide();
            }
        }

        /// <summary>
        /// Repositions and re-checks the mini-box button without changing the bonus text that
        /// ADReward sets.
        /// </summary>
        public void SetMiniBoxPosition(bool usedADReward)
        {
            MiniBoxBtn.SetPosition(usedADReward);
            CheckMiniBox();
        }

        /// <summary>
        /// 코인 500으로 미니박스를 열 수 있는지 체크해 버튼을 표시하거나 숨김
        /// </summary>
        private void CheckMiniBox()
        {
            if( PlayerDataManager.Instance.PayCheck( 500 ) == true )
            {
                MiniBoxBtn.Show();
            }
            else
            {
                MiniBoxBtn.Hide();
            }
        }

        /// <summary>
        /// Each Show restores the static coin icon, hides the animation view and re-checks the
        /// mini-box button.
        /// </summary>
        protected override void ShowEvent()
        {
            coinImage.gameObject.SetActive(true);
            coinAniView.SetActive(false);

            CheckMiniBox();
            RewardBtn.SetADImagePos();
        }

        protected override void CloseEvent()
        {
        }
    }

}
