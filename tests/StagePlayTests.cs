// Playing a stage: the start, the pull and the run, the popups, retry and tips, the next stage,
// the map item, time attack, tires and pits, the back key, the control tower and the test helpers.
using System;
using SelvaTec.Common;
using SelvaTec.Game;
using SelvaTec.Game.UI;
using SelvaTec.Player;
using SelvaTec.Sound;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using S = SelvaTec.Common.CommonData.GAME_STATE;

/// <summary>
/// These helpers read the live scene each time they are used, so they follow scene changes made by
/// Play and StartAt.
/// </summary>
public class StagePlayTests : GameTest
{
    static UIManager UI => D.uiManager;
    static CarManager CarM => UnityEngine.Object.FindObjectOfType<CarManager>();
    static Vector3 Car => CarM.transform.position;
    static Vector3 Cam => D.mainCam.transform.position;
    static string Tip => UI.TipView.activeSelf ? UI.TipText.text : null;
    /// <summary>
    /// Unlike GameTest.Saved, this parses the JSON the manager would save now, not the stored copy.
    /// </summary>
    static PlayerData Data => JsonUtility.FromJson<PlayerData>(PlayerDataManager.Instance.GetSaveJson());

    // Chooses stage n on the stage select and runs until its scene is there.
    static void Play(int n)
    {
        // Unlocks stage n at index n - 1. LastPlayStage picks the page of 20: stage 80 gives 79 /
        // 20 = 3 and stage 1 gives 0, so the tapped button is on screen.
        CommonStage.Instance.GetSingleStage(n - 1).IsUnlock = true;
        CommonState.LastPlayStage = (n - 1) / 20;
        StartAt("Stage");
        Run("wait 0.1", "tap Stage" + n);
        // Steps up to 300 frames until the stage scene is active, then one more frame after it
        // loads.
        for (int i = 0; i < 300 && Scene != "Stage" + n; i++) FrameLoop.Step();
        FrameLoop.Step();
    }

    static void Until(S s)
    {
        // Steps up to 3600 frames for the state, then asserts it, so a stalled run fails with the
        // state it reached.
        for (int i = 0; i < 3600 && State != s; i++) FrameLoop.Step();
        Assert.Equal(s, State);
    }

    // Pulls back px pixels (480 = a full gauge; 360 stops Car1 on the target's centre) and waits for the result.
    static void Shoot(int px, params string[] during)
    {
        // The drag starts at y 900: a 360-pixel pull ends at 540.
        Run("drag 540 900 540 " + (900 - px));
        // These commands run right after release, before the six-second wait for the result.
        Run(during);
        Run("wait 6");
    }

    [Fact]
    public void AStageOpensWithItsNameTheFlightOverTheAnchorsTheCountdownAndTheControlsOfItsType()
    {
        Play(1);
        // The stage name shows at one second and is gone by 2.2 s, when the flight begins.
        Run("wait 1");
        Assert.Equal("Desk 1", Get<Text>("titleText").text);
        Run("wait 1.2");
        Assert.Equal(S.INTRO, State);
        Assert.Null(Find("titleText"));
        Assert.True(UI.skipBtn.activeSelf);
        Assert.False(D.backgroundEffect[0].gameObject.activeSelf);
        float top = 0;
        // Steps frame by frame until the countdown reads 3, recording the highest camera y. The
        // flight must rise to 10.5–11 and end near 0 at size 9.6.
        for (int i = 0; i < 600 && D.countManager.countText.text != "3"; i++) { FrameLoop.Step(); top = Math.Max(top, Cam.y); }
        Assert.InRange(top, 10.5f, 11f);
        Assert.Equal(9.6f, D.mainCam.orthographicSize);
        Assert.InRange(Cam.y, 0, 0.1f);
        Assert.False(UI.skipBtn.activeSelf);
        Run("wait 1");
        Assert.Equal("2", D.countManager.countText.text);
        Assert.Equal(S.INTRO, State);
        // From "3" the countdown takes three seconds to reach READY and show the controls.
        Run("wait 2");
        Assert.Equal(S.READY, State);
        Assert.False(D.countManager.gameObject.activeSelf);
        Assert.True(UI.pauseBtn.activeSelf && UI.gameView.activeSelf && UI.controllerManager.gameObject.activeSelf);
        Assert.True(D.PullBackView.activeSelf && D.backgroundEffect[1].gameObject.activeSelf);

        // A distance stage: skipping ends the flight at once; no steering.
        Play(4);
        // Skipping at 2.2 s puts the camera straight at (0, 0, -10) with the countdown at 3; stage
        // 4 shows no steering controls.
        Run("wait 2.2", "send UIManager OnSkipClick");
        Assert.Equal(new Vector3(0, 0, -10), Cam);
        Assert.Equal("3", D.countManager.countText.text);
        Until(S.READY);
        Assert.False(UI.controllerManager.gameObject.activeSelf);
    }

