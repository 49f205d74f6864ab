/*
 * Runs the guided tutorial as a state machine held in the static State. Active either starts a
 * fresh demo, resumes after it, or hides the tutorial once FinishTutorial is nonzero. Each call to
 * OnClick stands in for the player's tap on the highlighted target: it performs that action
 * itself, advances State, and moves the mask and suggestion text to the next target, so calls must
 * follow the order of states. A step that sets State to None ends its chain; several starting
 * states, such as ChooseCannon or NextToEvent2, are never assigned in this class.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GameTutorial : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and kept across scene loads, so the demo scene and the home scene
    /// see the same step.
    /// </summary>
    public static TutorialState State;
    /// <summary>
    /// Set just before the demo scene loads, so the next Active call resumes the tutorial instead
    /// of restarting it.
    /// </summary>
    public static bool isPlayingTutorial = false;

    public RectTransform ButtonCampain;
    public RectTransform ButtonStage;
    public RectTransform ContentOfEvent;
    public RectTransform ButtonUpgrade;
    public RectTransform ButtonBase;
    public RectTransform MainGun;
    public RectTransform Cannon;
    public RectTransform Missile;
    public RectTransform Suggestion;
    
    public void Active()
    {
        // A missing key reads as 0, so a first run enters here; the tutorial steps store 2, and
        // any nonzero value skips the tutorial.
        if (PlayerPrefs.GetInt("FinishTutorial") == 0)
        {

            if (!isPlayingTutorial)
            {
                
                // Wipes every saved preference before the demo profile is saved, so the demo
                // starts from a known state and the save that follows is not erased.
                PlayerPrefs.DeleteAll();
                isPlayingTutorial = true;
                UserData.SaveData(UserData.DemoUserData());
                UserData.StageSelect = 0;
                UserData.EventSelect = 1;
                Application.LoadLevel("TestScene");
                return;
            }
        }
        else
        {
            PageManager.Instance.StartPage.SetActive(false);
            MaskController.Instance.HideMask();
            gameObject.SetActive(false);
            return;
        }

        

        // Reached only while FinishTutorial is 0 and the demo has already been played.
        PageManager.Instance.StartPage.SetActive(false);
        // Only the Demo state leads on to the first home-screen step; any other state leaves the
        // mask as it is.
        if (State == TutorialState.Demo)
        {
            State = TutorialState.GameToHome;
            PageManager.Instance.Suggestion.ShowSuggestion(string.Empty, "Click Campain to select campain");
            MaskController.Instance.ShowMask(ButtonCampain);
        }
    }

    public void OnClick()
    {
        switch (State)
        {
            // First chain: campaign button, stage 1, then event 1, after which FinishTutorial is
            // stored as 2 so later launches skip the tutorial.
            case TutorialState.GameToHome:
                State = TutorialState.StageToEvent;
                PageManager.Instance.isChanging = false;
                PageManager.Instance.HomePage.OnButtonCampainClicked();

                PageManager.Instance.Suggestion.ShowSuggestion(string.Empty, "Select stage");
                MaskController.Instance.ShowMask(ButtonStage);
                break;
            case TutorialState.StageToEvent:
                State = TutorialState.NextToEvent1;
                PageManager.Instance.SelectStagePage.OnStateItemClicked(0);

                PageManager.Instance.Suggestion.ShowSuggestion(string.Empty, "Select day");
                // Masks the first event item in the list, the one whose click opens event index 0.
                MaskController.Instance.ShowMask(ContentOfEvent.GetChild(0).GetComponent<RectTransform>());
                break;
            case TutorialState.NextToEvent1:
                PlayerPrefs.SetInt("FinishTutorial", 2);
                State = TutorialState.None;
                PageManager.Instance.SelectEventPage.OnEventClicked(0);

                MaskController.Instance.HideMask();
                PageManager.Instance.Suggestion.gameObject.SetActive(false);
                break;
            // Base-upgrade chain: open the upgrade panel and mask the base button, then a second
            // tap upgrades the base and closes the tutorial.
            case TutorialState.ButtonUpgradeBaseClick:
                PageManager.Instance.isChanging = false;
                PageManager.Instance.ShowPage("UpgradePanel", true);
                State = TutorialState.UpgradeBaseDone;

                PageManager.Instance.Suggestion.ShowSuggestion("Upgrade", "Click Upgrade Base to upgrade base to level 2");
                MaskController.Instance.ShowMask(ButtonBase);
                break;
            case TutorialState.UpgradeBaseDone:
                // Performs the base upgrade the masked button would have done.
                UpgradePage.Instance.ButtonUpgradeBaseClick();
                State = TutorialState.None;

                MaskController.Instance.HideMask();
                PageManager.Instance.Suggestion.gameObject.SetActive(false);
                break;
            // Cannon-unlock chain: opens the panel, also runs the base upgrade, masks the cannon,
            // and the next tap selects it and ends.
            case TutorialState.ChooseCannon:
                PageManager.Instance.isChanging = false;
                PageManager.Instance.ShowPage("UpgradePanel", true);
                UpgradePage.Instance.ButtonUpgradeBaseClick();
                State = TutorialState.UnlockCannon;

                PageManager.Instance.Suggestion.ShowSuggestion(string.Empty, "Select cannon to upgrade");
                MaskController.Instance.ShowMask(Cannon);
                break;

            case TutorialState.UnlockCannon:
                // Passes null as pointer data, so this simulated tap works only while that handler
                // does not read its argument.
                Cannon.GetComponent<UpgradeItem1>().OnPointerClick(null);
                State = TutorialState.None;

                MaskController.Instance.HideMask();
                PageManager.Instance.Suggestion.gameObject.SetActive(false);
                break;
            // Buys the selected item and ends the chain without hiding the suggestion text.
            case TutorialState.Event2Suggession:
                UpgradePage.Instance.ButtonBuyClicked();
                State = TutorialState.None;

                MaskController.Instance.HideMask();
                break;
            // Opens event 2 (zero-based index 1) while the mask stays on the suggestion panel.
            case TutorialState.NextToEvent2:
                State = TutorialState.None;

                MaskController.Instance.ShowMask(Suggestion);
                PageManager.Instance.Suggestion.HideSuggestion();
                PageManager.Instance.SelectEventPage.OnEventClicked(1);
                break;
            // Cannon-purchase chain: open the panel, select the cannon, buy it, then a tap on the
            // suggestion opens event 3 at index 2.
            case TutorialState.BuyCannonSuggession:
                PageManager.Instance.isChanging = false;
                PageManager.Instance.ShowPage("UpgradePanel", true);
                State = TutorialState.SelectCannonToBuy;

                MaskController.Instance.ShowMask(Cannon);
                PageManager.Instance.Suggestion.ShowSuggestion(string.Empty, "Select cannon to buy");
                break;
            case TutorialState.SelectCannonToBuy:
                State = TutorialState.ClickBuyCannon;
                Cannon.GetComponent<UpgradeItem1>().OnPointerClick(null);

                MaskController.Instance.ShowMask(ButtonUpgrade);
                PageManager.Instance.Suggestion.ShowSuggestion(string.Empty, "Click upgrade button to buy cannon");
                break;
            case TutorialState.ClickBuyCannon:
                State = TutorialState.Event3Suggession;
                UpgradePage.Instance.ButtonBuyClicked();

                PageManager.Instance.Suggestion.ShowSuggestion("Play Game", "Play event 3");
                MaskController.Instance.ShowMask(Suggestion);
                break;
            case TutorialState.Event3Suggession:
                State = TutorialState.None;

                MaskController.Instance.ShowMask(Suggestion);
                PageManager.Instance.Suggestion.HideSuggestion();
                PageManager.Instance.SelectEventPage.OnEventClicked(2);
                break;
            // Main-gun chain, mirroring the cannon one: select the gun, buy the upgrade, then open
            // event 4 at index 3.
            case TutorialState.UpdateMainGunSuggession:
                PageManager.Instance.isChanging = false;
                PageManager.Instance.ShowPage("UpgradePanel", true);
                State = TutorialState.SelectMainGun;

                MaskController.Instance.ShowMask(MainGun);
                PageManager.Instance.Suggestion.HideSuggestion();
                break;
            case TutorialState.SelectMainGun:
                State = TutorialState.ClickUpdateMainGun;
                MainGun.GetComponent<UpgradeItem1>().OnPointerClick(null);

                MaskController.Instance.ShowMask(ButtonUpgrade);
                PageManager.Instance.Suggestion.ShowSuggestion(string.Empty, "Select main gun");
                break;
            case TutorialState.ClickUpdateMainGun:
                UpgradePage.Instance.ButtonBuyClicked();
                State = TutorialState.Event4Suggession;

                PageManager.Instance.Suggestion.ShowSuggestion("Play Game", "Play event 4");
                MaskController.Instance.ShowMask(Suggestion);
                break;
            case TutorialState.Event4Suggession:
                State = TutorialState.None;

                MaskController.Instance.ShowMask(Suggestion);
                PageManager.Instance.Suggestion.HideSuggestion();
                PageManager.Instance.SelectEventPage.OnEventClicked(3);
                break;
            // Second base upgrade: the same two taps as the first, entered through
            // ChooseBaseButton.
            case TutorialState.ChooseBaseButton:
                State = TutorialState.ButtonUpgradeBaseClick2;
                PageManager.Instance.isChanging = false;
                PageManager.Instance.ShowPage("UpgradePanel", true);

                MaskController.Instance.ShowMask(ButtonBase);
                PageManager.Instance.Suggestion.ShowSuggestion("Upgrade base", "Click upgrade base button to upgrade base");
                break;
            case TutorialState.ButtonUpgradeBaseClick2:
                UpgradePage.Instance.ButtonUpgradeBaseClick();
                State = TutorialState.None;

                MaskController.Instance.HideMask();
                PageManager.Instance.Suggestion.gameObject.SetActive(false);
                break;
            // Selects the missile and masks the upgrade button, then hands over to
            // ChooseMissileToBuy, which reopens the panel and selects the missile again.
            case TutorialState.ChooseMissile:
                PageManager.Instance.isChanging = false;
                PageManager.Instance.ShowPage("UpgradePanel", true);
                State = TutorialState.ChooseMissileToBuy;
                Missile.GetComponent<UpgradeItem1>().OnPointerClick(null);

                MaskController.Instance.ShowMask(ButtonUpgrade);
                break;
            // Buys and moves the mask to the suggestion; the next tap, Event5Sugession, only hides
            // both.
            case TutorialState.UnlockMissile:
                UpgradePage.Instance.ButtonBuyClicked();
                State = TutorialState.Event5Sugession;

                PageManager.Instance.Suggestion.ShowSuggestion("Buy Missle", "Click button buy to buy missle");
                MaskController.Instance.ShowMask(Suggestion);
                break;
            case TutorialState.Event5Sugession:
                State = TutorialState.None;

                PageManager.Instance.Suggestion.HideSuggestion();
                MaskController.Instance.HideMask();
                break;
            case TutorialState.ChooseMissileToBuy:
                PageManager.Instance.isChanging = false;
                PageManager.Instance.ShowPage("UpgradePanel", true);
                MaskController.Instance.ShowMask(Missile);
                State = TutorialState.BuyMissile;
                Missile.GetComponent<UpgradeItem1>().OnPointerClick(null);

                PageManager.Instance.Suggestion.ShowSuggestion(string.Empty, "Select to buy missile");
                break;
            // Reveals the buy button before the next tap presses it in Event6Sugession.
            case TutorialState.BuyMissile:
                State = TutorialState.Event6Sugession;

                MaskController.Instance.ShowMask(ButtonUpgrade);
                UpgradePage.Instance.ShowButtonBuy();
                break;
            case TutorialState.Event6Sugession:
                UpgradePage.Instance.ButtonBuyClicked();
                // One more tap is still needed, in NextToEvent6, to open event 6 at index 5.
                State = TutorialState.NextToEvent6;

                PageManager.Instance.Suggestion.HideSuggestion();
                MaskController.Instance.HideMask();
                break;
            case TutorialState.NextToEvent6:
                State = TutorialState.None;

                PageManager.Instance.Suggestion.HideSuggestion();
                PageManager.Instance.SelectEventPage.OnEventClicked(5);
                break;
        }
    }
}
