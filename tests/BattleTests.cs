/*
 * Drives the battle scene through xUnit facts. Every fact calls Battle, which writes a modified
 * default save, selects stage 2 event 1, loads TestScene and runs for a given time. Tests then
 * advance game time with Run, or with single 1/30 s steps, before checking the base, the
 * attackers, the buttons and the bars. The helpers find GamePlayMenu controls by path, read the
 * fill of their Fg images and pick attackers from GameManager's list by name prefix. Fire and Aim
 * let a test act as the player. Many checks depend on elapsed game time, so the Run durations
 * decide when each assertion happens.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The battle scene and its level: stage 2 event 1, which has no tutorial.</summary>
public class BattleTests : TestGame
{
    static DefendBaseManager Manager { get { return DefendBaseManager.Instance; } }
    static DefendBaseLevel Base { get { return Manager.defendBaseLevel; } }
    static GameManager Game { get { return GameManager.Instance; } }

    /// <summary>Saves the default data changed by <paramref name="save"/>, opens the battle and runs.</summary>
    static void Battle(System.Action<UserData> save, float seconds)
    {
        var data = UserData.DefaultUserData();
        if (save != null) save(data);
        UserData.SaveData(data);
        // Stage and event are set before Load, so the scene opens that level.
        UserData.StageSelect = 2;
        UserData.EventSelect = 1;
        Load("TestScene");
        Run(seconds);
    }

    static GameObject Control(string name) { return Find("Canvas/GamePlayMenu/" + name); }

    /// <summary>
    /// Reads the Fg image's fill from 0 to 1. In these tests the HP bar shows CurrentHP/2000 and
    /// the energy bar shows CurrentEnergy/10000.
    /// </summary>
    static float Fill(string bar) { return Find("Canvas/GamePlayMenu/" + bar + "/Fg").GetComponent<Image>().fillAmount; }

    /// <summary>
    /// Matches by name prefix among attackers still in the list, so a unit removed from it no
    /// longer counts.
    /// </summary>
    static List<Transform> Units(string kind) { return Game.ListTransformAttackers.Where(t => t.name.StartsWith(kind)).ToList(); }

    static void Fire(bool hold)
    {
        if (hold) UnityPlayer.PointerDown(Control("MainGunButton"));
        else UnityPlayer.PointerUp(Control("MainGunButton"));
    }

    static void Aim(Vector3 at)
    {
        var gun = Base.mainGun.transform;
        // LookRotation with Vector3.back as up, then zeroing x and y, leaves only the z and w
        // parts, a turn about the z axis, so the gun stays in the 2D plane.
        var q = Quaternion.LookRotation(at - gun.position, Vector3.back);
        q.x = 0;
        q.y = 0;
        gun.rotation = q;
    }

    [Fact]
    public void BattleLoadsTheLevelAndBuildsTheBaseFromTheSave()
    {
        Battle(u => { u.CanonLevel = 1; u.MissileLevel = 1; u.AutoGun1Level = 1; u.AutoMissile1Level = 1; u.CurrentHP = 1500; u.CurrentEnergy = 8000; }, 0.1f);
        foreach (var part in new[] { "TiledMap", "Deco(Clone)/DecoRandomer/Bush(Clone)", "Road(Clone)/Bridge", "ASLV(Clone)/AttackerSpawner" })
            Find("StageLoader/" + part);
        Assert.Contains("A* scan", Log);
        Assert.StartsWith("Battle", SoundController.Instance.bgmAudioSource.clip.name);
        // Asking for the loading track during battle must leave the battle clip playing.
        SoundController.Instance.PlayBGM(SoundController.BGMTrack.Loading);
        Assert.StartsWith("Battle", SoundController.Instance.bgmAudioSource.clip.name);

        // At 1.2 s of game time the main gun exists but no cannon gun, and the cannon button is
        // still hidden; it appears by 2.2 s.
        Run(1.1f);
        Assert.NotNull(Base.mainGun);
        Assert.Null(Base.canonGun);
        Assert.Equal(50, Manager.MainGunCost);
        Assert.Equal(1500, Base.CurrentHP);
        Assert.Equal(2000, Base.TotalHP);
        Assert.Equal(8000, Manager.CurrentEnergy);
        // One auto gun each comes from AutoGun1Level and AutoMissile1Level.
        Assert.Equal(2, Find("Base/FunPos").GetComponentsInChildren<BaseGunAuto>().Length);
        Assert.False(Control("CannonButton").activeSelf);

        Run(1);
        Assert.Equal(1000, Manager.CannonCost);
        Assert.Equal(1000, Manager.MissileCost);
        Assert.True(Control("CannonButton").activeSelf && Control("MissileButton").activeSelf);

        Run(1);
        // 1500 of 2000 HP gives 0.75; 8000 of 10000 energy gives 0.8.
        Assert.Equal(0.75f, Fill("HPBar"), 3);
        Assert.Equal(0.8f, Fill("EnergyBar"), 3);
        Assert.Equal(new Vector2(330, -60), ((RectTransform)Control("CannonButton").transform).anchoredPosition);
    }

    [Fact]
    public void WavesSpawnHeadForTheBaseAndWearItDown()
    {
        Battle(null, 14);
        Assert.True(AttackerSpawner.Instance.IsFinishSpawnObject);
        foreach (var kind in new[] { "Soldier", "Tank", "Truck", "AirCraft", "Ship" }) Assert.NotEmpty(Units(kind));
        Assert.True(Units("Soldier").Count > 6, "the truck drops soldiers");
        // A straight gun with no shot effect fires its shell at once.
        var tankGun = Units("Tank")[0].GetComponentInChildren<Gun>();
        tankGun.shotEffect = null;
        tankGun.Shot(Base.transform);
        UnityPlayer.Step(1f / 30);
        // After one 1/30 s step a projectile sits within 0.5 of the tank gun, so the shell left at
        // once.
        Assert.Contains(Find("GameManager").GetComponentsInChildren<Projectile>(), p => (p.transform.position - tankGun.transform.position).magnitude < 0.5f);
        var ship = Units("Ship")[0];
        var shipAt = ship.position;
        // Records each other unit's distance from the world origin. After 16 s more, every unit
        // still alive must be nearer than before, or within 1.6.
        var far = Game.ListTransformAttackers.Where(t => t != ship).ToDictionary(t => t, t => t.position.magnitude);

        Run(16);
        foreach (var unit in far.Keys.Where(t => Game.ListTransformAttackers.Contains(t)))
            Assert.True(unit.position.magnitude < System.Math.Max(1.6f, far[unit]), unit.name + " heads for the base");
        Assert.True(Mathf.Abs(ship.position.x - shipAt.x) > 1 && Mathf.Abs(ship.position.y - 4.5f) < 1.5f, "the ship patrols");
        Assert.Empty(Units("Truck"));
        // totalHPLost counts all damage, so CurrentHP is 2000 minus it and the bar shows the same
        // fraction, e.g. 1700 HP gives 0.85.
        Assert.True(Base.totalHPLost >= 200, "the truck blew up on the base");
        Assert.Equal(2000 - Base.totalHPLost, Base.CurrentHP);
        Assert.Equal(Base.CurrentHP / 2000f, Fill("HPBar"), 3);
    }

    [Fact]
    public void HitsPlayTheImpactSoundAndTheBaseAtZeroHPIsDestroyed()
    {
        // Starting at 40 HP lets the waves finish the base in the later 27.4 s run; the two
        // 5-point hits leave 30.
        Battle(u => u.CurrentHP = 40, 1.5f);
        // The impact clip (1 s) ends, so a hit after it plays the sound again.
        var impact = SoundController.Instance.baseGetHitAudioSource;
        Base.ApplyDamage(5);
        Assert.True(impact.isPlaying);
        Run(1.1f);
        Assert.False(impact.isPlaying);
        Base.ApplyDamage(5);
        Assert.True(impact.isPlaying);
        Run(27.4f);
        Assert.True(Base.isDestroyed);
        Assert.Equal(0, Base.CurrentHP);
        Assert.Equal(0, Fill("HPBar"));
        // At zero HP the main gun button hides, an ExplodeArea appears under FunPos (inactive ones
        // count) and the result menu is created.
        Assert.False(Control("MainGunButton").activeSelf);
        Assert.NotNull(Find("Base/FunPos").GetComponentInChildren<ExplodeArea>(true));
        Find("Canvas/ResultMenu(Clone)");
    }

    [Fact]
    public void HoldingTheMainGunFiresAndTheRotateControlTurnsIt()
    {
        Battle(null, 3);
        // Calls PlayMainGunSFX directly first, to check that the gun's audio source plays.
        SoundController.Instance.PlayMainGunSFX(1);
        Assert.True(SoundController.Instance.mainGunAudioSource.isPlaying);
        Fire(true);
        Run(4);
        var air = Units("AirCraft")[0].GetComponent<AirCraft>();
        Assert.True(air.CurrentHP < air.TotalHP, "the aircraft ahead is hit");
        int spent = Manager.TotalEnergySpent;
        // MainGunCost is 50, so the 4 s hold must fire at least 15 shots (15 × 50 = 750), and the
        // total is always whole shots.
        Assert.True(spent >= 750 && spent % 50 == 0, "one shot's cost each interval: " + spent);
        // Default energy is 10000, so e.g. 800 spent leaves 9200 and the bar shows 0.92.
        Assert.Equal(10000 - spent, Manager.CurrentEnergy);
        Assert.Equal(Manager.CurrentEnergy / 10000f, Fill("EnergyBar"), 3);
        Fire(false);
        Run(1);
        // No energy is spent once the button is up.
        Assert.Equal(spent, Manager.TotalEnergySpent);

        var gun = Base.mainGun.transform;
        UnityPlayer.HoldKey(KeyCode.Z, true);
        Run(1);
        UnityPlayer.HoldKey(KeyCode.Z, false);
        // Holding Z for 1 s turns the gun to 20 degrees. DeltaAngle maps eulerAngles.z into
        // -180..180, so the check works on either side of zero.
        Assert.Equal(20, Mathf.DeltaAngle(0, gun.eulerAngles.z), 0);
        var knob = Find("Canvas/GamePlayMenu/RotateControl/Knob");
        // Dragging the knob 100 units left turns the gun to 70 degrees after 1 s. Releasing
        // recentres the knob but keeps the angle.
        UnityPlayer.Drag(knob, (Vector2)knob.transform.position + new Vector2(-100, 0));
        Run(1);
        Assert.Equal(70, Mathf.DeltaAngle(0, gun.eulerAngles.z), 0);
        UnityPlayer.PointerUp(knob);
        Run(1);
        Assert.Equal(Vector2.zero, ((RectTransform)knob.transform).anchoredPosition);
        Assert.Equal(70, Mathf.DeltaAngle(0, gun.eulerAngles.z), 0);
        // Tilt turns the gun only once it is chosen in the pause menu.
        UnityPlayer.Tilt(0.25f);
        Run(1);
        Assert.Equal(70, Mathf.DeltaAngle(0, gun.eulerAngles.z), 0);
        UnityPlayer.PressKey(KeyCode.Escape);
        Run(1);
        UnityPlayer.Click(Find("Canvas/PauseMenu(Clone)/Foreground/CBControl"));
        UnityPlayer.Click(Find("Canvas/PauseMenu(Clone)/Foreground/Continue"));
        Run(1);
        // With tilt chosen, a 0.25 tilt brings the gun from 70 to 40 degrees in 1 s.
        Assert.Equal(40, Mathf.DeltaAngle(0, gun.eulerAngles.z), 0);
    }

    [Fact]
    public void OutOfEnergyStopsFiringWithoutSpendingBelowTheCost()
    {
        // 120 energy at a cost of 50 allows two shots, leaving 20. The third would go below zero,
        // so firing stops, time pauses (timeScale 0) and the pause message asks for ads.
        Battle(u => u.CurrentEnergy = 120, 3);
        Fire(true);
        Run(1);
        Assert.Equal(20, Manager.CurrentEnergy);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Out of energy view ads to get more.", Object.FindObjectOfType<PauseMenu>().pauseMessage.text);
    }

    [Fact]
    public void CannonFillsThenItsShellsBlowUpUnitsAtTheIndicator()
    {
        Battle(u => u.CanonLevel = 1, 2.5f);
        var button = Control("CannonButton");
        var fill = Find("Canvas/GamePlayMenu/CannonButton/Fg").GetComponent<Image>();
        // At 2.5 s the cannon charge is only partly filled; by 8 s both the Fg image and the
        // button image are full.
        Assert.InRange(fill.fillAmount, 0.01f, 0.3f);
        Run(5.5f);
        Assert.Equal(1, fill.fillAmount);
        Assert.Equal(1, button.GetComponent<Image>().fillAmount);

        var target = Units("Soldier").OrderBy(t => t.position.magnitude).First();
        // Dragging the button to the nearest soldier's screen point puts the indicator under it (x
        // and y within 0.01; the Vector2 cast drops z) and leaves it hidden. It spends 10000 −
        // 1000 = 9000 and resets the charge to 0.
        UnityPlayer.Drag(button, Camera.main.WorldToScreenPoint(target.position));
        Assert.True(((Vector2)(target.position - Manager.CasterIndicator.transform.position)).magnitude < 0.01f);
        Assert.False(Manager.CasterIndicator.gameObject.activeSelf);
        Assert.Equal(9000, Manager.CurrentEnergy);
        Assert.Equal(0, button.GetComponent<BaseItemButton>().FillAmout);
        Run(1.5f);
        // 1.5 s later the shell has killed the soldier.
        Assert.False(Game.ListTransformAttackers.Contains(target));
    }

    [Fact]
    public void MissileScannerLocksAnAircraftAndAMissileDownsIt()
    {
        Battle(u => u.MissileLevel = 1, 4.2f);
        var button = Control("MissileButton");
        UnityPlayer.PointerDown(button);
        var scanner = Manager.airCraftScaner.gameObject;
        Assert.True(scanner.activeSelf);
        Run(0.4f);
        // A 0.4 s hold grows the scanner to scale (5, 8, 1); releasing closes it.
        Assert.Equal(new Vector3(5, 8, 1), scanner.transform.localScale);
        UnityPlayer.PointerUp(button);
        Run(0.4f);
        Assert.False(scanner.activeSelf);

        UnityPlayer.PointerDown(button);
        var air = Units("AirCraft")[0].GetComponent<AirCraft>();
        // A 2.5 s hold locks the aircraft and launches: the scanner closes and 1000 of 10000
        // energy is spent. The aircraft is down 1.5 s later, worth 30 money.
        Run(2.5f);
        Assert.False(scanner.activeSelf, "closed after the launch");
        Assert.Equal(9000, Manager.CurrentEnergy);
        Run(1.5f);
        Assert.True(air.isDestroyed);
        Assert.Equal(30, Game.totalMoneyReward);
    }

    [Fact]
    public void AutoGunsTurnToTheNearestUnitInRangeAndFire()
    {
        Battle(u => { u.AutoGun1Level = 1; u.AutoMissile1Level = 1; }, 2);
        var gun = Find("Base/FunPos/Auto_Gun(Clone)/Gun").GetComponent<BaseGunAuto>();
        // Steps up to 600 frames of 1/30 s (20 s of game time) until the auto gun picks a target.
        for (int i = 0; i < 600 && gun.targetTransform == null; i++) UnityPlayer.Step(1f / 30);
        // The chosen target must be the closest collider on the Attacker layer within the gun's
        // range, by squared distance.
        var inRange = Physics2D.OverlapCircleAll(gun.transform.position, gun.range, LayerMask.GetMask("Attacker"));
        Assert.True(inRange.OrderBy(c => (c.transform.position - gun.transform.position).sqrMagnitude).First().transform == gun.targetTransform, "nearest in range: " + gun.targetTransform.name + " at " + Time.time);
        var target = gun.targetTransform;
        bool fired = false;
        // Waits up to 45 frames (1.5 s) for a Bullet projectile under GameManager, then checks
        // that the gun pointed within 5 degrees of the target.
        for (int i = 0; i < 45 && !fired; i++)
        {
            UnityPlayer.Step(1f / 30);
            fired = Find("GameManager").GetComponentsInChildren<Projectile>().Any(p => p.name == "Bullet(Clone)");
        }
        Assert.True(fired);
        Assert.True(Vector2.Angle(gun.transform.up, target.position - gun.transform.position) < 5, "fired once aimed");
        // Runs on until game time reaches 12 s, whatever has passed so far, so the auto missile
        // can reach the aircraft.
        Run(12 - Time.time);
        var air = Units("AirCraft")[0].GetComponent<AirCraft>();
        Assert.True(air.CurrentHP < air.TotalHP, "the auto missile homes onto the aircraft");
    }

    [Fact]
    public void KillsAreCountedBridgesBreakAndBarrelsExplode()
    {
        Battle(null, 0.1f);
        var bridge = Find("StageLoader/Road(Clone)/Bridge").GetComponent<Bridge>();
        var area = new Bounds(bridge.transform.position, new Vector3(1.2f, 1.2f, 10));
        List<Transform> onBridge = null;
        // Runs up to 400 times 0.1 s (40 s) until a soldier stands in the 1.2 by 1.2 box around
        // the bridge; the box is deep in z, so depth never excludes a unit.
        for (int i = 0; i < 400 && (onBridge == null || onBridge.Count == 0); i++)
        {
            Run(0.1f);
            onBridge = Units("Soldier").Where(t => area.Contains(t.position)).ToList();
        }
        Assert.NotEmpty(onBridge);
        int scans = Log.Count(l => l == "A* scan");
        // The first 50 damage leaves HP at 1; the second breaks the bridge, moves it to the
        // UnThrough layer and kills the soldiers on it.
        bridge.ApplyDamage(50);
        Assert.Equal(1, bridge.HP);
        bridge.ApplyDamage(50);
        Assert.Equal(LayerMask.NameToLayer("UnThrough"), bridge.gameObject.layer);
        Assert.True(onBridge.All(t => !Game.ListTransformAttackers.Contains(t)), "what stood on it is killed");
        // Each killed soldier adds 1 down, 4 money and 100 enemy HP, e.g. 3 soldiers give 3, 12
        // and 300.
        Assert.Equal(onBridge.Count, Game.totalEnemyDown);
        Assert.Equal(4 * onBridge.Count, Game.totalMoneyReward);
        Assert.Equal(100 * onBridge.Count, Game.totalEnemyHP);
        Run(0.2f);
        // Within 0.2 s the broken bridge triggers exactly one more A* scan.
        Assert.Equal(scans + 1, Log.Count(l => l == "A* scan"));

        // The player turns the gun to the barrel and shoots it.
        var barrel = Find("StageLoader/Road(Clone)/Barrel");
        Aim(barrel.transform.position);
        Fire(true);
        // Holds fire for up to 30 frames (1 s), stopping once the barrel compares equal to null,
        // then expects a BarrelBlast under the road.
        for (int i = 0; i < 30 && barrel != null; i++) UnityPlayer.Step(1f / 30);
        Fire(false);
        Assert.True(barrel == null, "the barrel is destroyed");
        Find("StageLoader/Road(Clone)/BarrelBlast(Clone)");
    }

    [Fact]
    public void ShipShootsTheBaseAndSinksWhenItsLastGunIsDestroyed()
    {
        Battle(null, 3);
        var ship = Units("Ship")[0];
        var guns = ship.GetComponentsInChildren<GunBlooded>(true);
        Assert.False(guns[1].gameObject.activeSelf, "one group at a time");
        bool fired = false;
        // Waits up to 300 frames (10 s) for a Flash child on the first gun, the sign that it
        // fired.
        for (int i = 0; i < 300 && !fired; i++)
        {
            UnityPlayer.Step(1f / 30);
            fired = guns[0].transform.Cast<Transform>().Any(t => t.name == "Flash(Clone)");
        }
        Assert.True(fired, "the ship's gun shoots at the base");
        // Destroying the first gun brings up the second group within 4.5 s while the ship stays.
        guns[0].ApplyDamage(300);
        Run(4.5f);
        Assert.True(guns[1].gameObject.activeSelf);
        Assert.True(Game.ListTransformAttackers.Contains(ship));
        // Destroying the last gun removes the ship within 1.6 s, for 50 money.
        guns[1].ApplyDamage(300);
        Run(1.6f);
        Assert.False(Game.ListTransformAttackers.Contains(ship));
        Assert.Equal(50, Game.totalMoneyReward);
    }
}
