/*
 * Drives the stage selection scene: it initialises the UI, binds each stage cell to saved stage
 * data, shows an ad, and sends title, shop and back-key requests to scene loads. FindStageItem
 * walks the Contents/StageGroup children of each page, locks or unlocks each StageItem and
 * subscribes to its selection event. A selection by name goes to GameStart, which stores the stage
 * in CommonState and loads its scene, but only if the stage is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;
using SelvaTec.Stage.UI;
using SelvaTec.Common;
using SelvaTec.Common.Data;

namespace SelvaTec.Director
{
	public class StageDirector : BaseDirector
	{
		public GameObject[] StageBase;
		public SpriteRenderer[] title;
		public SpriteRenderer[] background;
		public SpriteRenderer[] stageBackgroundEffect;
		public Camera mainCamera;
		public StageUIManager uiManager;

		List<StageItem> stageItemList;

		protected override void FirstRun ()
		{
			CommonAnalytics.Instance.StartStageStay();
		}

		protected override void Init ()
		{
			uiManager.Init();
			FindStageItem ();
			ShowAd();

			uiManager.OnGoMainEvent += UiManager_OnGoMainEvent;
			uiManager.OnGoShopEvent += UiManager_OnGoShopEvent;
		}

		private void UiManager_OnGoShopEvent () {
			LoadScene(CommonData.SCENE_TYPE.SHOP);
		}

		private void UiManager_OnGoMainEvent () {
			LoadScene(CommonData.SCENE_TYPE.TITLE);
		}

		private void FindStageItem(){
			int lastUnlockedPage = 0;
			stageItemList = new List<StageItem>();
			for (int i = 0, m = StageBase.Length; i < m; i++) {
				GameObject contents = StageBase [i].transform.Find ("Contents").gameObject;
				GameObject stageGroup = contents.transform.Find ("StageGroup").gameObject;
				// Stage numbering runs across pages: child j of page i maps to stage i ×
				// CHAPTER_SIZE + j, so page 2, child 3 is stage 2 × CHAPTER_SIZE + 3.
				int firstStageIdx = i * CommonStage.CHAPTER_SIZE;
				for (int j = 0, n = stageGroup.transform.childCount; j < n; j++) {
					int stageIdx = firstStageIdx + j;
					StageItem sItem = stageGroup.transform.GetChild (j).gameObject.GetComponent<StageItem> ();
					// A child without a StageItem is skipped but still uses up an index.
					if (sItem != null) {
						sItem.SetGroupIndex (i);
						stageItemList.Add (sItem);
						sItem.OnItemSelectedEvent += SItem_OnItemSelectedEvent;
						SelvaTec.Common.Data.Stage stage = CommonStage.Instance.GetSingleStage (stageIdx);
						bool isUnlock = ( stage != null && stage.IsUnlock );
						if (isUnlock) {
							// StageIndex is overwritten with the position inside the page, so the
							// cell shows j + 1 and numbering restarts at 1 on each page.
							stage.StageIndex = j;
							sItem.UnLock (stage);
							// Pages are visited in order, so this ends as the highest page index
							// that holds any unlocked stage.
							lastUnlockedPage = i;
                        } else {
							sItem.Lock ();
						}
					}
				}
			}

			// When LastPlayStage is -1, the page opened is the last one with an unlocked stage;
			// otherwise the stored value goes to SetStage as a page index.
			if (CommonState.LastPlayStage == -1) {
				uiManager.SetStage(lastUnlockedPage);
			} else {
				uiManager.SetStage(CommonState.LastPlayStage);
			}
		}

		private void SItem_OnItemSelectedEvent (string stageName) {
			// Empty names are ignored, so a cell left without a StageName does nothing when
			// pressed.
			if(!stageName.Equals(string.Empty)) GameStart(stageName);
		}

		public void OnGoMain () {
			LoadScene(CommonData.SCENE_TYPE.TITLE);
		}

		public void OnGoShop () {
			LoadScene(CommonData.SCENE_TYPE.SHOP);
		}

		private void GameStart(string stageName){
			SelvaTec.Common.Data.Stage stage = CommonStage.Instance.GetSingleStageByName (stageName);
			// A locked stage only plays the miss sound. An unlocked one may first show the front
			// ad when CommonState.StageAdvertie allows it. It then stores the stage in CommonState
			// and loads the scene named after it.
			if (stage.IsUnlock) {
				if (CommonState.StageAdvertie ()) {
					ShowFrontAd ();
				}
				EffectSoundManager.Instance.PlayButtonNormalSound ();
				CommonState.Game = CommonData.GAME.GAME;
				CommonState.LoadStage = stage;
				LoadScene (stage.Name, true);
			} else {
				EffectSoundManager.Instance.PlayButtonMissSound ();
			}
		}

		protected override void OnBackKeyEvent(){
			OnGoMain ();
		}
	}
}
