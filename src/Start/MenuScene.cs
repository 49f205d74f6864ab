/*
 * Builds the menu scene in code. The first Create adds the ads service, which persists across
 * scenes. Each Create then adds the remaining services, sounds, camera, AutoIncrease and
 * Purchaser, and a canvas holding PageManager with its header, pages, start page, suggestion
 * panel, tutorial mask and debug panel. Page adds each page to PageManager's list in creation
 * order. The tutorial is then handed RectTransforms made on several pages, so those pages must
 * exist before the later assignments. Private fields of EventItem and ItemBought are filled
 * through Set by field name. The debug panel's input fields come from reflecting over
 * DebugManager's InputField fields.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using GoogleMobileAds.Api;

/// <summary>
/// The scene "Menu" (build index 0), as Unity's editor saved it: the services kept across scenes
/// (made on the first start only), the sounds, the camera, AutoIncrease, Purchaser and the canvas
/// with PageManager, its header and pages, the start page, the tutorial's suggestion panel and
/// mask, and the debug panel.
/// </summary>
public static class MenuScene
{
    public static void Create()
    {
        // Kept across scenes by their own Awake, which also removes a second copy.
        if (GoogleAds.Instance == null)
        {
            var ads = new GameObject("GoogleAds").AddComponent<GoogleAds>();
            ads.BannerId = "banner-id";
            ads.BannerPosition = AdPosition.Bottom;
            ads.BannerSize = BannerSize.SmartBanner;
            ads.FullId = "interstitial-id";
            ads.VideoId = "video-id";
        }
        new GameObject("FireBaseAllHelper").AddComponent<FireBaseAllHelper>();
        // Made before the canvas, so that they have started when PageManager plays the music and
        // shows the banner.
        Sounds.Controller();
        Build.MainCamera(Vector3.zero);
        new GameObject("AutoIncrease").AddComponent<AutoIncrease>();
        // Kept in a local because the shop's buttons bind to its Buy methods further down.
        var purchaser = new GameObject("Purchaser").AddComponent<Purchaser>();

        var canvas = Build.Canvas("Canvas");
        var pm = canvas.gameObject.AddComponent<PageManager>();
        var header = Build.Panel("Header", canvas, new Vector2(0, 215), new Vector2(800, 50));
        pm.GoldText = Build.Text("Gold", header, new Vector2(-300, 0), "0");
        pm.MoneyText = Build.Text("Money", header, new Vector2(-100, 0), "0");
        pm.HPText = Build.Text("HP", header, new Vector2(100, 0), "0");
        pm.ENText = Build.Text("EN", header, new Vector2(300, 0), "0");
        // Declared before the home page so the Debug button's lambda can capture it. It is
        // assigned when the debug panel is built, before any click can happen.
        DebugManager debug = null;

        // HomePage is the first page in the list, so Page gives it no back button.
        var home = pm.HomePage = Page<HomePage>(pm, "HomePage");
        var campain = Build.Button("ButtonCampain", home.transform, new Vector2(0, 120), "Campaign", home.OnButtonCampainClicked);
        // These lambdas open pages by name, so the strings must match the names passed to Page
        // below.
        Build.Button("ButtonUpgrade", home.transform, new Vector2(0, 70), "Upgrade", () => pm.ShowPage("UpgradePanel", true));
        Build.Button("ButtonItemStore", home.transform, new Vector2(0, 20), "Items", () => pm.ShowPage("ItemStorePage", true));
        Build.Button("ButtonShop", home.transform, new Vector2(0, -30), "Shop", pm.OpenShop);
        Build.Button("ButtonTrain", home.transform, new Vector2(0, -80), "Aid Train", () => pm.ShowPage("TrainPage", true));
        Build.Button("ButtonDebug", home.transform, new Vector2(0, -130), "Debug", () => debug.Show());

        // The stages side by side, one step of the carousel apart: a stop of the scroll brings
        // each to the middle of the view. Child 0 of each is what the carousel scales.
        var stages = pm.SelectStagePage = Page<SelectStagePage>(pm, "SelectStagePage");
        stages.StarOn = Build.Blank("StarOn");
        stages.StarOff = Build.Blank("StarOff");
        var scroll = Build.Panel("Scroll", stages.transform, Vector2.zero, new Vector2(600, 200));
        scroll.gameObject.AddComponent<HorizontalScrollSnap>();
        int count = LVDesign.StageName.Length;
        // Stages are 200 apart and the content is 600 + (count - 1) * 200 wide. With 5 stages that
        // is 1400 wide, with items at x 0 to 800.
        var content = Build.Panel("Content", scroll, Vector2.zero, new Vector2(600 + (count - 1) * 200, 200));
        scroll.GetComponent<ScrollRect>().content = content;
        RectTransform firstStage = null;
        for (int i = 0; i < count; i++)
        {
            // A copy per loop pass, so each click lambda gets its own index instead of the loop's
            // final value.
            int index = i;
            var item = Build.Image("Stage" + (i + 1), content, new Vector2(i * 200, 0), new Vector2(160, 160));
            item.gameObject.AddComponent<Button>().onClick.AddListener(() => stages.OnStateItemClicked(index));
            Build.Text("Name", Build.Image("Icon", item.transform, Vector2.zero, new Vector2(150, 150)).transform, Vector2.zero, LVDesign.StageName[i]);
            // The first stage's RectTransform is kept for the tutorial's ButtonStage.
            if (i == 0) firstStage = item.rectTransform;
        }

        var events = pm.SelectEventPage = Page<SelectEventPage>(pm, "SelectEventPage");
        events.StageNameText = Build.Text("StageName", events.transform, new Vector2(0, 150), "");
        var eventList = Build.Panel("Content", events.transform, Vector2.zero, new Vector2(780, 200));
        for (int i = 0; i < 6; i++)
        {
            // Six 120-wide tiles 130 apart run from x -325 to 325, inside the 780-wide list.
            var tile = Build.Image("Event" + (i + 1), eventList, new Vector2(-325 + i * 130, 0), new Vector2(120, 160)).transform;
            var e = tile.gameObject.AddComponent<EventItem>();
            // Set looks fields up by these exact names. If a name does not exist, GetField returns
            // null and the SetValue call throws.
            Set(e, "objLock", Build.Image("Lock", tile, Vector2.zero, new Vector2(60, 60)).gameObject);
            Set(e, "star1", Build.Image("Star1", tile, new Vector2(-35, -60), new Vector2(30, 30)));
            Set(e, "star2", Build.Image("Star2", tile, new Vector2(0, -60), new Vector2(30, 30)));
            Set(e, "star3", Build.Image("Star3", tile, new Vector2(35, -60), new Vector2(30, 30)));
            Set(e, "nameEvent", Build.TMP("Name", tile, new Vector2(0, 60), ""));
            // Events are numbered from 1, matching the tile names.
            Set(e, "indexEvent", i + 1);
            events.EventItems.Add(e);
        }

        var upgrade = Page<UpgradePage>(pm, "UpgradePanel");
        var parts = new Dictionary<UpgradeItem1.UpgradeType, RectTransform>();
        int k = 0;
        foreach (UpgradeItem1.UpgradeType type in System.Enum.GetValues(typeof(UpgradeItem1.UpgradeType)))
        {
            // One part per UpgradeType value, in five columns 150 apart and rows 80 apart. For
            // example, k = 7 gives x -300 + 2 * 150 = 0 and y 110 - 80 = 30.
            var part = Build.Image(type.ToString(), upgrade.transform, new Vector2(-300 + k % 5 * 150, 110 - k / 5 * 80), new Vector2(120, 60));
            part.gameObject.AddComponent<UpgradeItem1>().Type = type;
            // Keyed by type, so the tutorial can pick out the MainGun, Cannon and Missile parts.
            parts[type] = part.rectTransform;
            k++;
        }
        var baseButton = Build.Button("ButtonBase", upgrade.transform, new Vector2(-100, -110), "Upgrade base", upgrade.ButtonUpgradeBaseClick);
        upgrade.BasePriceText = Build.Text("BasePrice", baseButton.transform, new Vector2(0, -35), "");
        var buy = Build.Button("ButtonBuy", upgrade.transform, new Vector2(100, -110), "Buy", upgrade.ButtonBuyClicked);
        upgrade.ButtonBuy = buy.gameObject;
        upgrade.PriceText = Build.Text("Price", buy.transform, new Vector2(0, -35), "");

        var store = Page<ItemStorePage>(pm, "ItemStorePage");
        k = 0;
        foreach (var type in new[] { ItemType.EN, ItemType.HP })
            foreach (int percent in new[] { 25, 50, 100 })
            {
                // Two types times three percentages make six rows in a three-column grid: EN at y
                // 60 and HP at y -60.
                var row = Build.Panel(type.ToString() + percent, store.transform, new Vector2(-200 + k % 3 * 200, 60 - k / 3 * 120), new Vector2(180, 100)).gameObject.AddComponent<ItemBought>();
                Set(row, "_type", type);
                Set(row, "_percent", percent);
                Set(row, "_numberView", Build.Text("Number", row.transform, new Vector2(0, 20), "0"));
                // The buy button gets an empty label and no listener; ItemBought is given its Text
                // child.
                Set(row, "_buttonName", Build.Button("ButtonBUY", row.transform, new Vector2(0, -25), "", null).GetComponentInChildren<Text>());
                store.Items.Add(row);
                k++;
            }

        var shop = pm.Shop = Page<ShopPage>(pm, "ShopPage");
        int[] gold = { 20, 60, 150, 400 };
        // gold, packs and names line up by index, so they must be changed together.
        UnityAction[] packs = { purchaser.BuyGold1, purchaser.BuyGold2, purchaser.BuyGold3, purchaser.BuyGold4,
            purchaser.BuySimpleStarter, purchaser.BuyProStarter, purchaser.BuyExpertStarter, purchaser.BuyInsHP, purchaser.BuyInsEN };
        string[] names = { "Coin1", "Coin2", "Coin3", "Coin4", "SimpleStarter", "ProStarter", "ExpertStarter", "InsHP", "InsEN" };
        for (int i = 0; i < packs.Length; i++)
        {
            // Only the first four packs are gold packs: each gets a CoinInfor with its value and a
            // label such as "20 gold"; the rest are labelled with their names.
            if (i < gold.Length) shop.Coin_Infor.Add(new ShopPage.CoinInfor { Value = gold[i] });
            // Four columns, 175 apart and 80 between rows; the ninth pack (i = 8) lands at x -260,
            // y -60.
            Build.Button(names[i], shop.transform, new Vector2(-260 + i % 4 * 175, 100 - i / 4 * 80), i < gold.Length ? gold[i] + " gold" : names[i], packs[i]);
        }

        // Level 1 is open from the start; each level bought shows the one after it.
        var train = Page<BasePage>(pm, "TrainPage");
        // price[i] is the cost of level i + 1, so level 1 costs 0 and level 4 costs 40.
        int[] price = { 0, 10, 20, 40 };
        ChooseTrainButton last = null;
        for (int i = 0; i < price.Length; i++)
        {
            var go = Build.Image("Train" + (i + 1), train.transform, new Vector2(-240 + i * 160, 0), new Vector2(140, 100)).gameObject;
            go.AddComponent<ButtonBase>();
            var level = go.AddComponent<ChooseTrainButton>();
            level.Level = i + 1;
            level.CoinToOpen = price[i];
            level.Active = i == 0;
            Build.Text("UnLockText", go.transform, new Vector2(0, -30), "");
            // Each level holds a link to the next, forming a chain from level 1 to level 4.
            if (last != null) last.NextTrailLevel = level;
            last = level;
        }

        var tutorial = new GameObject("GameTutorial").AddComponent<GameTutorial>();
        tutorial.transform.SetParent(canvas, false);
        var start = Build.Image("StartPage", canvas, Vector2.zero, new Vector2(Screen.width, Screen.height));
        // A tap on the full-screen start page calls tutorial.Active.
        start.gameObject.AddComponent<Button>().onClick.AddListener(tutorial.Active);
        Build.Text("Text", start.transform, Vector2.zero, "Tap to start");
        pm.StartPage = start.gameObject;

        var suggestion = pm.Suggestion = Build.Image("Suggestion", canvas, new Vector2(0, -170), new Vector2(500, 80)).gameObject.AddComponent<SuggestionPanel>();
        suggestion.TitleText = Build.Text("Title", suggestion.transform, new Vector2(0, 20), "");
        suggestion.ContentText = Build.Text("Content", suggestion.transform, new Vector2(0, -15), "");
        // The suggestion panel starts hidden; PageManager and the tutorial both keep references to
        // it.
        suggestion.gameObject.SetActive(false);

        // Active (with no size) from the start, so that MaskController.Instance finds it; its click
        // is the tutorial's next step.
        var mask = Build.Image("Mask", canvas, Vector2.zero, Vector2.zero).gameObject.AddComponent<MaskController>();
        // A click reaches the mask's OnPointerClick through the Button, and the mask's OnClick is
        // the tutorial's OnClick.
        mask.gameObject.AddComponent<Button>().onClick.AddListener(mask.OnPointerClick);
        mask.OnClick = tutorial.OnClick;
        tutorial.ButtonCampain = campain.GetComponent<RectTransform>();
        tutorial.ButtonStage = firstStage;
        tutorial.ContentOfEvent = eventList;
        // The tutorial's ButtonUpgrade is the page's Buy button, not the upgrade-base button,
        // which goes to ButtonBase.
        tutorial.ButtonUpgrade = buy.GetComponent<RectTransform>();
        tutorial.ButtonBase = baseButton.GetComponent<RectTransform>();
        tutorial.MainGun = parts[UpgradeItem1.UpgradeType.MainGun];
        tutorial.Cannon = parts[UpgradeItem1.UpgradeType.Cannon];
        tutorial.Missile = parts[UpgradeItem1.UpgradeType.Missile];
        tutorial.Suggestion = (RectTransform)suggestion.transform;

        // Above the screen until Show slides it down; stays active, as Purchaser writes to its text.
        var panel = Build.Image("DebugPanel", canvas, new Vector2(0, 480), new Vector2(Screen.width, Screen.height)).transform;
        debug = panel.gameObject.AddComponent<DebugManager>();
        debug.debugText = Build.Text("DebugText", panel, new Vector2(0, 215), "");
        k = 0;
        // Each public InputField of DebugManager gets a field named after it minus its first two
        // characters. The fields are laid out five to a row, start at "0", and are stored back
        // into that field on the DebugManager.
        foreach (var f in typeof(DebugManager).GetFields())
            if (f.FieldType == typeof(InputField))
            {
                var field = Build.Image(f.Name.Substring(2), panel, new Vector2(-300 + k % 5 * 150, 160 - k / 5 * 60), new Vector2(120, 30)).gameObject.AddComponent<InputField>();
                field.text = "0";
                f.SetValue(debug, field);
                k++;
            }
        Build.Button("Hide", panel, new Vector2(-300, -180), "Hide", debug.Hide);
        Build.Button("SetLevel", panel, new Vector2(-150, -180), "Set levels", debug.SetLevel);
        Build.Button("AddResource", panel, new Vector2(0, -180), "Add", debug.AddResource);
        Build.Button("ReloadScene", panel, new Vector2(150, -180), "Reload", debug.ReloadScene);
        Build.Button("ResetAll", panel, new Vector2(300, -180), "Reset all", debug.ResetAll);
    }

    /// <summary>A page under the canvas, in PageManager's list; all but the home page have a back
    /// button.</summary>
    static T Page<T>(PageManager pm, string name) where T : BasePage
    {
        // Pages sit 25 below the centre at 800x430, leaving the top band for the header at y 215.
        var page = Build.Panel(name, pm.transform, new Vector2(0, -25), new Vector2(800, 430)).gameObject.AddComponent<T>();
        pm.Pages.Add(page);
        // The page is added to the list first, so the count is 1 only for the first page, which
        // gets no back button.
        if (pm.Pages.Count > 1) Build.Button("Back", page.transform, new Vector2(-330, 180), "Back", pm.OnButtonBackClick);
        return page;
    }

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    static void Set(object target, string field, object value)
    {
        // Only instance fields that are not public are searched, so this cannot set a public or
        // static field.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
