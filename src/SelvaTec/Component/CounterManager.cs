/*
 * Play activates the counter and runs CountProc, which writes each number and raises
 * OnCountDownEvent before waiting a second; after the third wait it hides itself and then raises
 * OnCompleteEvent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace SelvaTec.Component
{
	/// <summary>
	/// Countdown 3, 2, 1: one tick a second, then OnCompleteEvent and the counter hides.
	/// </summary>
	public class CounterManager : MonoBehaviour
	{
		#region events
		public delegate void CounterManagerDelegate();
		public event CounterManagerDelegate OnCountDownEvent;
		public event CounterManagerDelegate OnCompleteEvent;
		#endregion

		public Text countText;

		public void Play()
		{
			gameObject.SetActive(true);
			// Activation comes first because Unity won't start a coroutine on an inactive object.
			StartCoroutine("CountProc");
		}

		IEnumerator CountProc()
		{
			for (int i = 3; i > 0; i--)
			{
				countText.text = i.ToString();
				if (OnCountDownEvent != null) OnCountDownEvent();
				yield return new WaitForSeconds(1f);
			}
			gameObject.SetActive(false);
			if (OnCompleteEvent != null) OnCompleteEvent();
		}
	}
}
