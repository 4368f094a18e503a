/*
 * Drives the reward-box popup from its appearance to the reveal. Show records the box type and
 * starts the box view. When BoxAniManager raises its show-complete event, the handler enables the
 * touch prompt, shows the pay-coin badge for PAY boxes and the title for BONUS boxes, and raises
 * OnReadyToTouchEvent. ShowTouchAction hides the badge and starts the opening animation. Extract
 * then reveals either a car prefab, registered as owned when it is new, or a coin amount drawn
 * with digit sprites, and reports the outcome through OnExtractTitleEvent or OnExtractCoinEvent.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using SelvaTec.Common;
using SelvaTec.Player;
using SelvaTec.Game;

namespace SelvaTec.Shop
{
    public class BoxManager : MonoBehaviour
    {
        public delegate void BoxManagerDelegate();
        public event BoxManagerDelegate OnReadyToTouchEvent;

        public delegate void BoxManagerCoinDelegate(int coin);
        public event BoxManagerCoinDelegate OnExtractCoinEvent;

        public delegate void BoxManagerTitleDelegate(string carModel, string carName, bool isNewCar, CommonData.MINIBOX_TYPE boxType);
        public event BoxManagerTitleDelegate OnExtractTitleEvent;

        public BoxAniManager boxView;
        public GameObject touchView;
        public GameObject carView;
        public GameObject coinView;
        public GameObject PayCoinView;
        public SpriteRenderer[] NumList;
        public Sprite[] NumSprite;
        public GameObject carContainer;
        public GameObject BackEffect;

        public GameObject congraturationView;
        public GameObject congraturationBack;
        public AudioSource conEffectSound;
        public ParticleSystem[] congraturationEffect;
        public GameObject BonusTitle;

        public Camera boxCam;

        public AudioSource ClapSound;

        /// <summary>
        /// Written only by Show and read through BoxType, so the show-complete handler and the
        /// title event both use the type passed to the latest Show.
        /// </summary>
        CommonData.MINIBOX_TYPE currentBoxType;

        /// <summary>
        /// X positions for coinView, indexed by digit count minus one, covering 1 to 5 digits.
        /// Example: 250 has 3 digits, so index 2 places the view at x = -0.97.
        /// </summary>
        float[] CoinViewPosition = { -0.35f, -0.76f, -0.97f, -1.32f, -1.67f };

        Animator boxAnim;

        // Use this for initialization
        void Start()
        {
            // Links the box animation's completion to the touch-ready step; without this,
            // OnReadyToTouchEvent would never fire.
            boxView.OnShowCompleteEvent += boxView_OnShowCompleteEvent;
        }

        public Camera BoxCamera
        {
            get { return boxCam; }
        }

        public void Extract(PlayerData.Bonus bonus)
        {
            boxView.gameObject.SetActive(false);
            touchView.SetActive(false);
            if (BonusTitle != null)
            {
                BonusTitle.SetActive(false);
            }

            // Each car reveal parents exactly one car under carContainer, so removing child 0
            // clears the previous car. Destroy takes effect at the end of the frame.
            if (carContainer.transform.childCount != 0)
            {
                Destroy(carContainer.transform.GetChild(0).gameObject);
            }

            // With no bonus supplied, a car model is drawn from CommonCarManager and wrapped in a
            // Bonus built from that model.
            if (bonus == null)
            {
                string carModel = CommonCarManager.Instance.CarExtract();
                bonus = new PlayerData.Bonus(carModel);
            }

            // Only CAR and COIN are handled; any other bonus type leaves the box and touch views
            // hidden and reveals nothing.
            switch (bonus.BonusType)
            {
                case CommonData.BONUS_TYPE.CAR:
                    ExtractCar(bonus.Model);
                    break;

                case CommonData.BONUS_TYPE.COIN:
                    ExtractCoin(bonus.Coin);
                    break;
            }
        }

        void ExtractCar(string carModel)
        { 
            bool isNewCar = false;

            // A car the player does not yet own counts as new and is recorded as purchased with
            // GOLD. A later draw of the same model therefore takes the else branch and shows no
            // congratulation.
            if (!PlayerDataManager.Instance.IsPurchased(carModel))
            {
                isNewCar = true;
                congraturationView.SetActive(true);
                congraturationBack.SetActive(true);
                PlayerDataManager.Instance.SetPurchase(carModel, CommonData.PurchaseType.GOLD);
                // The clap depends on the effect setting, but the particle effect below starts
                // either way.
                if (CommonState.EFFECTState)
                {
                	ClapSound.Play ();    
                }
				StartCoroutine (playEffect ());                
            }
            else
            {
                congraturationView.SetActive(false);
                congraturationBack.SetActive(false);
            }

            GameObject car = Resources.Load<GameObject>("Car/" + carModel);
            GameObject instance = Instantiate(car);
            instance.transform.SetParent(carContainer.transform);
            instance.transform.localPosition = Vector3.zero;
            // Position and scale are reset after parenting so the car sits at the container's
            // origin at unit size.
            instance.transform.localScale = new Vector3(1, 1, 1);

            CarManager carManager = instance.GetComponent<CarManager>();
            carManager.Init();
			carManager.SetAnimation (CarManager.CAR_ANI.RUNNING);

            carView.SetActive(true);
            carContainer.SetActive(true);
            BackEffect.SetActive(true);

            if (coinView != null)
            {
                coinView.SetActive(false);
            }

            // The display name defaults to English and is replaced only for Korean or Japanese;
            // the lookup runs only when a handler is subscribed.
            if (OnExtractTitleEvent != null)
            {
                string carName = carManager.CAR_NAME_ENG;
                switch (CommonLanguage.Language)
                {
                    case CommonData.Language.KOR:
                        carName = carManager.CAR_NAME_KOR;
                        break;

                    case CommonData.Language.JPN:
                        carName = carManager.CAR_NAME_JPN;
                        break;
                }

                OnExtractTitleEvent(carModel, carName, isNewCar, this.BoxType);
            }
        }

        void ExtractCoin(int coin)
        {
            Debug.Log("코인");

            // Every coin reveal shows the congratulation view, unlike cars, which show it only
            // when new.
            congraturationView.SetActive(true);
            congraturationBack.SetActive(true);
            StartCoroutine(playEffect());

            carView.SetActive(true);
            carContainer.SetActive(false);
            BackEffect.SetActive(true);

            // Digits come from the decimal string. For 250, NumList[0..2] show NumSprite[2],
            // NumSprite[5] and NumSprite[0], and any further NumList entries are hidden. The loop
            // is bounded by NumList.Length, so digits beyond that count are not drawn.
            string strCoin = coin.ToString();
            int digitCount = strCoin.Length;

            if (coinView != null)
            {
                coinView.SetActive(true);

                float viewPosition = CoinViewPosition[digitCount - 1];
                coinView.transform.position = new Vector3(viewPosition, coinView.transform.position.y, coinView.transform.position.z);
            }

            for (int i = 0, n = NumList.Length; i < n; i++)
            {
                if (i < digitCount)
                {
                    int selectIndex = int.Parse(strCoin[i].ToString());
                    NumList[i].sprite = NumSprite[selectIndex];
                    NumList[i].gameObject.SetActive(true);
                }
                else
                {
                    NumList[i].gameObject.SetActive(false);
                }
            }

            if (OnExtractCoinEvent != null)
            {
                OnExtractCoinEvent(coin);
            }
        }

        IEnumerator playEffect()
        {
            // After a half-second wait, Stop followed by Play restarts each particle system from
            // the beginning, even if it is still running from an earlier reveal.
            yield return new WaitForSeconds(0.5f);

            for (int i = 0, n = congraturationEffect.Length; i < n; i++)
            {
                ParticleSystem ps = congraturationEffect[i];
                ps.Stop();
                ps.Play();
            }
        }

        /// <summary>
        /// Hides the touch and car views left from any previous reveal before showing the box. The
        /// pay-coin badge stays hidden until the show animation completes.
        /// </summary>
        public void Show(CommonData.MINIBOX_TYPE boxType)
        {
            touchView.SetActive(false);
            carView.SetActive(false);
            gameObject.SetActive(true);
            EffectSoundManager.Instance.PlayPopupSound();
            boxView.Show();

            currentBoxType = boxType;
            SetPayCoinVisible(false);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ShowTouchAction()
        {
            SetPayCoinVisible(false);
            boxView.SetTouch();
        }

        /// <summary>
        /// Enables touch, then shows the pay badge only for PAY boxes, before telling subscribers
        /// that the box can be touched.
        /// </summary>
        void boxView_OnShowCompleteEvent()
        {
            touchView.SetActive(true);

            if (BoxType == CommonData.MINIBOX_TYPE.BONUS)
            {
                BonusTitle.SetActive(true);
            }

            switch (BoxType)
            {
                case CommonData.MINIBOX_TYPE.PAY:
                    SetPayCoinVisible(true);
                    break;

                case CommonData.MINIBOX_TYPE.BONUS:
                    SetPayCoinVisible(false);
                    break;

                case CommonData.MINIBOX_TYPE.FREE:
                    SetPayCoinVisible(false);
                    break;
            }

            if (OnReadyToTouchEvent != null)
            {
                OnReadyToTouchEvent();
            }
        }

        public CommonData.MINIBOX_TYPE BoxType
        {
            get { return currentBoxType; }
        }

        public void SetPayCoinVisible(bool isShow)
        {
            PayCoinView.SetActive(isShow);
        }

    }

}
