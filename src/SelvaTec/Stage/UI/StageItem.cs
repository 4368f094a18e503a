/*
 * Renders one stage cell on the stage selection page and reports presses on it. The owner must
 * call SetGroupIndex first, because Lock and UnLock take their background sprite from lockSprite
 * or unLockSprite by that page index. Lock hides the number, star and perfect marks, and shows the
 * car icon only for reward stages. UnLock shows the clear stars, the perfect mark and the stage
 * number within the page, built from digit sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Common.Data;
using UnityEngine.EventSystems;

namespace SelvaTec.Stage.UI
{
	public class StageItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler 
	{

		public delegate void StageItemDelegate(string stageName);
		public event StageItemDelegate OnItemSelectedEvent;

		public string StageName;
		public bool RewardCar;

		public GameObject carObj;
		public GameObject starObj;
        public GameObject PerfectObj;

        public GameObject[] numbers;

        public Sprite[] lockSprite;
        public Sprite[] unLockSprite;
        /// <summary>
        /// Local x of the first digit, indexed by digit count minus one: one, two or three digits.
        /// </summary>
        float[] firstDigitX = { 0f, -18.5f, -42.3f };

        int groupIndex;

		Image background;

		Vector2 pushPoint = Vector2.zero;

        public void SetGroupIndex(int i) {
            groupIndex = i;
        }

		public void Lock () {
            hideNumber();
            starObj.SetActive (false);
            PerfectObj.SetActive (false);
            // Both sprite arrays need an entry for every page index in use.
            GetComponent<Image>().sprite = lockSprite[groupIndex];

            if (RewardCar)
            {
                carObj.SetActive(true);
            }
            else
            {
                carObj.SetActive(false);
            }
		}

		public void UnLock (SelvaTec.Common.Data.Stage s) {
			// ClearLevel 0 hides the star. Any other value loads Image/Stage/stage_star_ followed
			// by that value, so level 2 uses stage_star_2.
			if (s.ClearLevel == 0) {
				starObj.SetActive (false);
			} else {
				starObj.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Image/Stage/stage_star_" + s.ClearLevel);
				starObj.SetActive (true);
			}

            // The perfect mark shows only for a perfect clear; a reused cell drops an earlier one.
            if (s.PerfectClear)
            {
                PerfectObj.SetActive(true);
            }
            else
            {
                PerfectObj.SetActive(false);
            }

            drawStageIdx(s.StageIndex + 1);

            GetComponent<Image>().sprite = unLockSprite[groupIndex];
            
			// An unlocked cell never shows the reward car icon.
			carObj.SetActive (false);
		}

        /// <summary>
        /// Supports up to 3 digits, and numbers must hold at least that many digit objects. For 12:
        /// the first digit sits at x -18.5, and the sprites are stage_num_1 and stage_num_2.
        /// </summary>
        private void drawStageIdx(int stageNumber) {
            string digits = stageNumber.ToString();
            // The digit count selects the offset: 7 has one digit, so its first digit sits at x 0.
            numbers[0].transform.localPosition = new Vector3(firstDigitX[digits.Length-1], 0f, 0f);

            for (int i = 0, iMax = digits.Length; i < iMax; i++) {
                GameObject obj = numbers[i];
                Image img = obj.GetComponent<Image>();
                img.sprite = Resources.Load<Sprite>("Image/Number/stage_num_" + digits[i]);
                img.SetNativeSize();
                obj.SetActive(true);
            }

            // For 7, numbers[1] and numbers[2] are hidden, so digits left over from an earlier,
            // longer number disappear.
            for (int i = digits.Length, iMax = numbers.Length; i < iMax; i++) {
                numbers[i].SetActive(false);
            }
        }


        private void hideNumber() {
            for (int i = 0, iMax = numbers.Length; i < iMax; i++) {
                numbers[i].SetActive(false);
            }
        }

		public void OnPointerDown(PointerEventData eventData)
		{
			// Selection fires as soon as the pointer goes down, not on release.
			ItemSelected ();
		}

		private void ItemSelected(){
			if (OnItemSelectedEvent != null) {
				OnItemSelectedEvent (StageName);
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			pushPoint = Vector2.zero;
		}

		public void OnPointerExit(PointerEventData eventData){
			pushPoint = Vector2.zero;
		}
	}
}
