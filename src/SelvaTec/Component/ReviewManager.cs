using UnityEngine;
namespace SelvaTec.Component
{
	/// <summary>
	/// Review request popup: opens on every ReviewTerm-th clear (the count is kept in PlayerPrefs).
	/// </summary>
	public class ReviewManager : MonoBehaviour
	{
		const string COUNT_KEY = "REVIEW_CLEAR_COUNT";

		public int ReviewTerm = 10;

		public bool Show()
		{
			int count = PlayerPrefs.GetInt(COUNT_KEY, 0) + 1;
			PlayerPrefs.SetInt(COUNT_KEY, count);
			if (count % ReviewTerm != 0) return false;
			gameObject.SetActive(true);
			return true;
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
