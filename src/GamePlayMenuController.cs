/*
 * Singleton HUD controller for gameplay. On start it reads saved user data, slides the corner
 * panels and the two bars into place, and then fills the energy and HP bars from zero to the saved
 * values. It also keeps the screen awake and enables the pause menu's refill buttons. OnPause
 * freezes time and adds the pause menu. The Active…Button methods make the cannon or missile
 * button fly out from the main gun button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePlayMenuController : GALSAROSingletonMonoBehaviour<GamePlayMenuController> {
    public UIBar EnergyBar;
    public UIBar HPBar;
    public GameObject buttonCannon;
    public GameObject buttonMissile;
    public GameObject buttonMainGun;
    public GameObject rotateControlGO;
    public GameObject pauseButton;

    UserData userData;

    RectTransform btMainGunRectTransform;

    public RectTransform BLCorner;
    public RectTransform BRCorner;

    void Start() {
        userData = UserData.ReadData();
        btMainGunRectTransform = this.buttonMainGun.GetComponent<RectTransform>();
        this.StartShowMenu();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // These static flags are set to true at every gameplay start.
        PauseMenu.shouldShowBtGetHP = true;
        PauseMenu.shouldShowBtGetEN = true;
    }

    public void OnPause() {
        GoogleAnalyticsV4.instance.LogScreen("PauseMenu");
        // Time is frozen before the pause menu is created. The menu is placed under this
        // controller's parent and centred at anchored position zero.
        Time.timeScale = 0.0f;
        var pauseMenuPrefab = Resources.Load("Menu/PauseMenu") as GameObject;
        GameObject pauseMenuGO = Instantiate(pauseMenuPrefab, this.transform.parent, false);
        var pauseMenuRectTransform = pauseMenuGO.GetComponent<RectTransform>();
        pauseMenuRectTransform.anchoredPosition = Vector3.zero;
    }

    public void StartShowMenu() {
        var energyBarRectTransfom = this.EnergyBar.GetComponent<RectTransform>();
        var hpBarRectTransfrom = this.HPBar.GetComponent<RectTransform>();

        // Offsets are added to the current position, so each call moves the corners by another
        // 15/12 units.
        LeanTween.move(this.BLCorner, this.BLCorner.anchoredPosition + new Vector2(15,12), 0.5f).setEase(LeanTweenType.easeInQuart);
        LeanTween.move(this.BRCorner, this.BRCorner.anchoredPosition + new Vector2(-15, 12), 0.5f).setEase(LeanTweenType.easeInQuart);

        // The bars start after 0.8s, once the 0.5s corner slide has ended.
        LeanTween.move(hpBarRectTransfrom, hpBarRectTransfrom.anchoredPosition + new Vector2(63, 0), 0.4f).setDelay(0.8f).setEase(LeanTweenType.easeInQuart);
        LeanTween.move(energyBarRectTransfom, energyBarRectTransfom.anchoredPosition + new Vector2(-63, 0), 0.4f).setDelay(0.8f).setEase(LeanTweenType.easeInQuart);

        var totalEn = UserData.GetTotalEnergy();
        var totalHP = UserData.GetTotalHP();

        // After 2s, a value tween counts from 0 to the saved amount over one second. The bar shows
        // the fraction of the total; for example, 50 of 200 ends at 0.25.
        LeanTween.value(this.EnergyBar.gameObject, (e) => {
            this.EnergyBar.SetProgress(e / totalEn);
        }, 0f, userData.CurrentEnergy, 1f).setDelay(2.0f);

        LeanTween.value(this.HPBar.gameObject, (e) => {
            this.HPBar.SetProgress(e / totalHP);
        }, 0f, userData.CurrentHP, 1f).setDelay(2.0f);
    }

    public void ActiveCannonButtion() {
        RectTransform cannonRectTranform = this.buttonCannon.GetComponent<RectTransform>();
        // The button's final position is stored first. The button then jumps to the main gun
        // button and tweens back over 1s. This needs btMainGunRectTransform from Start.
        Vector3 tempPos = cannonRectTranform.anchoredPosition;
        buttonCannon.SetActive(true);
        cannonRectTranform.anchoredPosition = btMainGunRectTransform.anchoredPosition;
        LeanTween.move(cannonRectTranform, tempPos, 1.0f);
    }

    public void ActiveMissileButton() {
        RectTransform missileRectTranform = this.buttonMissile.GetComponent<RectTransform>();
        Vector3 tempPos = missileRectTranform.anchoredPosition;
        buttonMissile.SetActive(true);
        missileRectTranform.anchoredPosition = btMainGunRectTransform.anchoredPosition;
        LeanTween.move(missileRectTranform, tempPos, 1.0f);
    }

    public void HideAllFireButton() {
        this.buttonCannon.SetActive(false);
        // The main gun button is reached through its cached RectTransform.
        this.btMainGunRectTransform.gameObject.SetActive(false);
        this.buttonMissile.SetActive(false);
    }
}
