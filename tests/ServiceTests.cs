using System.IO;
using UnityEngine;
using Xunit;

public class ServiceTests : TestGame
{
    [Fact]
    public void AutoTextAppearsByLetterWordAndLine()
    {
        var text = new GameObject("Text").AddComponent<AutoText>();
        bool done = false;
        text.OnComplete = () => done = true;

        text.PlayText("ab c\nde", TextAppearType.Letter);
        Assert.Equal("a", text.text);
        UnityPlayer.Step(0.1f);
        Assert.Equal("ab", text.text);
        UnityPlayer.Run(1);
        Assert.True(done);

        text.PlayText("ab c\nde", TextAppearType.Word);
        Assert.Equal("ab ", text.text);
        UnityPlayer.Step(0.1f);
        Assert.Equal("ab c\nde", text.text);

        done = false;
        text.PlayText("ab c\nde", TextAppearType.Line);
        Assert.Equal("ab c\n", text.text);
        Assert.False(done);
        UnityPlayer.Step(0.1f);
        Assert.Equal("ab c\nde", text.text);
        Assert.True(done);
    }

    [Fact]
    public void TMPAutoTextAppearsByLetterWordAndLine()
    {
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
        text.ViewDone();
        Assert.Equal("x y\nz", text.text);
    }

    [Fact]
    public void RandomTipIsOneOfTheTips()
    {
        Assert.Contains(StringManager.getRandomTip(), StringManager.ListTIPs);
    }

    [Fact]
    public void LocalNotificationsAreScheduledUnlessTurnedOffAndCancelled()
    {
        int first = LocalPushManager.PushLocal("Energy", "Your base is full", 60);
        int second = LocalPushManager.PushLocal("Energy", "Your base is full", 60);
        Assert.True(second > first && first > 0);

        UserSetting.ReadData().isPushNotification = false;
        Assert.Equal(-1, LocalPushManager.PushLocal("Energy", "off", 60));

        LocalPushManager.CallAllPushLocal();
        Assert.Empty(SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.Scheduled);
    }

    [Fact]
    public void SavesSurviveARestart()
    {
        var file = Path.GetTempFileName();
        try
        {
            UnityPlayer.PrefsFile = file;
            var user = UserData.ReadData();
            user.Money = 4321;
            UserData.SaveData(user);
            UserSetting.ReadData().isBGM = false;
            UserSetting.SaveData();
            BattleResultData.InitEmptyResult();
            var result = BattleResultData.ReadData().battleStageResult[0].listEventResults[0];
            result.isFinish = true;
            BattleResultData.WriteBattleResult(0, 0, result);
            var achievements = new AchievementsManager();
            achievements.RegisterEvent(AchievementType.Tank);
            achievements.SaveArchievement();

            // A new process: nothing cached, the saves read back from the file.
            ResetStatics();
            UnityPlayer.PrefsFile = file;

            Assert.Equal(4321, UserData.ReadData().Money);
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
}
