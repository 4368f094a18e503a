using UnityEngine;
using SelvaTec.Common;
namespace SelvaTec.Component
{
	/// <summary>
	/// 리뷰 요청 팝업: opens on every ReviewTerm-th clear until the player rates or declines (kept in PlayerPrefs).
	/// </summary>
	public class ReviewManager : MonoBehaviour
	{
		const string COUNT_KEY = "REVIEW_CLEAR_COUNT";
		const string DONE_KEY = "REVIEW_DONE";

		public int ReviewTerm = 10;
		public string StoreURL = "https://example.com/app";

		public bool Show()
		{
			int count = PlayerPrefs.GetInt(COUNT_KEY, 0) + 1;
			PlayerPrefs.SetInt(COUNT_KEY, count);
			if (PlayerPrefs.GetInt(DONE_KEY, 0) == 1 || count % ReviewTerm != 0) return false;
			gameObject.SetActive(true);
			return true;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		#region 버튼
		// 평가하기: opens the store page and never asks again
		public void OnReview()
		{
			Application.OpenURL(StoreURL);
			OnNever();
		}

		// 다음에
		public void OnLater()
		{
			Hide();
			// The prompt is closed, so the back key leaves the result as GameDirector does after Hide.
			CommonState.PlayState = CommonData.GAME_STATE.RESULT;
		}

		// 다시 묻지 않기
		public void OnNever()
		{
			PlayerPrefs.SetInt(DONE_KEY, 1);
			OnLater();
		}
		#endregion
	}
}
