/*
 * Builds the battle's objects in code when the scene is created: camera, managers, the stage
 * loader with its tiled-map child, the base with its trigger collider and defence components, the
 * caster indicator, the target finder, and the canvas with its controls. Create wires each control
 * to the base's DefendBaseManager through EventTrigger entries or UnityEvent listeners. The one
 * indicator goes to both the manager and the cannon button. Control adds the EventTrigger that On
 * later fills, so On works only on objects made by Control. The tutorial loader is added last, on
 * the finished menu object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using X_UniTMX;

/// <summary>
/// The scene "TestScene" (the battle), as Unity's editor saved it: the camera, the singletons, the
/// stage loader, the base at the origin, the caster indicator, the target finder and the canvas with
/// the battle's controls and their inspector listeners.
/// </summary>
public static class BattleScene
{
    public static void Create()
    {
        Build.MainCamera(Vector3.zero);
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("AstarPath").AddComponent<AstarPath>();
        Sounds.Controller();
        new GameObject("GameObjectLoader").AddComponent<GameObjectLoader>();
        var stage = new GameObject("StageLoader").AddComponent<StageLoader>();
        // The map component lives on a child of the stage loader, and its MapTMXPath is set to a
        // folder path that ends in a slash.
        Build.Child("TiledMap", stage.transform).AddComponent<TiledMapComponent>().MapTMXPath = "GameMaps/Maps/";

        // The base: the units' scans and the trucks look for its collider, tagged MainTarget.
        var baseGO = new GameObject("Base");
        baseGO.tag = "MainTarget";
        baseGO.layer = Layers.Base;
        var col = baseGO.AddComponent<CircleCollider2D>();
        col.radius = 0.8f;
        // As a trigger, the collider reports overlaps without pushing anything that touches it.
        col.isTrigger = true;
        var manager = baseGO.AddComponent<DefendBaseManager>();
        var level = baseGO.AddComponent<DefendBaseLevel>();
        level.isShowBloodBar = false;
        level.funPosGO = Build.Child("FunPos", baseGO.transform).transform;
        level.destroyEffect = Resources.Load<GameObject>("Prefabs/Battle/BaseExplosion");

        // Active from the start so that its Start has run before the first drag sizes it.
        var indicator = Build.SpriteChild("CasterIndicator", null, Vector3.zero).gameObject.AddComponent<CasterIndicator>();
        // The same CasterIndicator instance is given to the cannon button below, so the manager
        // and the button act on one object.
        manager.CasterIndicator = indicator;

        var finder = new GameObject("TargetFinder").AddComponent<TargetFinder>();
        finder.timeToScanObject = 3;
        finder.shouldShowIndicator = true;
        finder.targetIndicatorPrefabs = Resources.Load<GameObject>("Prefabs/Battle/TargetIndicator");

        // The controls, under a child of the canvas: menus open under the controller's parent.
        var canvas = Build.Canvas("Canvas");
        // A screen-sized panel centred on the canvas; the controls' positions below are pixels
        // from the screen's centre.
        var menu = Build.Panel("GamePlayMenu", canvas, Vector2.zero, new Vector2(Screen.width, Screen.height));
        var gp = menu.gameObject.AddComponent<GamePlayMenuController>();
        gp.HPBar = Bar("HPBar", menu, new Vector2(-363, 210));
        gp.EnergyBar = Bar("EnergyBar", menu, new Vector2(363, 210));
        gp.BLCorner = Build.Panel("BLCorner", menu, new Vector2(-415, -252), new Vector2(30, 24));
        gp.BRCorner = Build.Panel("BRCorner", menu, new Vector2(415, -252), new Vector2(30, 24));

        gp.buttonMainGun = Control("MainGunButton", menu, new Vector2(330, -170), 90);
        // Down starts the main shot and up stops it, so the gun fires for as long as the button is
        // held.
        On(gp.buttonMainGun, EventTriggerType.PointerDown, manager.StartMainShot);
        On(gp.buttonMainGun, EventTriggerType.PointerUp, manager.StopMainShot);

        // The cannon button's child Image is the foreground that BaseItemButton fills.
        gp.buttonCannon = Control("CannonButton", menu, new Vector2(330, -60), 70);
        // Made before BaseItemButton is added, so the Fg child already exists when the component
        // is attached.
        Foreground(gp.buttonCannon.transform, 70);
        var cannon = gp.buttonCannon.AddComponent<BaseItemButton>();
        cannon.casterIndicator = indicator;
        cannon.indicatorDiameter = 2.4f;
        cannon.timeToFill = 5;
        // When a drag on the indicator ends, manager.CastAction is called.
        cannon.OnIndicatorEndDrag.AddListener(manager.CastAction);
        manager.cannonButton = cannon;
        // Starts hidden; gp.buttonCannon and manager.cannonButton still hold the reference.
        gp.buttonCannon.SetActive(false);

        gp.buttonMissile = Control("MissileButton", menu, new Vector2(220, -170), 70);
        // Pressing turns the scan on and releasing turns it off. The button starts hidden, like
        // the cannon button.
        On(gp.buttonMissile, EventTriggerType.PointerDown, manager.ActiveScan);
        On(gp.buttonMissile, EventTriggerType.PointerUp, manager.DeactiveScan);
        gp.buttonMissile.SetActive(false);

        var rotate = Build.Panel("RotateControl", menu, new Vector2(-200, -190), new Vector2(300, 60));
        var rc = rotate.gameObject.AddComponent<RotateController>();
        rc.bgRecTransform = Build.Image("Background", rotate, Vector2.zero, new Vector2(300, 40)).rectTransform;
        var knob = Control("Knob", rotate, Vector2.zero, 60);
        // The 60-pixel knob sits at the centre of a 300x40 background inside a 300x60 panel, so
        // its height fills the panel.
        rc.controllerTransform = (RectTransform)knob.transform;
        // Only PointerUp is routed through the trigger, and On drops the event data, so
        // rc.OnPointerUp is called without it.
        On(knob, EventTriggerType.PointerUp, rc.OnPointerUp);
        gp.rotateControlGO = rotate.gameObject;

        gp.pauseButton = Build.Button("PauseButton", menu, new Vector2(-370, 210), "II", gp.OnPause).gameObject;

        GameMenus.AddTutorialLoader(menu.gameObject);
    }

    /// <summary>
    /// Makes a 120x20 panel with a UIBar and a full-size filled image starting at fill 0, so the
    /// bar shows empty until UIBar changes it.
    /// </summary>
    static UIBar Bar(string name, Transform parent, Vector2 position)
    {
        var rt = Build.Panel(name, parent, position, new Vector2(120, 20));
        var bar = rt.gameObject.AddComponent<UIBar>();
        var fg = Build.Image("Fg", rt, Vector2.zero, new Vector2(120, 20));
        fg.type = Image.Type.Filled;
        fg.fillAmount = 0;
        bar.fgBar = fg.rectTransform;
        return bar;
    }

    /// <summary>
    /// Makes a filled Image the size of the button. It takes no raycasts, so presses pass through
    /// to the button's own Image and EventTrigger underneath.
    /// </summary>
    public static void Foreground(Transform button, float size)
    {
        var fg = Build.Image("Fg", button, Vector2.zero, new Vector2(size, size));
        fg.type = Image.Type.Filled;
        fg.raycastTarget = false;
    }

    /// <summary>
    /// Makes a square Image with an empty EventTrigger, the component On looks up with
    /// GetComponent.
    /// </summary>
    static GameObject Control(string name, Transform parent, Vector2 position, float size)
    {
        var go = Build.Image(name, parent, position, new Vector2(size, size)).gameObject;
        go.AddComponent<EventTrigger>();
        return go;
    }

    static void On(GameObject go, EventTriggerType id, UnityAction action)
    {
        var entry = new EventTrigger.Entry { eventID = id };
        // The lambda drops the BaseEventData, which is why actions take no arguments; each call
        // adds a new entry, so two calls for one event id run both actions.
        entry.callback.AddListener(data => action());
        go.GetComponent<EventTrigger>().triggers.Add(entry);
    }
}
