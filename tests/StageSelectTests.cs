// The stage-select screen: the list, paging, choosing, chapter locks, the timed reward, the
// buttons and top widgets, digit images, fitting to the screen.
using System;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Player;
using SelvaTec.Stage.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the stage-select scene through the test harness's script commands (wait, tap, send) and
/// checks what it shows through the components that make it up. Each test sets saved progress or
/// player data through CommonStage and PlayerDataManager, saves it, restarts or reopens, and then
/// reads the screen's state back. The helpers find a stage item on its page, read sprite names and
/// texts, and turn the pages' active flags into a bool array, so that one assertion covers which
/// page is shown. Open and Reopen both give the scene 0.1 seconds to settle before any check.
/// </summary>
public class StageSelectTests : GameTest
{
    static void Open() { StartAt("Stage"); Run("wait 0.1"); }

    static void Reopen() { NewRun("Stage"); Run("wait 0.1"); }

    /// <summary>
    /// The manager is looked up again on every use, so a read after a reopen goes to whatever
    /// instance the scene then holds.
    /// </summary>
    static StageUIManager UI => Get<StageUIManager>("StageUIManager");

    // Pages that are hidden are not found by name: go from the page.
    static StageItem Item(int n) => UI.ViewList[(n - 1) / 20].transform.Find("Contents/StageGroup/Stage" + n).GetComponent<StageItem>();

    /// <summary>
    /// The tests compare sprite names only; for stars and digits these names carry resource paths
    /// such as Image/Stage/stage_star_3.
    /// </summary>
    static string Sprite(GameObject g) => g.GetComponent<Image>().sprite.name;

    static string Text(string path) => Get<Text>(path).text;

    /// <summary>
    /// Index i is page i+1 in ViewList order, so {true,false,false,false} means only the first
    /// chapter's page is active.
    /// </summary>
    static bool[] Pages() => Array.ConvertAll(UI.ViewList, v => v.gameObject.activeSelf);

    /// <summary>
    /// Zero-based stage 0 and stage 11 are Item(1) and Item(12); both lie on page (12-1)/20 = 0.
    /// </summary>
    [Fact]
    public void TheListShowsProgressAndOpensTheNewestUnlockedPageOrTheLastPlayedOne()
    {
        CommonStage.Instance.ClearDesk();
        CommonStage.Instance.GetSingleStage(0).PerfectClear = true;
        CommonStage.Instance.GetSingleStage(11).ClearLevel = 2;
        // Progress is saved and the game restarted so that the screen builds itself from the
        // stored data.
        CommonStage.Instance.Save();
        Restart();
        Open();
        Assert.Equal(new[] { true, false, false, false }, Pages());
        // Item(21) and Item(40) lie on page (21-1)/20 = (40-1)/20 = 1, which is hidden here but
        // still reachable through ViewList.
        StageItem s1 = Item(1), s12 = Item(12), s20 = Item(20), s21 = Item(21), s40 = Item(40);
        Assert.Equal("unLockSprite0", Sprite(s1.gameObject));
        // A perfect clear shows three stars, while clear level 2 on Stage12 shows two.
        Assert.Equal("Image/Stage/stage_star_3", Sprite(s1.starObj));
        Assert.True(s1.PerfectObj.activeSelf);
        Assert.False(s12.PerfectObj.activeSelf);
        Assert.Equal("Image/Stage/stage_star_2", Sprite(s12.starObj));
        // Stage12 is drawn as the digits 1 and 2, and the third digit slot is hidden.
        Assert.Equal(new[] { "Image/Number/stage_num_1", "Image/Number/stage_num_2" }, new[] { Sprite(s12.numbers[0]), Sprite(s12.numbers[1]) });
        Assert.False(s12.numbers[2].activeSelf);
        // Open but not cleared: its number, no stars; its reward car only while locked.
        Assert.False(s20.starObj.activeSelf);
        Assert.False(s20.carObj.activeSelf);
        Assert.True(s20.numbers[1].activeSelf);
        // The first stage of the still-locked second chapter uses the lock sprite and hides its
        // number.
        Assert.Equal("lockSprite1", Sprite(s21.gameObject));
        Assert.False(s21.numbers[0].activeSelf);
        Assert.False(s21.carObj.activeSelf);
        Assert.True(s40.carObj.activeSelf);

        // Once the whole first chapter is cleared, the newest unlocked page, the second, opens
        // instead of the first.
        CommonStage.Instance.AllClearDesk();
        Reopen();
        Assert.Equal(new[] { false, true, false, false }, Pages());
        Assert.Equal("unLockSprite1", Sprite(Item(21).gameObject));
        Assert.Equal("Image/Number/stage_num_1", Sprite(Item(21).numbers[0]));

        // A last-played stage of 0 makes the screen open the first page, even though a later page
        // is unlocked.
        CommonState.LastPlayStage = 0;
        Open();
        Assert.Equal(new[] { true, false, false, false }, Pages());
    }

