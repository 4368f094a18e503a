using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Component;
namespace SelvaTec.Common
{
	/// <summary>
	/// Alert popup (Common/AlertView): a confirm with OK and cancel, a message with OK, or a progress
	/// without buttons. The callback hears true for OK and false for cancel.
	/// </summary>
	public class AlertManager : MonoBehaviour
	{
		public delegate void AlertManagerDelegate(bool isOk);

		public static AlertManager Instance { get; private set; }

		public Text titleText;
		public Text messageText;
		public UIButton okBtn;
		public UIButton cancelBtn;

		private AlertManagerDelegate callback;
		private bool isMessage;
		private bool isCancelable;

		void Awake()
		{
			Instance = this;
			okBtn.OnClickEvent += OnOk;
			cancelBtn.OnClickEvent += OnCancel;
			gameObject.SetActive(false);
		}

		public bool IsVisible
		{
			get { return gameObject.activeSelf; }
		}

		#region 표시
		public void Confirm(string title, string message, AlertManagerDelegate callback)
		{
			open(title, message, callback, true);
			cancelBtn.Show();
		}

		public void Message(string message, AlertManagerDelegate callback)
		{
			open(string.Empty, message, callback, true);
			isMessage = true;
		}

		/// <summary>
		/// isCancelable: whether Cancel (the back key) may close the progress, calling back false.
		/// </summary>
		public void Progress(string message, bool isCancelable, AlertManagerDelegate callback)
		{
			open(string.Empty, message, callback, isCancelable);
			okBtn.Hide();
		}

		private void open(string title, string message, AlertManagerDelegate callback, bool isCancelable)
		{
			titleText.text = title;
			messageText.text = message;
			this.callback = callback;
			this.isCancelable = isCancelable;
			isMessage = false;
			okBtn.Show();
			cancelBtn.Hide();
			gameObject.SetActive(true);
		}
		#endregion

		#region 닫기
		public void Close()
		{
			callback = null;
			gameObject.SetActive(false);
		}

		// Back key: a message has only OK, so it answers as OK; a progress closes only when cancelable.
		public void Cancel()
		{
			if (isMessage) OnOk();
			else if (isCancelable) OnCancel();
		}

		private void OnOk()
		{
			answer(true);
		}

		private void OnCancel()
		{
			answer(false);
		}

		private void answer(bool isOk)
		{
			AlertManagerDelegate handler = callback;
			Close();
			if (handler != null) handler(isOk);
		}
		#endregion
	}
}
