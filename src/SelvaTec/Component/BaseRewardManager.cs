using System;
using System.Collections;
using UnityEngine;
using SelvaTec.Advertie;
namespace SelvaTec.Component
{
	/// <summary>
	/// Base of the ad rewards: a tap plays a rewarded ad; a watched ad gives the reward and starts a wait of
	/// TermMinute minutes, kept across restarts under a PlayerPrefs key per subclass.
	/// </summary>
	public class BaseRewardManager : MonoBehaviour
	{
		public int TermMinute = 30;

		// 남은 대기 시간 (초)
		private int remain;

		private string key
		{
			get { return "REWARD_END_" + GetType().Name; }
		}

		void Start()
		{
			init();
			// The saved end is a wall-clock time, so the wait goes on while the game is closed.
			remain = (int)Math.Max(0, (long.Parse(PlayerPrefs.GetString(key, "0")) - DateTime.UtcNow.Ticks) / TimeSpan.TicksPerSecond);
			StartCoroutine(waitProc());
		}

		#region 보상
		public void OnReward()
		{
			RewardADManager.Instance.OnAdResultEvent += Instance_OnAdResultEvent;
			RewardADManager.Instance.ShowRewardedAd(RewardADManager.ADTYPE.RESULT_BONUS);
		}

		private void Instance_OnAdResultEvent(ADState.STATE state)
		{
			if (state != ADState.STATE.FINISH)
			{
				AdvertFail();
				return;
			}
			remain = TermMinute * 60;
			PlayerPrefs.SetString(key, DateTime.UtcNow.AddMinutes(TermMinute).Ticks.ToString());
			AdvertComplete();
			StartCoroutine(waitProc());
		}

		IEnumerator waitProc()
		{
			if (remain > 0)
			{
				DisplayTimeStart();
				while (remain > 0)
				{
					DisplayTime(remain / 60, remain % 60);
					yield return new WaitForSeconds(1f);
					remain--;
				}
				PlayerPrefs.DeleteKey(key);
			}
			DisplayReward();
		}
		#endregion

		#region 재정의
		protected virtual void init() { }
		protected virtual void AdvertComplete() { }
		protected virtual void AdvertFail() { }
		protected virtual void DisplayReward() { }
		protected virtual void DisplayTimeStart() { }
		protected virtual void DisplayTime(int min, int sec) { }
		#endregion
	}
}
