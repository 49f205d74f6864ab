/*
 * Runs the base's weapons during play and charges every shot against one shared energy pool. The
 * main gun fires on a timer while a shot is held, and the cannon and missile fire on demand.
 * DefendBaseLevel fills in the gun costs, energy totals and scanner after its delayed setup, so
 * firing relies on that setup having run. When energy runs short for any shot, an out-of-ammo
 * sound plays and the game freezes behind a pause menu; for the main gun, firing also stops.
 * Pausing the application saves current HP and energy.
 */
using UnityEngine;

public class GameConstant
{
	public static float ProjectileZ = -0.4f;
	public static float PixelPerUnit = 100;
}

public class DefendBaseManager : GALSAROSingletonMonoBehaviour<DefendBaseManager>
{
	public Transform bodyTransform;
	public Transform projectileParent;
	public CasterIndicator CasterIndicator;
	public BaseItemButton cannonButton;

    public GamePlayMenuController gamePlayMenuController;

    public AirCraftScaner airCraftScaner;
    
    public DefendBaseLevel defendBaseLevel{ get; set; }

    public UserData userData;


    [SerializeField]
    GameObject acScanGO;
    
    Touch[] touchs;
	BaseGun mainGun;
    public int TotalEnergy { get; set; }

    public int CurrentEnergy { get; set; }

    float mainShotInterval = 0.125f;
	/// <summary>
	/// Starts far above any interval, so the first Update after StartMainShot fires at once. It
	/// keeps growing while the gun is idle, so a later restart also fires immediately.
	/// </summary>
	float countMainShotTime = 1000;
	Touch currentTouch;

	bool isStartMainShot = false;
	public int MainGunCost { get; set; }

	public int CannonCost { get; set; }

	public int MissileCost { get; set; }

    public int TotalEnergySpent { get; set; }

    WaitForSeconds waitOneSecond = new WaitForSeconds(1);

    protected override void Awake()
	{
		base.Awake();
		
		defendBaseLevel = GetComponent<DefendBaseLevel>();

		bodyTransform = transform;
	}


	void Start ()
	{	
		// Seconds between main gun shots, taken from the level table at index level - 1.
		mainShotInterval = LVDesign.MainGunSpeed[UserData.ReadData().MainGunLevel-1];
		
		gamePlayMenuController = GamePlayMenuController.Instance;
		
		soundController = SoundController.Instance;

		userData = UserData.ReadData ();

		if (userData.CanonLevel > 0) {
			cannonButton.timeToFill = LVDesign.MainCannonReloadTime [userData.CanonLevel-1];
		}
	}

	private SoundController soundController;
	
	void Update ()
	{
		if (defendBaseLevel.isDestroyed) {
			return;
		}
		
		// At most one shot fires per frame. With an interval of 0.125 s the gun fires about 8
		// times a second, or fewer when frames are longer than that.
		if (countMainShotTime > mainShotInterval && isStartMainShot) {
			countMainShotTime = 0;
			if (SpendEnergy (MainGunCost)) {
				// Not play first and second level SFX because us bullet sound
				if(userData.MainGunLevel <= 2)
				{
					// Levels 1 and 2 play a sound on each shot. Level 3 and above rely on the
					// sound started in StartMainShot.
					soundController.PlaySFX(SoundController.SFXTrack.SingleShot, 1f);
				}

				defendBaseLevel.mainGun.Shot (Vector3.zero);
			} else {
				// show pause menu because out of energy
				soundController.PlaySFX(SoundController.SFXTrack.OutOfAmmo, 1.0f);

				StopMainShot();

                ShowPauseMenu();
            }
		}
		
		countMainShotTime += Time.deltaTime;
	}

    public void ShowPauseMenu()
    {
        GoogleAnalyticsV4.instance.LogScreen("AutoPauseMenu");
        // A timeScale of 0 makes Time.deltaTime 0, so the shot timer in Update stops advancing
        // while the menu is up.
        Time.timeScale = 0f;
        var pauseMenu = Instantiate(Resources.Load("Menu/PauseMenu")as GameObject, gamePlayMenuController.transform.parent, false);

        pauseMenu.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        pauseMenu.GetComponent<PauseMenu>().SetMessageAutoShow("Out of energy view ads to get more.");

    }

