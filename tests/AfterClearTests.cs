// After a clear: coins, stars and the perfect mark, ad rewards, the mini box, the chapter reward,
// the review prompt and the ads.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using SelvaTec.Common;
using SelvaTec.Director;
using SelvaTec.Game;
using SelvaTec.Player;
using SelvaTec.Shop;
using Xunit;
using static Play.Build;

/// <summary>
/// Each test drives a stage through the command strings passed to Run, then checks the coin
/// balance, the views and the game state.
/// </summary>
public class AfterClearTests : GameTest
{
    // Car1 from the start stops 0.01 short of the target's centre (Stage1's layout): 3 stars, perfect.
    const string Perfect = "drag 540 900 540 540", Open = "send clearPopupManager OnMiniBoxOpen", TapBox = "drag 540 960 540 960";

    /// <summary>
    /// Read on every access, so each assertion sees the balance at that moment.
    /// </summary>
    static int Coin => PlayerDataManager.Instance.Coin;

    /// <summary>
    /// Starts the stage, waits 8 seconds before the perfect drag, then 6 more seconds before any
    /// check.
    /// </summary>
    static void Play(string stage) { StartAt(stage); Run("wait 8", Perfect, "wait 6"); }
    /// <summary>
    /// Each call is one more clear from the result screen; the review test counts on this and the
    /// ad test's totals add 20 coins for it.
    /// </summary>
    static void Replay() => Run("tap RetryBtn", "wait 5", Perfect, "wait 6");

    /// <summary>
    /// Sprite names of the active digit slots in slot order, with inactive slots dropped: two
    /// active slots showing 2 and 0 give numSprite2, numSprite0. A slot must be a SpriteRenderer or
    /// a UI Image, or the cast throws.
    /// </summary>
    static string[] Digits(System.Collections.Generic.IEnumerable<Component> slots) =>
        slots.Where(c => c.gameObject.activeSelf).Select(c => c is SpriteRenderer r ? r.sprite.name : ((UnityEngine.UI.Image)c).sprite.name).ToArray();

    /// <summary>
    /// Name of the first car under the box's car container without the clone suffix, the form the
    /// tests pass to IsPurchased and compare with CarModel.
    /// </summary>
    static string Drawn => D.boxManager.carContainer.transform.GetChild(0).name.Replace("(Clone)", "");

    [Fact]
    public void AClearAddsAndSavesItsCoinsAndAPerfectStopPlaysStarsSoundsAndEffects()
    {
        Play("Stage1");
        GameDirector d = D;
        var pop = d.uiManager.clearPopupManager;
        Assert.True(pop.gameObject.activeSelf);
        // A Stage1 clear gives 20 coins: the popup's digits and the gold text both read 20.
        Assert.Equal(new[] { "numSprite2", "numSprite0" }, Digits(pop.numberList));
        Assert.Equal("20", d.uiManager.goldManager.goldText.text);
        Assert.Equal("result_star3", d.starSpineAni.AnimationName);
        Assert.True(d.StarSound.isPlaying && d.ClapSound.isPlaying);
        Assert.True(d.PerfectMark.gameObject.activeSelf && d.PerfectLight.activeSelf && d.PerfectEffect[0].isPlaying && d.PerfectSound.isPlaying);
        // Coin still reads 20 after Restart, so the clear's coins were saved.
        Restart();
        Assert.Equal(20, Coin);
    }

    [Fact]
    public void StarAndCoinViewsShowTheirCount()
    {
        StarManager s = Add<StarManager>("Stars");
        CoinManager c = Add<CoinManager>("Coins");
        Fill();
        bool done = false;
        s.OnDisplayCompleteEvent += () => done = true;
        // Two stars: after 1.6 s the first two show and the third stays hidden, but the completion
        // event comes only once 2.1 s have passed.
        s.ShowStar(2);
        FrameLoop.Run(1.6f);
        Assert.Equal(new[] { true, true, false }, s.stars.Select(g => g.activeSelf));
        Assert.False(done);
        FrameLoop.Run(0.5f);
        Assert.True(done);
        c.Init();
        // 305 splits into three digit sprites, most significant first.
        c.UpdateCoin(305);
        Assert.Equal(new[] { "numSprite3", "numSprite0", "numSprite5" }, Digits(c.numList));
    }