    [Fact]
    public void AStopOnTheCentreClearsWithThreeStarsAndAPerfectMarkAndAWeakerReplayKeepsTheSavedLevel()
    {
        Assert.False(CommonStage.Instance.IsSingleUnlock(1));
        Play(1);
        Until(S.READY);
        // Release starts PLAY at once and hides the pull-back view.
        Run("drag 540 900 540 540");
        Assert.Equal(S.PLAY, State);
        Assert.False(D.PullBackView.activeSelf);
        Assert.True(UI.gaugeManager.gauge.offsetMin.y > -60);
        Run("wait 6");
        Assert.Equal(S.RESULT, State);
        // The 360-pixel pull stops Car1 at y ≈ 11 with 20 coins, three stars and the perfect mark.
        Assert.InRange(Car.y, 10.95f, 11.05f);
        Assert.True(UI.clearPopupManager.gameObject.activeSelf);
        Assert.Equal(20, UI.clearPopupManager.GotCoin);
        Assert.Equal("result_star3", D.starSpineAni.AnimationName);
        Assert.True(D.PerfectMark.gameObject.activeSelf);

        // Three stars 0.06 from the centre (shown as 0.1): no perfect mark.
        Run("tap RetryBtn");
        Assert.False(D.PerfectMark.gameObject.activeSelf);
        Until(S.READY);
        Shoot(359);
        Assert.Equal("result_star3", D.starSpineAni.AnimationName);
        Assert.False(D.PerfectMark.gameObject.activeSelf);
        Run("tap RetryBtn");
        Until(S.READY);
        // A 340-pixel pull gives two stars.
        Shoot(340);
        Assert.Equal("result_star2", D.starSpineAni.AnimationName);
        // After Restart the saved record keeps the best clear: level 3 and perfect from the first
        // run, stage 2 unlocked and 3 stars in all.
        Restart();
        SelvaTec.Common.Data.Stage s = CommonStage.Instance.GetSingleStage(0);
        Assert.Equal(3, s.ClearLevel);
        Assert.True(s.PerfectClear);
        Assert.True(CommonStage.Instance.IsSingleUnlock(1));
        Assert.Equal(3, CommonStage.Instance.StarCount);
    }

    [Fact]
    public void ShortOfTheRingsOrIntoTheHoleTheRunRetires()
    {
        Play(1);
        Until(S.READY);
        // A 200-pixel pull stops short: the retire popup shows, not the clear popup.
        Shoot(200);
        Assert.Equal(S.RETIRE, State);
        Assert.True(UI.retirePopupManager.gameObject.activeSelf);
        Assert.False(UI.clearPopupManager.gameObject.activeSelf);

        Run("tap retryBtn");
        Until(S.READY);
        // Holding left during a 300-pixel pull steers the car to x between -6.5 and -3.5, where it
        // falls, and the pause button hides.
        Run("send controllerManager OnLeftDown", "drag 540 900 540 600", "wait 0.5", "send controllerManager OnLeftUp", "wait 1");
        Assert.Equal(S.RETIRE, State);
        Assert.InRange(Car.x, -6.5f, -3.5f);
        Assert.True(D.fallSound.isPlaying);
        Assert.False(UI.pauseBtn.activeSelf);
        // The retire saved nothing: level 0, and stage 2 is still locked.
        Restart();
        Assert.Equal(0, CommonStage.Instance.GetSingleStage(0).ClearLevel);
        Assert.False(CommonStage.Instance.IsSingleUnlock(1));
    }

