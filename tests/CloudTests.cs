// Cloud save and load, achievements and the invitation notice through the iOS service.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using SelvaTec.Common;
using SelvaTec.Director;
using SelvaTec.Player;
using SelvaTec.Service;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test here starts from GameTest's empty data folder and restored statics, so the cloud
/// records and achievement lists written by one test never reach another.
/// </summary>
public class CloudTests : GameTest
{
    /// <summary>
    /// These flags reach private instance members: the manager's service field,
    /// BaseDirector.SaveCloud and ServiceBase.inviteNoti.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

    // The service the game runs through (GameServiceManager keeps it to itself).
    static ServiceBase Service => (ServiceBase)typeof(GameServiceManager).GetField("service", Hidden).GetValue(GameServiceManager.Instance);

    // The title, signed in.
    static void Title()
    {
        StartAt("Title");
        // The one-second wait lets sign-in finish before the test acts, because saving, loading
        // and reporting go through the signed-in service.
        Run("wait 1");
    }

    // BaseDirector.SaveCloud on the title (nothing in the game calls it).
    static void SaveCloud()
    {
        // The method is invoked on the title scene's TitleDirector object, and the short wait
        // after it lets the save's complete or error event arrive before anything is asserted.
        typeof(BaseDirector).GetMethod("SaveCloud", Hidden).Invoke(Get<TitleDirector>("TitleDirector"), null);
        Run("wait 0.1");
    }

    [Fact]
    public void LoadFromTheTitleReplacesTheDataWithTheCloudSave()
    {
        Title();
        bool error = false;
        GameServiceManager.Instance.OnLoadErrorEvent += () => error = true;
        PlayerDataManager.Instance.AddCoin(300);
        // No cloud save exists yet, so the load raises the error event and the 300 local coins
        // stay.
        Run("send TitleDirector OnLoad", "wait 0.1");
        Assert.True(error);
        Assert.Equal(300, PlayerDataManager.Instance.Coin);

        CommonStage.Instance.UnlockStage(0);
        SaveCloud();
        PlayerDataManager.Instance.AddCoin(200);
        CommonStage.Instance.UnlockStage(1);
        Run("send TitleDirector OnLoad", "wait 0.1");
        // Restart resets statics but keeps saved data, so these values come from the load: 300
        // coins, not 500, and the unlock made after the cloud save is gone.
        Restart();
        Assert.Equal(300, PlayerDataManager.Instance.Coin);
        Assert.True(CommonStage.Instance.IsSingleUnlock(1));
        Assert.False(CommonStage.Instance.IsSingleUnlock(2));
    }

    [Fact]
    public void ANewInstallGetsTheCloudSaveAtItsFirstSignInOnly()
    {
        Title();
        PlayerDataManager.Instance.AddCoin(300);
        SaveCloud();
        // FrameLoop.Reset(true), as in the base constructor, stands for the new install here; the
        // cloud file written just before stays in the data folder.
        FrameLoop.Reset(true);
        Restart();
        Title();
        Assert.Equal(300, PlayerDataManager.Instance.Coin);
        PlayerDataManager.Instance.AddCoin(200);
        PlayerDataManager.Instance.Save();
        // The expected 500 is the 300 taken from the cloud plus the 200 saved locally, so a second
        // sign-in does not apply the cloud save again.
        NewRun("Title");
        Run("wait 1");
        Assert.Equal(500, PlayerDataManager.Instance.Coin);
    }

    [Fact]
    public void SaveKeepsTheCurrentDataAndAnswersCompleteOrError()
    {
        Title();
        int done = 0, failed = 0;
        GameServiceManager.Instance.OnSaveCompleteEvent += () => done++;
        GameServiceManager.Instance.OnSaveErrorEvent += () => failed++;
        PlayerDataManager.Instance.AddCoin(300);
        SaveCloud();
        Assert.Equal((1, 0), (done, failed));
        // The plug-in's record holds the player and stage data as JSON strings inside CloudData;
        // both must equal what the managers would save at this moment.
        CloudData cloud = JsonUtility.FromJson<CloudData>(File.ReadAllText(DataFile("cloud-data.txt")));
        Assert.Equal(PlayerDataManager.Instance.GetSaveJson(), cloud.PlayerData);
        Assert.Equal(CommonStage.Instance.GetSaveJson(), cloud.StageData);

        File.Delete(DataFile("cloud-data.txt"));
        // A directory with the record's name makes the write fail, so the second save may raise
        // only the error event: the counts go from (1, 0) to (1, 1).
        Directory.CreateDirectory(DataFile("cloud-data.txt"));
        SaveCloud();
        Assert.Equal((1, 1), (done, failed));
    }

    [Fact]
    public void TheCloudSaveTimeIsTheLastSavesTime()
    {
        Title();
        SaveCloud();
        string time = null;
        Service.OnCloudSaveTimeEvent += t => time = t;
        Service.CloudSaveTime("CLOUD_DATA");
        Run("wait 0.1");
        // The answer is parsed as "yyyy.MM.dd HH:mm:ss" with the invariant culture and must fall
        // within the last minute of local time, which ties it to the save just made.
        DateTime saved = DateTime.ParseExact(time, "yyyy.MM.dd HH:mm:ss", CultureInfo.InvariantCulture);
        Assert.InRange(saved, DateTime.Now.AddMinutes(-1), DateTime.Now);
    }

    // Three stars on Stage1 but not perfect (a 362-pixel pull): the first three-star clear's achievement only.
    static void ClearStage1(string from)
    {
        // The first wait lets the stage intro end before the pull, and the last covers the run up
        // to the result.
        Run(from, "wait 8", "drag 540 1200 540 838", "wait 5");
    }

    [Fact]
    public void AchievementsWonInPlayAreReportedOnceWhileSignedIn()
    {
        Title();
        Run("send TitleDirector OnStart", "wait 3");
        ClearStage1("tap Stage1");
        // A retry clears with three stars again; a single line in achievements.txt shows that the
        // repeat is not reported.
        ClearStage1("tap RetryBtn");
        string[] reported = File.ReadAllLines(DataFile("achievements.txt"));
        Assert.Single(reported);
        Assert.EndsWith(".achievement10 100", reported[0]);
    }

    [Fact]
    public void APlayAchievementWonBeforeSignInIsReportedOnceSignedIn()
    {
        string sent = DataFile("achievements.txt");
        for (int run = 1; run <= 4; run++)
        {
            // Each pass is a new program run over the same saved data.
            NewRun("Title");
            FrameLoop.Step();
            // The third start wins achievement 15 (three plays) a frame before the user signs in.
            Assert.Equal(run >= 3, Saved.Achievements.Contains(CommonData.ACHIEVEMENT.ACHIEVEMENT_15));
            Assert.Equal(run == 4, File.Exists(sent));
            Run("wait 1");
            // On run 3 the achievement is saved before sign-in and the file appears only after the
            // wait; on run 4 it is there at the first frame.
            Assert.Equal(run >= 3, File.Exists(sent));
        }
        // After four runs there is still one line: the achievement won on run 3 is sent once.
        Assert.Equal(new[] { "com.selvatec.minicar.achievement15 100" }, File.ReadAllLines(sent));
    }

    [Fact]
    public void AnInvitationPostsTheLocalNotification()
    {
        Title();
        // The test expects the last local notification to have 1 as its first item and the
        // sender's name in its third.
        typeof(ServiceBase).GetMethod("inviteNoti", Hidden).Invoke(Service, new object[] { "room", "Friend" });
        Assert.Equal(1, LocalNotification.Last.Item1);
        Assert.Contains("Friend", LocalNotification.Last.Item3);
    }
}
