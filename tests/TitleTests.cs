// The start and the title screen, each run from the start.
using System.Globalization;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Director;
using SelvaTec.Player;
using SelvaTec.Sound;
using SelvaTec.Title.Ani;
using UnityEngine;
using UnityEngine.Store;
using Xunit;
using W = SelvaTec.Common.CommonLanguage.WORD;
using S = SelvaTec.Title.UI.UIManager.UIState;

/// <summary>
/// Runs the title scene from the start through the harness's commands (taps, sends, back presses
/// and waits) and checks the outcome in three places: the rendered screen text, the saved data and
/// the game's log. Director, Screen and Music are looked up again on each access, so they follow
/// the scene after NewRun, Restart or a reload. Log returns only the text logged while its commands
/// ran. The tests cover the language title and play count, sound options, restoring purchases from
/// a simulated store, the menu buttons, the order in which the back key closes things, the cheat
/// panel, the title animation and banner, and the road and stage loader.
/// </summary>
public class TitleTests : GameTest
{
    static TitleDirector Director => UnityEngine.Object.FindObjectOfType<TitleDirector>();
    /// <summary>
    /// Inside this class, Screen is the shown screen's text and hides UnityEngine.Screen.
    /// </summary>
    static string Screen => Play.Host.Show();
    static bool Music => SoundManager.Instance.lobbyBGM.isPlaying;

    /// <summary>What the game logged while the commands ran.</summary>
    string Log(params string[] commands)
    {
        // The log length before the commands is recorded, so Substring returns only the newly
        // added text; this relies on the log only being appended to.
        int from = Logged.ToString().Length;
        Run(commands);
        return Logged.ToString().Substring(from);
    }