    [Fact]
    public void PauseHoldsTheRunTogglesTheSoundsAndLeadsOnToContinueStageSelectMainAndShop()
    {
        Play(1);
        Until(S.READY);
        // Pausing right after release freezes the car's position for three seconds and disables
        // its animation.
        Run("drag 540 900 540 540", "send UIManager OnPause");
        Vector3 p = Car;
        Run("wait 3");
        Assert.Equal(S.PAUSE, State);
        Assert.Equal(p, Car);
        Assert.False(CarM.carAni.enabled);
        // Both sounds go off and the music stops. The effect button shows sprite 1, and a second
        // BGM tap turns music back on with sprite 0.
        Run("tap BGMSoundBtn", "tap EffectSoundBtn");
        Assert.False(CommonState.BGMState || CommonState.EFFECTState);
        Assert.False(SoundManager.Instance.gameBGM.isPlaying);
        Assert.Equal("SoundSprite1", UI.stopPopupManager.EffectImage.sprite.name);
        Run("tap BGMSoundBtn");
        Assert.True(CommonState.BGMState);
        Assert.Equal("SoundSprite0", UI.stopPopupManager.BGMImage.sprite.name);
        // Resume lets the run go on to the result within six seconds.
        Run("tap resumeBtn");
        Assert.False(UI.stopPopupManager.gameObject.activeSelf);
        Assert.True(CarM.carAni.enabled);
        Run("wait 6");
        Assert.Equal(S.RESULT, State);

        // Each pause-menu button, from a fresh stage 1 run, leads to its scene three seconds
        // later.
        foreach (var (btn, scene) in new[] { ("stageBtn", "Stage"), ("homeBtn", "Title"), ("shopBtn", "Shop") })
        {
            Play(1);
            Until(S.READY);
            Run("send UIManager OnPause", "tap " + btn, "wait 3");
            Assert.Equal(scene, Scene);
        }
    }

    [Fact]
    public void RetryFromEveryPopupRestartsTheRunTheStageTipShowsOnceAndTheFifthRetryShowsTheRetryTip()
    {
        Play(1);
        Until(S.READY);
        // At READY the tip is the stage's own; the map view hides it.
        string tip = CommonStage.Instance.StageTip("Stage1");
        Assert.Equal(tip, Tip);
        Run("send mapItemManager OnMapView", "wait 4");
        Assert.Null(Tip);
        Shoot(360);
        // Retry from the clear popup returns to INTRO with the car at the origin and the gauge at
        // 0, and the stage tip shows again at READY.
        Run("tap RetryBtn");
        Assert.Equal(S.INTRO, State);
        Assert.Equal(Vector3.zero, Car);
        Assert.Equal(0, CommonState.Gauge);
        Until(S.READY);
        Assert.Equal(tip, Tip);
        for (int i = 2; i <= 5; i++)
        {
            // Retries 2–5 come from the pause menu, except the third, which comes from a retire
            // popup. No tip shows right after a retry, and the fifth shows the retry tip instead.
            if (i == 3) Shoot(200); else Run("send UIManager OnPause");
            Run("tap retryBtn");
            Assert.Null(Tip);
            Until(S.READY);
            Assert.Equal(i == 5 ? Say(CommonLanguage.WORD.GAME_RETRY_TIP) : tip, Tip);
        }
        // The saved RetryCount counts all five retries.
        Assert.Equal(5, Data.RetryCount);
    }

    [Fact]
    public void NextStageLoadsTheFollowingStageAndAfterTheLastOneTheAllClearMessageLeadsToTheStageSelect()
    {
        Play(1);
        Until(S.READY);
        Shoot(360);
        Run("tap NextBtn", "wait 3");
        Assert.Equal("Stage2", Scene);
        // The loaded stage's name matches the new scene.
        Assert.Equal("Stage2", CommonState.LoadStage.Name);

        PlayerDataManager.Instance.AddStageClear(79);
        Play(80);
        Until(S.READY);
        Shoot(360);
        // Stage 80 is treated as the last: Next shows the all-clear alert, and OK leads to the
        // stage select.
        Run("tap NextBtn");
        Assert.Equal(Say(CommonLanguage.WORD.ALL_CLEAR), AlertManager.Instance.messageText.text);
        Run("tap okBtn", "wait 3");
        Assert.Equal("Stage", Scene);
    }

