/*
 * Base for every test class: the constructor registers the start, resets the simulated engine and
 * the game's statics, and only then subscribes to the log, so messages from setup are not kept.
 * Tests run one at a time because they share this static state.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a fresh engine and empty saves for each test, the start registered, the game's
/// static state back to how a new process starts, and the log kept.
/// </summary>
public abstract class TestGame : IDisposable
{
    /// <summary>
    /// Each test instance gets its own list; Dispose unsubscribes so that later tests don't add to
    /// it.
    /// </summary>
    protected readonly List<string> Log = new List<string>();

    protected TestGame()
    {
        Debug.toStandardOutput = false;
        GameStart.Register();
        UnityPlayer.Reset();
        ResetStatics();
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
    }

    void OnLog(string message, string stack, LogType type) { Log.Add(message); }

    static void SetStatic(Type type, string field, object value)
    {
        // Finds the static field whether public or not; a wrong field name makes GetField return
        // null, and the SetValue call then throws.
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }

    protected static void ResetStatics()
    {
        // Clearing the cached instance and marking it dirty makes the next ReadData load from
        // prefs again.
        SetStatic(typeof(UserData), "userData", null);
        SetStatic(typeof(UserData), "markAsDirty", true);
        UserData.StageSelect = 0;
        UserData.EventSelect = 1;
        UserData.BreakOutStage = 0;
        UserData.TrainLevel = 0;
        SetStatic(typeof(BattleResultData), "battleResultData", null);
        SetStatic(typeof(BattleResultData), "isDirty", false);
        SetStatic(typeof(UserSetting), "userSetting", null);
        SetStatic(typeof(UserArchievementData), "userArchievementData", null);
        SetStatic(typeof(UserArchievementData), "markAsDirty", true);
        PauseMenu.shouldShowBtGetHP = true;
        PauseMenu.shouldShowBtGetEN = true;
        PopupMenu.topPopupLevel = 0;
        GameTutorial.State = TutorialState.None;
        GameTutorial.isPlayingTutorial = false;
        PageManager.isRunning = false;
    }

    /// <summary>Loads a scene by name or index and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        int index;
        // A numeric name is taken as a build index, so "0" loads scene 0; Step(0) runs one frame
        // without advancing time.
        if (int.TryParse(scene, out index)) SceneManager.LoadScene(index);
        else SceneManager.LoadScene(scene);
        UnityPlayer.Step(0);
    }

    protected static void Run(float seconds) { UnityPlayer.Run(seconds); }

    protected static GameObject Find(string path)
    {
        var go = UnityPlayer.Find(path);
        // Fails with the missing path instead of returning null to the caller.
        Assert.True(go != null, "no object at " + path);
        return go;
    }
}
