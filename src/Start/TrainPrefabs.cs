/*
 * Register ties each Aid Train resource path to a builder that assembles that object from
 * components and Build helpers. Both menus come from Menu<T>, which also hands back the foreground
 * panel so the caller can add buttons and texts wired to that menu's methods. Bunker turns one
 * kind number into hit points, gun count, muzzles and cannon or straight shooting. Blast makes the
 * one-shot sprite animation used for the train's explosion, a bunker's death and a cannon shell's
 * hit.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Aid Train's resources: its pause and result menus, and the prefabs its scene holds (the
/// bunkers, the decoration randomers and the train's destroy effect).
/// </summary>
public static class TrainPrefabs
{
    public static void Register()
    {
        UnityPlayer.AddResource("Menu/TrainPauseMenu", PauseMenu);
        UnityPlayer.AddResource("Menu/TrainResultMenu", ResultMenu);
        // TrainScene.Create loads this path for the train base's destroy effect, and it loads
        // Bunker0 to Bunker4, Trees and Rocks for the map generator.
        UnityPlayer.AddResource("Prefabs/Train/Explosion", TrainExplosion);
        for (int i = 0; i < 5; i++)
        {
            // A copy is made on each pass because C# shares one i across the whole for loop, so
            // lambdas capturing i would all see 5 when they are called later.
            int kind = i;
            UnityPlayer.AddResource("Prefabs/Train/Bunker" + kind, () => Bunker(kind));
        }
        UnityPlayer.AddResource("Prefabs/Train/Trees", () => DecoRandomer("Trees"));
        UnityPlayer.AddResource("Prefabs/Train/Rocks", () => DecoRandomer("Rocks"));
    }

    static T Menu<T>(string name, out RectTransform fg) where T : PopupMenu
    {
        // With no parent and the screen's size, the menu covers the whole screen, and the
        // background image takes that same size.
        var root = Build.Panel(name, null, Vector2.zero, new Vector2(Screen.width, Screen.height));
        var menu = root.gameObject.AddComponent<T>();
        menu.backgroundGO = Build.Image("Bg", root, Vector2.zero, root.sizeDelta).gameObject;
        // The foreground starts above the screen and slides down when shown.
        fg = Build.Panel("Fg", root, new Vector2(0, Screen.height), new Vector2(400, 300));
        menu.forgroundGO = fg.gameObject;
        return menu;
    }

    static GameObject PauseMenu()
    {
        RectTransform fg;
        var menu = Menu<TrainPauseMenu>("TrainPauseMenu", out fg);
        Build.Button("Continue", fg, new Vector2(0, 40), "Continue", menu.OnContinue);
        Build.Button("Abort", fg, new Vector2(0, -40), "Abort mission", menu.OnAbortMission);
        return menu.gameObject;
    }

    static GameObject ResultMenu()
    {
        RectTransform fg;
        var menu = Menu<TrainResultMenu>("TrainResultMenu", out fg);
        menu.textDistance = Build.TMP("Distance", fg, new Vector2(0, 110), "0");
        menu.textHP25 = Build.TMP("HP25", fg, new Vector2(-90, 60), "0");
        menu.textHP50 = Build.TMP("HP50", fg, new Vector2(90, 60), "0");
        menu.textEN25 = Build.TMP("EN25", fg, new Vector2(-90, 10), "0");
        menu.textEN50 = Build.TMP("EN50", fg, new Vector2(90, 10), "0");
        Build.Button("MainMenu", fg, new Vector2(0, -100), "Main menu", menu.OnMainMenuClick);
        return menu.gameObject;
    }

    /// <summary>A one-loop blast that recycles itself.</summary>
    static SpriteAnimator Blast(string name)
    {
        var go = new GameObject(name);
        var anim = go.AddComponent<SpriteAnimator>();
        anim.GetComponent<SpriteRenderer>().sprite = Build.Blank(name);
        anim.listSprite = new List<Sprite> { Build.Blank(name + "1"), Build.Blank(name + "2"), Build.Blank(name + "3") };
        anim.fps = 12;
        anim.loopTimes = 1;
        anim.autoRecycle = true;
        return anim;
    }

    static GameObject TrainExplosion()
    {
        var area = new GameObject("TrainExplosion").AddComponent<ExplodeArea>();
        // Width 1 and height 2 match the train's 1 by 2 box collider, which is set in
        // TrainScene.Create.
        area.width = 1;
        area.height = 2;
        area.duration = 2;
        area.interval = 0.2f;
        area.listExplodeObject = new List<GameObject> { Blast("Blast").gameObject };
        return area.gameObject;
    }

    static Projectile Projectile(string name, float speed)
    {
        var go = new GameObject(name);
        go.layer = Layers.EnemyBullet;
        go.AddComponent<SpriteRenderer>().sprite = Build.Blank(name);
        var col = go.AddComponent<CircleCollider2D>();
        col.radius = 0.1f;
        col.isTrigger = true;
        var p = go.AddComponent<Projectile>();
        p.Speed = speed;
        p.startScale = Vector2.one;
        return p;
    }

    /// <summary>Five kinds: 0 one gun, 1 one gun with two muzzles, 2 a cannon, 3 two guns,
    /// 4 three guns; their guns look for the train (layer Base) and shoot it.</summary>
    static GameObject Bunker(int kind)
    {
        var go = new GameObject("Bunker" + kind);
        go.layer = Layers.Attacker;
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        var bunker = go.AddComponent<Bunker>();
        // Kind 0 gets 300 HP and each kind above it adds 100, so kind 4 gets 700.
        bunker.TotalHP = bunker.CurrentHP = 300 + 100 * kind;
        bunker.bodyTopSpriteRender = Build.SpriteChild("Top", go.transform, Vector3.zero);
        bunker.destroyEffect = Blast("BunkerBlast").gameObject;

        bool cannon = kind == 2;
        // This one bullet has no parent and is the projectTile of every gun the bunker gets; for
        // kind 2 it also carries the shell's blast.
        var bullet = Projectile("Bullet", 10);
        if (cannon)
        {
            var blast = Blast("ShellBlast").gameObject.AddComponent<Explosion>();
            blast.radius = 0.8f;
            blast.effectLayer = 1 << Layers.Base;
            blast.sfx = SoundController.SFXTrack.CannonExplode;
            bullet.hitAnimation = blast.gameObject;
        }
        var flash = Build.SpriteChild("Flash", null, Vector3.zero).gameObject;

        // Kinds 0 to 2 get one gun; kind 3 gets 3 - 1 = 2 guns and kind 4 gets 4 - 1 = 3.
        int guns = kind < 3 ? 1 : kind - 1;
        for (int i = 0; i < guns; i++)
        {
            // The guns sit 0.4 apart, centred on the bunker: with three guns the offsets are (0 -
            // 1) * 0.4 = -0.4, then 0 and 0.4; with two guns they are -0.2 and 0.2.
            var gun = Build.SpriteChild("Gun" + i, go.transform, new Vector3((i - (guns - 1) / 2f) * 0.4f, 0, 0)).gameObject.AddComponent<Gun>();
            // Only kind 1 gets two muzzles, each 0.1 to one side of the gun's centre line.
            gun.listProjectilePositionsSpawn = kind == 1
                ? new List<Vector3> { new Vector3(-0.1f, 0.4f, 0), new Vector3(0.1f, 0.4f, 0) }
                : new List<Vector3> { new Vector3(0, 0.4f, 0) };
            gun.projectTile = bullet.gameObject;
            gun.mShotType = cannon ? Gun.ShotType.CannonType : Gun.ShotType.StraightType;
            // A straight gun's shot leaves when its muzzle flash has grown (Gun.Shot).
            if (!cannon) gun.shotEffect = flash;
            gun.shotOnlyMainTarget = true;
            gun.range = 10;
            // A cannon scans every 3 seconds and deals 40 damage; a straight gun scans every 1.5
            // seconds and deals 10.
            gun.scanInterval = cannon ? 3 : 1.5f;
            gun.ScanLayer = 1 << Layers.Base;
            gun.dam = cannon ? 40 : 10;
        }
        return go;
    }

    static GameObject DecoRandomer(string name)
    {
        var dr = new GameObject(name).AddComponent<DecoRandomer>();
        dr.listDecoes = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            var deco = new GameObject(name + i).AddComponent<SingleRandomDeco>();
            // Each deco picks from two sprites, named like Trees0a and Trees0b, and the deco
            // objects get no parent.
            deco.listSprites = new List<Sprite> { Build.Blank(name + i + "a"), Build.Blank(name + i + "b") };
            deco.randomRotation = true;
            dr.listDecoes.Add(deco.gameObject);
        }
        return dr.gameObject;
    }
}
