/*
 * Drives game services through the simulated engine and checks what they show, save, schedule and
 * log. AutoText and TMPAutoText reveal text over time, random tips are sampled, and notification
 * ids are checked. Saves must survive a simulated restart in which the statics are cleared and
 * data is read back from a temporary prefs file. Ads and Firebase are driven from the menu and
 * battle scenes by clicks and key presses, and each test inherits TestGame's fresh engine and its
 * Log, which most assertions read.
 */
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class ServiceTests : TestGame
{
    [Fact]
    public void AutoTextAppearsByLetterWordAndLine()
    {
        // PlayText shows the first unit at once, and each 0.1 s step adds one more; by Letter "ab
        // c\nde" goes "a", then "ab".
        var text = new GameObject("Text").AddComponent<AutoText>();
        bool done = false;
        // OnComplete only flips a flag here, and Run(1) is long enough for the seven-character
        // letter reveal to finish and raise it.
        text.OnComplete = () => done = true;

        text.PlayText("ab c\nde", TextAppearType.Letter);
        Assert.Equal("a", text.text);
        UnityPlayer.Step(0.1f);
        Assert.Equal("ab", text.text);
        UnityPlayer.Run(1);
        Assert.True(done);

        // By Word the first unit keeps its trailing space ("ab "), and the test expects the rest
        // of the text after one 0.1 s step.
        text.PlayText("ab c\nde", TextAppearType.Word);
        Assert.Equal("ab ", text.text);
        UnityPlayer.Step(0.1f);
        Assert.Equal("ab c\nde", text.text);

        // Cleared so the Line case shows that completion fires only once the last line ("de")
        // appears, not after the first line.
        done = false;
        text.PlayText("ab c\nde", TextAppearType.Line);
        Assert.Equal("ab c\n", text.text);
        Assert.False(done);
        UnityPlayer.Step(0.1f);
        Assert.Equal("ab c\nde", text.text);
        Assert.True(done);

        // A new text stops the one still appearing.
        text.PlayText("xyz", TextAppearType.Letter);
        // Replacing the text before "xyz" finishes must leave only "uv" after a full second, so
        // the first reveal may not keep writing.
        text.PlayText("uv", TextAppearType.Letter);
        UnityPlayer.Run(1);
        Assert.Equal("uv", text.text);
    }

    [Fact]
    public void TMPAutoTextAppearsByLetterWordAndLine()
    {
        // The TMP variant follows the same rules; by Letter the space counts as its own unit, so
        // "x" becomes "x " after one step.
        var text = new GameObject("Text").AddComponent<TMPAutoText>();
        text.PlayText("x y\nz", TextAppearType.Letter);
        Assert.Equal("x", text.text);
        UnityPlayer.Step(0.1f);
        Assert.Equal("x ", text.text);
        UnityPlayer.Run(1);

        text.PlayText("x y\nz", TextAppearType.Word);
        Assert.Equal("x ", text.text);
        UnityPlayer.Step(0.1f);
        Assert.Equal("x y\nz", text.text);

        text.PlayText("x y\nz", TextAppearType.Line);
        Assert.Equal("x y\n", text.text);
        // ViewDone completes the reveal at once, without stepping the engine.
        text.ViewDone();
        Assert.Equal("x y\nz", text.text);

        text.PlayText("xyz", TextAppearType.Letter);
        text.PlayText("uv", TextAppearType.Letter);
        UnityPlayer.Run(1);
        Assert.Equal("uv", text.text);
    }

    [Fact]
    public void RandomTipsAreEveryTipAndNothingElse()
    {
        // 200 draws are expected to hit every tip, so a much longer ListTIPs could fail by chance;
        // comparing sorted sequences also needs ListTIPs to hold no duplicates, since Distinct
        // removes them from the draws.
        var tips = Enumerable.Range(0, 200).Select(i => StringManager.getRandomTip()).ToList();
        Assert.All(tips, t => Assert.StartsWith("*TIP* ", t));
        Assert.Equal(StringManager.ListTIPs.OrderBy(t => t), tips.Distinct().OrderBy(t => t));
    }

    [Fact]
    public void LocalNotificationsAreScheduledUnlessTurnedOffAndCancelled()
    {
        // Identical requests still get separate positive ids, and the second is larger than the
        // first.
        int first = LocalPushManager.PushLocal("Energy", "Your base is full", 60);
        int second = LocalPushManager.PushLocal("Energy", "Your base is full", 60);
        Assert.True(second > first && first > 0);

        // With notifications turned off in the settings, PushLocal returns -1.
        UserSetting.ReadData().isPushNotification = false;
        Assert.Equal(-1, LocalPushManager.PushLocal("Energy", "off", 60));

        // Cancelling is expected to leave the Android manager's Scheduled list empty.
        LocalPushManager.CancelAllPushLocal();
        Assert.Empty(SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.Scheduled);
    }

    [Fact]
    public void SavesSurviveARestart()
    {
        // A temporary file backs PlayerPrefs; the finally block clears PrefsFile and deletes the
        // file, so later tests use the default prefs.
        var file = Path.GetTempFileName();
        try
        {
            UnityPlayer.PrefsFile = file;
            var user = UserData.ReadData();
            user.Money = 4321;
            UserData.SaveData(user);
            UserSetting.ReadData().isBGM = false;
            UserSetting.SaveData();
            // Creates the empty result table so that index [0][0] exists before one event is
            // marked finished and written back.
            BattleResultData.InitEmptyResult();
            var result = BattleResultData.ReadData().battleStageResult[0].listEventResults[0];
            result.isFinish = true;
            BattleResultData.WriteBattleResult(0, 0, result);
            // The saved "ach" pref is later expected to contain "2 1".
            var achievements = new AchievementsManager();
            achievements.RegisterEvent(AchievementType.Tank);
            achievements.SaveArchievement();

            // In the menu HP regenerates and an HP item is used; on quit the menu's save keeps them.
            user.CurrentHP = 500;
            UserData.SaveData(user);
            PlayerPrefs.SetInt("FinishTutorial", 2);
            Load("0");
            // Clicks through the start page and the item store to buy HP25, leaving 0.3 s after
            // each click for the page to change.
            foreach (var path in new[] { "Canvas/StartPage", "Canvas/HomePage/ButtonItemStore", "Canvas/ItemStorePage/HP25/ButtonBUY" })
            {
                UnityPlayer.Click(Find(path));
                Run(0.3f);
            }
            Run(5);
            // The HP read from AutoIncrease's live data after 5 s is the value the quit save must
            // persist; HP25 is expected back at 0.
            int hp = AutoIncrease.Instance.data.CurrentHP;
            UnityPlayer.Quit();

            // A new process: nothing cached, the saves read back from the file.
            ResetStatics();
            UnityPlayer.PrefsFile = file;

            Assert.Equal(4321, UserData.ReadData().Money);
            Assert.Equal(hp, UserData.ReadData().CurrentHP);
            Assert.Equal(0, UserData.ReadData().HP25);
            Assert.False(UserSetting.ReadData().isBGM);
            Assert.True(BattleResultData.ReadData().battleStageResult[0].listEventResults[0].isFinish);
            Assert.Contains("2 1", PlayerPrefs.GetString("ach"));
        }
        finally
        {
            UnityPlayer.PrefsFile = null;
            File.Delete(file);
        }
    }

    [Fact]
    public void RewardedVideoRunsItsActionAndReloadsAndTheResultShowsTheInterstitialFromEvent3()
    {
        Load("0");
        Run(0.2f);
        int rewards = 0;
        GoogleAds.Instance.SetActionWhenAdRewarded(() => rewards++);
        // The reward action runs once during ShowVideo, and the ad is requested again, so "Request
        // video ads" appears twice in the log.
        GoogleAds.Instance.ShowVideo();
        Assert.Equal(1, rewards);
        Assert.True(GoogleAds.Instance.videoAdsLoaded);
        Assert.Equal(2, Log.Count(l => l == "Request video ads"));

        UserData.StageSelect = 1;
        // Battles events 2 and 3 of stage 1 and presses F in each; only one interstitial is
        // expected across both.
        foreach (var ev in new[] { 2, 3 })
        {
            UserData.EventSelect = ev;
            Load("TestScene");
            Run(1);
            UnityPlayer.PressKey(KeyCode.F);
            Run(0.5f);
        }
        Assert.Equal(1, InterstitialAd.ShowCount);
    }

    [Fact]
    public void FirebaseKeysDriveTheUserAndBackupAndTutorialEventsAreLogged()
    {
        Load("0");
        Run(0.2f);
        var user = UserData.ReadData();
        user.Money = 777;
        UserData.SaveData(user);
        // The second C must log a creation error, and S logs in as uid-1.
        foreach (var key in new[] { KeyCode.C, KeyCode.C, KeyCode.S, KeyCode.I })
        {
            UnityPlayer.PressKey(key);
            Run(0.1f);
        }
        Assert.Single(Log, "User Creation completed.");
        Assert.Single(Log, "User Creation encountered an error.");
        Assert.Contains("Login completed. userid: uid-1 ProviderId: Firebase", Log);

        user = UserData.ReadData();
        user.Money = 5;
        UserData.SaveData(user);
        // R is expected to restore Money to 777 over the saved 5.
        UnityPlayer.PressKey(KeyCode.R);
        Run(0.1f);
        Assert.Equal(777, UserData.ReadData().Money);

        // After D deletes the user, the next login by S is expected to fail.
        UnityPlayer.PressKey(KeyCode.D);
        Run(0.1f);
        UnityPlayer.PressKey(KeyCode.S);
        Run(0.1f);
        Assert.Contains("Delete completed.", Log);
        Assert.Contains("Login encountered an error.", Log);

        // A stage-1 tutorial battle logs the tutorial's begin, and its end when it is left.
        UserData.StageSelect = 1;
        UserData.EventSelect = 1;
        Load("TestScene");
        Run(0.2f);
        // Loading the menu leaves the battle, which is what logs tutorial_complete.
        Load("0");
        Assert.Contains("[Firebase Analytics] event tutorial_begin (level=1)", Log);
        Assert.Contains("[Firebase Analytics] event tutorial_complete (level=1)", Log);
        // The menu loaded again keeps one helper.
        Run(0.1f);
        Assert.Single(Object.FindObjectsOfType<FireBaseAllHelper>());
    }
}
