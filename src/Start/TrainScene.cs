using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The scene "AidTrain", as Unity's editor saved it: the train with its base and rails, the map
/// generator ahead of it, the camera riding with the train, and the train's play menu.
/// </summary>
public static class TrainScene
{
    public static void Create()
    {
        // Made first so their Start runs before the train's, which plays the main gun's sound.
        Sounds.Controller();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("GameObjectLoader").AddComponent<GameObjectLoader>();

        var train = new GameObject("Train");
        train.tag = "MainTarget";
        train.layer = Layers.Base;
        train.AddComponent<SpriteRenderer>().sprite = Build.Blank("Train");
        train.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        var manager = train.AddComponent<TrainManager>();
        manager.speed = 0.3f;
        var trainBase = train.AddComponent<TrainBaseLevel>();
        trainBase.isShowBloodBar = false;
        trainBase.TotalHP = trainBase.CurrentHP = 2000;
        trainBase.destroyEffect = Resources.Load<GameObject>("Prefabs/Train/Explosion");
        trainBase.mainGunPos = new Vector3(0, 0.6f, 0);
        trainBase.canonPos = Vector3.zero;
        trainBase.missileLauncherPos = new Vector3(0, -0.6f, 0);

        // The rails run back at the train's speed, so they stand still while the train rolls on.
        var rails = Build.Child("Rails", train.transform).AddComponent<TranslateLooping>();
        rails.speed = manager.speed;
        Build.SpriteChild("Rail", rails.transform, Vector3.zero);

        // The camera rides with the train, looking ahead of it.
        var rig = Build.MainCamera(Vector3.zero).transform.parent;
        rig.SetParent(train.transform, false);
        rig.localPosition = new Vector3(0, 3, 0);

        // Active from the start so that its Start has run before the first drag sizes it.
        var indicator = Build.SpriteChild("CasterIndicator", null, Vector3.zero).gameObject.AddComponent<CasterIndicator>();
        manager.CasterIndicator = indicator;

        var map = new GameObject("TrainMapGenerator").AddComponent<TrainMapGenerator>();
        map.listMapDecoRandomers = new List<GameObject> { Resources.Load<GameObject>("Prefabs/Train/Trees"), Resources.Load<GameObject>("Prefabs/Train/Rocks") };
        map.listAttackObject = new List<GameObject>();
        for (int i = 0; i < 5; i++) map.listAttackObject.Add(Resources.Load<GameObject>("Prefabs/Train/Bunker" + i));

        Menu(Build.Canvas("Canvas"), manager, indicator);
    }

    static void Menu(RectTransform canvas, TrainManager manager, CasterIndicator indicator)
    {
        var rt = Build.Panel("GamePlayMenu", canvas, Vector2.zero, canvas.sizeDelta);
        var menu = rt.gameObject.AddComponent<TrainGamePlayMenu>();

        var hp = Build.Image("HPBar", rt, new Vector2(-360, 210), new Vector2(200, 20)).gameObject.AddComponent<UIBar>();
        var fg = Build.Image("Fg", hp.transform, Vector2.zero, new Vector2(200, 20));
        fg.type = Image.Type.Filled;
        hp.fgBar = fg.rectTransform;
        menu.HPBar = hp;
        menu.BLCorner = Build.Image("BLCorner", rt, new Vector2(-385, -225), new Vector2(30, 30)).rectTransform;
        menu.BRCorner = Build.Image("BRCorner", rt, new Vector2(385, -225), new Vector2(30, 30)).rectTransform;

        // The main gun fires by itself; its button is where the other two slide out from.
        menu.buttonMainGun = Build.Image("MainGun", rt, new Vector2(340, -170), new Vector2(80, 80)).gameObject;

        var cannonImage = Build.Image("Cannon", rt, new Vector2(240, -190), new Vector2(70, 70));
        BattleScene.Foreground(cannonImage.transform, 70);
        var cannon = cannonImage.gameObject.AddComponent<BaseItemButton>();
        cannon.timeToFill = LVDesign.MainCannonReloadTime[0];
        cannon.indicatorDiameter = 2;
        cannon.casterIndicator = indicator;
        cannon.OnIndicatorEndDrag.AddListener(manager.CastAction);
        cannon.gameObject.SetActive(false);
        manager.cannonButton = cannon;
        menu.buttonCannon = cannon.gameObject;

        var missile = Build.Image("Missile", rt, new Vector2(340, -70), new Vector2(70, 70)).gameObject;
        var trigger = missile.AddComponent<EventTrigger>();
        Entry(trigger, EventTriggerType.PointerDown, manager.ActiveScan);
        Entry(trigger, EventTriggerType.PointerUp, manager.DeactiveScan);
        missile.SetActive(false);
        menu.buttonMissile = missile;

        // The rotate control, as in the battle: a knob dragged along its background.
        var rotate = Build.Panel("RotateControl", rt, new Vector2(-250, -190), new Vector2(240, 60));
        var rc = rotate.gameObject.AddComponent<RotateController>();
        rc.bgRecTransform = Build.Image("Bg", rotate, Vector2.zero, new Vector2(200, 20)).rectTransform;
        rc.controllerTransform = Build.Image("Knob", rotate, Vector2.zero, new Vector2(50, 50)).rectTransform;
        Entry(rc.controllerTransform.gameObject.AddComponent<EventTrigger>(), EventTriggerType.PointerUp, rc.OnPointerUp);
        menu.rotateControlGO = rotate.gameObject;

        Build.Button("Pause", rt, new Vector2(360, 210), "Pause", menu.OnPause);
    }

    static void Entry(EventTrigger trigger, EventTriggerType id, UnityAction action)
    {
        var entry = new EventTrigger.Entry { eventID = id };
        entry.callback.AddListener(data => action());
        trigger.triggers.Add(entry);
    }
}
