/*
 * Manages the paged stage selection UI: which page is visible, page-change animations, arrows,
 * page dots, the navigation buttons, the time reward, and a layout that depends on the ad-removal
 * flag. Init wires up every StageView and the reward manager and applies positions. Start
 * subscribes the main and shop buttons, whose clicks are raised again as events for the director.
 * Paging moves currentIndex and redraws the arrows and dots. A page that is fading out stays
 * active until its StageView reports OnHideComplete, which then moves it off screen and
 * deactivates it.
 */
using UnityEngine;
using SelvaTec.Component;
using SelvaTec.Common;
using UnityEngine.UI;
using SelvaTec.Common.Data;
using SelvaTec.Advertie;
using SelvaTec.Player;

namespace SelvaTec.Stage.UI
{
	public class StageUIManager : MonoBehaviour {

		public delegate void StageUIDelegate();
		public event StageUIDelegate OnGoMainEvent;
		public event StageUIDelegate OnGoShopEvent;

		public UIButton MainBtn;
		public UIButton ShopBtn;

        public RectTransform[] StageBase;
        public GameObject[] DotList;
		public Animator[] StageAni;

		public GameObject LeftArrow;
		public GameObject RightArrow;

		public AudioSource sound;

		public StageView[] ViewList;
		public GoldManager goldManager;
		public TimeRewardManager rewardManager;

        [Header("광고에따른 위치 변경")]
        public RectTransform GoldRect;
        public RectTransform PowerRect;
        public RectTransform StarRect;
        public RectTransform NaviRect;

        int currentIndex = 0;

		void Start(){
			MainBtn.OnClickEvent += MainBtn_OnClickEvent;
			ShopBtn.OnClickEvent += ShopBtn_OnClickEvent;
		}

		public void Init(){
			if (ViewList != null) {
				for (int i = 0, iMax = ViewList.Length; i < iMax; i++) {
					StageView v = ViewList [i];
					v.OnHideCompleteEvent += StageUIManager_OnHideCompleteEvent;
					v.Init ();
				}
			}
			rewardManager.OnRewardEvent += RewardManager_OnRewardEvent;
			rewardManager.OnRewardFailEvent += RewardManager_OnRewardFailEvent;
			goldManager.UpdateView (0);
			InitADPos ();
		}

        private void InitADPos() {
            bool state = PlayerDataManager.Instance.IsRemoveAD;

			if( CommonState.LETTER_BOX ){
			}

			// With ads removed, the gold, power and star groups sit 182 units higher (the gold
			// bottom edge is 812 rather than 630), and the navigation sits 75 units higher.
			if (state) {
				CommonUtil.SetOffset (GoldRect, -517.5f, 812f, -406.5f, 928f);
				CommonUtil.SetOffset (PowerRect, -524.5f, 679.5f, -401.5f, 798.5f);
				CommonUtil.SetOffset (StarRect, -206.5f, 691.5f, -109.5f, 786.5f);
				CommonUtil.SetOffset (NaviRect, -50f, -666f, 50f, -566f);
			} else {
				CommonUtil.SetOffset (GoldRect, -517.5f, 630f, -406.5f, 746f);
				CommonUtil.SetOffset (PowerRect, -524.5f, 506.5f, -401.5f, 625.5f);
				CommonUtil.SetOffset (StarRect, -206.5f, 518.5f, -109.5f, 613.5f);
				CommonUtil.SetOffset (NaviRect, -50f, -741f, 50f, -641f);
			}
		}

		private void RewardManager_OnRewardFailEvent () {

		}

		private void RewardManager_OnRewardEvent () {
			// A successful time reward passes 500 and 10 to AddCoinPlay; a failed one does
			// nothing.
			goldManager.AddCoinPlay (500, 10);
		}

		private void StageUIManager_OnHideCompleteEvent (RectTransform rt) {
			SetShow (rt, false);
		}

		private void ShopBtn_OnClickEvent () {
			if(OnGoShopEvent != null) OnGoShopEvent();
		}

		private void MainBtn_OnClickEvent () {
			if(OnGoMainEvent != null) OnGoMainEvent();
		}

		public void OnLeftPage(){
            // Both page moves are ignored at the ends, so currentIndex stays within 0 to
            // StageBase.Length - 1.
            if (currentIndex - 1 >= 0){
                SetPage(currentIndex, currentIndex - 1);
            }
		}

		public void OnRightPage(){
            if (currentIndex + 1 < StageBase.Length){
                SetPage(currentIndex, currentIndex + 1);
            }
		}

		private void SetPage(int currentPage, int nextPage) {
			if (CommonState.EFFECTState) sound.Play();

			// Both pages are made visible so the two animations overlap. The outgoing page is
			// hidden later by the view's hide-complete event, not here.
			StageFadeIn (nextPage);
			StageFadeOut (currentPage);

			currentIndex = nextPage;
			SetArrow ();
			SetDot ();
		}

		private void StageFadeIn (int idx) {
			// Only the upper bound is checked; OnLeftPage never passes a negative index.
			if (idx < StageBase.Length) {
				SetShow (StageBase [idx], true);
				StageAni [idx].Play("StageFadeIn");
			}
		}

		private void StageFadeOut (int idx) {
			if (idx < StageBase.Length) {
				SetShow (StageBase [idx], true);
				StageAni [idx].Play("StageFadeOut");
			}
		}

		private void SetArrow () {
			// With a single page, index 0 matches the first branch, so the right arrow stays
			// visible.
			if (currentIndex == 0) {
				LeftArrow.SetActive (false);
				RightArrow.SetActive (true);
			} else if (currentIndex == StageBase.Length - 1) {
				RightArrow.SetActive (false);
				LeftArrow.SetActive (true);
			} else {
				RightArrow.SetActive (true);
				LeftArrow.SetActive (true);
			}
		}

        private void SetDot() {
            for (int i = 0, max = DotList.Length; i < max; i++) {
                if (i == currentIndex) {
                    DotList[i].SetActive(true);
                } else {
                    DotList[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Jumps straight to a page with no animation or sound; DotList must be at least as long as
        /// StageBase.
        /// </summary>
        public void SetStage(int idx) {
            for (int i = 0, max = StageBase.Length; i < max; i++) {
                SetShow(StageBase[i], (i == idx));
                DotList[i].SetActive((i == idx));
            }
            currentIndex = idx;
            SetArrow();
        }

		private void SetShow (RectTransform rt, bool isShow) {
			if (isShow) {
				// A shown page spans 520 by 1920 around its anchor. A hidden page is also shifted
				// to x 1802 to 2202, off to the right, and deactivated.
				rt.offsetMin = new Vector2 (-260, -960);
				rt.offsetMax = new Vector2 (260, 960);
				rt.gameObject.SetActive (true);
			} else {
				rt.offsetMin = new Vector2 (1802, -960);
				rt.offsetMax = new Vector2 (2202, 960);
				rt.gameObject.SetActive (false);
			}
		}
	}
}
