/*
 * The in-game HUD for train mode. On Start it slides the corner panels and HP bar into place and
 * fills the HP bar. OnPause freezes time and opens the train pause menu, and the Active methods
 * bring the cannon and missile buttons in from the main gun button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TrainGamePlayMenu : GALSAROSingletonMonoBehaviour<TrainGamePlayMenu>
{
	public UIBar HPBar;

    public GameObject buttonCannon;
    public GameObject buttonMissile;
    public GameObject buttonMainGun;
    public GameObject rotateControlGO;
    public RectTransform BLCorner,BRCorner;

    private UserData userData;
    private RectTransform btMainGunRectTransform;

    void Start()
    {
        userData = UserData.ReadData();
        btMainGunRectTransform = buttonMainGun.GetComponent<RectTransform>();

        StartShowMenu();

    }

    public void OnPause()
	{
		TrainManager.Instance.StopMainShot();

		// Freezing scaled time also stops scaled tweens; PopupMenu.Hide is one place that sets
		// timeScale back to 1.
		Time.timeScale = 0;
		GameObject go = Instantiate(Resources.Load("Menu/TrainPauseMenu") as GameObject, transform.parent, false);
		go.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
	}

    public void StartShowMenu()
    {
        RectTransform rct = HPBar.GetComponent<RectTransform>();
        LeanTween.move(BLCorner, BLCorner.anchoredPosition + new Vector2(15, 12), 0.5f).setEase(LeanTweenType.easeInQuart);
        LeanTween.move(BRCorner, BRCorner.anchoredPosition + new Vector2(-15, 12), 0.5f).setEase(LeanTweenType.easeInQuart);

        LeanTween.move(rct, rct.anchoredPosition + new Vector2(63, 0), 0.4f).setDelay(0.8f).setEase(LeanTweenType.easeInQuart);

		float totalHP = UserData.GetTotalHP();

		// After 2 seconds the bar fills over 1 second from 0 to CurrentHP as a fraction of the
		// total, so 750 of 1000 ends at 0.75.
		LeanTween.value(HPBar.gameObject, e =>
		{
			HPBar.SetProgress(e / totalHP);
		}, 0, userData.CurrentHP, 1).setDelay(2);
    }

    public void ActiveCannonButtion()
    {
        RectTransform rectTransform = buttonCannon.GetComponent<RectTransform>();
        Vector3 tmp = rectTransform.anchoredPosition;
        buttonCannon.SetActive(true);
        // The button starts on the main gun button's position and slides to its own layout
        // position over 1 second.
        rectTransform.anchoredPosition = btMainGunRectTransform.anchoredPosition;

        LeanTween.move(rectTransform, tmp, 1);
    }

    public void ActiveMissileButton()
    {
        RectTransform rectTransform = buttonMissile.GetComponent<RectTransform>();
        var tmp = rectTransform.anchoredPosition;
        buttonMissile.SetActive(true);
        rectTransform.anchoredPosition = btMainGunRectTransform.anchoredPosition;

        LeanTween.move(rectTransform, tmp, 1);
        
    }

}
