using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SelvaTec.Common;
namespace SelvaTec.Component
{
	/// <summary>
	/// Promotion banner: LoadBanner shows the banner CommonState.DisplayBanner picks; a tap runs the launch
	/// callbacks and opens its page.
	/// </summary>
	public class BannerDirector : MonoBehaviour, IPointerClickHandler
	{
		#region events
		public delegate void BannerDirectorDelegate();
		private event BannerDirectorDelegate OnBannerLaunchEvent;
		#endregion

		public Image bannerImage;
		public Sprite[] BannerList;

		public void AddBannerLaunchEvent(BannerDirectorDelegate callback)
		{
			OnBannerLaunchEvent += callback;
		}

		public void LoadBanner()
		{
			bannerImage.sprite = BannerList[CommonState.DisplayBanner];
			gameObject.SetActive(true);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (OnBannerLaunchEvent != null) OnBannerLaunchEvent();
			CommonUtil.ConnectToWOB(-1);
		}
	}
}
