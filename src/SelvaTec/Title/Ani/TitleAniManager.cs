/*
 * Public callbacks for the title animation. Two of them play the box sound or the shared popup
 * sound when effect sound is on, and one raises OnTitleCompleteEvent if anything is subscribed.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Player;
using UnityEngine.Events;

namespace SelvaTec.Title.Ani {
	public class TitleAniManager : MonoBehaviour {

		public delegate void TitleAniDelegate();
		public event TitleAniDelegate OnTitleCompleteEvent;

		public AudioSource BoxSound;

		public void OnShowTitle () {
			if(CommonState.EFFECTState) BoxSound.Play ();
		}

		public void OnTotalShowTitle () {
			if(CommonState.EFFECTState) EffectSoundManager.Instance.PlayPopupSound ();
		}

		public void OnTitleComplete(){
			if(OnTitleCompleteEvent != null) OnTitleCompleteEvent();
		}
	}
}
