/*
 * Drives battle scenes through their menus and checks what each one shows, changes and saves: the
 * result screen, the achievement popup, pause and abort, the first-play demo and the in-battle
 * tutorials. Every test opens its battle through Battle(), which prepares the result data, keeps a
 * single persistent helper object alive across loads, sets the chosen stage and event, loads the
 * scene and waits for it to start. After that each test steps game time with Run() and acts
 * through clicks and key presses. Saved state is read back from PlayerPrefs, so the checks cover
 * what was written as well as what is on screen.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The battle's menus: achievements, the result, pause and abort, the first play
/// and the in-battle tutorials.</summary>
public class GameMenuTests : TestGame
{
    /// <summary>
    /// Shortcuts to the scene's singletons; they resolve afresh on each access, so they follow
    /// whichever battle was loaded last.
    /// </summary>
    static DefendBaseManager Manager { get { return DefendBaseManager.Instance; } }
    static DefendBaseLevel Base { get { return Manager.defendBaseLevel; } }

    /// <summary>A battle of the given stage and event, opened as the menu opens it: the menu has made
    /// the battle results and left its persistent services (Firebase, ads) running.</summary>
    static void Battle(int stage, int ev)
    {
        BattleResultData.InitEmptyResult();
        // The helper is created only when none exists and is marked to survive scene loads, so a
        // second Battle() in the same test reuses it instead of adding another.
        if (FireBaseAllHelper.Instance == null)
            Object.DontDestroyOnLoad(new GameObject("FireBase").AddComponent<FireBaseAllHelper>().gameObject);
        UnityEngine.Advertisements.Advertisement.Initialize("game");
        UserData.StageSelect = stage;
        UserData.EventSelect = ev;
        Load("TestScene");
        // Gives the loaded battle two and a half seconds to set itself up before the test starts
        // acting on it.
        Run(2.5f);
    }

    /// <summary>
    /// Battle labels are TextMeshPro components, unlike the menu scene's UI Text.
    /// </summary>
    static string Text(string path) { return Find(path).GetComponent<TextMeshProUGUI>().text; }

    static void Click(string path) { UnityPlayer.Click(Find(path)); }

    /// <summary>
    /// Steps one frame at 30 fps after the press, so the key is seen by the scene's per-frame input
    /// handling.
    /// </summary>
    static void Key(KeyCode key) { UnityPlayer.PressKey(key); UnityPlayer.Step(1f / 30f); }

    [Fact]
    public void LastAttackerDownWinsAndTheResultPaysUnlocksAndSaves()
    {
        Battle(1, 2);
        // Read before the battle ends, so the saved totals can be compared against these values
        // afterwards.
        int money = UserData.ReadData().Money, gold = UserData.ReadData().Gold;
        Run(11);
        // Kills in rounds: each round deals lethal damage to every attacker and to each of its
        // guns that still has HP, then runs 0.1 s. It stops when the list is empty or after 80
        // rounds, about eight seconds.
        for (int i = 0; i < 80 && GameManager.Instance.ListTransformAttackers.Count > 0; i++)
        {
            // Iterates a copy, so the loop stays valid if ApplyDamage changes the attacker list.
            foreach (var t in GameManager.Instance.ListTransformAttackers.ToList())
            {
                foreach (var b in t.GetComponentsInChildren<BloodedGameObject>()) b.ApplyDamage(100000);
                foreach (var g in t.GetComponentsInChildren<GunBlooded>()) if (g.CurrentHP > 0) g.ApplyDamage(100000);
            }
            Run(0.1f);
        }
        // The result menu must not appear within 1.7 s of the last kill, yet must be up half a
        // second later.
        Run(1.7f);
        Assert.Null(UnityPlayer.Find("Canvas/ResultMenu(Clone)"));
        Run(0.5f);
        Assert.Equal("Success!", Text("Canvas/ResultMenu(Clone)/Foreground/Result"));
        // Seven seconds lets the result screen finish its reward display before the reward text
        // and star are checked.
        Run(7);
        int reward = GameManager.Instance.totalMoneyReward;
        Assert.True(reward > 0);
        Assert.Equal(reward.ToString(), Text("Canvas/ResultMenu(Clone)/Foreground/MoneyGain"));
        Assert.True(Find("Canvas/ResultMenu(Clone)/Foreground/FinishStar").activeSelf);

        // Saved: read back from the stored text.
        var saved = JsonUtility.FromJson<UserData>(PlayerPrefs.GetString("data"));
        Assert.Equal(money + reward, saved.Money);
        // This win adds exactly two gold on top of the money reward.
        Assert.Equal(gold + 2, saved.Gold);
        // Stage 1 is index 0 and event 2 is index 1, so events[2] is event 3, which the win must
        // unlock.
        var events = JsonUtility.FromJson<BattleResultData>(PlayerPrefs.GetString("battle_data")).battleStageResult[0].listEventResults;
        Assert.True(events[1].isFinish && events[1].isNotFirstFinish && events[1].isHPStar);
        Assert.False(events[2].isLock);

        Click("Canvas/ResultMenu(Clone)/Foreground/Suggest");
        Assert.Contains("OpenURL: https://www.youtube.com/watch?v=ijF1P_1brMs", Log);
        Click("Canvas/ResultMenu(Clone)/Foreground/Continue");
        Run(0.1f);
        // Continue returns to scene 0 with BreakOutStage 1, while MainMenu in DestroyedBaseLoses
        // sets 2; the menu scene uses this to choose which page to open.
        Assert.Equal(0, UnityPlayer.SceneIndex);
        Assert.Equal(1, UserData.BreakOutStage);
        Assert.Empty(UnityPlayer.Exceptions);
    }

    [Fact]
    public void DestroyedBaseLoses()
    {
        Battle(1, 2);
        // Damage equal to the current HP takes the base to exactly zero.
        Base.ApplyDamage(Base.CurrentHP);
        Run(2);
        Assert.Equal("Fall!", Text("Canvas/ResultMenu(Clone)/Foreground/Result"));
        Assert.False(BattleResultData.ReadData().battleStageResult[0].listEventResults[1].isFinish);
        Click("Canvas/ResultMenu(Clone)/Foreground/MainMenu");
        Run(0.1f);
        Assert.Equal(0, UnityPlayer.SceneIndex);
        Assert.Equal(2, UserData.BreakOutStage);
    }

    [Fact]
    public void FirstKillCountOfAKindShowsItsAchievement()
    {
        // Soldiers (kind 0) start at 9 kills, so a single soldier kill reaches 10 and triggers the
        // achievement.
        PlayerPrefs.SetString("ach", "0 9,1 0,2 0,3 0");
        Battle(1, 2);
        var soldier = GameManager.Instance.ListTransformAttackers.First(t => t.name.StartsWith("Soldier"));
        soldier.GetComponent<BloodedGameObject>().ApplyDamage(100000);
        Run(0.5f);
        var item = Find("CanvasNotification(Clone)/NotificationItem");
        Assert.True(item.activeSelf);
        Assert.Equal("Take down 10 Soldiers", item.GetComponentInChildren<Text>().text);
        Run(2);
        // The notification hides itself within two seconds.
        Assert.False(item.activeSelf);

        // Aircraft are counted and saved too.
        while (GameManager.Instance.ListTransformAttackers.All(t => !t.name.StartsWith("AirCraft"))) Run(0.5f);
        GameManager.Instance.ListTransformAttackers.First(t => t.name.StartsWith("AirCraft")).GetComponent<AirCraft>().ApplyDamage(100000);
        GameManager.Instance.achievementManager.SaveArchievement();
        // The soldier count rose to 10 and a kind 4 entry with count 1 was appended for the
        // aircraft kill.
        Assert.Equal("0 10,1 0,2 0,3 0,4 1", PlayerPrefs.GetString("ach"));
    }

    [Fact]
    public void EscapePausesItsCheckBoxesSaveItsVideoAddsHPAndEscapeResumes()
    {
        Battle(1, 2);
        // Halving the base's HP leaves room for the video refill to add its full amount.
        Base.ApplyDamage(Base.TotalHP / 2);
        int hp = Base.CurrentHP;
        Key(KeyCode.Escape);
        Run(1);
        const string fg = "Canvas/PauseMenu(Clone)/Foreground";
        Assert.Equal(0, Time.timeScale);
        // The pause foreground has slid to y = 0, within a tolerance of one unit.
        Assert.Equal(0, Find(fg).transform.localPosition.y, 1);

        Click(fg + "/CBMusic");
        Click(fg + "/CBControl");
        Assert.False(SoundController.Instance.bgmAudioSource.isPlaying);
        Assert.Contains("\"isBGM\":false", PlayerPrefs.GetString("u_setting"));
        Assert.Contains("\"isUsingTiltControl\":true", PlayerPrefs.GetString("data"));

        Click(fg + "/btGetHP");
        // The video adds a quarter of the total HP; for example, with a total of 2000, HP goes
        // from 1000 to 1500.
        Assert.Equal(hp + Base.TotalHP / 4, Base.CurrentHP);
        Assert.False(Find(fg + "/btGetHP").activeSelf);

        Key(KeyCode.Escape);
        Run(1);
        Assert.Null(UnityPlayer.Find("Canvas/PauseMenu(Clone)"));
        Assert.Equal(1, Time.timeScale);
        Key(KeyCode.Escape);
        Run(1);
        // The button stays hidden when the menu reopens in the same battle, so the refill can be
        // used once per battle.
        Assert.False(Find(fg + "/btGetHP").activeSelf);
        Assert.Empty(UnityPlayer.Exceptions);
    }

    [Fact]
    public void EscapePausesAgainInTheNextBattleAfterAResult()
    {
        Battle(1, 2);
        // F ends the battle with a result, and the next battle must still respond to Escape.
        Key(KeyCode.F);
        Run(1);
        Battle(1, 2);
        Key(KeyCode.Escape);
        // No Run after the key press: the pause must take effect within the single frame that
        // Key() steps.
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(UnityPlayer.Find("Canvas/PauseMenu(Clone)"));
    }

    [Fact]
    public void EscapeStillClosesAndOpensThePauseMenuAfterACancelledAbort()
    {
        Battle(1, 2);
        Key(KeyCode.Escape);
        Click("Canvas/PauseMenu(Clone)/Foreground/Abort");
        Run(1);
        Click("Canvas/ConfirmAbortMenu(Clone)/Foreground/Cancel");
        Run(1);
        Key(KeyCode.Escape);
        Run(1);
        Assert.Null(UnityPlayer.Find("Canvas/PauseMenu(Clone)"));
        Assert.Equal(1, Time.timeScale);
        Key(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TheResultKeepsWhatWasSavedDuringTheBattle()
    {
        // Event 3 is the one whose tutorial raises CanonLevel to 1 (see
        // TutorialShowsOnceAndTopsUpWhileItRuns), so the result must save on top of that change
        // rather than overwrite it.
        Battle(1, 3);
        int money = UserData.ReadData().Money;
        GameManager.Instance.ListTransformAttackers.First(t => t.name.StartsWith("Soldier")).GetComponent<Soldier>().ApplyDamage(1000);
        Key(KeyCode.F);
        Run(3);
        var saved = JsonUtility.FromJson<UserData>(PlayerPrefs.GetString("data"));
        Assert.Equal(money + GameManager.Instance.totalMoneyReward, saved.Money);
        Assert.True(GameManager.Instance.totalMoneyReward > 0);
        Assert.Equal(1, saved.CanonLevel);
    }

    [Theory]
    [InlineData("OK", 3)]
    [InlineData("OKGold", 3)]
    [InlineData("OK", 0)]
    public void ConfirmedAbortSavesAndGoesToTheMenu(string button, int gold)
    {
        // Written to the save before the battle loads, so the battle starts with this gold.
        UserData.ReadData().Gold = gold;
        UserData.SaveData();
        Battle(1, 2);
        int hp = Base.CurrentHP, en = Manager.CurrentEnergy;
        Click("Canvas/GamePlayMenu/PauseButton");
        Run(1);
        Click("Canvas/PauseMenu(Clone)/Foreground/Abort");
        Run(1);
        const string fg = "Canvas/ConfirmAbortMenu(Clone)/Foreground/";
        // With no gold, the gold button is faded and clicking it or its label must leave the game
        // paused and the gold unchanged.
        if (gold == 0)
        {
            // The faded one-gold button and its label take no taps.
            Click(fg + "OKGold");
            Click(fg + "OKGold/Text");
            Run(0.5f);
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(0, Manager.userData.Gold);
        }
        Click(fg + button);
        Run(0.5f);
        Assert.Equal(0, UnityPlayer.SceneIndex);
        var saved = JsonUtility.FromJson<UserData>(PlayerPrefs.GetString("data"));
        bool free = button == "OK";
        // A free abort saves half the HP and energy (integer division, so 2001 HP saves as 1000),
        // while the gold abort keeps both at the cost of one gold.
        Assert.Equal(free ? hp / 2 : hp, saved.CurrentHP);
        Assert.Equal(free ? en / 2 : en, saved.CurrentEnergy);
        Assert.Equal(free ? gold : gold - 1, saved.Gold);
    }

    [Fact]
    public void FirstPlayRunsItsDialogueDemoBattleAndEndsInTheMenu()
    {
        // Stage 0 event 1 is the first play, which raises BaseLevel to 7 for the demo and puts it
        // back to 1 at the end.
        Battle(0, 1);
        Assert.Equal(7, UserData.ReadData().BaseLevel);
        const string panel = "Canvas/Conversation(Clone)/Panel", content = panel + "/Content";
        Assert.Equal("Sir!A lot of enemies approaching detected", Text(content));
        // Each pass clicks through one line; four passes move from the first line to the fifth.
        for (int i = 0; i < 4; i++)
        {
            // A second click once the line is hidden, before the next shows, skips nothing.
            Click(panel);
            Run(0.6f);
            Click(panel);
            Run(1.4f);
        }
        Assert.Equal("We will win as last battle, get ready!", Text(content));
        Click(panel);
        Run(1);
        // Closing the dialogue gives the cannon automatic fire and opens the drag tutorial.
        Assert.NotNull(Base.canonGun.GetComponent<CannonAutoFire>());
        Assert.Equal("Drag right or left!", Text("Canvas/Tutorial(Clone)/Guide"));
        // Clicks on the hidden panel don't bring the air attack early.
        Click(panel);
        Run(2);
        Assert.Equal("", Text(content));

        // The air attack line appears about 43 seconds later.
        Run(43);
        Assert.StartsWith("Sir! Enemy's Air force", Text(content));
        Click(panel);
        Run(2);
        Assert.StartsWith("Focus, They come", Text(content));
        Click(panel);
        // The demo's attackers wear the base down by themselves.
        for (int i = 0; i < 120 && Base.CurrentHP > 0; i++) Run(1);
        Run(2);
        Assert.Equal("We were too subjective in this battle", Text(content));
        for (int i = 0; i < 2; i++)
        {
            Click(panel);
            Run(2);
        }
        Click(panel);
        Run(0.1f);
        Assert.Equal(0, UnityPlayer.SceneIndex);
        Assert.Equal(1, UserData.ReadData().BaseLevel);
        // After the demo the tutorial state is Demo, which the menu scene reads on its next start.
        Assert.Equal(TutorialState.Demo, GameTutorial.State);
        Assert.Empty(UnityPlayer.Exceptions);
    }

    [Theory]
    [InlineData(1, "Touch and hold to Fire!")]
    [InlineData(3, "Drag to Fire!")]
    [InlineData(6, "Hold to aim target in range in 3s!")]
    public void TutorialShowsOnceAndTopsUpWhileItRuns(int ev, string guide)
    {
        Battle(1, ev);
        Run(1);
        Assert.Equal(guide, Text("Canvas/Tutorial(Clone)/Guide"));
        // Event 3's tutorial grants cannon level 1 and event 6's grants missile level 1, so the
        // matching control exists during the tutorial.
        Assert.Equal(ev == 3 ? 1 : 0, UserData.ReadData().CanonLevel);
        Assert.Equal(ev == 6 ? 1 : 0, UserData.ReadData().MissileLevel);
        Manager.CurrentEnergy = 0;
        Base.CurrentHP = 1;
        // While a tutorial runs, energy and HP are topped up to 7500 and 1300 within 1.1 seconds
        // of being drained.
        Run(1.1f);
        Assert.Equal(7500, Manager.CurrentEnergy);
        Assert.Equal(1300, Base.CurrentHP);

        // The hand passes the gesture to its control and the tutorial closes.
        var hand = Find("Canvas/Tutorial(Clone)/Hand");
        // The cannon tutorial closes on a drag, the others on a tap.
        if (ev == 3) UnityPlayer.Drag(hand, new Vector2(400, 300));
        else UnityPlayer.Click(hand);
        Assert.False(hand.activeSelf || Find("Canvas/Tutorial(Clone)/Background").activeSelf);
        Assert.Empty(UnityPlayer.Exceptions);

        // Next time: no tutorial and no top-up.
        Battle(1, ev);
        Assert.Null(UnityPlayer.Find("Canvas/Tutorial(Clone)"));
        Manager.CurrentEnergy = 0;
        Run(1.1f);
        Assert.Equal(0, Manager.CurrentEnergy);
    }
}
