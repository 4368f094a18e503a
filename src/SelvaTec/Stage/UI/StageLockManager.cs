/*
 * On Start, shows LockView over a stage that CommonStage reports as locked and hides it otherwise.
 * When shown, it fills in a localized unlock message and the current and required star counts,
 * padded to three digits; for example, 7 and 120 give "007" and "/ 120".
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;

namespace SelvaTec.Stage.UI
{
	public class StageLockManager : MonoBehaviour
	{
		public int UnlockStarCount;
		public GameObject LockView;
		public Text CurrentStarText;
		public Text TotalStarText;
		public Text UnlockInfoText;
		public int StartStageIndex;
		public int StageIndex;

		void Start () {
			if (LockView != null) {
				int starCount = CommonStage.Instance.StarCount;
				if (CommonStage.Instance.IsSingleUnlock (StageIndex)) {
					LockView.SetActive (false);
				} else {
					LockView.SetActive (true);
					SetLanguage ();
					CurrentStarText.text = string.Format ("{0:000}", starCount);
					TotalStarText.text = string.Format ("/ {0:000}", UnlockStarCount);
				}
			}
		}

		private void SetLanguage () {
			UnlockInfoText.text = string.Format (CommonLanguage.Instance.Message (CommonLanguage.WORD.STAGE_UNLOCK_INFO), UnlockStarCount);
		}
	}
}
