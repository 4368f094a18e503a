using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using SelvaTec.Common;
namespace SelvaTec.Component
{
	/// <summary>
	/// Scene loader (Common/Loader): each scene holds its own loader, so the one of the new scene raises
	/// OnLoadCompleteEvent a frame after it starts.
	/// </summary>
	public class LoaderManager : MonoBehaviour
	{
		#region events
		public delegate void LoaderManagerDelegate();
		public event LoaderManagerDelegate OnLoadCompleteEvent;
		#endregion

		public GameObject loaderView;

		private string nextScene;

		void Start()
		{
			loaderView.SetActive(false);
			StartCoroutine(loadCompleteProc());
		}

		IEnumerator loadCompleteProc()
		{
			yield return null;
			if (OnLoadCompleteEvent != null) OnLoadCompleteEvent();
		}

		public void LoadScene(string scene, bool useLoaderUI = true)
		{
			CommonState.OldScene = SceneManager.GetActiveScene().name;
			nextScene = scene;
			if (useLoaderUI) loaderView.SetActive(true);
			GoNextScene();
		}

		public void GoNextScene()
		{
			SceneManager.LoadScene(nextScene);
		}
	}
}
