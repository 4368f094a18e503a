/*
 * Fills BaseRewardManager's hooks for one reward button: init wires the button tap to OnReward,
 * the ad-result hooks forward to this class's events, and the display hooks switch between the
 * reward view and an mm:ss timer while the wait runs.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SelvaTec.Component
{
	/// <summary>
	/// Stage select time reward: a watched ad raises OnRewardEvent, a failed one OnRewardFailEvent.
	/// </summary>
	public class TimeRewardManager : BaseRewardManager
	{
		#region events
		public delegate void TimeRewardDelegate();
		public event TimeRewardDelegate OnRewardEvent;
		public event TimeRewardDelegate OnRewardFailEvent;
		#endregion

		public UIButton rewardBtn;
		public GameObject rewardView;
		public Text timer;

		protected override void init()
		{
			rewardBtn.OnClickEvent += OnReward;
		}

		protected override void AdvertComplete()
		{
			if (OnRewardEvent != null) OnRewardEvent();
		}

		protected override void AdvertFail()
		{
			if (OnRewardFailEvent != null) OnRewardFailEvent();
		}

		protected override void DisplayReward()
		{
			rewardBtn.IsEnabled = true;
			rewardView.SetActive(true);
			timer.gameObject.SetActive(false);
		}

		protected override void DisplayTimeStart()
		{
			// With the button disabled, taps during the wait can't start another ad; DisplayReward
			// turns it back on.
			rewardBtn.IsEnabled = false;
			rewardView.SetActive(false);
			timer.gameObject.SetActive(true);
		}

		protected override void DisplayTime(int min, int sec)
		{
			timer.text = string.Format("{0:00}:{1:00}", min, sec);
		}
	}
}
