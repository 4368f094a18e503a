using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
namespace SelvaTec.Component
{
	/// <summary>
	/// Time attack timer: counts CommonState.TotalTime down while playing; shown on time-attack stages only.
	/// </summary>
	public class TimerManager : MonoBehaviour
	{
		#region events
		public delegate void TimerManagerDelegate();
		public event TimerManagerDelegate OnTimeOverEvent;
		#endregion

		public Text timeText;

		private float remain;
		private bool isPlay;
		private bool isPause;

		#region 초기화
		public void Init()
		{
			TimerInit();
			Show();
		}

		public void TimerInit()
		{
			remain = CommonState.TotalTime;
			isPlay = false;
			isPause = false;
			display();
		}
		#endregion

		#region 제어
		public void Play()
		{
			isPlay = CommonState.IsTimeAttack;
		}

		public void Stop()
		{
			isPlay = false;
		}

		public void TimerPause(bool isPause)
		{
			this.isPause = isPause;
		}

		public void Show()
		{
			gameObject.SetActive(CommonState.IsTimeAttack);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
		#endregion

		/// <summary>
		/// Time left at or above Star3TimeLimit gives three stars, at or above Star2TimeLimit two, else one.
		/// </summary>
		public CommonData.SCORE Score
		{
			get
			{
				if (remain <= 0f) return CommonData.SCORE.SCORE_0;
				if (remain >= CommonState.Star3TimeLimit) return CommonData.SCORE.SCORE_100;
				if (remain >= CommonState.Star2TimeLimit) return CommonData.SCORE.SCORE_80;
				return CommonData.SCORE.SCORE_60;
			}
		}

		void Update()
		{
			if (!isPlay || isPause) return;
			remain -= Time.deltaTime;
			if (remain <= 0f)
			{
				remain = 0f;
				isPlay = false;
			}
			display();
			if (remain == 0f && OnTimeOverEvent != null) OnTimeOverEvent();
		}

		// Shows the time left (mm:ss, seconds rounded up)
		private void display()
		{
			int t = Mathf.CeilToInt(remain);
			timeText.text = string.Format("{0:00}:{1:00}", t / 60, t % 60);
		}
	}
}
