/*
 * Load shows the object, remembers the scene name and plays the fade-in. OnFadeInComplete then
 * loads that scene, so it relies on Load having run first. UnLoad plays the fade-out, and
 * OnFadeOutComplete hides the object again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace SelvaTec.Component
{
	public class StageLoaderManager : MonoBehaviour
	{
		public Animator ani;
		private string loadSceneName;
		
		public void Load(string scene)
		{
			Debug.Log("로딩.. : " + scene);
			this.gameObject.SetActive(true);
			loadSceneName = scene;
			ani.Play("LoadCarFadeIn");
		}
		public void UnLoad()	
		{
			this.gameObject.SetActive(true);
			ani.Play("LoadCarFadeOut");
		}
		public void OnFadeInComplete()
		{
			SceneManager.LoadScene(loadSceneName);
		}
		public void OnFadeOutComplete()
		{
			this.gameObject.SetActive(false);
		}

	}
}
