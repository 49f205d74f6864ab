/*
 * Plays the AidTrain scene under simulated time and checks the train's run, the bunkers' fire, its
 * end by damage and the result's payout. Its pause, continue and abort flow and the cannon and
 * missile controls are also covered. Find looks up objects by hierarchy path, and helpers count
 * the main gun's shots; scene index 0 is where the menu buttons return.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Aid Train: the run and its result, its pause.</summary>
public class TrainTests : TestGame
{
    /// <summary>
    /// Looked up again on each access.
    /// </summary>
    static TrainBaseLevel Base { get { return Find("Train").GetComponent<TrainBaseLevel>(); } }

    /// <summary>The main gun's shots in flight.</summary>
    static int Shots()
    {
        // Counts only projectiles on the Bullet layer.
        return Object.FindObjectsOfType<Projectile>().Count(p => p.gameObject.layer == Layers.Bullet);
    }

    [Fact]
    public void TrainRunsIsShotAndItsResultPaysItemsByDistance()
    {
        // Saved before the run so the payout can be checked as a difference.
        int en25 = UserData.ReadData().EN25, hp25 = UserData.ReadData().HP25;
        Load("AidTrain");
        // The Cannon button is expected hidden at 0.5 s and shown with Missile by 1.1 s.
        Run(0.5f);
        Assert.False(Find("Canvas/GamePlayMenu/Cannon").activeSelf);
        Run(0.6f);
        Assert.True(Find("Canvas/GamePlayMenu/Cannon").activeSelf && Find("Canvas/GamePlayMenu/Missile").activeSelf);
        Assert.True(Shots() > 0);

        Run(32);
        var train = Find("Train").transform;
        // The train climbs at 0.3 units per second of game time; after about 33.1 s, y is about
        // 9.93, checked to one decimal.
        Assert.Equal(0.3f * Time.time, train.position.y, 1);
        var map = Find("TrainMapGenerator").transform.Cast<Transform>().ToList();
        // Scenery reaches 10 units ahead of the train.
        Assert.Contains(map, t => t.GetComponent<DecoRandomer>() != null
            && t.position.y + t.GetComponent<DecoRandomer>().height * t.GetComponent<DecoRandomer>().gridSize > train.position.y + 9.9f);
        Assert.True(map.Count(t => t.GetComponent<Bunker>() != null) >= 3);
        Assert.True(Base.CurrentHP < Base.TotalHP, "the bunkers' guns hit the train");
        Assert.Equal(Base.CurrentHP / (float)Base.TotalHP, Find("Canvas/GamePlayMenu/HPBar/Fg").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);

        Run(19);
        // Damage equal to the current HP destroys the train; at about 52.1 s y is near 15.6,
        // within the expected range.
        Base.ApplyDamage(Base.CurrentHP);
        float y = train.position.y;
        Assert.InRange(y, 15.01f, 20);
        // After destruction the train must not move, and the result menu appears only after a
        // further 2 s.
        Run(1);
        Assert.Equal(y, train.position.y);
        Assert.True(Find("Train/TrainExplosion(Clone)").activeSelf);
        Assert.Null(UnityPlayer.Find("Canvas/TrainResultMenu(Clone)"));
        Run(2);
        var result = Find("Canvas/TrainResultMenu(Clone)").GetComponent<TrainResultMenu>();
        Assert.Equal(y.ToString(), result.textDistance.text);
        Assert.Equal("1", result.textEN25.text);
        Assert.Equal("0", result.textHP25.text);

        // Main menu is expected to return to scene 0 and add one EN25 to the saved counts.
        UnityPlayer.Click(Find("Canvas/TrainResultMenu(Clone)/Fg/MainMenu"));
        Run(0.1f);
        Assert.Equal(0, UnityPlayer.SceneIndex);
        Assert.Equal(en25 + 1, UserData.ReadData().EN25);
        Assert.Equal(hp25, UserData.ReadData().HP25);
        Assert.Empty(UnityPlayer.Exceptions);
    }

    [Fact]
    public void PauseStopsGunAndTimeContinueFiresAgainAbortGoesToMenu()
    {
        Load("AidTrain");
        Run(2);
        var gunSound = SoundController.Instance.mainGunAudioSource;
        Assert.True(gunSound.isPlaying);

        UnityPlayer.Click(Find("Canvas/GamePlayMenu/Pause"));
        float y = Find("Train").transform.position.y;
        // While paused the time scale stays 0, the gun is silent and the train holds its position
        // for 6 s.
        Run(6);
        Assert.Equal(0, Time.timeScale);
        Assert.False(gunSound.isPlaying);
        Assert.Equal(y, Find("Train").transform.position.y);

        UnityPlayer.Click(Find("Canvas/TrainPauseMenu(Clone)/Fg/Continue"));
        Run(6);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(UnityPlayer.Find("Canvas/TrainPauseMenu(Clone)"));
        Assert.True(gunSound.isPlaying);
        // The shots from before the pause are gone by now (5 s), so these are new.
        Assert.True(Shots() > 0);

        UnityPlayer.Click(Find("Canvas/GamePlayMenu/Pause"));
        Run(1);
        UnityPlayer.Click(Find("Canvas/TrainPauseMenu(Clone)/Fg/Abort"));
        Run(1);
        Assert.Equal(0, UnityPlayer.SceneIndex);
        Assert.Equal(1, Time.timeScale);
        // Abort restores the time scale and sets BreakOutStage to 2.
        Assert.Equal(2, UserData.BreakOutStage);
        Assert.Empty(UnityPlayer.Exceptions);
    }

    [Fact]
    public void CannonFiresAtTheIndicatorAndMissileButtonOpensTheScanner()
    {
        Load("AidTrain");
        // Waits 1.1 s for the button to appear plus the first reload time, so the cannon is ready.
        Run(1.1f + LVDesign.MainCannonReloadTime[0]);
        var manager = TrainManager.Instance;
        // While aiming the indicator is shown; after the drag is released it is hidden.
        UnityPlayer.Drag(Find("Canvas/GamePlayMenu/Cannon"), new Vector2(400, 400));
        Assert.False(manager.CasterIndicator.gameObject.activeSelf);
        Run(0.1f);
        var shell = Object.FindObjectsOfType<Projectile>().First(p => p.name.StartsWith("Shell"));
        // Waits the shell's flight time plus a small margin, then expects the blast within 0.3
        // units of the indicator.
        Run(shell.timeToReach + 0.05f);
        var blast = Object.FindObjectOfType<Explosion>();
        Assert.True(Vector2.Distance(blast.transform.position, manager.CasterIndicator.transform.position) < 0.3f);

        // The scanner is shown while the Missile button is held and hidden once it is released.
        UnityPlayer.PointerDown(Find("Canvas/GamePlayMenu/Missile"));
        Run(0.5f);
        Assert.True(manager.airCraftScaner.gameObject.activeSelf);
        UnityPlayer.PointerUp(Find("Canvas/GamePlayMenu/Missile"));
        Run(0.5f);
        Assert.False(manager.airCraftScaner.gameObject.activeSelf);
        Assert.Empty(UnityPlayer.Exceptions);
    }
}
