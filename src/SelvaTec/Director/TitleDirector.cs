/*
 * Runs the title scene. On first run it picks title sprites for the current language. Init wires
 * UI buttons, game-service sign-in and cloud callbacks, purchase-restore callbacks and banner
 * handling, then counts one play. Buttons load the stage, shop or multiplayer lobby scenes, open
 * service screens or external links, or show an embedded web view. Restore shows a progress alert,
 * asks CommonIAP to restore, records the returned products, saves, and swaps the alert for a
 * result message. The back key closes the topmost open layer before falling back to exiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SelvaTec.Common;
using SelvaTec.Common.Data;
using SelvaTec.Title.UI;
using SelvaTec.Title.Ani;
using SelvaTec.IAP;
using SelvaTec.Service;
using SelvaTec.Player;
using SelvaTec.Component;
using System.Text;

namespace SelvaTec.Director
{
    public class TitleDirector : BaseDirector
    {
        public UIManager uiManager;
        public TitleAniManager aniManager;
        public WebViewObject webView;

        public Animator TitleAni;

        /// <summary>
        /// Title1Lang and Title2Lang are indexed by the value chosen in FirstRun (0, 1 or 2), so
        /// each array needs at least three sprites.
        /// </summary>
        public SpriteRenderer Title1, Title2;
        public Sprite[] Title1Lang;
        public Sprite[] Title2Lang;

        public BannerDirector BDirector;

        protected override void FirstRun()
        {
            // Any language other than KOR or JPN keeps index 0. For example, JPN gives 2, so the
            // third sprite of each array is used.
            int lang = 0;

            switch(CommonLanguage.Language)
            {
                case CommonData.Language.KOR:
                    lang = 1;
                    break;
                case CommonData.Language.JPN:
                    lang = 2;
                    break;
            }

            Title1.sprite = Title1Lang[lang];
            Title2.sprite = Title2Lang[lang];

            // The animator's Nation parameter is set to 1 whatever index was chosen above.
            TitleAni.SetInteger("Nation", 1);
        }

        protected override void Init()
        {
            PlayerDataManager.Instance.PlayCountCheck();

            // Each entry to the title clears the network game type, so no earlier match mode
            // carries over.
            CommonState.NetGameType = CommonNetData.GAME.NONE;

            initUI();
            initEvent();

            initGameService();

            // Marks that a banner has run, so the title-complete handler below skips loading
            // another one.
            BDirector.AddBannerLaunchEvent(() => {
                CommonState.RunBanner = true;
            });

            CommonIAP.Instance.ReleaseEvent();
            CommonIAP.Instance.OnRestoreEvent += Instance_OnRestoreEvent;
            CommonIAP.Instance.OnRestoreFailEvent += Instance_OnRestoreFailEvent;

            // When the title animation finishes, a banner is loaded only if none has run yet.
            aniManager.OnTitleCompleteEvent += () => {
                if (!CommonState.RunBanner) {
                    BDirector.LoadBanner();
                }
            };

            // GamePlayCheck is shared state, so the play count is added only once while the flag
            // stays set, even when the title is entered again through OnReload.
            if (!CommonState.GamePlayCheck) {
                CommonState.GamePlayCheck = true;

                PlayerDataManager.Instance.AddPlayCount();
            }
        }

        private void Instance_OnRestoreFailEvent(string code)
        {
            // The progress alert opened by UiManager_OnRestoreEvent is closed at once and replaced
            // with the failure message; the error code is not used.
            AlertManager.Instance.Close();
            AlertManager.Instance.Message(CommonLanguage.Instance.Message(CommonLanguage.WORD.TITLE_RESTORE_FAIL), null);
        }

        private void Instance_OnRestoreEvent(List<string> itemList)
        {
            // A null list skips both the purchase updates and the save, but the delayed alert swap
            // below still runs. An empty list saves with no changes.
            if(itemList != null)
            {
                for(int i=0, length = itemList.Count; i<length; i++)
                {
                    // Only the segment after the last dot is used. For example, "x.y.car25" gives
                    // "car25", which becomes "Car25"; an id with no dots is used whole.
                    string[] item = itemList[i].Split('.');
                    string product = item[item.Length - 1];

                    // "adfree" grants three fixed car purchases and turns on ad removal instead of
                    // recording a purchase under its own name.
                    if("adfree".Equals(product)) {
                        PlayerDataManager.Instance.SetPurchase("Car25", CommonData.PurchaseType.IN_APP);
                        PlayerDataManager.Instance.SetPurchase("Car28", CommonData.PurchaseType.IN_APP);
                        PlayerDataManager.Instance.SetPurchase("Car33", CommonData.PurchaseType.IN_APP);
                        PlayerDataManager.Instance.IsRemoveAD = true;
                    } else {
                        // Replace is case-sensitive and changes every "car" in the segment, not
                        // just the first.
                        product = product.Replace("car", "Car");
                        PlayerDataManager.Instance.SetPurchase(product, CommonData.PurchaseType.IN_APP);
                    }
                }

                // One save covers all products in the list.
                PlayerDataManager.Instance.Save();
            }

            // The coroutine is started by name, so renaming AlertCloseDelay would stop the
            // completion alert without a compile error.
            StartCoroutine("AlertCloseDelay");
    
        }

        IEnumerator AlertCloseDelay()
        {
            // After one second, the progress alert from the restore request is replaced with the
            // completion message.
            yield return new WaitForSeconds(1f);

            AlertManager.Instance.Close();
            AlertManager.Instance.Message(CommonLanguage.Instance.Message(CommonLanguage.WORD.TITLE_RESTORE_COMPLETE), null);
        }

        void initUI()
        {
            uiManager.Init();
        }

        void initEvent()
        {
            uiManager.OnSingleEvent += UiManager_OnSingleEvent;
            uiManager.OnStartEvent += UiManager_OnStartEvent;
            uiManager.OnShopEvent += UiManager_OnShopEvent;
            uiManager.OnLeaderboardEvent += UiManager_OnLeaderboardEvent;
            uiManager.OnAchievementEvent += UiManager_OnAchievementEvent;

            uiManager.OnWobDownEvent += UiManager_OnWobDownEvent;

            uiManager.OnChefDownEvent += UiManager_OnChefDownEvent;

            uiManager.OnBlogEvent += UiManager_OnBlogEvent;

            uiManager.OnHeroCEvent += UiManager_OnHeroCEvent;

            uiManager.OnRestoreEvent += UiManager_OnRestoreEvent;
        }

        private void UiManager_OnRestoreEvent()
        {
            // The progress alert opened here is closed by either Instance_OnRestoreEvent or
            // Instance_OnRestoreFailEvent.
            AlertManager.Instance.Progress(CommonLanguage.Instance.Message(CommonLanguage.WORD.TITLE_RESTORE_MESSAGE), false, null);

            CommonIAP.Instance.Restore();
        }

        private void UiManager_OnBlogEvent()
        {
            Debug.Log("블로그..블로그를 보자!");

            // The UI side of the web view is switched on here and switched off again in
            // OnWebClose, which the back key also calls.
            uiManager.SetWebView(true);
            webView.Init((msg) => {
                Debug.Log("init > " + msg);
            }, false);

            // The margins are in left, top, right, bottom order, leaving 120 at the top, where the
            // title UI stays visible.
            webView.SetMargins(30, 120, 30, 30);
            webView.LoadURL("http://blog.example/");
            webView.SetVisibility(true);
        }

        private void UiManager_OnChefDownEvent()
        {
            CommonUtil.ConnectToChef();
        }

        private void UiManager_OnWobDownEvent()
        {
            CommonUtil.ConnectToWOB(1);
        }

        private void UiManager_OnHeroCEvent()
        {
            CommonUtil.ConnectToWOB(0);
        }


        private void AniManager_OnShowMenuEvent()
        {
            uiManager.ButtonVisible(true);
        }

        private void AniManager_OnAniCompleteEvent()
        {
        }

        private void UiManager_OnAchievementEvent()
        {
            GameServiceManager.Instance.ShowAchievement();
        }

        private void UiManager_OnLeaderboardEvent()
        {
            GameServiceManager.Instance.ShowLeaderBoard();
        }

        private void UiManager_OnShopEvent()
        {
            OnGoShop();

            CommonState.LoadTime = Time.time;
        }

        private void UiManager_OnSingleEvent()
        {
            SingleGame();
        }

        /// <summary>
        /// Resets the network type before loading the stage. OnStart loads the same scene without
        /// this reset.
        /// </summary>
        private void SingleGame()
        {
            CommonState.NetGameType = CommonNetData.GAME.NONE;

            LoadScene(CommonData.SCENE_TYPE.STAGE);
        }

        private void UiManager_OnStartEvent()
        {
            OnMultiPlay();
        }

        void initGameService()
        {
            GameServiceManager.Instance.OnSigninCompleteEvent += Instance_OnSigninCompleteEvent;
            GameServiceManager.Instance.OnSaveCompleteEvent += Instance_OnSaveCompleteEvent;
            GameServiceManager.Instance.OnSaveErrorEvent += Instance_OnSaveErrorEvent;

            GameServiceManager.Instance.OnLoadCompleteEvent += Instance_OnLoadCompleteEvent;
            GameServiceManager.Instance.OnLoadErrorEvent += Instance_OnLoadErrorEvent;

            // All handlers are attached before the service starts, so callbacks raised during
            // start-up are not missed.
            GameServiceManager.Instance.InitService();
        }

        private void Instance_OnSigninCompleteEvent(bool success)
        {
            Debug.Log("로그인됨..");
            // FirstRunCheck runs whatever the success flag reports.
            CommonState.FirstRunCheck();
        }

        private void Instance_OnLoadErrorEvent()
        {
            Debug.Log("읽어오기 에러..");
        }

        private void Instance_OnLoadCompleteEvent(byte[] data)
        {
            Debug.Log("읽기 완료..");

            // The cloud payload is decoded to text, parsed as CloudData, and then split so that
            // stage data and player data update their own managers.
            string stringData = Encoding.Default.GetString(data);

            Debug.Log("Data : " + stringData);

            CloudData cloud = JsonUtility.FromJson<CloudData>(stringData);

            CommonStage.Instance.UpdateData(cloud.StageData);
            PlayerDataManager.Instance.UpdatePlayerData(cloud.PlayerData);
        }

        private void Instance_OnSaveErrorEvent()
        {
            Debug.Log("저장하기 에러..");
        }

        private void Instance_OnSaveCompleteEvent()
        {
            Debug.Log("읽기 완료..");
        }

        public void OnStart()
        {
            Debug.Log("시작");

            LoadScene(CommonData.SCENE_TYPE.STAGE);
        }

        public void OnGoShop()
        {
            LoadScene(CommonData.SCENE_TYPE.SHOP);
        }

        public void OnMultiPlay()
        {
            CommonState.NetGameType = CommonNetData.GAME.NONE;

            LoadScene(CommonData.SCENE_TYPE.MULTI_ROBBY);
        }

        public void OnBonus()
        {
            int r = Random.Range(1, 10);

            PlayerDataManager.Instance.AddBonus("Car32");
            PlayerDataManager.Instance.AddBonus("Car30");
            PlayerDataManager.Instance.AddBonus("Car29");
            PlayerDataManager.Instance.AddBonus("Car28");
            PlayerDataManager.Instance.AddBonus("Car25");
        }

        public void OnCloudTest()
        {
            GameServiceManager.Instance.ShowCloudSave();
        }

        public void OnSave()
        {
            PlayerDataManager.Instance.GetSaveJson();
        }

        public void OnLoad()
        {
            // The result arrives asynchronously through Instance_OnLoadCompleteEvent or
            // Instance_OnLoadErrorEvent, which initGameService attached.
            GameServiceManager.Instance.LoadFromCloud("STOP_MINICARS_CLOUD_DATA");
        }

        protected override void OnBackKeyEvent()
        {
            // Each press handles only the topmost layer, in this order: alert, web view, more
            // panel, option panel. Exit is reached only when none of them is open.
            if (AlertManager.Instance.IsVisible)
            {
                AlertManager.Instance.Cancel();
            }
            else if(webView.GetVisibility())
            {
                OnWebClose();
            }
            else if (uiManager.State == UIManager.UIState.MORE)
            {
                uiManager.CloseMore();
            } 
            else if(uiManager.State == UIManager.UIState.OPTION)
            {
                uiManager.CloseOption();
            }
            else
            {
                Exit();
            }
        }

        public void OnWebClose()
        {
            uiManager.SetWebView(false);
            webView.SetVisibility(false);
        }

        protected override void Release()
        {
            // Counterpart to initGameService; the UI, IAP and animation subscriptions made in Init
            // are not touched here.
            GameServiceManager.Instance.ReleaseEvent();
        }

        public void OnReload()
        {
            // Reloading the title runs Init again, which resubscribes the handlers; the play count
            // is protected by GamePlayCheck.
            LoadScene(CommonData.SCENE_TYPE.TITLE);
        }
    }
}
