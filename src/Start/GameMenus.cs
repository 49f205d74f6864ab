/*
 * Registers builder methods with UnityPlayer under resource paths for the battle's pop-up menus,
 * the notification canvas, the conversation box and the tutorial overlay. At battle start it also
 * decides which once-only tutorial loader, if any, goes on the menu. Each builder makes a root
 * with no parent, adds the menu component and fills its fields with children made by Build. Popup
 * supplies the shared background and the off-screen foreground, while Check and Star shape smaller
 * pieces. Hidden deactivates a piece and returns it, so it can wrap a builder call inline.
 * DueTutorial reads the selected stage and event and the PlayerPrefs flags.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// The battle's menus as resources (pause, abort, result, notifications, conversation, tutorial).
/// Listeners are method groups on the prefab's own components, so each clone calls its own copy.
/// </summary>
public static class GameMenus
{
    /// <summary>
    /// Read once, when GameMenus is first used; if the screen size changes later, this value stays
    /// as it was.
    /// </summary>
    static readonly Vector2 ScreenSize = new Vector2(Screen.width, Screen.height);

    public static void Register()
    {
        // Each path is paired with a builder method group; nothing is built during Register
        // itself.
        UnityPlayer.AddResource("Menu/PauseMenu", PauseMenuPrefab);
        UnityPlayer.AddResource("Menu/ConfirmAbortMenu", ConfirmAbortPrefab);
        UnityPlayer.AddResource("Menu/ResultMenu", ResultPrefab);
        UnityPlayer.AddResource("CanvasNotification", NotificationPrefab);
        UnityPlayer.AddResource("Prefabs/Menu/Conversation", ConversationPrefab);
        UnityPlayer.AddResource("Menu/Tutorial", TutorialPrefab);
    }

    /// <summary>Called by BattleScene.Create with the GamePlayMenuController's object: adds the
    /// battle's TutorialLoader when this battle shows one of its once-only tutorials,
    /// its state naming that tutorial (so its top-up loop runs only then). The first play's rotate
    /// tutorial gets its own loader from ConversationMNG.</summary>
    public static void AddTutorialLoader(GameObject menuController)
    {
        var state = DueTutorial();
        // With None, no TutorialLoader is added and the battle runs without one.
        if (state != TutorialManager.TutorialState.None)
            menuController.AddComponent<TutorialLoader>().state = state;
    }

    /// <summary>The tutorial TutorialLoader.Start will show in this battle, on its own conditions.</summary>
    static TutorialManager.TutorialState DueTutorial()
    {
        int stage = UserData.StageSelect, ev = UserData.EventSelect;
        // The checks run in order and the first match wins. For example, stage 1 event 1 with
        // ShotTutorial unset gives MainGunShot, even if CannonTutorial is also 0. A flag never
        // saved reads as the default 0, so a fresh install counts as not yet shown.
        if (stage == 1 && ev == 1 && PlayerPrefs.GetInt("ShotTutorial", 0) == 0) return TutorialManager.TutorialState.MainGunShot;
        // Any stage with event 3 qualifies; only the main-gun tutorial also needs stage 1.
        if (ev == 3 && PlayerPrefs.GetInt("CannonTutorial", 0) == 0) return TutorialManager.TutorialState.CannonShot;
        if (ev == 6 && PlayerPrefs.GetInt("MissileTutorial", 0) == 0) return TutorialManager.TutorialState.AirCraftShot;
        return TutorialManager.TutorialState.None;
    }

    static GameObject PauseMenuPrefab()
    {
        Transform fg;
        // Everything below is placed in the foreground's local space, which Popup starts below the
        // screen.
        var m = Popup<PauseMenu>("PauseMenu", out fg);
        m.pauseMessage = Build.TMP("Message", fg, new Vector2(0, 130), "Paused");
        // Three check boxes stacked 50 pixels apart at y 80, 30 and -20, centred in the 400x320
        // foreground.
        m.CBControl = Check("CBControl", fg, 80);
        m.CBMusic = Check("CBMusic", fg, 30);
        m.CBSound = Check("CBSound", fg, -20);
        m.btGetHP = Build.Button("btGetHP", fg, new Vector2(-70, -70), "+25% HP", m.GetMoreInsHP).gameObject;
        m.btGetEN = Build.Button("btGetEN", fg, new Vector2(70, -70), "+25% EN", m.GetMoreInsEN).gameObject;
        Build.Button("Continue", fg, new Vector2(-70, -120), "Continue", m.OnContinueClick);
        Build.Button("Abort", fg, new Vector2(70, -120), "Abort", m.OnAbortClick);
        return m.gameObject;
    }

    static GameObject ConfirmAbortPrefab()
    {
        Transform fg;
        var m = Popup<ConfirmAbortMenu>("ConfirmAbortMenu", out fg);
        // ConfirmAbortMenu also gets the foreground as a RectTransform in its own field, in
        // addition to forgroundGO, which Popup sets.
        m.fgRect = (RectTransform)fg;
        Build.Button("OK", fg, new Vector2(-130, 0), "OK", m.OnOkClick);
        m.btOneGold = Build.Button("OKGold", fg, new Vector2(0, 0), "OK (1 gold)", m.OnOkGoldClick).gameObject;
        Build.Button("Cancel", fg, new Vector2(130, 0), "Cancel", m.OnCancelClick);
        return m.gameObject;
    }

    static GameObject ResultPrefab()
    {
        Transform fg;
        var m = Popup<ResultMenu>("ResultMenu", out fg);
        m.textResult = Build.TMP("Result", fg, new Vector2(0, 130), "");
        // The result text stays active but at scale zero, so it is invisible until something
        // scales it up.
        m.textResult.transform.localScale = Vector3.zero;
        m.textTotalMoneyGain = Build.TMP("MoneyGain", fg, new Vector2(0, 90), "0");
        m.textTotalEnemyDown = Build.TMP("EnemyDown", fg, new Vector2(0, 60), "0");
        m.textTotalEnergySpent = Build.TMP("EnergySpent", fg, new Vector2(0, 30), "0");
        m.textTotalHPLost = Build.TMP("HPLost", fg, new Vector2(0, 0), "0");
        // Star already deactivates the object; the zero scale is set on top of that, unlike HPStar
        // and EnStar.
        m.FinishStar = Star("FinishStar", fg, -120);
        m.FinishStar.transform.localScale = Vector3.zero;
        m.HPStar = Star("HPStar", fg, 0);
        m.EnStar = Star("EnStar", fg, 120);
        // The requirement texts and the first-finish line start hidden.
        m.textFinish = Hidden(Build.TMP("Finish", fg, new Vector2(-120, -70), "Finish"));
        m.textHPRequire = Hidden(Build.TMP("HPRequire", fg, new Vector2(0, -70), "< 1000"));
        m.textEnRequire = Hidden(Build.TMP("EnRequire", fg, new Vector2(120, -70), ""));
        m.textFirstFinish = Hidden(Build.TMP("FirstFinish", fg, new Vector2(0, -95), "First finish: +2 gold"));
        m.activeMedalSprite = Build.Blank("MedalActive");
        // All three end buttons start hidden, and their GameObjects are stored in the menu's
        // fields.
        m.continueButtion = Hidden(Build.Button("Continue", fg, new Vector2(-130, -130), "Continue", m.ContinueClick)).gameObject;
        m.mainStageButton = Hidden(Build.Button("MainMenu", fg, new Vector2(0, -130), "Main menu", m.MainMenuClick)).gameObject;
        m.buttonSuggest = Hidden(Build.Button("Suggest", fg, new Vector2(130, -130), "Suggestion", m.ShowSuggest)).gameObject;
        return m.gameObject;
    }

    static GameObject NotificationPrefab()
    {
        // Unlike the pop-ups, this prefab's root is its own canvas, so its children are laid out
        // in screen pixels.
        var root = Build.Canvas("CanvasNotification");
        root.gameObject.AddComponent<NotificationManager>();
        var item = Build.Panel("NotificationItem", root, new Vector2(0, 180), new Vector2(400, 60));
        item.gameObject.AddComponent<CanvasGroup>();
        // DefaultPosition is the same (0, 180) the item is placed at.
        item.gameObject.AddComponent<NotificationItem>().DefaultPosition = new Vector2(0, 180);
        Build.Text("Text", item, Vector2.zero, "");
        return root.gameObject;
    }

    static GameObject ConversationPrefab()
    {
        var root = Build.Panel("Conversation", null, Vector2.zero, ScreenSize);
        var c = root.gameObject.AddComponent<ConversationMNG>();
        // The dialogue box, below the screen until Show slides it up; a click on it advances.
        var box = Build.Image("Panel", root, new Vector2(0, -80), new Vector2(700, 120));
        // The namespace is written out because this file does not import UnityEngine.UI.
        box.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(c.OnClick);
        c.fg = box.rectTransform;
        c.titleText = Build.TMP("Title", box.transform, new Vector2(0, 40), "");
        // The content panel is 660 wide, 20 pixels in from each side of the 700-wide box.
        c.contentText = Build.Panel("Content", box.transform, Vector2.zero, new Vector2(660, 80)).gameObject.AddComponent<TMPAutoText>();
        return root.gameObject;
    }

    static GameObject TutorialPrefab()
    {
        var root = Build.Panel("Tutorial", null, Vector2.zero, ScreenSize);
        var t = root.gameObject.AddComponent<TutorialManager>();
        // The background, phone image and hand start inactive; only the guide text is visible at
        // first.
        t.bg = Hidden(Build.Image("Background", root, Vector2.zero, ScreenSize)).gameObject;
        t.guideText = Build.TMP("Guide", root, new Vector2(0, 150), "");
        t.phoneTilt = Hidden(Build.Image("PhoneTilt", root, Vector2.zero, new Vector2(100, 100))).gameObject;
        var hand = Hidden(Build.Image("Hand", root, Vector2.zero, new Vector2(80, 80)));
        // The hand gets an EventTrigger with no entries here.
        hand.gameObject.AddComponent<EventTrigger>();
        t.handRTransform = hand.rectTransform;
        return root.gameObject;
    }

    /// <summary>A pop-up: the full-screen root with the menu, its background, and the foreground
    /// that starts below the screen for Show to slide to 0.</summary>
    static T Popup<T>(string name, out Transform fg) where T : PopupMenu
    {
        var root = Build.Panel(name, null, Vector2.zero, ScreenSize);
        var m = root.gameObject.AddComponent<T>();
        m.backgroundGO = Build.Image("Background", root, Vector2.zero, ScreenSize).gameObject;
        // Placed one screen height below the centre; on a screen 480 high, for example, it sits at
        // y -480, so the 400x320 panel is wholly off screen.
        fg = Build.Panel("Foreground", root, new Vector2(0, -ScreenSize.y), new Vector2(400, 320));
        m.forgroundGO = fg.gameObject;
        return m;
    }

    /// <summary>A check box with the "BgCheck" child whose child 0 is the tick mark.</summary>
    static CheckBox Check(string name, Transform parent, float y)
    {
        var cb = Build.Panel(name, parent, new Vector2(0, y), new Vector2(40, 40)).gameObject.AddComponent<CheckBox>();
        // BgCheck is the check box's only child, and the tick is BgCheck's child 0. The tick
        // starts hidden, so the box shows unchecked.
        var bg = Build.Image("BgCheck", cb.transform, Vector2.zero, new Vector2(40, 40));
        Hidden(Build.Image("Tick", bg.transform, Vector2.zero, new Vector2(30, 30)));
        return cb;
    }

    static GameObject Star(string name, Transform parent, float x)
    {
        // Stars sit at y -40, 40 pixels square, and start inactive.
        return Hidden(Build.Image(name, parent, new Vector2(x, -40), new Vector2(40, 40))).gameObject;
    }

    static T Hidden<T>(T c) where T : Component
    {
        // Returns the same component, typed as passed in, so a call can be wrapped without a cast.
        c.gameObject.SetActive(false);
        return c;
    }
}