    [Fact]
    public void StartShowsTheTitleOfTheLanguagePlaysMusicAndCountsOnePlayPerRun()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR"); // a device in Korean
        // Each of the two fresh runs adds exactly one play (count 1, then 2), and a title reload
        // within a run adds none.
        for (int i = 1; i <= 2; i++)
        {
            NewRun("Title");
            Run("wait 3");
            Assert.Contains("Title1 <Title1Lang1>", Screen);
            Assert.Contains("Title2 <Title2Lang1>", Screen);
            Assert.Equal(1, Director.TitleAni.GetInteger("Nation"));
            Assert.True(Music);
            Assert.Equal(i, Saved.PlayCount);
            Run("send TitleDirector OnReload", "wait 1");
            Assert.Equal(i, Saved.PlayCount);
        }
    }

    [Fact]
    public void OptionsToggleMusicAndEffectsKeptAfterARestart()
    {
        StartAt("Title");
        // The three-second wait lets the intro finish before the options panel opens.
        Run("wait 3", "tap optionBtn");
        Assert.Equal(S.OPTION, Director.uiManager.State);
        Assert.Contains("VersionText \"" + CommonState.VERSION + "\"", Screen);
        Run("tap bgmBtn", "tap effectBtn");
        Assert.False(Music);
        Assert.Contains("bgmIcon <Image/Button/BT_soundoff>", Screen);
        Assert.Contains("effectIcon <Image/Button/BT_soundoff>", Screen);
        // OK closes the panel and returns the UI to NONE; the next run shows that both switches
        // were saved.
        Run("tap okBtn");
        Assert.DoesNotContain("optionManager", Screen);
        Assert.Equal(S.NONE, Director.uiManager.State);
        NewRun("Title");
        Assert.False(Music);
        Assert.False(CommonState.EFFECTState);
        Run("tap optionBtn");
        Assert.Contains("bgmIcon <Image/Button/BT_soundoff>", Screen);
        // Tapping both buttons again turns music and effects back on.
        Run("tap bgmBtn", "tap effectBtn");
        Assert.True(Music);
        Assert.True(CommonState.EFFECTState);
        Assert.Contains("effectIcon <Image/Button/BT_soundon>", Screen);
    }

    [Fact]
    public void RestoreShowsProgressThenItsResultAndAppliesTheStoresProducts()
    {
        StartAt("Title");
        // The progress message is shown at 0.9 seconds and the result by 1.1, so the restore
        // completes between the two.
        Run("tap optionBtn", "tap restoreBtn", "wait 0.9");
        Assert.Contains(Say(W.TITLE_RESTORE_MESSAGE), Screen);
        Run("wait 0.2");
        Assert.Contains(Say(W.TITLE_RESTORE_COMPLETE), Screen);
        Run("tap AlertView(Clone)/okBtn");
        Assert.False(AlertManager.Instance.IsVisible);
        Assert.False(PlayerDataManager.Instance.IsPurchased("Car25"));

        // The next restore fails with code E1, which brings up the failure message instead of the
        // completion message.
        AppStore.FailNextRestore("E1");
        Run("tap restoreBtn", "wait 0.1");
        Assert.Contains(Say(W.TITLE_RESTORE_FAIL), Screen);
        Run("tap AlertView(Clone)/okBtn");

        // Once the store holds the car product, a restore marks Car25 as purchased but does not
        // remove ads.
        AppStore.Give("app.example.car25");
        Run("tap restoreBtn", "wait 1.1");
        Assert.True(PlayerDataManager.Instance.IsPurchased("Car25"));
        Assert.False(PlayerDataManager.Instance.IsRemoveAD);
        AppStore.Give("app.example.adfree");
        Run("tap restoreBtn", "wait 1.1");
        // The restart shows that the restored state was saved: ads are removed and the saved
        // entries for Car25, Car28 and Car33 are all of the in-app type.
        Restart();
        Assert.True(PlayerDataManager.Instance.IsRemoveAD);
        foreach (string car in new[] { "Car25", "Car28", "Car33" })
            Assert.Equal(CommonData.PurchaseType.IN_APP, Saved.Cars.Find(c => c.Model == car).Type);
    }

    [Fact]
    public void MenuLeadsToTheScreensTheServiceAndThePages()
    {
        StartAt("Title");
        Run("tap singleBtn");
        Assert.Equal("Stage", Scene);
        // Leaving for the stage screen records Title as the previous scene.
        Assert.Equal("Title", CommonState.OldScene);
        StartAt("Title");
        Run("send TitleDirector OnStart");
        Assert.Equal("Stage", Scene);
        StartAt("Title");
        Run("tap shopBtn");
        Assert.Equal("Shop", Scene);

        StartAt("Title");
        // One log covers every tap: the start button's multiplayer scene fails to load and the
        // game stays on Title, and the three more-games buttons open their pages in tap order.
        string log = Log("tap startBtn", "wait 1", "tap leaderboardBtn", "tap achievementBtn",
            "tap moreBtn", "tap wobBtn", "tap chefBtn", "tap heroCBtn");
        Assert.Contains("Error: Scene 'MultiRobby'", log);
        Assert.Equal("Title", Scene);
        Assert.Contains("Social: leaderboard screen", log);
        Assert.Contains("Social: achievements screen", log);
        Assert.Contains("OpenURL: https://apps.example/app2\nOpenURL: https://apps.example/app3\nOpenURL: https://apps.example/app1", log);
        Run("tap blogBtn");
        Assert.Contains("<web http://blog.example/>", Screen);
        Assert.True(Director.uiManager.webViewFrame.activeSelf);
    }

    [Fact]
    public void BackClosesAlertWebViewMoreAndOptionsInTurnThenAsksToQuit()
    {
        StartAt("Title");
        // Back is ignored while the restore progress alert is up; after it resolves, back closes
        // the result alert and leaves the options open.
        Run("tap optionBtn", "tap restoreBtn", "back");
        Assert.True(AlertManager.Instance.IsVisible); // a progress can't be cancelled
        Run("wait 1", "back");
        Assert.False(AlertManager.Instance.IsVisible);
        Assert.Equal(S.OPTION, Director.uiManager.State);
        Run("back");
        Assert.Equal(S.NONE, Director.uiManager.State);
        // Back closes the web view before the More panel, then the panel, and only then asks to
        // quit.
        Run("tap moreBtn", "tap blogBtn", "back");
        Assert.DoesNotContain("<web", Screen);
        Assert.False(Director.uiManager.webViewFrame.activeSelf);
        Assert.Equal(S.MORE, Director.uiManager.State);
        Run("back");
        Assert.Equal(S.NONE, Director.uiManager.State);
        Run("back");
        Assert.Contains(Say(W.COMMON_EXIT), Screen);
        Run("back"); // the back key cancels the question
        Assert.False(AlertManager.Instance.IsVisible);
        // Both back and Cancel dismiss the quit question; only OK requests the quit.
        Run("back", "tap cancelBtn", "wait 1");
        Assert.False(AlertManager.Instance.IsVisible);
        Assert.False(Application.QuitRequested);
        Run("back", "tap okBtn");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void CheatButtonsChangeTheDataAsNamedAndSaveWhereTheySave()
    {
        StartAt("Title");
        // The cheat panel is hidden by default, so Find sees nothing until the panel's object is
        // activated through its parent.
        Assert.Null(Find("CheatPanel"));
        Find("UIView").transform.Find("CheatPanel").gameObject.SetActive(true); // a developer build opens it
        void Cheat(string m) => Run("send CheatPanel " + m);
        // From zero coins: +500 − 200 = 300, then OnAddGold adds 1000 for a total of 1300; both
        // init cheats reset coins to 0.
        Cheat("OnAddCoin 500"); Cheat("OnRemoveCoin 200"); Cheat("OnAddGold");
        Assert.Equal(1300, PlayerDataManager.Instance.Coin);
        Cheat("OnInitGold");
        Assert.Equal(0, PlayerDataManager.Instance.Coin);
        Cheat("OnAddGold"); Cheat("OnInitCoin");
        Assert.Equal(0, PlayerDataManager.Instance.Coin);

        string[] chapter = { "Desk", "Table", "Ground", "Beach" };
        // Checks all 20 stages of chapter c, indices c*20 to c*20+19, where the last one (i % 20
        // == 19) carries its own level; chapter 1, for example, covers 20 to 39 with 39 last.
        void Stages(int c, int level, int last, bool perfect)
        {
            for (int i = c * 20; i < c * 20 + 20; i++)
            {
                var s = CommonStage.Instance.GetSingleStage(i);
                Assert.True(s.IsUnlock);
                Assert.Equal(i % 20 == 19 ? last : level, s.ClearLevel);
                Assert.Equal(perfect, s.PerfectClear);
            }
        }
        for (int c = 0; c < 4; c++)
        {
            // The reward cheat gives three stars everywhere but the chapter's last stage (0), the
            // one-star cheat gives 1 everywhere, and the full clear's result of three stars with a
            // perfect clear is checked after the restart.
            Cheat("On" + chapter[c] + "RewardClear");
            Stages(c, 3, 0, false);
            Cheat("On" + chapter[c] + "Star1Clear");
            Stages(c, 1, 1, false);
            Cheat("On" + chapter[c] + "FullClear");
        }
        Cheat("OnAllCarUnlock"); Cheat("OnRemoveAD");
        Restart();
        for (int c = 0; c < 4; c++) Stages(c, 3, 3, true);
        Assert.Contains(CommonData.ACHIEVEMENT.ACHIEVEMENT_104, Saved.Achievements); // 240 stars counted
        Assert.Contains(CommonData.ACHIEVEMENT.ACHIEVEMENT_106, Saved.Achievements); // 80 perfect
        Assert.All(CommonCarManager.Instance.Cars, car => Assert.True(PlayerDataManager.Instance.IsPurchased(car.Model)));
        Assert.True(PlayerDataManager.Instance.IsRemoveAD);

        // Resetting cars leaves one saved car; the purchasable-car cheat adds more, and the full
        // reset returns to one.
        Cheat("OnInitCar"); Cheat("OnInitAD");
        Restart();
        Assert.Single(Saved.Cars);
        Assert.False(PlayerDataManager.Instance.IsRemoveAD);
        Cheat("OnCanPurchaseCarUnlock");
        Assert.True(Saved.Cars.Count > 1);
        Cheat("OnAllInit");
        Assert.Single(Saved.Cars);
        Cheat("OnClose");
        Assert.Null(Find("CheatPanel"));
    }

    [Fact]
    public void TitleAnimationSoundsFollowTheEffectsAndTheBannerComesAfterIt()
    {
        // The effect state is updated before the first run and again before the reload; the first
        // run's sounds are all silent and the second's all play.
        CommonState.UpdateEffectState();
        StartAt("Title");
        Run("wait 3");
        var ani = Get<SelvaTec.Title.TitleAniManager>("TitleAni");
        // The local function reads ani when it is called, so assigning ani again after the reload
        // makes it check the new manager's sounds.
        AudioSource[] sounds() => new[] { ani.carEffectSound, ani.titlePopupSound,
            ani.GetComponent<TitleAniManager>().BoxSound, EffectSoundManager.Instance.buttonPopupSound, Get<CarAniManager>("Cars").sound };
        Assert.All(sounds(), s => Assert.False(s.isPlaying));
        Assert.Contains("bannerImage <BannerList" + CommonState.DisplayBanner + ">", Screen);
        // The banner shows image number DisplayBanner, and tapping it opens the app link numbered
        // one higher.
        Assert.Contains("OpenURL: https://apps.example/app" + (CommonState.DisplayBanner + 1), Log("tap Banner"));

        CommonState.UpdateEffectState();
        Run("send TitleDirector OnReload", "wait 3");
        ani = Get<SelvaTec.Title.TitleAniManager>("TitleAni");
        Assert.All(sounds(), s => Assert.True(s.isPlaying));
        CarAniManager cars = Get<CarAniManager>("Cars");
        Assert.All(new[] { cars.Car11, cars.Car40, cars.Car29, cars.Car47 }, c => Assert.Equal("running", c.AnimationName));
        Assert.Null(Find("Banner")); // launched once: not shown again this run
    }

    [Fact]
    public void RoadScrollsAtItsSpeedAndTheStageLoaderFadesOutAndLoads()
    {
        StartAt("Title");
        Material road = Get<SpriteRenderer>("Road").sharedMaterial;
        // Speed expects the texture's y offset to equal the elapsed time times the speed, wrapped
        // into [0, 1) and compared to four decimals; at speed 0.5 and time 3.2 this gives 0.6.
        void Speed(float s) => Assert.Equal(Mathf.Repeat(Time.time * s, 1), road.GetTextureOffset("_MainTex").y, 4);
        Run("wait 0.5");
        Speed(0.5f);
        Run("send Road SpeedUP");
        Speed(2f);
        // After SpeedDown the 0.2-second wait lets the road return to its base speed of 0.5.
        Run("send Road SpeedDown", "wait 0.2");
        Speed(0.5f);

        StageLoaderManager loader = Get<StageLoaderManager>("StageLoader");
        // UnLoad keeps the loader visible at 0.9 seconds and hides it by 1.1.
        Run("send StageLoader UnLoad", "wait 0.9");
        Assert.True(loader.gameObject.activeSelf);
        Run("wait 0.2");
        Assert.False(loader.gameObject.activeSelf);
        // Load shows the loader at once, and the scene switches to Stage between 0.9 and 1.1
        // seconds.
        loader.Load("Stage");
        Assert.True(loader.gameObject.activeSelf);
        Run("wait 0.9");
        Assert.Equal("Title", Scene);
        Run("wait 0.2");
        Assert.Equal("Stage", Scene);
    }
}