    [Fact]
    public void AWatchedAdGivesThePickedRewardOnceAndAFailedOneNothing()
    {
        Play("Stage1");
        var pop = D.uiManager.clearPopupManager;
        CommonState.adRewardType = CommonData.ADRewardType.COINx4;
        // The first show fails: no coins are added and the reward button stays up for another try.
        Advertisement.FailNextShow();
        Run("send clearPopupManager OnADReward", "wait 2");
        Assert.Equal(20, Coin);
        Assert.True(pop.RewardBtn.gameObject.activeSelf);
        // The second try succeeds: the balance goes from 20 to 420, the popup's digits show 420,
        // the button hides and the state stays RESULT.
        Run("send clearPopupManager OnADReward", "wait 2");
        Assert.Equal(420, Coin);
        Assert.Equal(new[] { "numSprite4", "numSprite2", "numSprite0" }, Digits(pop.numberList));
        Assert.Equal("Image/GameResult/coinx4_icon", pop.MagnifiView.sprite.name);
        Assert.False(pop.RewardBtn.gameObject.activeSelf);
        Assert.Equal(CommonData.GAME_STATE.RESULT, State);

        // A new clear brings the reward button back and hides the multiplier icon.
        Replay();
        Assert.True(pop.RewardBtn.gameObject.activeSelf);
        Assert.False(pop.MagnifiView.gameObject.activeSelf);
        CommonState.adRewardType = CommonData.ADRewardType.COINx2;
        // This clear's 20 makes 440, and the doubled reward lifts it to 540.
        Run("send clearPopupManager OnADReward", "wait 2");
        Assert.Equal(540, Coin);
        Assert.Equal("Image/GameResult/coinx2_icon", pop.MagnifiView.sprite.name);

        Replay();
        // The box reward opens the box view without its cancel button, so a car must be drawn.
        CommonState.adRewardType = CommonData.ADRewardType.BOX;
        Run("send clearPopupManager OnADReward", "wait 2");
        Assert.True(D.boxManager.boxView.gameObject.activeSelf);
        Assert.False(D.uiManager.ExtractCancelBtn.gameObject.activeSelf);
        Run(TapBox, "wait 3");
        Assert.True(PlayerDataManager.Instance.IsPurchased(Drawn));
        Run("back", "wait 1");
        Assert.True(pop.gameObject.activeSelf);
        Assert.False(pop.RewardBtn.gameObject.activeSelf);
        Restart();
        // 560 is 540 plus this clear's 20: the box reward's draw costs no coins.
        Assert.Equal(560, Coin);
    }

    [Fact]
    public void TheMiniBoxCostsFiveHundredOnTheTapAndItsCarCanBeUsed()
    {
        // 2000 saved before the stage plus the clear's 20 pays for four draws at 500: 2020, 1520,
        // 1020, 520 and 20.
        PlayerDataManager.Instance.AddCoin(2000);
        PlayerDataManager.Instance.Save();
        Play("Stage1");
        var ui = D.uiManager;
        BoxManager box = D.boxManager;
        Run(Open, "wait 2");
        Assert.True(box.boxView.gameObject.activeSelf);
        // Cancelling before the tap costs nothing and returns to the result.
        Run("tap ExtractCancelBtn", "wait 1");
        Assert.Equal(2020, Coin);
        Assert.False(D.RewardView.activeSelf);
        Assert.Equal(CommonData.GAME_STATE.RESULT, State);

        Run(Open, "wait 2", TapBox, "wait 3");
        Assert.Equal(1520, Coin);
        Assert.True(PlayerDataManager.Instance.IsPurchased(Drawn));
        Assert.True(box.congraturationView.activeSelf && ui.ExtractFullView.activeSelf);
        Assert.False(ui.ExtractAlreadyHasView.activeSelf);

        PlayerDataManager.Instance.CarAllUnlock();
        // With all cars owned, the draw still costs 500 but shows the already-owned view instead
        // of the congratulation one.
        Run("tap BoxMoreBtn1", "wait 2", TapBox, "wait 3");
        Assert.Equal(1020, Coin);
        Assert.True(ui.ExtractAlreadyHasView.activeSelf);
        Assert.False(box.congraturationView.activeSelf);
        Run("tap OkBtn1", "wait 1");
        Assert.Equal(CommonData.GAME_STATE.RESULT, State);
        Assert.True(ui.clearPopupManager.gameObject.activeSelf);

        // Leaving with back after the tap keeps the charge: 1020 drops to 520.
        Run(Open, "wait 2", TapBox, "wait 3", "back", "wait 1");
        Assert.Equal(520, Coin);
        Assert.False(ui.extractView.activeSelf);
        Assert.Equal(CommonData.GAME_STATE.RESULT, State);

        // The last 500 leaves 20, and the use view replaces the full view.
        Run(Open, "wait 2", TapBox, "wait 3");
        Assert.Equal(20, Coin);
        Assert.True(ui.ExtractUseView.activeSelf);
        Assert.False(ui.ExtractFullView.activeSelf);
        string car = Drawn;
        // Using the drawn car swaps it in for Car1, hides the mini box button and leaves the gold
        // text at 20. After Restart it is the saved model.
        Run("tap CarUseBtn2", "wait 1");
        Assert.NotNull(Find(car + "(Clone)"));
        Assert.Null(Find("Car1(Clone)"));
        Assert.False(ui.clearPopupManager.MiniBoxBtn.gameObject.activeSelf);
        Assert.Equal("20", ui.goldManager.goldText.text);
        Restart();
        Assert.Equal(car, PlayerDataManager.Instance.CarModel);
        Assert.Equal(20, Coin);
    }

