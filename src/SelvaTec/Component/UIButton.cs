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

		public bool IsEnabled { get; set; } = true;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsEnabled && OnClickEvent != null) OnClickEvent();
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