    /// <summary>
    /// On the first page the left arrow is hidden, and paging left neither moves nor plays the page
    /// sound.
    /// </summary>
    [Fact]
    public void PagingMovesOneChapterAtATimeWithArrowsDotsAndSoundAndStopsAtBothEnds()
    {
        Open();
        StageUIManager ui = UI;
        Assert.False(ui.LeftArrow.activeSelf);
        Assert.True(ui.RightArrow.activeSelf);
        Run("send StageUIManager OnLeftPage");
        Assert.False(ui.sound.isPlaying);
        Assert.Equal(new[] { true, false, false, false }, Pages());

        Run("send StageUIManager OnRightPage");
        Assert.True(ui.sound.isPlaying);
        Assert.True(ui.LeftArrow.activeSelf && ui.RightArrow.activeSelf);
        Assert.Equal(new[] { false, true, false, false }, Array.ConvertAll(ui.DotList, d => d.activeSelf));
        // The newly shown page's animator enters StageFadeIn at once; the half-second wait lets
        // the change finish before the page flags are checked.
        Assert.Equal("StageFadeIn", ui.StageAni[1].CurrentState);
        Run("wait 0.5");
        Assert.Equal(new[] { false, true, false, false }, Pages());

        // Two more steps reach the last page, whose right arrow is hidden.
        Run("send StageUIManager OnRightPage", "send StageUIManager OnRightPage", "wait 0.5");
        Assert.False(ui.RightArrow.activeSelf);
        // The sound is stopped first so that the next check proves paging right past the end plays
        // nothing and stays on page four.
        ui.sound.Stop();
        Run("send StageUIManager OnRightPage", "wait 0.5");
        Assert.False(ui.sound.isPlaying);
        Assert.Equal(new[] { false, false, false, true }, Pages());
        Assert.Equal(new[] { false, false, false, true }, Array.ConvertAll(ui.DotList, d => d.activeSelf));
        Run("send StageUIManager OnLeftPage", "wait 0.5");
        Assert.Equal(new[] { false, false, true, false }, Pages());
    }

    /// <summary>
    /// Practice mode is set first to show that starting a stage switches the game mode back to
    /// GAME.
    /// </summary>
    [Fact]
    public void AnUnlockedStageLoadsItsSceneAndALockedOneOnlyPlaysTheMissSound()
    {
        CommonState.Game = CommonData.GAME.PRACTICE;
        Open();
        // Stage2 is locked in fresh data, so the tap plays the miss sound, stays on this scene and
        // sets no stage to load.
        Run("tap Stage2", "wait 2");
        Assert.True(EffectSoundManager.Instance.buttonMissSound.isPlaying);
        Assert.Equal("Stage", Scene);
        Assert.Null(CommonState.LoadStage);

        Run("tap Stage1", "wait 3");
        Assert.Equal("Stage1", Scene);
        Assert.Equal("Stage1", CommonState.LoadStage.Name);
        Assert.Equal(CommonData.GAME.GAME, CommonState.Game);
    }

    /// <summary>
    /// Cleared progress is reset before the restart, and the screen then pages to the second
    /// chapter's lock view.
    /// </summary>
    [Fact]
    public void ALockedChapterShowsTheStarsHeldAgainstTheStarsItNeeds()
    {
        CommonStage.Instance.ClearDesk();
        Restart();
        Open();
        Run("send StageUIManager OnRightPage", "wait 0.1");
        // 57 stars are enough, but the chapter's last stage is not cleared yet.
        Assert.Equal("057", Text("Page2/Lock/CurrentStarText"));
        Assert.Equal("/ 040", Text("Page2/Lock/TotalStarText"));
        Assert.Contains("40", Text("Page2/Lock/UnlockInfoText"));
        Run("send StageUIManager OnRightPage", "wait 0.1");
        // The third chapter needs 90 stars in all.
        Assert.Equal("/ 090", Text("Page3/Lock/TotalStarText"));

        // After the first chapter is fully cleared, the second page's lock view is hidden.
        CommonStage.Instance.AllClearDesk();
        Reopen();
        Assert.False(Get<StageLockManager>("Page2/Lock").LockView.activeSelf);
    }

