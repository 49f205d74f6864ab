/*
 * Drives the menu scene: first start and the guided path into the campaign, stage and event
 * selection, upgrades, the item store and shop, HP and energy regeneration, training unlocks and
 * the debug panel. Most tests start with Menu(), which marks the tutorial as finished, loads scene
 * 0 and passes the start page. Each Click then waits for its tween or page change. Data reads the
 * live in-memory copy that the header shows, while UserData.ReadData() and PlayerPrefs give what
 * was saved, so many tests check both. Save() writes a default profile with changes before the
 * scene loads, letting a test start from chosen levels or amounts.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : TestGame
{
    /// <summary>
    /// Hierarchy path prefixes; each ends with a slash so child names can be appended directly.
    /// </summary>
    const string Home = "Canvas/HomePage/", Upgrade = "Canvas/UpgradePanel/", Events = "Canvas/SelectEventPage/Content/";

    /// <summary>The menu past its start page, with the tutorial done.</summary>
    static void Menu()
    {
        // A value of 2 marks the tutorial as done, so the start page leads to the home page
        // instead of the first-play demo; FirstStartPlaysTheDemoThenTheMaskLeadsToStage1Event1
        // shows the tutorial writing this value itself.
        PlayerPrefs.SetInt("FinishTutorial", 2);
        Load("0");
        Click("Canvas/StartPage");
    }

    /// <summary>Clicks, then lets the click's tween (ButtonBase) or the page change finish.</summary>
    static void Click(string path, float seconds = 0.3f)
    {
        UnityPlayer.Click(Find(path));
        Run(seconds);
    }

    static string Text(string path) { return Find(path).GetComponent<Text>().text; }

    static bool Active(string path) { return Find(path).activeInHierarchy; }

    /// <summary>
    /// The live data that regeneration and purchases change, as opposed to the saved copy returned
    /// by UserData.ReadData().
    /// </summary>
    static UserData Data { get { return AutoIncrease.Instance.data; } }

    static void Save(Action<UserData> change)
    {
        // Starts from a default profile, so any field the change leaves alone keeps its default
        // value.
        var data = UserData.DefaultUserData();
        change(data);
        UserData.SaveData(data);
    }

    static void NoErrors() { Assert.Empty(UnityPlayer.Exceptions); }

    [Fact]
    public void CampaignPlaysAnOpenEventAndTheBattleComesBackToItsPage()
    {
        Menu();
        // The banner shows in the menu and is hidden once a battle loads.
        Assert.True(BannerView.Latest.IsShowing);
        Click(Home + "ButtonCampain");
        Click("Canvas/SelectStagePage/Scroll/Content/Stage1");
        Assert.Equal("Atlantic", Text("Canvas/SelectEventPage/StageName"));
        Assert.False(Active(Events + "Event1/Lock"));
        Assert.True(Active(Events + "Event2/Lock"));
        var starOff = PageManager.Instance.SelectStagePage.StarOff;
        // Event 1 has no stars yet, so its first star uses the off sprite.
        Assert.Same(starOff, Find(Events + "Event1/Star1").GetComponent<Image>().sprite);

        // Event 2 is locked, so clicking it stays in scene 0.
        Click(Events + "Event2");
        Assert.Equal(0, UnityPlayer.SceneIndex);
        Click(Events + "Event1");
        Assert.Equal(1, UnityPlayer.SceneIndex);
        Assert.Equal(1, UserData.StageSelect);
        Assert.Equal(1, UserData.EventSelect);
        Assert.False(BannerView.Latest.IsShowing);

        // A win, then Continue: the event page, event 2 open and event 1 finished.
        UnityPlayer.PressKey(KeyCode.F);
        // F ends the battle with a win; 6.5 s lets the result menu appear.
        Run(6.5f);
        Click("Canvas/ResultMenu(Clone)/Foreground/Continue", 0.5f);
        Assert.Equal(0, UnityPlayer.SceneIndex);
        Assert.True(Active("Canvas/SelectEventPage"));
        Assert.False(Active("Canvas/StartPage"));
        Assert.False(Active(Events + "Event2/Lock"));
        // The win has turned event 1's first star on.
        Assert.Same(PageManager.Instance.SelectStagePage.StarOn, Find(Events + "Event1/Star1").GetComponent<Image>().sprite);

        // Main menu comes back to the home page.
        Click(Events + "Event2");
        UnityPlayer.PressKey(KeyCode.F);
        Run(6.5f);
        Click("Canvas/ResultMenu(Clone)/Foreground/MainMenu", 0.5f);
        Assert.True(Active("Canvas/HomePage"));
        Assert.False(Active("Canvas/StartPage"));
        Assert.False(Active("Canvas/SelectEventPage"));
    }

    [Fact]
    public void FirstStartPlaysTheDemoThenTheMaskLeadsToStage1Event1()
    {
        // With FinishTutorial unset, the start page leads into the first-play battle, stage 0.
        Load("0");
        Run(0.1f);
        Assert.True(Active("Canvas/StartPage"));
        Assert.Equal("Home", Find("SoundController").GetComponent<SoundController>().bgmAudioSource.clip.name);
        Click("Canvas/StartPage");
        Assert.Equal(1, UnityPlayer.SceneIndex);
        Assert.Equal(0, UserData.StageSelect);
        Run(1);
        // K ends the demo and returns to the menu within 0.2 s.
        UnityPlayer.PressKey(KeyCode.K);
        Run(0.2f);
        Assert.Equal(0, UnityPlayer.SceneIndex);
        // After returning, exactly one of each persistent helper exists, so the reload did not
        // duplicate them.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<FireBaseAllHelper>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GoogleAds>());

        Click("Canvas/StartPage", 0.5f);
        // The mask is placed over the campaign button, and each click on it advances one guided
        // step.
        Assert.Equal(Find(Home + "ButtonCampain").transform.position, Find("Canvas/Mask").transform.position);
        Assert.Equal("Click Campain to select campain", Text("Canvas/Suggestion/Content"));
        Click("Canvas/Mask");
        Assert.True(Active("Canvas/SelectStagePage"));
        Click("Canvas/Mask");
        Assert.True(Active("Canvas/SelectEventPage"));
        Assert.Equal(Find(Events + "Event1").transform.position, Find("Canvas/Mask").transform.position);
        Click("Canvas/Mask");
        Assert.Equal(1, UnityPlayer.SceneIndex);
        Assert.Equal(1, UserData.StageSelect);
        Assert.Equal(1, UserData.EventSelect);
        Assert.Equal(2, PlayerPrefs.GetInt("FinishTutorial"));
    }

    [Fact]
    public void StageCarouselEasesToTheNearestStageAndScalesByDistance()
    {
        Menu();
        Click(Home + "ButtonCampain");
        var scroll = Find("Canvas/SelectStagePage/Scroll");
        // 350 pixels left is 1.75 stage widths: the carousel settles on the third stage.
        UnityPlayer.Drag(scroll, (Vector2)scroll.transform.position + new Vector2(-350, 0));
        Run(5);
        // 2/9 is index 2 on a scroll split into nine equal steps, matched within 0.005.
        Assert.InRange(scroll.GetComponent<ScrollRect>().horizontalNormalizedPosition, 2 / 9f - 0.005f, 2 / 9f + 0.005f);
        Assert.True(Find("Canvas/SelectStagePage/Scroll/Content/Stage3/Icon").transform.localScale.x > 0.95f);
        // A stage two steps away from the centre is shown at the smallest scale, 0.5.
        Assert.Equal(0.5f, Find("Canvas/SelectStagePage/Scroll/Content/Stage1/Icon").transform.localScale.x);
        NoErrors();
    }

    [Fact]
    public void UpgradesBuyTheBaseAndTheCannonWithMoney()
    {
        Menu();
        Click(Home + "ButtonUpgrade");
        // The base button buys directly at 200, so the shared buy button stays hidden.
        Assert.Equal("200", Text(Upgrade + "ButtonBase/BasePrice"));
        Assert.False(Active(Upgrade + "ButtonBuy"));
        Click(Upgrade + "ButtonBase");
        // 1500 starting money minus the 200 price leaves 1300.
        Assert.Equal(1300, Data.Money);
        Assert.Equal(2, Data.BaseLevel);
        // Base level 2 raises the totals from 2000/10000 to 2500/15000 and fills both.
        Assert.Equal("2500/2500", Text("Canvas/Header/HP"));
        Assert.Equal("15000/15000", Text("Canvas/Header/EN"));

        Click(Upgrade + "Cannon");
        Assert.Equal("300", Text(Upgrade + "ButtonBuy/Price"));
        Click(Upgrade + "ButtonBuy");
        Assert.Equal(1, Data.CanonLevel);
        // 1300 minus the cannon's 300 leaves 1000, and the purchase is saved at once.
        Assert.Equal("1000", Text("Canvas/Header/Money"));
        Assert.Equal(1000, UserData.ReadData().Money);
        NoErrors();
    }

    [Fact]
    public void TheMainGunStopsAtTheLastLevelItsTablesHave()
    {
        // Level 9 shows MAX, and buying at that level changes neither the level nor the money.
        Save(d => { d.MainGunLevel = 9; d.Money = 100000; });
        Menu();
        Click(Home + "ButtonUpgrade");
        Click(Upgrade + "MainGun");
        Assert.Equal("MAX", Text(Upgrade + "ButtonBuy/Price"));
        Click(Upgrade + "ButtonBuy");
        Assert.Equal(9, Data.MainGunLevel);
        Assert.Equal(100000, Data.Money);
    }

    [Fact]
    public void TooLittleMoneyGivesANotificationThatSlidesInAndAway()
    {
        Menu();
        Click(Home + "ButtonUpgrade");
        Click(Upgrade + "ExtraHP");
        // 0.4 s lets the notification slide in to its resting position before it is checked.
        Click(Upgrade + "ButtonBuy", 0.4f);
        Assert.Equal(1500, Data.Money);
        Assert.Equal(0, Data.ExtraHPLevel);
        var item = Find("CanvasNotification(Clone)/NotificationItem");
        Assert.True(item.activeSelf);
        Assert.Equal("Not enough money", item.GetComponentInChildren<Text>().text);
        // The notification rests 180 units up and hides itself within a second and a half.
        Assert.Equal(new Vector2(0, 180), ((RectTransform)item.transform).anchoredPosition);
        Run(1.5f);
        Assert.False(item.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ItemStoreUsesARefillThenOpensTheShop()
    {
        Menu();
        Click(Home + "ButtonItemStore");
        Assert.Equal("1", Text("Canvas/ItemStorePage/EN25/Number"));
        Assert.Equal("Use", Text("Canvas/ItemStorePage/EN25/ButtonBUY/Text"));
        Data.CurrentEnergy = 5000;
        UnityPlayer.Click(Find("Canvas/ItemStorePage/EN25/ButtonBUY"));
        // EN25 adds a quarter of the 10000 total: 5000 becomes 7500, and the stock drops from 1 to
        // 0.
        Assert.Equal(7500, Data.CurrentEnergy);
        Assert.Equal("7500/10000", Text("Canvas/Header/EN"));
        Assert.Equal("0", Text("Canvas/ItemStorePage/EN25/Number"));
        Assert.Equal("Buy", Text("Canvas/ItemStorePage/EN25/ButtonBUY/Text"));
        // Refills near the top stop at the total.
        Data.CurrentHP = 1900;
        // HP50 would add 1000 to 1900, but the result is capped at the 2000 total.
        UnityPlayer.Click(Find("Canvas/ItemStorePage/HP50/ButtonBUY"));
        Assert.Equal("2000/2000", Text("Canvas/Header/HP"));
        UnityPlayer.Click(Find("Canvas/ItemStorePage/EN50/ButtonBUY"));
        Assert.Equal(10000, Data.CurrentEnergy);
        // With no EN25 left, the button reads Buy and opens the shop instead of using a refill.
        Click("Canvas/ItemStorePage/EN25/ButtonBUY");
        Assert.True(Active("Canvas/ShopPage"));
        Click("Canvas/ShopPage/Back");
        Assert.True(Active("Canvas/ItemStorePage"));
        NoErrors();
    }

    [Fact]
    public void AnUnpaidCoinPackIsRefusedAndGrantsNothing()
    {
        Menu();
        Click(Home + "ButtonShop");
        Click("Canvas/ShopPage/Coin1");
        // The purchase fails by default; the failure is logged and no gold is granted.
        Assert.Contains(Log, l => l.Contains("OnPurchaseFailed"));
        Assert.Equal(0, Data.Gold);
        Assert.Equal("0", Text("Canvas/Header/Gold"));
        NoErrors();
    }

    [Fact]
    public void PaidPacksGrantGoldAndLevelsWithAMessage()
    {
        // Purchases succeed for the rest of this test.
        UnityPurchasing.StandInPays = true;
        Menu();
        Click(Home + "ButtonShop");
        Click("Canvas/ShopPage/Coin1");
        Assert.Equal(20, UserData.ReadData().Gold);
        Assert.Equal("20", Text("Canvas/Header/Gold"));
        Assert.Equal("Buy Successed \"20 coin\"", Find("CanvasNotification(Clone)/NotificationItem").GetComponentInChildren<Text>().text);

        Click("Canvas/ShopPage/SimpleStarter");
        var data = UserData.ReadData();
        // The starter pack leaves gold at 20 and sets the four levels to 4, 4, 1 and 1.
        Assert.Equal(20, data.Gold);
        Assert.Equal(new[] { 4, 4, 1, 1 }, new[] { data.BaseLevel, data.MainGunLevel, data.CanonLevel, data.MissileLevel });
        // Base level 4 gives a total of 3200 HP, and the pack fills it.
        Assert.Equal("3200/3200", Text("Canvas/Header/HP"));
        NoErrors();
    }

    [Fact]
    public void HPAndEnergyRegenerateEverySecondCappedAndSavedOnLeaving()
    {
        Save(d => { d.CurrentHP = 1000; d.CurrentEnergy = 9900; });
        Menu();
        Run(59.6f);
        // Once at the start, then each second: 60 times in the minute since.
        Assert.Equal(1600, Data.CurrentHP);
        // Energy at 9900 would pass 10000 within the minute, so this checks the cap.
        Assert.Equal(10000, Data.CurrentEnergy);
        Assert.Equal("1600/2000", Text("Canvas/Header/HP"));
        // Reloading the scene saves the regenerated values on leaving, so the saved HP matches.
        Load("0");
        Assert.Equal(1600, UserData.ReadData().CurrentHP);
        NoErrors();
    }

    [Fact]
    public void TrainingLevelsUnlockWithGoldPlayAndWaitTenMinutes()
    {
        Menu();
        Click(Home + "ButtonTrain");
        Assert.False(Active("Canvas/TrainPage/Train3"));
        Click("Canvas/TrainPage/Train2");
        // Train 2 costs gold, and the default profile has none.
        Assert.Equal("Not enough gold", Find("CanvasNotification(Clone)/NotificationItem").GetComponentInChildren<Text>().text);

        Data.Gold = 15;
        Click("Canvas/TrainPage/Train2");
        // Unlocking Train 2 takes 10 of the 15 gold, leaves 5, and reveals Train 3.
        Assert.Equal(5, UserData.ReadData().Gold);
        Assert.True(Active("Canvas/TrainPage/Train3"));
        Click("Canvas/TrainPage/Train2");
        Assert.Equal(2, UnityPlayer.SceneIndex);
        Assert.Equal(2, UserData.TrainLevel);

        // Back in the menu (as after a restart, the wait is kept in the saves).
        ResetStatics();
        Menu();
        Click(Home + "ButtonTrain");
        // Just after play, the remaining wait reads 09:5x, and clicking the level does not start
        // it.
        Assert.StartsWith("09:5", Text("Canvas/TrainPage/Train2/UnLockText"));
        Click("Canvas/TrainPage/Train2");
        Assert.Equal(0, UnityPlayer.SceneIndex);

        // Backdating the stored play time by ten minutes ends the wait, so the level plays again.
        PlayerPrefs.SetString("timeTrain2", DateTime.Now.AddMinutes(-10).ToString());
        Menu();
        Click(Home + "ButtonTrain");
        Assert.False(Active("Canvas/TrainPage/Train2/UnLockText"));
        Click("Canvas/TrainPage/Train2");
        Assert.Equal(2, UnityPlayer.SceneIndex);
    }

    [Fact]
    public void DebugPanelShowsSetsAddsResetsAndReloads()
    {
        Menu();
        Click(Home + "ButtonDebug");
        // The debug panel has slid fully into view, with its y position at zero.
        Assert.Equal(0, ((RectTransform)Find("Canvas/DebugPanel").transform).anchoredPosition.y);
        Assert.Equal("1", Find("Canvas/DebugPanel/BaseLV").GetComponent<InputField>().text);
        Find("Canvas/DebugPanel/MainGunLV").GetComponent<InputField>().text = "5";
        Find("Canvas/DebugPanel/Gold").GetComponent<InputField>().text = "7";
        // Zero-second waits: these buttons act at once, and only the reload needs a frame to
        // finish.
        Click("Canvas/DebugPanel/SetLevel", 0);
        Click("Canvas/DebugPanel/AddResource", 0);
        Click("Canvas/DebugPanel/ReloadScene", 0.1f);
        Assert.Equal(5, UserData.ReadData().MainGunLevel);
        Assert.Equal("7", Text("Canvas/Header/Gold"));

        Click("Canvas/StartPage");
        Click(Home + "ButtonDebug");
        // ResetAll returns the profile to defaults: main gun level 1 and zero money after the
        // reload.
        Click("Canvas/DebugPanel/ResetAll", 0);
        Click("Canvas/DebugPanel/ReloadScene", 0.1f);
        Assert.Equal(1, UserData.ReadData().MainGunLevel);
        Assert.Equal("0", Text("Canvas/Header/Money"));
        NoErrors();
    }
}