    void OnApplicationPause(bool state)
    {
        if(state)
        {
            // Only HP and energy are written back. The data is read again first so the other saved
            // fields are kept.
            SaveCurrentUserData();
        }
    }

    public void SaveCurrentUserData()
    {
        userData = UserData.ReadData();
        userData.CurrentHP = defendBaseLevel.CurrentHP;
        userData.CurrentEnergy = CurrentEnergy;
        UserData.SaveData(userData);
    }

    public void StartMainShot()
    {
        isStartMainShot = true;

        if(userData.MainGunLevel >= 3)
        {
            soundController.PlayMainGunSFX(userData.MainGunLevel);
        }
    }

    public void StopMainShot()
    {
        isStartMainShot = false;

        soundController.StopMainGunSFX();
    }

    public void CastAction()
    {
        if (SpendEnergy (CannonCost)) {
            // The cannon aims at the caster indicator's current world position.
            defendBaseLevel.canonGun.ShotDestination (CasterIndicator.transform.position);
        } else {
            // show pause menu because out of energy
            soundController.PlaySFX(SoundController.SFXTrack.OutOfAmmo, 1.0f);

            ShowPauseMenu();
        }
    }
    
    public void LauncherMissile(Transform target)
    {
        if (SpendEnergy (MissileCost)) {
            soundController.PlaySFX(SoundController.SFXTrack.LockTarget, 1f);
            defendBaseLevel.missileLauncher.Shot (target);
        } else {
            // show pause menu because out of energy
            soundController.PlaySFX(SoundController.SFXTrack.OutOfAmmo, 1.0f);

            ShowPauseMenu();
        }
    }
    
    public void ActiveIndicator()
    {
    }

	/// <summary>
	/// Example: point (1,0,0), pivot at the origin and angles (0,0,90) turn a quarter around z to
	/// give (0,1,0).
	/// </summary>
	public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
	{
		Vector3 dir = point - pivot;
		dir = Quaternion.Euler(angles) * dir;
		point = dir + pivot;
		
		return point;
	}

	/// <summary>
	/// All or nothing: with CurrentEnergy 20 and spend 30 it returns false and changes nothing,
	/// while a spend of 0 always succeeds.
	/// </summary>
	public bool SpendEnergy(int spend)
	{
		if (CurrentEnergy < spend) {
			return false;
		}

		CurrentEnergy -= spend;
        TotalEnergySpent += spend;

		gamePlayMenuController.EnergyBar.SetProgress((float)CurrentEnergy / TotalEnergy);

		return true;
	}

	public void AddEnergy(float percent)
	{
		// percent is a fraction of TotalEnergy; the gain is truncated to int and the result is
		// capped at TotalEnergy.
		CurrentEnergy += (int)(TotalEnergy * percent);

		CurrentEnergy = CurrentEnergy >= TotalEnergy ? TotalEnergy : CurrentEnergy;

		gamePlayMenuController.EnergyBar.SetProgress((float)CurrentEnergy / TotalEnergy);
    }

	public void AddHP(float percent)
	{
        defendBaseLevel.AddHP(percent);
    }

    public void ActiveScan()
    {
        if (acScanGO == null)
        {
            acScanGO = airCraftScaner.gameObject;
        }

        // Vector3.forward is (0,0,1), so the scanner starts with zero width and height and grows
        // to (5,8,1) over 0.3 s.
        acScanGO.transform.localScale = Vector3.forward;

        soundController.PlaySFX(SoundController.SFXTrack.ScanActive, 1f);

        LeanTween.scale(acScanGO, new Vector3(5, 8, 1), 0.3f);

        acScanGO.SetActive(true);
    }

    public void DeactiveScan()
    {
        soundController.PlaySFX(SoundController.SFXTrack.ScanDeactive, 1f);

            // The width shrinks to 0, and the object is deactivated only when the tween completes.
            // acScanGO must already be set, either in the inspector or by an earlier ActiveScan.
            LeanTween.scale(airCraftScaner.gameObject, new Vector3(0, 8, 1), 0.3f).setOnComplete(() =>
            {
                acScanGO.SetActive(false);
            });
    }
}