    [Fact]
    public void TheTimedRewardPaysFiveHundredCoinsThenCountsDownThroughARestartUntilItReturns()
    {
        Open();
        // The reward pays 500 coins and starts a 30-minute countdown, so 1.1 seconds later the
        // timer reads 29:59 and the reward view is hidden.
        Run("tap rewardBtn", "wait 1.1");
        Assert.Equal("29:59", Text("rewardManager/timer"));
        Assert.False(UI.rewardManager.rewardView.activeSelf);
        Assert.Equal("500", Text("goldManager/goldText"));
        // After a reopen the coins are kept and the countdown goes on instead of starting over.
        Reopen();
        Assert.Equal(500, PlayerDataManager.Instance.Coin);
        Assert.StartsWith("29:", Text("rewardManager/timer"));

        // A tap during the countdown pays nothing; once 1800 seconds have passed the timer hides,
        // the reward returns, and the next claim brings the total to 1000.
        Run("tap rewardBtn", "wait 1800");
        Assert.Equal(500, PlayerDataManager.Instance.Coin);
        Assert.False(UI.rewardManager.timer.gameObject.activeSelf);
        Assert.True(UI.rewardManager.rewardView.activeSelf);
        Run("tap rewardBtn", "wait 1");
        Assert.Equal(1000, PlayerDataManager.Instance.Coin);
    }

    [Fact]
    public void MainAndBackGoToTheTitleShopToTheShopAndTheTopWidgetsFollowTheRemoveAdState()
    {
        Open();
        // With ads shown the gold widget sits at y 630 and the navigation bar at -641.
        Assert.Equal(new Vector2(-517.5f, 630f), UI.GoldRect.offsetMin);
        Assert.Equal(new Vector2(50f, -641f), UI.NaviRect.offsetMax);
        Run("tap ShopBtn", "wait 3");
        Assert.Equal("Shop", Scene);
        Open();
        Run("tap MainBtn", "wait 3");
        Assert.Equal("Title", Scene);
        Open();
        Run("back", "wait 3");
        Assert.Equal("Title", Scene);

        // With ads removed the gold widget moves up by 182 (630 to 812) and the navigation bar by
        // 75 (-641 to -566).
        PlayerDataManager.Instance.IsRemoveAD = true;
        PlayerDataManager.Instance.Save();
        Reopen();
        Assert.Equal(new Vector2(-517.5f, 812f), UI.GoldRect.offsetMin);
        Assert.Equal(new Vector2(-206.5f, 691.5f), UI.StarRect.offsetMin);
        Assert.Equal(new Vector2(50f, -566f), UI.NaviRect.offsetMax);
    }

    [Fact]
    public void PowerAndRankPointsShowAsDigitImages()
    {
        CommonStage.Instance.AllClearDesk();
        Restart();
        // The rank point is set after the restart, so the restart cannot reset it before the
        // screen opens.
        PlayerDataManager.Instance.RankPoint = 42;
        Open();
        PowerManager p = Get<PowerManager>("Power");
        // Substring(13) keeps only the end of each sprite name; the first three power digits read
        // 0, 2, 0 and the fourth slot is hidden.
        Assert.Equal(new[] { "Num_B_0", "Num_B_2", "Num_B_0" }, Array.ConvertAll(p.NumList[..3], i => i.sprite.name.Substring(13)));
        Assert.False(p.NumList[3].gameObject.activeSelf);
        // The rank digits are refreshed only by an explicit UpdateRankPoint send; 42 is drawn as
        // the four digits 0042.
        Run("send RankPoint UpdateRankPoint");
        Assert.Equal("0042", string.Concat(Array.ConvertAll(Get<RankPointManager>("RankPoint").numbers, i => i.sprite.name.Substring(23))));
    }

    [Fact]
    public void CamerasCanvasesAndTheSafeAreaFitTheScreenAndTheLetterStripsAreDrawn()
    {
        // A 1536 by 2048 screen is used, which matches the canvas reference resolution; the scaler
        // matches height fully (1), and the safe area covers the whole panel.
        Screen.width = 1536;
        Screen.height = 2048;
        Open();
        Assert.Equal(10.2f, Camera.main.orthographicSize);
        Assert.Equal(10.2f, CommonState.CamSize);
        CanvasScaler cs = Get<CanvasScaler>("UIFrontView");
        Assert.Equal(new Vector2(1536, 2048), cs.referenceResolution);
        Assert.Equal(1f, cs.matchWidthOrHeight);
        RectTransform panel = Get<SetCanvasBounds>("SafeArea").panel;
        Assert.Equal(Vector2.zero, panel.anchorMin);
        Assert.Equal(Vector2.one, panel.anchorMax);

        // Eight strips are drawn. The first is the bottom 5% of the height (2048 × 0.05 = 102.4)
        // in translucent red. The sixth is inset by 5% of the width (76.8), spans 90% of it
        // (1382.4) and sits at 90% of the height (1843.2), in yellow.
        Assert.Equal(8, GUI.Drawn.Count);
        Assert.Equal((new Rect(0, 0, 1536, 102.4f), new Color(1, 0, 0, 0.15f)), GUI.Drawn[0]);
        Assert.Equal((new Rect(76.8f, 1843.2f, 1382.4f, 102.4f), new Color(1, 1, 0, 0.15f)), GUI.Drawn[5]);
    }
}
