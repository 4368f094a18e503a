using UnityEngine;
using UnityEngine.EventSystems;
namespace SelvaTec.Component
{
	/// <summary>
	/// Touch button: a tap raises OnClickEvent while the button is enabled.
	/// </summary>
	public class UIButton : MonoBehaviour, IPointerClickHandler
	{
		#region events
		public delegate void UIButtonDelegate();
		public event UIButtonDelegate OnClickEvent;
		#endregion

		private bool isEnabled = true;

		public bool IsEnabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (isEnabled && OnClickEvent != null) OnClickEvent();
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