    [Fact]
    public void ACarDrawnFromTheMiniBoxIsKeptWhenThePlayerLeavesTheGame()
    {
        // 500 plus the clear's 20 pays for exactly one draw.
        PlayerDataManager.Instance.AddCoin(500);
        PlayerDataManager.Instance.Save();
        TextReader input = Console.In;
        // Fed through standard input to the program's command loop: a perfect clear, then opening
        // and tapping the mini box.
        Console.SetIn(new StringReader(string.Join("\n", "wait 8", Perfect, "wait 6", Open, "wait 2", TapBox, "wait 3")));
        global::Play.Program.Main(new[] { "Stage1" }); // the input ends: the app goes to the background
        Console.SetIn(input);
        // Read before Restart, so the name comes from the run that drew the car.
        string car = Drawn;
        Restart();
        Assert.True(PlayerDataManager.Instance.IsPurchased(car));
    }

    [Fact]
    public void TheFirstClearOfAChapterGivesItsCarOnce()
    {
        // Stage20's first clear shows the chapter view with Car29 instead of the clear popup and
        // owns Car29 at once. The player's car stays Car1 until the player picks the new one.
        Play("Stage20");
        GameDirector d = D;
        Assert.True(d.ChapterClearView.activeSelf && d.uiManager.ChapterClearView.activeSelf);
        Assert.Equal("Car29(Clone)", d.CarContainer.transform.GetChild(0).name);
        Assert.False(d.uiManager.clearPopupManager.gameObject.activeSelf);
        Assert.True(PlayerDataManager.Instance.IsPurchased("Car29"));
        Run("tap ChapterClearBtn", "wait 1");
        Assert.False(d.ChapterClearView.activeSelf);
        Assert.True(d.uiManager.clearPopupManager.gameObject.activeSelf);
        Assert.Equal("Car1", PlayerDataManager.Instance.CarModel);

        // A second clear of the same stage skips the chapter view.
        Replay();
        Assert.False(d.ChapterClearView.activeSelf || d.uiManager.ChapterClearView.activeSelf);
        Assert.True(d.uiManager.clearPopupManager.gameObject.activeSelf);
        Assert.Equal(CommonData.GAME_STATE.RESULT, State);

        // Stage40 gives Car40, and the use button on the chapter view makes it the saved model.
        Play("Stage40");
        Run("tap ChapterCarUseBtn", "wait 1");
        Assert.NotNull(Find("Car40(Clone)"));
        Assert.True(D.uiManager.clearPopupManager.gameObject.activeSelf);
        Restart();
        Assert.Equal("Car40", PlayerDataManager.Instance.CarModel);
    }

    [Fact]
    public void TheReviewPromptOpensOnTheTenthClear()
    {
        Play("Stage1");
        Assert.False(D.ReviewManager.gameObject.activeSelf);
        // Nine replays after the first clear make ten clears, so the prompt opens and the state
        // turns REVIEW.
        for (int i = 2; i <= 10; i++) Replay();
        Assert.True(D.ReviewManager.gameObject.activeSelf);
        Assert.Equal(CommonData.GAME_STATE.REVIEW, State);
    }

    [Fact]
    public void BannerAndInterstitialsFollowTheRemoveAdFlagAndTheCounters()
    {
        // With the flag set, five retries show neither the banner nor any video.
        PlayerDataManager.Instance.IsRemoveAD = true;
        PlayerDataManager.Instance.Save();
        // Counts every video ad logged so far in this test.
        int Shown() => Regex.Matches(Logged.ToString(), "Ad shown: video").Count;
        // Each retry goes back from play, taps retry and waits 4 seconds.
        void Retries(int n) { for (int i = 0; i < n; i++) Run("back", "tap retryBtn", "wait 4"); }
        StartAt("Stage1");
        Run("wait 8");
        Retries(5);
        Assert.False(Advertisement.Banner.IsShowing);
        Assert.Equal(0, Shown());

        PlayerDataManager.Instance.IsRemoveAD = false;
        // After the flag is cleared, four more retries bring the banner but no video. The fifth
        // since then, the tenth in all, shows the first video.
        Retries(4);
        Assert.True(Advertisement.Banner.IsShowing);
        Assert.Equal(0, Shown());
        Retries(1);
        Assert.Equal(1, Shown());
        Run(Perfect, "wait 6");
        Replay();
        Assert.Equal(1, Shown());
        // After one clear and one replay the count is still 1; this second replay shows the second
        // video.
        Replay();
        Assert.Equal(2, Shown());
    }

    [Fact]
    public void TheChapterClearScreenShowsTheRewardCarOfItsStyle()
    {
        ChapterClearManager m = Add<ChapterClearManager>("ChapterClear");
        Fill();
        global::Play.Scenes.Register();
        m.gameObject.SetActive(false);
        // The kitchen style's reward car is Car40, in its RUNNING state, and Show activates the
        // view even when it started inactive.
        m.Show(CommonData.STAGE_STYLE.KITCHEN);
        Assert.True(m.gameObject.activeSelf);
        Transform car = m.CarContainer.transform.GetChild(0);
        Assert.Equal("Car40(Clone)", car.name);
        Assert.Equal("RUNNING", car.GetComponent<CarManager>().carAni.CurrentState);
    }
}
