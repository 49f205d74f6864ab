using UnityEngine;

/// <summary>
/// The start: registers with the player what Unity's editor made for the build: the layer table,
/// the scenes in build order (0 the menu, "TestScene" the battle, "AidTrain") and the resources
/// the code loads.
/// </summary>
public static class GameStart
{
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;

        UnityPlayer.SetLayers(Layers.Names);
        Layers.SetCollisions();

        UnityPlayer.AddScene("Menu", MenuScene.Create);
        UnityPlayer.AddScene("TestScene", BattleScene.Create);
        UnityPlayer.AddScene("AidTrain", TrainScene.Create);

        Sounds.Register();
        BattlePrefabs.Register();
        GameMenus.Register();
        TrainPrefabs.Register();
    }
}

/// <summary>
/// The layer table and which layers' colliders ignore each other (the project's physics settings).
/// </summary>
public static class Layers
{
    public static readonly string[] Names =
    {
        "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
        "Attacker", "Obstacle", "UnThrough", "Base", "Bullet", "EnemyBullet", "Air", "Deco", "Scanner"
    };

    public static int Attacker { get { return LayerMask.NameToLayer("Attacker"); } }
    public static int Obstacle { get { return LayerMask.NameToLayer("Obstacle"); } }
    public static int UnThrough { get { return LayerMask.NameToLayer("UnThrough"); } }
    public static int Base { get { return LayerMask.NameToLayer("Base"); } }
    public static int Bullet { get { return LayerMask.NameToLayer("Bullet"); } }
    public static int EnemyBullet { get { return LayerMask.NameToLayer("EnemyBullet"); } }
    public static int Air { get { return LayerMask.NameToLayer("Air"); } }
    public static int Deco { get { return LayerMask.NameToLayer("Deco"); } }
    public static int Scanner { get { return LayerMask.NameToLayer("Scanner"); } }

    public static void SetCollisions()
    {
        // The base's shots pass the base; the attackers' shots pass the attackers.
        Physics2D.IgnoreLayerCollision(Bullet, Base);
        Physics2D.IgnoreLayerCollision(Bullet, Bullet);
        Physics2D.IgnoreLayerCollision(Bullet, EnemyBullet);
        Physics2D.IgnoreLayerCollision(EnemyBullet, EnemyBullet);
        Physics2D.IgnoreLayerCollision(EnemyBullet, Attacker);
        Physics2D.IgnoreLayerCollision(EnemyBullet, Air);
        Physics2D.IgnoreLayerCollision(EnemyBullet, Obstacle);
        // The missile scanner only sees aircraft (ships' hulls are on "Water").
        foreach (var layer in new[] { Attacker, Obstacle, UnThrough, Base, Bullet, EnemyBullet, Deco, LayerMask.NameToLayer("Water") })
            Physics2D.IgnoreLayerCollision(Scanner, layer);
    }
}
