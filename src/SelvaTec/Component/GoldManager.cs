using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Player;
namespace SelvaTec.Component
{
	/// <summary>
	/// Gold view: shows the player's coins; AddCoinPlay and PayCoin change them at once and count the
	/// display to the new amount over a number of frames.
	/// </summary>
	public class GoldManager : MonoBehaviour
	{
		public Text goldText;

		private int viewCoin;
		private int speed = 1;

		#region 표시
		/// <summary>
		/// Zero shows the player's coins, as PowerManager does.
		/// </summary>
		public void UpdateView(int coin)
		{
			if (coin == 0) coin = PlayerDataManager.Instance.Coin;
			viewCoin = coin;
			goldText.text = viewCoin.ToString();
		}

		/// <summary>
		/// Shown, it starts from the player's coins (another view may have changed them while this one was hidden).
		/// </summary>
		public void Show()
		{
			UpdateView(0);
			goldText.color = new Color(goldText.color.r, goldText.color.g, goldText.color.b, 1f);
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void FadeOut()
		{
			StartCoroutine("FadeOutProc");
		}

		IEnumerator FadeOutProc()
		{
			Color c = goldText.color;
			for (float a = 1f; a > 0f; a -= 0.1f)
			{
				goldText.color = new Color(c.r, c.g, c.b, a);
				yield return null;
			}
			Hide();
		}
		#endregion

		#region 골드 변경
		public void AddCoin(int coin)
		{
			PlayerDataManager.Instance.AddCoin(coin);
			PlayerDataManager.Instance.Save();
			UpdateView(0);
		}

		public void AddCoinPlay(int coin)
		{
			AddCoinPlay(coin, 30);
		}

		/// <summary>
		/// step: the number of frames the display takes to reach the new amount.
		/// </summary>
		public void AddCoinPlay(int coin, int step)
		{
			PlayerDataManager.Instance.AddCoin(coin);
			PlayerDataManager.Instance.Save();
			countTo(step);
		}

		/// <summary>
		/// Refused when the player can't pay.
		/// </summary>
		public void PayCoin(int coin)
		{
			if (!PlayerDataManager.Instance.PayCoin(coin)) return;
			PlayerDataManager.Instance.Save();
			countTo(30);
		}

		private void countTo(int step)
		{
			speed = Mathf.Max(1, Mathf.Abs(PlayerDataManager.Instance.Coin - viewCoin) / step);
		}
		#endregion

		void Start()
		{
			UpdateView(0);
		}

		// 표시 금액을 매 프레임 speed만큼 실제 금액으로
		void Update()
		{
			int coin = PlayerDataManager.Instance.Coin;
			if (viewCoin == coin) return;
			viewCoin = viewCoin < coin ? Mathf.Min(viewCoin + speed, coin) : Mathf.Max(viewCoin - speed, coin);
			goldText.text = viewCoin.ToString();
		}
	}
}
