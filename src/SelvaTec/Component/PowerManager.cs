/*
 * Shows the power count as digit sprites, zero-padded to at least three digits, so 7 becomes "007"
 * and loads Num_B_0, Num_B_0 and Num_B_7. Images past the digit count are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SelvaTec.Component
{
	public class PowerManager : MonoBehaviour
	{
		public Image[] NumList;
		// Use this for initialization
		void Start()
		{
			DisplayUpdate();
		}

		public void DisplayUpdate(int power = 0)
		{
			// An argument of 0 falls back to the stored PowerCount, so 0 is shown only when the
			// stored value is also 0.
			if(power == 0)
				power = Common.CommonStage.Instance.PowerCount;

			string display = string.Format("{0:000}",power);
			int len = display.Length;
			for (int i = 0, nLen = NumList.Length; i < nLen; i++)
			{
				Image digitImage = NumList[i];
				bool active = false;
				if (i < len)
				{
					digitImage.sprite = Resources.Load<Sprite>(string.Format("Image/Number/Num_B_{0}", display[i]));
					digitImage.SetNativeSize();
					active = true;
				}
				digitImage.gameObject.SetActive(active);
			}
		}
	}
}
