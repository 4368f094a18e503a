// The shop's components, achievements and the online-match result screen. They have no
// director: the tests make the calls a director would, in the Shop scene or a small match screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Game;
using SelvaTec.MultiPlay;
using SelvaTec.MultiPlay.GameData;
using SelvaTec.MultiPlay.UI;
using SelvaTec.Player;
using SelvaTec.Service;
using SelvaTec.Shop.UI;
using Xunit;
using static Play.Build;
using W = SelvaTec.Common.CommonLanguage.WORD;

/// <summary>
/// These components have no director here, so each test makes the calls directly and runs frames
/// with Run.
/// </summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Starts the Shop scene and waits a tenth of a second so the car list is built, then returns
    /// its ScrollViewManager, found by the object name CarList.
    /// </summary>
    static ScrollViewManager Shop()
    {
        StartAt("Shop");
        Run("wait 0.1");
        return Get<ScrollViewManager>("CarList");
    }

    /// <summary>
    /// This is the scroll position that centres an item: an item at local x 600 is centred at
    /// ScrollPosition.x -600.
    /// </summary>
    static float X(ShopCarItem it) => -it.transform.localPosition.x;

    [Fact]
    public void DraggingTheCarListSnapsToTheNearestCarAndStopsAtTheEnds()
    {
        ScrollViewManager sv = Shop();
        ShopCarItem picked = null;
        sv.OnCarSelectedEvent += o => picked = (ShopCarItem)o;
        float hi = -1, lo = 0;
        // These collect the extremes of every reported position; the asserts below require them to
        // stay between the last car's position and zero.
        sv.OnScrollEvent += p => { hi = Math.Max(hi, p.x); lo = Math.Min(lo, p.x); };
        // A 200-pixel drag to the left snaps one place on, to index 1. The 500-pixel drag to the
        // right then snaps back to the first car at 0.
        Run("drag 540 960 340 960", "wait 2");
        Assert.Equal("Car2", picked.CarName);
        Assert.Equal(1, picked.Index);
        // Positions are compared to one decimal place, since the snap eases toward its target.
        Assert.Equal(X(picked), sv.ScrollPosition.x, 1);
        Run("drag 540 960 1040 960", "wait 2");
        Assert.Equal("Car1", picked.CarName);
        Assert.Equal(0, sv.ScrollPosition.x, 1);
        int last = sv.ItemList.Count - 1;
        // ScrollTo jumps without animation; a 500-pixel drag past the end must still leave the
        // last car picked.
        sv.ScrollTo(last);
        Run("drag 540 960 40 960", "wait 2");
        Assert.Equal("Car58", picked.CarName);
        Assert.Equal(X(picked), sv.ScrollPosition.x, 1);
        // While dragged past either end the list stays there.
        Assert.InRange(hi, -1, 0);
        Assert.InRange(lo, X(picked), 0);
        // The multi-play reward cars are hidden and left out of the list.
        Assert.Equal(55, sv.ItemList.Count);
        Assert.DoesNotContain(sv.ItemList, i => new[] { "Car10", "Car19", "Car32" }.Contains(i.CarName));
        Assert.Null(Find("Car19"));
        // Only the cars within four places of the one scrolled to are shown.
        sv.ScrollTo(10);
        Assert.Equal(X(sv.ItemList[10]), sv.ScrollPosition.x);
        // Indices 6 and 14 are four places from 10 and shown; 5 and 15 are five places away and
        // hidden.
        Assert.Equal(new[] { false, true, true, false }, new[] { 5, 6, 14, 15 }.Select(i => sv.ItemList[i].CarView.activeSelf));
        // ScrollToWithAni animates, so the position is checked only after two seconds and to one
        // decimal place.
        sv.ScrollToWithAni(20);
        Run("wait 2");
        Assert.Equal(X(sv.ItemList[20]), sv.ScrollPosition.x, 1);
    }

    [Fact]
    public void ACarItemShowsItsLockItsShadowAndItsCarWhileInTheDisplayArea()
    {
        ScrollViewManager sv = Shop();
        ShopCarItem first = sv.ItemList[0], sixth = sv.ItemList[5];
        // setLock shows or hides the Rocker object. setShadow(false) paints the sprite black and
        // setShadow(true) restores white.
        first.setLock(true);
        Assert.True(first.Rocker.activeSelf);
        first.setShadow(false);
        Assert.Equal(new Color(0, 0, 0), first.sprite.color);
        first.setShadow(true);
        Assert.Equal(new Color(1, 1, 1), first.sprite.color);
        first.setLock(false);
        Assert.False(first.Rocker.activeSelf);
        // After ScrollTo(0) the sixth item is five places away and hidden; after the animated
        // scroll to it, the first item is the one outside the range.
        sv.ScrollTo(0);
        Assert.False(sixth.CarView.activeSelf);
        sv.ScrollToWithAni(5);
        Run("wait 2");
        Assert.True(sixth.CarView.activeSelf);
        Assert.False(first.CarView.activeSelf);
    }

    [Fact]
    public void CarInfoShowsTheNameOrQuestionMarksAndEasesTheGaugesToTheAbilities()
    {
        Shop();
        var ab = Get<CarAbilityManager>("CarAbility");
        // Each car is instantiated from its prefab under Resources/Car, and Init runs before its
        // ability shares are read.
        CarManager Car(string model)
        {
            var c = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Car/" + model)).GetComponent<CarManager>();
            c.Init();
            return c;
        }
        CarManager truck = Car("Car6"), rocket = Car("Car53");
        // Without the third argument the name shows as "???". A false second argument gives the
        // gold-double off text.
        ab.UpdateCarInfo(truck, false);
        Assert.Equal("???", ab.carTitle.text);
        Assert.Equal(Say(W.SHOP_GOLDDOUBLE_OFF), ab.GoldDoubleStateText.text);
        ab.UpdateCarInfo(truck, false, true);
        Assert.Equal("Fire Truck", ab.carTitle.text);
        Run("wait 0.1");
        // The gauges ease: after 0.1 s the speed gauge's right edge lies between 1 and one pixel
        // short of its target, 300 times the speed share, and it reaches the target after two more
        // seconds.
        Assert.InRange(ab.speedGauge.offsetMax.x, 1, 300 * truck.GetSpeedPer() - 1);
        Run("wait 2");
        Assert.Equal(300 * truck.GetSpeedPer(), ab.speedGauge.offsetMax.x, 1);
        ab.UpdateCarInfo(rocket, true);
        Assert.Equal("Rocket Car", ab.carTitle.text);
        Assert.Equal(Say(W.SHOP_GOLDDOUBLE_ON), ab.GoldDoubleStateText.text);
        Run("wait 2");
        // Each gauge's target width is 300 times its share. DEFENSE is read as a value, not
        // through a Per method, and both sides are rounded to whole pixels.
        float[] shares = { rocket.GetHandlingPer(), rocket.GetFuelPer(), rocket.GetSpeedPer(), rocket.DEFENSE, rocket.GetMagnetPer() };
        RectTransform[] gauges = { ab.handleGauge, ab.fuelGauge, ab.speedGauge, ab.defenceGauge, ab.magnetGauge };
        Assert.Equal(shares.Select(s => Math.Round(300 * s)), gauges.Select(g => Math.Round(g.offsetMax.x)));
    }

    [Fact]
    public void TheAchievementPopupShowsThePendingCarAndOkClosesIt()
    {
        Shop();
        // Transform.Find is used because GameObject.Find skips inactive objects, and the popup
        // starts hidden.
        var popup = Find("UIView").transform.Find("AchievementPopup").GetComponent<AchievementPopupManager>();
        popup.Init();
        var said = new List<string>();
        popup.OnOpenEvent += () => said.Add("open");
        popup.OnClosedEvent += () => said.Add("closed");
        // With no pending reward the check keeps the popup closed.
        popup.AchievementCheck();
        Assert.False(popup.IsOpen);
        // Thirty plays earn the achievement whose car sprite is Car/Car26.
        for (int i = 0; i < 30; i++) PlayerDataManager.Instance.AddPlayCount();
        popup.AchievementCheck();
        Assert.True(popup.IsOpen);
        Assert.Equal("Car/Car26", popup.CarView.sprite.name);
        Assert.Equal(Say(W.ACHIEVEMENET_58), popup.AchievementMessage.text);
        Assert.Equal(Say(W.CAR_58), popup.CarMessage.text);
        // The confirm button closes the popup after the open event and before the closed event. A
        // later check stays closed, so the reward was taken.
        Run("tap AchievementPopup/ConfirmBtn");
        Assert.False(popup.IsOpen);
        Assert.Equal(new[] { "open", "closed" }, said);
        popup.AchievementCheck();
        Assert.False(popup.IsOpen);
    }

    [Fact]
    public void AchievementsCompleteOnceGiveTheirCarsAndQueueThemInOrder()
    {
        // InitService and one frame set up the service without any scene, so reports reach
        // achievements.txt.
        GameServiceManager.Instance.InitService();
        FrameLoop.Step();
        PlayerDataManager p = PlayerDataManager.Instance;
        // The steps are thirty extracts and thirty plays, all first 50 stages at three stars, the
        // star check, then one more play.
        for (int i = 0; i < 30; i++) { p.AddExtractCount(); p.AddPlayCount(); }
        for (int i = 0; i < 50; i++) CommonStage.Instance.GetSingleStage(i).ClearLevel = 3;
        p.StarChecker();
        p.AddPlayCount();
        // After Restart, purchases and the reward queue come from saved data.
        Restart();
        p = PlayerDataManager.Instance;
        Assert.True(p.IsPurchased("Car15") && p.IsPurchased("Car26") && p.IsPurchased("Car6"));
        Assert.False(p.IsPurchased("Car42"));
        // GetRewardAchievement hands rewards out in the order 80, 58, 04, then NONE once the queue
        // is empty.
        var queue = new[] { p.GetRewardAchievement(), p.GetRewardAchievement(), p.GetRewardAchievement(), p.GetRewardAchievement() };
        Assert.Equal(new[] { CommonData.ACHIEVEMENT.ACHIEVEMENT_80, CommonData.ACHIEVEMENT.ACHIEVEMENT_58,
            CommonData.ACHIEVEMENT.ACHIEVEMENT_04, CommonData.ACHIEVEMENT.NONE }, queue);
        string[] sent = File.ReadAllLines(DataFile("achievements.txt"));
        // Achievement 58 is reported exactly once, even though a play is added after the
        // thirtieth.
        Assert.Single(sent, l => l.EndsWith("achievement58 100"));
        Assert.Contains(sent, l => l.EndsWith("achievement4 100"));
    }

    [Fact]
    public void TheShopAdRewardsFiveHundredThenWaitsItsTerm()
    {
        Shop();
        var ad = Get<ADShopRewardManager>("ADReward");
        // The term is shortened to one minute so the test can wait it out.
        ad.TermMinute = 1;
        var got = new List<int>();
        ad.OnRewardEvent += c => got.Add(c);
        // FailNextShow makes the next ad fail: the reward event reports -1 and the button stays
        // enabled.
        Advertisement.FailNextShow();
        Run("tap ADReward/rewardBtn", "wait 0.1");
        Assert.Equal(new[] { -1 }, got);
        Assert.True(ad.rewardBtn.IsEnabled);
        // The 500 reward is recorded only after the wait and the third tap. The one-minute term
        // then starts, shown as 00:59.
        Run("tap ADReward/rewardBtn", "wait 1.05", "tap ADReward/rewardBtn");
        Assert.Equal(new[] { -1, 500 }, got);
        Assert.False(ad.goldView.activeSelf);
        Assert.Equal("00:59", ad.timer.text);
        // Once the term has run out, the button and the gold view return and the timer hides.
        Run("wait 60");
        Assert.True(ad.rewardBtn.IsEnabled && ad.goldView.activeSelf);
        Assert.False(ad.timer.gameObject.activeSelf);
    }

    [Fact]
    public void ItemPagesTurnOnLongDragsAndTheLightCoverReportsOnAndOff()
    {
        Shop();
        var sc = Get<ItemScroller>("ItemScroller");
        Run("send ItemScroller Init");
        // The drag starts at x 890 on ItemScroller and moves by dx. It returns the panel's rounded
        // x plus "<" and ">" for each guide arrow shown.
        string Drag(int dx)
        {
            Run("drag ItemScroller 890 960 " + (890 + dx) + " 960", "wait 2");
            return (int)Math.Round(sc.selectedInventoryPanel.localPosition.x) + (sc.leftGuid.activeSelf ? " <" : "") + (sc.rightGuid.activeSelf ? " >" : "");
        }
        // Pages are 610 pixels apart. A 150-pixel drag keeps the page; 250 or more turns one page
        // (700 still turns only one); at the last page a further drag stays. The left arrow is
        // hidden on the first page and the right arrow on the last.
        Assert.Equal(new[] { "0 >", "-610 < >", "-1220 <", "-1220 <", "-610 < >", "0 >" },
            new[] { Drag(-150), Drag(-700), Drag(-250), Drag(-300), Drag(250), Drag(500) });

        // Reached through its parent because the cover may be inactive.
        var cover = Find("UIFrontView").transform.Find("LightCover").GetComponent<ShopLightCoverManager>();
        cover.Init();
        var said = new List<string>();
        cover.OnCompleteEvent += () => said.Add("on");
        cover.OnLightOffCompleteEvent += () => said.Add("off");
        // On, then a second of frames, gives "on". Off, then a second, gives "off" and deactivates
        // the cover.
        cover.On();
        Run("wait 1");
        Assert.Equal(new[] { "on" }, said);
        cover.Off();
        Run("wait 1");
        Assert.Equal(new[] { "on", "off" }, said);
        Assert.False(cover.gameObject.activeSelf);
    }

    /// <summary>A match screen: the manager with its views filled by placeholders, four avatar slots in a column.</summary>
    static MultiPlayUIManager Match()
    {
        MultiPlayUIManager ui = null;
        // The scene builder runs when StartAt loads Match. The lambda sets ui, so ui is only
        // filled once the scene has started.
        SceneManager.RegisterScene("Match", () => {
            ui = Add<MultiPlayUIManager>("MatchUI");
            Fill();
            // Slot i is placed at y = -100 × i: 0, -100, -200, -300.
            for (int i = 0; i < 4; i++) ui.playerAvatarManager.slots[i].At(0, -100 * i);
        });
        StartAt("Match");
        // Init comes after StartAt, because the views exist only once the builder has run.
        ui.Init();
        return ui;
    }

    [Fact]
    public void TheMatchScreenShowsReadyAvatarsEmotesTimeAndLap()
    {
        MultiPlayUIManager ui = Match();
        MPUIPlayerAvatarManager av = ui.playerAvatarManager;
        Assert.False(ui.LapView.activeSelf || ui.titleManager.gameObject.activeSelf || ui.IsEmotionOpen);
        // Emo13 loads from a folder for the current language, while Emo2 below has none.
        Assert.Equal("Image/Multi/Emotion/" + CommonLanguage.Language + "/Emo13", ui.Emo13.sprite.name);
        Assert.Equal(Say(W.MULTI_RESULT_RANK), ui.resultRankText.text);
        ui.ReadyShow("Waiting");
        Assert.Equal("Waiting", ui.readyManager.message.text);
        ui.InitAvatar();
        Assert.False(ui.readyManager.gameObject.activeSelf);
        // The true flag marks slot 0 as the player's own: only its me-mark shows. The third slot
        // stays hidden, since only two are set.
        ui.SetAvatar(0, 0, null, true);
        ui.SetAvatar(1, 1, null);
        Assert.Equal("Image/Multi/Avatar/avatar_1", av.avatars[1].sprite.name);
        Assert.Equal(new[] { true, true, false }, av.slots.Take(3).Select(s => s.activeSelf));
        Assert.True(av.meMarks[0].activeSelf && !av.meMarks[1].activeSelf);
        ui.SetDistance(0, "1.500m");
        // UpdateOrder moves slot 1 to y 0 and slot 0 to -100, and shows distance 2 with three
        // decimals as "2.000m".
        ui.UpdateOrder(1, 0, new Rank { Distance = 2 });
        ui.UpdateOrder(0, 1, new Rank { Distance = 1.5f });
        Assert.Equal(new[] { -100f, 0f }, av.slots.Take(2).Select(s => s.transform.localPosition.y));
        Assert.Equal("2.000m", av.distances[1].text);
        ui.SetEmotion(1, CommonData.EMOTION.Emo2);
        Assert.Equal("Image/Multi/Emotion/Emo2", av.emotions[1].GetComponent<UnityEngine.UI.Image>().sprite.name);
        // The emote is visible at 0.5 s and gone by 1.1 s.
        Run("wait 0.5");
        Assert.True(av.emotions[1].gameObject.activeSelf);
        Run("wait 0.6");
        Assert.False(av.emotions[1].gameObject.activeSelf);
        ui.SetDisconnected(1);
        Assert.True(av.disconnects[1].activeSelf);
        ui.InitPlayTime();
        Assert.Equal("00:30", ui.playTime.text);
        // The clock starts at 00:30. After 12.7 s it returns 17 and shows 00:17: 30 - 12.7 = 17.3,
        // with the fraction dropped.
        Assert.Equal(17, ui.UpdatePlayTime(12.7f));
        Assert.Equal("00:17", ui.playTime.text);
        // FRIENDLY with a lap count of 2 shows "LAP - 2"; RANK_1ON1 hides the lap view.
        CommonState.NetGameType = CommonNetData.GAME.FRIENDLY;
        CommonState.LapCount = 2;
        ui.ShowTitle("Desk 1");
        Assert.Equal("Desk 1", ui.titleManager.titleText.text);
        Assert.Equal("LAP - 2", ui.lapText.text);
        Assert.True(ui.LapView.activeSelf);
        CommonState.NetGameType = CommonNetData.GAME.RANK_1ON1;
        ui.ShowTitle("Desk 1");
        Assert.False(ui.LapView.activeSelf);
        ui.AddCoin(100);
        Assert.Equal("100", ui.goldManager.goldText.text);
    }

    [Fact]
    public void TheResultScreenListsRanksAndRankPointsAndWaitsForTheHostInFriendlyMatches()
    {
        MultiPlayUIManager ui = Match();
        MPUIResultManager rm = ui.resultManager;
        // Three players: three rows show and the fourth is hidden, and the game view is hidden.
        ui.InitResult(false, CommonNetData.GAME.RANK_4P, 3, 3);
        Assert.True(rm.gameObject.activeSelf && rm.rankView.activeSelf);
        Assert.False(rm.friendView.activeSelf || rm.items[3].gameObject.activeSelf || ui.GameView.activeSelf);
        // Rows follow the order of the SetRank calls, not Index; Index picks the avatar, so Bee in
        // row 0 shows avatar_2.
        ui.SetRank(new ResultData { Index = 2, NickName = "Bee", Distance = 3.5f, PlayTime = 75.25f });
        ui.SetRank(new ResultData { Index = 0, NickName = "Ann", Distance = 1, Disconnected = true });
        ui.SetRank(new ResultData { Index = 1, NickName = "Cy", Distance = 2, PlayTime = 75.03125f });
        // Rank points go to the row of the player with that Index: +12 to Bee, +3 to Ann.
        ui.UpdateRPRank(new List<RPResultData> { new RPResultData { Index = 2, RankPoint = 12 }, new RPResultData { Index = 0, RankPoint = 3 } });
        var r = rm.items[0];
        // 75.25 s shows as "01:15.250" and 75.03125 s as "01:15.031". A disconnected row shows "-"
        // and hides its play time.
        Assert.Equal(new[] { "1", "Bee", "3.500m", "TIME 01:15.250", "+12" }, new[] { r.rank.text, r.nick.text, r.distance.text, r.playTime.text, r.rankPoint.text });
        Assert.Equal("Image/Multi/Avatar/avatar_2", r.avatar.sprite.name);
        r = rm.items[1];
        Assert.Equal(new[] { "2", "-" }, new[] { r.rank.text, r.distance.text });
        Assert.True(r.disconnectView.activeSelf && !r.playTimeView.activeSelf);
        Assert.Equal("+3", r.rankPoint.text);
        Assert.Equal("TIME 01:15.031", rm.items[2].playTime.text);

        // With true and a last argument of 2, the friendly view and rematch button show. A last
        // argument of 1 hides rematch, and false as the first argument hides it and shows the
        // wait-for-host message.
        ui.InitResult(true, CommonNetData.GAME.FRIENDLY, 4, 2);
        Assert.True(rm.friendView.activeSelf && rm.rematchBtn.activeSelf);
        Assert.False(rm.rankView.activeSelf);
        ui.InitResult(true, CommonNetData.GAME.FRIENDLY, 4, 1);
        Assert.False(rm.rematchBtn.activeSelf);
        ui.InitResult(false, CommonNetData.GAME.FRIENDLY, 4, 2);
        Assert.False(rm.rematchBtn.activeSelf);
        Assert.Equal(Say(W.MULTI_WAIT_HOST), rm.message.text);
        ui.setResultMessage("Bye");
        Assert.Equal("Bye", rm.message.text);
    }

    [Fact]
    public void TheMatchScreenPassesOnItsButtonsEvents()
    {
        MultiPlayUIManager ui = Match();
        var got = new List<string>();
        ui.OnNewGameEvent += () => got.Add("new");
        ui.OnRobbyEvent += () => got.Add("lobby");
        ui.OnRematchEvent += () => got.Add("rematch");
        ui.OnRewardEvent += () => got.Add("reward");
        ui.OnControllerDownEvent += r => got.Add("down " + r);
        ui.OnControllerUpEvent += r => got.Add("up " + r);
        ui.OnEmotionEvent += e => got.Add(e.ToString());
        // A send command calls the named method on the named object; the emotion button opens the
        // panel.
        Run("send EmotionManager OnEmotionButton");
        Assert.True(ui.IsEmotionOpen);
        // Choosing emotion 3 reports Emo4 and closes the panel. The result buttons pass on in the
        // order they are pressed.
        Run("send EmotionManager OnEmotion 3", "send controllerManager OnLeftDown", "send controllerManager OnRightDown",
            "send controllerManager OnLeftUp", "send resultManager OnNewGame", "send resultManager OnRobby", "send resultManager OnRematch",
            "send resultManager OnReward");
        Assert.False(ui.IsEmotionOpen);
        Assert.Equal(new[] { "Emo4", "down LEFT", "up LEFT", "new", "lobby", "rematch", "reward" }, got);
    }
}
