/*
 * Registers a builder for each resource path the battle loads, so each of these objects is made in
 * code from blank sprites and plain colliders. Register adds some paths one by one and others in
 * loops: guns by level, and map text, road, decoration and spawner by stage and event. The
 * builders reach each other through Prefab, which loads another registered path, so a bullet gets
 * its Spark, a spawner its units and a truck its soldier. Shared helpers give an object a blank
 * sprite named after it, a circle collider on a named layer, or a two-frame animation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle's resources: the guns, the blood bar, and one plain placeholder level (map text,
/// decoration, road with a bridge and obstacles, spawner with every kind of unit) for every stage
/// and event name but stage 0's, the first play's demo battle, which has its own; the units,
/// projectiles and effects they use live under "Prefabs/Battle/".
/// </summary>
public static class BattlePrefabs
{
    const string Folder = "Prefabs/Battle/";

    public static void Register()
    {
        Add("Prefabs/BloodBar", BloodBar);
        for (int i = 1; i <= 9; i++)
        {
            // The level is copied into lv because the loop variable i is one variable for the
            // whole loop; lambdas that captured i would all see its final value, 10.
            int lv = i;
            // Main-gun muzzles grow every three levels: 1 + (lv - 1) / 3 in whole numbers gives 1
            // for levels 1 to 3, 2 for 4 to 6 and 3 for 7 to 9.
            Add("Prefabs/Guns/MainGunLV" + lv, () => Gun("MainGunLV" + lv, "Bullet", 1 + (lv - 1) / 3, true));
            // Cannons and missile launchers exist for levels 1 to 3 only, with as many muzzles as
            // the level.
            if (lv > 3) continue;
            Add("Prefabs/Guns/CanonLV" + lv, () => Gun("CanonLV" + lv, "Shell", lv, false));
            Add("Prefabs/Guns/MissileLV" + lv, () => Gun("MissileLV" + lv, "Missile", lv, true));
        }
        Add("Prefabs/Guns/ScanAirCraft", Scanner);
        Add("Prefabs/Guns/Auto_Gun", () => AutoGun("Auto_Gun", "Bullet", "Attacker", false));
        Add("Prefabs/Guns/Auto_Missile", () => AutoGun("Auto_Missile", "Missile", "Air", true));
        // Stages 0 to 18, each with events 1 to 6: 19 maps and roads, and 114 decorations and
        // spawners.
        for (int s = 0; s <= 18; s++)
        {
            string map = "fmap" + s;
            // Every stage gets the same 20 by 12 map text, named after its path; map is declared
            // inside the loop, so each lambda keeps its own name.
            Add("GameMaps/Maps/" + map, () => new TextAsset("<map width=\"20\" height=\"12\"/>") { name = map });
            // s is tested when the entry is added, not inside a lambda, so it needs no copy; stage
            // 0 gets an empty road and decoration.
            Add("GameMaps/Static/road" + s, s == 0 ? () => new GameObject("Road") : Road);
            for (int e = 1; e <= 6; e++)
            {
                Add("GameMaps/Dynamic/Deco" + s + "-" + e, s == 0 ? () => new GameObject("Deco") : Deco);
                Add("GameMaps/Dynamic/ASLV" + s + "-" + e, s == 0 ? DemoSpawner : Spawner);
            }
        }

        // Effects: a short sprite animation that recycles itself.
        Add(Folder + "Spark", () => Effect("Spark").gameObject);
        Add(Folder + "Fire", () => Effect("Fire").gameObject);
        // BaseExplosion is a cycle area of radius 0.6 that lasts a second, with an interval of 0.2
        // s and Fire in its list.
        Add(Folder + "BaseExplosion", () =>
        {
            var area = new GameObject("BaseExplosion").AddComponent<ExplodeArea>();
            area.areaType = ExplodeArea.AreaType.cycle;
            area.radius = 0.6f;
            area.duration = 1f;
            area.interval = 0.2f;
            area.listExplodeObject = new List<GameObject> { Prefab("Fire") };
            return area.gameObject;
        });
        // Blast takes damage, radius, sound and the layers it reaches; of these four only the
        // barrel blast has damage (300), and the air hit reaches the Base layer alone.
        Add(Folder + "ShellBlast", () => Blast("ShellBlast", 0, 1.2f, SoundController.SFXTrack.CannonExplode, "Attacker", "Obstacle"));
        Add(Folder + "BarrelBlast", () => Blast("BarrelBlast", 300, 1.2f, SoundController.SFXTrack.BarrelExplode, "Attacker", "Obstacle"));
        Add(Folder + "TruckBlast", () => Blast("TruckBlast", 0, 1f, SoundController.SFXTrack.VehicalExplode, "Attacker", "Obstacle", "Base"));
        Add(Folder + "AirHit", () => Blast("AirHit", 0, 0.3f, SoundController.SFXTrack.VehicalExplode, "Base"));
        Add(Folder + "Flash", () => Sprite(new GameObject("Flash")).gameObject);
        Add(Folder + "TargetIndicator", () => Sprite(new GameObject("TargetIndicator")).gameObject);
        Add(Folder + "BreakEffect", () =>
        {
            var be = Sprite(new GameObject("BreakEffect")).gameObject.AddComponent<BreakEffect>();
            be.listSprite = new List<Sprite> { Build.Blank("break1"), Build.Blank("break2") };
            return be.gameObject;
        });

        // Projectiles: the player's on "Bullet", the attackers' on "EnemyBullet".
        Add(Folder + "Bullet", () =>
        {
            // The player's bullet has speed 10, damage 0 and a ProjectileSound; the attackers'
            // bullets have speed 4 and damage 2.
            var p = Projectile("Bullet", "Bullet", 10, 0, "Spark");
            p.gameObject.AddComponent<ProjectileSound>();
            return p.gameObject;
        });
        Add(Folder + "Shell", () => Projectile("Shell", "Bullet", 6, 0, "ShellBlast").gameObject);
        Add(Folder + "EnemyBullet", () => Projectile("EnemyBullet", "EnemyBullet", 4, 2, "Spark").gameObject);
        Add(Folder + "AirBullet", () => Projectile("AirBullet", "EnemyBullet", 4, 2, "AirHit").gameObject);
        Add(Folder + "Missile", () =>
        {
            // The missile is a trigger of radius 0.15 on the Bullet layer, with MissileShadow at
            // speed 5 and Fire as its hit animation.
            var go = Body("Missile", "Bullet", 0.15f, true);
            var m = go.AddComponent<MissileShadow>();
            m.speed = 5;
            m.hitAnimation = Prefab("Fire");
            return go;
        });

        Add(Folder + "Soldier", Soldier);
        Add(Folder + "Tank", Tank);
        Add(Folder + "Truck", Truck);
        Add(Folder + "AirCraft", AirCraft);
        Add(Folder + "Ship", Ship);
    }

    static void Add(string path, System.Func<Object> build) { UnityPlayer.AddResource(path, build); }

    static GameObject Prefab(string name) { return Resources.Load<GameObject>(Folder + name); }

    static int Layer(string name) { return LayerMask.NameToLayer(name); }

    static SpriteRenderer Sprite(GameObject go)
    {
        // An existing SpriteRenderer is reused, so a second call on the same object only sets the
        // sprite again.
        var sr = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
        sr.sprite = Build.Blank(go.name);
        return sr;
    }

    static GameObject Child(string name, GameObject parent, Vector3 localPosition)
    {
        var go = Build.Child(name, parent.transform);
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>An object with a blank sprite and a circle collider on a layer.</summary>
    static GameObject Body(string name, string layer, float radius, bool trigger)
    {
        var go = new GameObject(name);
        go.layer = Layer(layer);
        Sprite(go);
        var c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return go;
    }

    static SpriteAnimator Effect(string name)
    {
        var go = new GameObject(name);
        Sprite(go);
        var a = go.AddComponent<SpriteAnimator>();
        a.listSprite = new List<Sprite> { Build.Blank(name + "1"), Build.Blank(name + "2") };
        a.fps = 10;
        a.loopTimes = 1;
        a.autoRecycle = true;
        return a;
    }

    static GameObject Blast(string name, int dam, float radius, SoundController.SFXTrack sfx, params string[] layers)
    {
        var ex = Effect(name).gameObject.AddComponent<Explosion>();
        ex.dam = dam;
        ex.radius = radius;
        ex.sfx = sfx;
        ex.effectLayer = LayerMask.GetMask(layers);
        return ex.gameObject;
    }

    static Projectile Projectile(string name, string layer, float speed, int damage, string hit)
    {
        var p = Body(name, layer, 0.08f, true).AddComponent<Projectile>();
        p.Speed = speed;
        p.Damage = damage;
        p.hitAnimation = Prefab(hit);
        p.startScale = Vector2.one;
        p.RecycleTime = 3;
        return p;
    }

    static void Muzzles(List<Vector3> list, int count)
    {
        // Muzzles sit 0.3 ahead and 0.15 apart, centred on x = 0: two give x = -0.075 and 0.075,
        // three give -0.15, 0 and 0.15; the 2f keeps the half step for even counts.
        for (int i = 0; i < count; i++) list.Add(new Vector3((i - (count - 1) / 2f) * 0.15f, 0.3f, 0));
    }

    /// <summary>A base gun: the main gun and the missile launcher are turned by the rotate
    /// control (the launcher copies the main gun), the cannon turns to the pointer.</summary>
    static GameObject Gun(string name, string projectile, int muzzles, bool unFollowMouse)
    {
        var g = Sprite(new GameObject(name)).gameObject.AddComponent<BaseGun>();
        g.projectTile = Prefab(projectile);
        g.isUnFollowMouse = unFollowMouse;
        g.listProjectilePositionsSpawn = new List<Vector3>();
        Muzzles(g.listProjectilePositionsSpawn, muzzles);
        return g.gameObject;
    }

    static GameObject AutoGun(string name, string projectile, string scan, bool follow)
    {
        var root = new GameObject(name);
        // The BaseGunAuto sits on a child "Gun" under the returned root, with one muzzle, range 4
        // and a scan mask of the one layer named.
        var g = Sprite(Build.Child("Gun", root.transform)).gameObject.AddComponent<BaseGunAuto>();
        g.projectTile = Prefab(projectile);
        g.isUnFollowMouse = true;
        g.listProjectilePositionsSpawn = new List<Vector3>();
        Muzzles(g.listProjectilePositionsSpawn, 1);
        g.range = 4;
        g.scanLayer = LayerMask.GetMask(scan);
        g.ProjectileFollowTarget = follow;
        return root;
    }

    /// <summary>The missile scanner: a trigger box ahead of the launcher, opened to 5 x 8 by
    /// ActiveScan, with its lock indicator.</summary>
    static GameObject Scanner()
    {
        var go = new GameObject("ScanAirCraft");
        go.layer = Layer("Scanner");
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        // The box is lifted 0.5 along y, ahead of the launcher.
        box.offset = new Vector2(0, 0.5f);
        var lockGO = Build.Child("LockTarget", go.transform);
        // The lock indicator starts inactive; its Rotate and Lock children are sprites.
        lockGO.SetActive(false);
        var lt = lockGO.AddComponent<LockTargetIndicator>();
        lt.rotateIndicator = Sprite(Build.Child("Rotate", lockGO.transform)).gameObject;
        lt.lockIndicator = Sprite(Build.Child("Lock", lockGO.transform)).gameObject;
        go.AddComponent<AirCraftScaner>().lockTargetIndicator = lockGO;
        return go;
    }

    static GameObject BloodBar()
    {
        var bar = new GameObject("BloodBar").AddComponent<BloodBar>();
        bar.mBar = Sprite(Build.Child("mBar", bar.transform)).transform;
        return bar.gameObject;
    }

    // ---- the placeholder level ----

    static GameObject Deco()
    {
        var root = new GameObject("Deco");
        // The randomer's only decoration is a bush with two sprites and random rotation.
        var r = Child("DecoRandomer", root, new Vector3(-7.5f, -4.5f, 0)).AddComponent<DecoRandomer>();
        r.width = 3;
        r.height = 2;
        r.gridSize = 1;
        r.tolerance = 0.2f;
        var deco = Sprite(new GameObject("Bush")).gameObject.AddComponent<SingleRandomDeco>();
        deco.listSprites = new List<Sprite> { Build.Blank("bush1"), Build.Blank("bush2") };
        deco.randomRotation = true;
        r.listDecoes = new List<GameObject> { deco.gameObject };
        return root;
    }

    static GameObject Road()
    {
        var root = new GameObject("Road");
        // The bridge lies on the first soldiers' way to the base.
        var bridgeGO = Child("Bridge", root, new Vector3(-3, 1.75f, 0));
        // The bridge is a 1.2 box on the Obstacle layer tagged Wood, with top, bottom and mid
        // sprites at y 0.5, -0.5 and 0, a broken sprite and BreakEffect.
        bridgeGO.layer = Layer("Obstacle");
        bridgeGO.tag = "Wood";
        bridgeGO.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
        var bridge = bridgeGO.AddComponent<Bridge>();
        Sprite(Child("top", bridgeGO, new Vector3(0, 0.5f, 0)));
        Sprite(Child("bottom", bridgeGO, new Vector3(0, -0.5f, 0)));
        Sprite(Child("mid", bridgeGO, Vector3.zero));
        bridge.destroySprite = Build.Blank("bridgeBroken");
        bridge.breakEffect = Prefab("BreakEffect");
        // Barrel: 100 HP with the 300-damage BarrelBlast as its destroy effect; crate: 150 HP with
        // Fire.
        Obstacle(root, "Barrel", "Barrel", new Vector3(2.5f, 1.2f, 0), 100, Prefab("BarrelBlast"));
        Obstacle(root, "Crate", "Wood", new Vector3(-2.5f, -1.2f, 0), 150, Prefab("Fire"));
        // The water lane the ships patrol.
        var paths = Child("ShipPaths", root, Vector3.zero).AddComponent<ShipPathManager>();
        // One small-ship path with points at x = -6 and 6 on a child placed at y = 4.5, the row
        // where the spawner puts its ship at (-8, 4.5).
        var path = Child("Path", paths.gameObject, new Vector3(0, 4.5f, 0)).AddComponent<ShipPathsRegen>();
        path.type = global::Ship.ShipType.small;
        path.Paths = new List<Vector3> { new Vector3(-6, 0, 0), new Vector3(6, 0, 0) };
        return root;
    }

    static void Obstacle(GameObject root, string name, string tag, Vector3 pos, int hp, GameObject effect)
    {
        var go = Body(name, "Obstacle", 0.25f, false);
        go.tag = tag;
        // SetParent with false keeps local values, so the localPosition set next is the spot
        // relative to the road.
        go.transform.SetParent(root.transform, false);
        go.transform.localPosition = pos;
        var o = go.AddComponent<Obstacle>();
        o.TotalHP = o.CurrentHP = hp;
        o.destroyEffect = effect;
    }

    static GameObject Spawner()
    {
        // Entry reads delay, count, interval, unit, x, y: the first line sends 3 soldiers from
        // (-6, 3.5) at 1, 3 and 5 s.
        return SpawnerOf(
            Entry(1, 3, 2, "Soldier", -6, 3.5f),
            Entry(1, 1, 0, "Ship", -8, 4.5f),
            Entry(2, 1, 0, "Truck", 6, -3.5f),
            Entry(3, 1, 0, "Tank", 6, 3.5f),
            Entry(4, 1, 0, "AirCraft", 0.5f, 6.5f),
            Entry(8, 3, 2, "Soldier", -6, -3.5f));
    }

    /// <summary>Stage 0, the first play's demo battle, on an empty road: a ground attack the demo
    /// base holds through the dialogue's first 40 s, then trucks from the sides and an air force
    /// from below, away from its main gun, that bring it down.</summary>
    static GameObject DemoSpawner()
    {
        // 78 units in all: tanks come at 4, 12, 20 and 28 s, the aircraft from 40 and 41 s every 3
        // s, then 30 trucks from 45 s at x = -7 and 7.
        return SpawnerOf(
            Entry(1, 10, 3, "Soldier", -6, 3.5f),
            Entry(2, 10, 3, "Soldier", 6, 3.5f),
            Entry(4, 4, 8, "Tank", 6, -3.5f),
            Entry(6, 4, 8, "Truck", -6, -3.5f),
            Entry(40, 10, 3, "AirCraft", -8, -6.5f),
            Entry(41, 10, 3, "AirCraft", 8, -6.5f),
            Entry(45, 15, 3, "Truck", -7, 0),
            Entry(46, 15, 3, "Truck", 7, 0));
    }

    /// <summary>The spawner is a child: its Awake takes its parent as the units' parent.</summary>
    static GameObject SpawnerOf(params SpawnEnity[] entries)
    {
        var root = new GameObject("ASLV");
        Build.Child("AttackerSpawner", root.transform).AddComponent<AttackerSpawner>().listSpawnEntity = new List<SpawnEnity>(entries);
        return root;
    }

    static SpawnEnity Entry(float delay, int times, float interval, string unit, float x, float y)
    {
        // The unit prefab is loaded when the entry is made, that is each time a spawner is built.
        return new SpawnEnity { delay = delay, repeatTimes = times, repeatInterval = interval, spawnObject = Prefab(unit), positionSpawn = new Vector3(x, y, 0) };
    }

    // ---- units ----

    static T Unit<T>(GameObject go, int hp, int money, AchievementType kind) where T : BloodedGameObject
    {
        var u = go.AddComponent<T>();
        // The chained assignment starts each unit at full HP; its money goes on a BHReward beside
        // it.
        u.TotalHP = u.CurrentHP = hp;
        u.achievementType = kind;
        go.AddComponent<BHReward>().money = money;
        return u;
    }

    static GameObject Soldier()
    {
        var go = Body("Soldier", "Attacker", 0.15f, false);
        go.AddComponent<SoliderLerp>().speed = 0.5f;
        var anim = go.AddComponent<SpriteAnimator>();
        anim.listSprite = new List<Sprite> { Build.Blank("walk1"), Build.Blank("walk2") };
        anim.fps = 8;
        // A soldier: 100 HP, 4 money, speed 0.5, an EnemyBullet every 2 s within range 1, and a
        // walk animation at 8 fps.
        var s = Unit<Soldier>(go, 100, 4, AchievementType.Soldier);
        s.shotInterval = 2;
        s.range = 1;
        s.projectile = Prefab("EnemyBullet");
        s.destroyAnimation = Prefab("Fire");
        s.shotEffect = Sprite(Child("Flash", go, new Vector3(0, 0.2f, 0))).transform;
        // The muzzle flash starts at zero scale.
        s.shotEffect.localScale = Vector3.zero;
        return go;
    }

    /// <summary>A turret that shoots at the base: a straight gun's shell leaves when its shot effect
    /// has grown. Only a tank gives its guns their main target.</summary>
    static T Turret<T>(GameObject parent, string name, Vector3 pos, float range, int dam, bool onlyMainTarget) where T : Gun
    {
        // Turrets have one muzzle 0.3 ahead, scan the Base layer every 2 s, and fire EnemyBullet
        // with Flash as their shot effect.
        var g = Sprite(Child(name, parent, pos)).gameObject.AddComponent<T>();
        g.listProjectilePositionsSpawn = new List<Vector3> { new Vector3(0, 0.3f, 0) };
        g.projectTile = Prefab("EnemyBullet");
        g.shotEffect = Prefab("Flash");
        g.shotOnlyMainTarget = onlyMainTarget;
        g.range = range;
        g.scanInterval = 2;
        g.ScanLayer = LayerMask.GetMask("Base");
        g.dam = dam;
        return g;
    }

    static GameObject Tank()
    {
        var go = Body("Tank", "Attacker", 0.35f, false);
        go.AddComponent<AILerp>().speed = 0.3f;
        // Tank: 800 HP, 20 money, speed 0.3, and one turret with range 4 and 20 damage that shoots
        // its main target only.
        var t = Unit<Tank>(go, 800, 20, AchievementType.Tank);
        t.getHitSpriteBody = Build.Blank("tankHit");
        t.destroySpriteBody = Build.Blank("tankBroken");
        t.destroyEffect = Prefab("Fire");
        Turret<Gun>(go, "Gun", Vector3.zero, 4, 20, true);
        return go;
    }

    static GameObject Truck()
    {
        var go = Body("Truck", "Attacker", 0.3f, false);
        go.AddComponent<AILerp>().speed = 0.4f;
        // Truck: 300 HP, 15 money, speed 0.4, up to 5 soldiers, damExplode 200 and TruckBlast as
        // its destroy effect.
        var t = Unit<TruckSoldier>(go, 300, 15, AchievementType.Truck);
        t.maxSoldier = 5;
        t.damExplode = 200;
        t.soldierGameObject = Prefab("Soldier");
        t.destroyEffect = Prefab("TruckBlast");
        t.getHitSprite = Build.Blank("truckHit");
        t.destroySpriteBody = Build.Blank("truckBroken");
        return go;
    }

    static GameObject AirCraft()
    {
        var go = Body("AirCraft", "Air", 0.3f, false);
        go.AddComponent<AirCraftShadow>();
        // Aircraft: 400 HP, 30 money, on the Air layer, scanning Base, with a straight gun 0.3
        // ahead firing AirBullet.
        var a = Unit<AirCraft>(go, 400, 30, AchievementType.Air);
        a.movingSpeed = 1.5f;
        a.turnAngSpeed = 1.5f;
        a.layerScan = LayerMask.GetMask("Base");
        a.getHitSpriteBody = Build.Blank("airHit");
        a.destroyEffect = Prefab("Fire");
        var gun = Child("Gun", go, new Vector3(0, 0.3f, 0)).AddComponent<AirCraftGun>();
        gun.projectile = Prefab("AirBullet");
        gun.shotType = AirCraftGun.ShotType.straight;
        return go;
    }

    /// <summary>A ship on the "Water" layer (its look-ahead finds only ships); two blooded guns
    /// shown one group at a time; it sinks when the last is destroyed.</summary>
    static GameObject Ship()
    {
        var go = new GameObject("Ship");
        // The ship takes no Unit call: its collider is a 0.6 by 1.6 box and its reward of 50 is
        // added directly.
        go.layer = Layer("Water");
        Sprite(go);
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.6f);
        var ship = go.AddComponent<Ship>();
        ship.shipType = global::Ship.ShipType.small;
        ship.movingSpeed = 0.5f;
        ship.turnAngSpeed = 1;
        ship.layerMask = LayerMask.GetMask("Water");
        ship.ripple = Sprite(Child("Ripple", go, Vector3.zero)).gameObject;
        ship.destroySpriteBody = Build.Blank("shipBroken");
        ship.destroyEffect = Prefab("Fire");
        go.AddComponent<BHReward>().money = 50;
        var sw = go.AddComponent<ShipGunSwitch>();
        sw.listCannon = new List<GameObject>();
        // Two groups of one gun each; gun i sits at y = 0.4 - 0.8i, so at 0.4 and -0.4.
        sw.groupMembersSplit = new List<int> { 1, 1 };
        for (int i = 0; i < 2; i++)
        {
            var g = Turret<GunBlooded>(go, "Gun" + i, new Vector3(0, 0.4f - 0.8f * i, 0), 6, 10, false);
            // Each gun is hit on the Attacker layer through its own circle of 0.25, and has 300
            // HP, range 6 and damage 10.
            g.gameObject.layer = Layer("Attacker");
            g.gameObject.AddComponent<CircleCollider2D>().radius = 0.25f;
            g.TotalHP = g.CurrentHP = 300;
            g.destroyEffect = Prefab("Fire");
            sw.listCannon.Add(g.gameObject);
        }
        return go;
    }
}