    [Fact]
    public void TheMapItemShowsTheWholeMapForAWhileUsesOneItemAndWhenNoneIsLeftAWatchedAdRefillsThem()
    {
        Play(1);
        Until(S.READY);
        Vector3 c = Cam;
        // The map view moves the camera to (0, 5, -10) at size 12 and hides the play views; after
        // 3.1 s the camera and views are restored.
        Run("send mapItemManager OnMapView");
        Assert.Equal(new Vector3(0, 5, -10), Cam);
        Assert.Equal(12, D.mainCam.orthographicSize);
        Assert.False(UI.gameView.activeSelf || UI.mapItemView.activeSelf || D.PullBackView.activeSelf);
        Run("wait 3.1");
        Assert.Equal(c, Cam);
        Assert.Equal(9.6f, D.mainCam.orthographicSize);
        Assert.True(UI.gameView.activeSelf && UI.mapItemView.activeSelf && D.PullBackView.activeSelf);
        Assert.Equal("numSprite1", UI.mapItemManager.numImage.sprite.name);
        // Restart shows the use was saved: MapItemCount is 2.
        Restart();
        Assert.Equal(2, PlayerDataManager.Instance.MapItemCount);

        Play(1);
        Until(S.READY);
        // Two more uses empty the stock, and the ad view replaces the number.
        Run("send mapItemManager OnMapView", "wait 3.1", "send mapItemManager OnMapView", "wait 3.1");
        Assert.True(UI.mapItemManager.adView.activeSelf);
        Assert.False(UI.mapItemManager.numView.activeSelf);
        // Pressing with none left watches an ad instead of showing the map: the camera stays, the
        // count becomes 3 and the number view returns.
        Run("send mapItemManager OnMapView", "wait 0.1");
        Assert.Equal(c, Cam);
        Assert.Equal(3, PlayerDataManager.Instance.MapItemCount);
        Assert.Equal("numSprite2", UI.mapItemManager.numImage.sprite.name);
        Assert.True(UI.mapItemManager.numView.activeSelf);
    }

    [Fact]
    public void OnATimeAttackStageTheTimerRunsOutIntoTheTimeOverAndAFinishScoresByTheTimeLeft()
    {
        // Stage 8 is a time-attack stage with a 40-second clock.
        Play(8);
        Until(S.READY);
        Assert.True(D.Timer.gameObject.activeSelf);
        Assert.Equal("00:40", D.Timer.timeText.text);
        Run("wait 1.5");
        Assert.Equal("00:39", D.Timer.timeText.text);
        // At about 40.1 s the time-over animation plays; 1.5 s later comes RETIRE with its popup.
        Run("wait 38.6");
        Assert.True(UI.timeoverAniManager.gameObject.activeSelf);
        Assert.False(UI.retirePopupManager.gameObject.activeSelf);
        Run("wait 1.5");
        Assert.Equal(S.RETIRE, State);
        Assert.False(UI.timeoverAniManager.gameObject.activeSelf);
        Assert.True(UI.retirePopupManager.gameObject.activeSelf);

        Run("tap retryBtn");
        Until(S.READY);
        Assert.Equal("00:40", D.Timer.timeText.text);
        Shoot(360);
        Assert.Equal("result_star3", D.starSpineAni.AnimationName);
        Run("tap RetryBtn");
        Until(S.READY);
        // The same 360-pixel shot after a 14-second wait leaves less time and earns two stars; the
        // stage's limits are checked in the control tower test.
        Run("wait 14");
        Shoot(360);
        Assert.Equal(S.RESULT, State);
        Assert.Equal("result_star2", D.starSpineAni.AnimationName);
    }

    [Fact]
    public void OnAnItemStageTiresLightTheCounterAndOnlyAStopInTheZoneWithTiresClearsWithAStarATire()
    {
        PlayerDataManager.Instance.CarModel = "Car25"; // a car that doubles coins
        Play(6);
        Until(S.READY);
        Assert.True(UI.tireManager.gameObject.activeSelf);
        Assert.Equal("Image/Stage/item_tire_ui2", UI.tireManager.TireImage[0].sprite.name);
        // A 237-pixel pull; during the run the third tire icon changes sprite.
        Run("drag 540 900 540 663", "wait 1.5");
        Assert.Equal("Image/Stage/item_tire_ui1", UI.tireManager.TireImage[2].sprite.name);
        Run("wait 5");
        Assert.Equal(S.RESULT, State);
        Assert.Equal("result_star3", D.starSpineAni.AnimationName);
        // The coin-doubling car collects 40 coins.
        Assert.Equal(40, UI.clearPopupManager.GotCoin);
        Run("tap RetryBtn");
        Until(S.READY);
        // A 145-pixel pull stops in the zone with fewer tires: one star.
        Shoot(145);
        Assert.Equal("Image/Stage/item_tire_ui2", UI.tireManager.TireImage[1].sprite.name);
        Assert.Equal("result_star1", D.starSpineAni.AnimationName);
        Run("tap RetryBtn");
        Until(S.READY);
        // A full 480-pixel pull overshoots and a 50-pixel pull falls short; both retire.
        Shoot(480);
        Assert.Equal(S.RETIRE, State);
        Run("tap retryBtn");
        Until(S.READY);
        Shoot(50);
        Assert.Equal(S.RETIRE, State);
    }

