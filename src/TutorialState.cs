/// <summary>
/// Steps of the menu tutorial in GameTutorial; None comes first so that GameTutorial.State starts
/// there.
/// </summary>
public enum TutorialState
{
    None,
    Demo,
    GameToHome,
    StageToEvent,
    NextToEvent1,
    ButtonUpgradeBaseClick,
    UpgradeBaseDone,
    ChooseCannon,
    UnlockCannon,
    Event2Suggession,
    NextToEvent2,
    BuyCannonSuggession,
    SelectCannonToBuy,
    ClickBuyCannon,
    Event3Suggession,
    UpdateMainGunSuggession,
    SelectMainGun,
    ClickUpdateMainGun,
    Event4Suggession,
    ChooseBaseButton,
    ButtonUpgradeBaseClick2,
    ChooseMissile,
    ChooseMissileToBuy,
    UnlockMissile,
    Event5Sugession,
    BuyMissile,
    Event6Sugession,
    NextToEvent6
}
