/*
 * Public callbacks for the title sequence. Two pass the menu-show and animation-complete moments
 * to subscribers and do nothing when none are attached. Two play the car sound or the title popup
 * sound, only when effect sound is enabled.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Player;
using UnityEngine.Events;

namespace SelvaTec.Title {
	public class TitleAniManager : MonoBehaviour {

		public delegate void TitleAniDelegate();
		public event TitleAniDelegate OnShowMenuEvent;
		public event TitleAniDelegate OnAniCompleteEvent;

		public AudioSource carEffectSound;
		public AudioSource titlePopupSound;

		public void OnShowMenu () {
			if (OnShowMenuEvent != null)
				OnShowMenuEvent ();
		}

        public void OnAniComplete () {
            if (OnAniCompleteEvent != null)
                OnAniCompleteEvent ();
        }

        public void OnCarStart () {
			if (CommonState.EFFECTState)
				carEffectSound.Play ();
		}

		public void OnTitlePopup () {
			if (CommonState.EFFECTState)
				titlePopupSound.Play ();
		}
	}
}