    [Fact]
    public void AStopInAPitReArmsTheCar()
    {
        Play(1);
        Until(S.READY);
        // Holding right steers into a pit at x 4–6. The state returns to READY without a retire,
        // the pull-back view moves to (5, 10, 0) and PullbackCount becomes 1.
        Run("send controllerManager OnRightDown", "drag 540 900 540 600", "wait 0.5", "send controllerManager OnRightUp", "wait 4");
        Assert.Equal(S.READY, State);
        Assert.InRange(Car.x, 4, 6);
        Assert.True(D.PullBackView.activeSelf);
        Assert.Equal(new Vector3(5, 10, 0), D.PullBackView.transform.localPosition);
        Assert.Equal(1, Data.PullbackCount);
        // A fresh pull from the pit starts play again.
        Run("drag 540 900 540 700");
        Assert.Equal(S.PLAY, State);
    }

    [Fact]
    public void TheBackKeySkipsTheFlightPausesContinuesClosesTheReviewBoxAndChapterViewsAndLeavesAResult()
    {
        // REVIEW_CLEAR_COUNT is preset so that this clear brings up the review step.
        PlayerPrefs.SetInt("REVIEW_CLEAR_COUNT", 9);
        PlayerDataManager.Instance.AddCoin(1000);
        Play(1);
        Assert.False(D.ReviewManager.gameObject.activeSelf);
        // A back press during the stage name changes nothing: at 2.2 s the intro is still running
        // with skip shown.
        Run("back", "wait 2.2");
        Assert.Equal(S.INTRO, State);
        Assert.True(UI.skipBtn.activeSelf);
        // The next back skips the flight to the countdown, and one more during the countdown keeps
        // INTRO.
        Run("back");
        Assert.False(UI.skipBtn.activeSelf);
        Assert.Equal("3", D.countManager.countText.text);
        Run("back");
        Assert.Equal(S.INTRO, State);
        Until(S.READY);
        // Back pauses in READY and resumes; during PLAY it pauses again.
        Run("back");
        Assert.Equal(S.PAUSE, State);
        Assert.True(UI.stopPopupManager.gameObject.activeSelf);
        Run("back");
        Assert.Equal(S.READY, State);
        Assert.False(UI.stopPopupManager.gameObject.activeSelf);
        Run("drag 540 900 540 540", "back");
        Assert.Equal(S.PAUSE, State);
        // Back resumes, and the run ends in REVIEW; back closes the review and leaves RESULT.
        Run("back", "wait 6");
        Assert.Equal(S.REVIEW, State);
        Assert.True(D.ReviewManager.gameObject.activeSelf);
        Run("back");
        Assert.Equal(S.RESULT, State);
        Assert.False(D.ReviewManager.gameObject.activeSelf);

        // Back while the box is opening returns to RESULT without the reward view.
        Run("send clearPopupManager OnMiniBoxOpen", "wait 1.1", "back");
        Assert.Equal(S.RESULT, State);
        Assert.False(D.RewardView.activeSelf);
        // A tap in place opens the box to BOX_COMPLETE; back then returns to RESULT with the clear
        // popup.
        Run("send clearPopupManager OnMiniBoxOpen", "wait 1.1", "drag 540 960 540 960", "wait 2.5");
        Assert.Equal(S.BOX_COMPLETE, State);
        Run("back");
        Assert.Equal(S.RESULT, State);
        Assert.False(D.RewardView.activeSelf);
        Assert.True(UI.clearPopupManager.gameObject.activeSelf);
        // Back on the result leaves for the stage select.
        Run("back", "wait 3");
        Assert.Equal("Stage", Scene);

        Play(20);
        Until(S.READY);
        // Stage 20 ends a chapter; the extra wait lets CHAPTER_COMPLETE arrive, and back returns
        // to RESULT.
        Shoot(360, "wait 2");
        Assert.Equal(S.CHAPTER_COMPLETE, State);
        Run("back");
        Assert.Equal(S.RESULT, State);
        Assert.False(D.ChapterClearView.activeSelf);

        Play(1);
        Until(S.READY);
        // Back on a retire popup also leaves for the stage select.
        Shoot(200);
        Run("back", "wait 3");
        Assert.Equal("Stage", Scene);
    }

    [Fact]
    public void TheControlTowerSetsUpAStageForTheGameAndAsksForTheControllersThisBuildLacksInTheOtherModes()
    {
        // The Korean setting makes the stage name come from that language's texts.
        CommonLanguage.Language = CommonData.Language.KOR;
        StartAt("Stage8");
        Run("wait 0.1");
        Assert.Equal("책상 8", CommonState.StageName);
        Assert.Equal(new Vector3(0, 5, -10), CommonState.MapPosition);
        Assert.Equal(12, CommonState.MapSize);
        Assert.Equal(CommonData.STAGE_STYLE.DESK, CommonState.StageStyle);
        Assert.True(CommonState.IsTimeAttack);
        // Stage 8's three-star limit, two-star limit and total time.
        Assert.Equal((25, 15, 40), (CommonState.Star3TimeLimit, CommonState.Star2TimeLimit, CommonState.TotalTime));
        Assert.Equal(CommonData.STAGE_TYPE.TIMEATTACK, CommonState.StageType);
        Assert.Same(D.mainCam, Camera.main);

        StartAt("Stage1");
        Run("wait 0.1");
        Assert.False(CommonState.IsTimeAttack);
        Assert.Equal(0, CommonState.TotalTime);
        Assert.False(D.Timer.gameObject.activeSelf);

        // In these modes the scene's start throws an ArgumentException from Instantiate and no
        // director appears. The exceptions are cleared so Dispose's empty check passes.
        foreach (CommonData.GAME mode in new[] { CommonData.GAME.PRACTICE, CommonData.GAME.MULTI })
        {
            CommonState.Game = mode;
            StartAt("Stage1");
            FrameLoop.Step();
            Assert.Equal("The Object you want to instantiate is null.", Assert.IsType<ArgumentException>(Assert.Single(FrameLoop.Exceptions)).Message);
            Assert.Null(D);
            FrameLoop.Exceptions.Clear();
        }

        // A build that is not a release takes the tower's test mode and test car.
        StartAt("Stage1");
        GameControlTower t = UnityEngine.Object.FindObjectOfType<GameControlTower>();
        // The test mode and car are set before the first frame, so the tower uses them: the game
        // mode and a Car5 clone.
        t.testMode = GameControlTower.TEST_MODE.STAGE;
        t.cm = CommonData.CAR_MODEL.Car5;
        Run("wait 0.1");
        Assert.Equal(CommonData.GAME.GAME, CommonState.Game);
        Assert.NotNull(Find("Car5(Clone)"));
    }

    [Fact]
    public void TheTestHelpersKeepTheCameraOnTheCarAndTellTheTime()
    {
        // The objects are built by hand with no scene. DriveTest moves the camera to the car's x
        // and y and keeps its z of -10.
        Camera cam = new GameObject("Cam", typeof(Camera)).GetComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        DriveTest drive = new GameObject("Drive").AddComponent<DriveTest>();
        drive.mainCam = cam;
        drive.car = new GameObject("Car1", typeof(CarManager)).GetComponent<CarManager>();
        drive.car.transform.position = new Vector3(2, 3, 0);
        FrameLoop.Step();
        Assert.Equal(new Vector3(2, 3, -10), cam.transform.position);

        GameObject g = new GameObject("Test", typeof(RectTransform), typeof(Text));
        TestManager tm = g.AddComponent<TestManager>();
        tm.pos = (RectTransform)g.transform;
        tm.t = g.GetComponent<Text>();
        new GameObject("Time").AddComponent<TimeTestManager>();
        FrameLoop.Step();
        // OnTimer before and after 1.5 s of frames: the second call shows "00 : 01.500".
        tm.OnTimer();
        FrameLoop.Run(1.5f);
        tm.OnTimer();
        Assert.EndsWith("00 : 01.500", tm.t.text);
        Assert.Contains("P > ", Logged.ToString());
        string[] times = Array.FindAll(Logged.ToString().Split(Environment.NewLine), l => l.StartsWith("Time > "));
        // 91 lines are one at time 0 and 90 more over 1.5 s, one every 1/60 s, the last reading
        // 1.5.
        Assert.Equal(91, times.Length);
        Assert.Equal("Time > 0", times[0]);
        Assert.Equal(1.5f, float.Parse(times[90].Substring(7), System.Globalization.CultureInfo.InvariantCulture), 3);
    }
}
