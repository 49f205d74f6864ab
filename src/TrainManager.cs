/*
 * Drives the train in training mode: each frame it moves the body along local Y at a constant
 * velocity and fires the main gun at a fixed interval while firing is on. Start takes the interval
 * and gun sound from mainGunLV and begins firing. Cannon and missile shots go through the
 * TrainBaseLevel component on the same object. The scan overlay grows and shrinks with tweens, and
 * StopTrain halts movement, firing and the looping child.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class TrainManager : GALSAROSingletonMonoBehaviour<TrainManager>
{
	public Transform bodyTransform;
    public int mainGunLV = 6;
    public int cannonLV = 1;
    public int missileLV = 1;
    public CasterIndicator CasterIndicator;
	public BaseItemButton cannonButton;
	public TrainGamePlayMenu gamePlayMenuController;
	public AirCraftScaner airCraftScaner;
	public float speed;

	private int totalEnergy;
	private int currentEnergy;

    private int mainGunCost;
    private int cannonCost;
    private int missileCost;

    private int totalEnergySpent;

    public int TotalEnergy
    {
        get { return totalEnergy; }
        set { totalEnergy = value; }
    }

    public int CurrentEnergy
    {
        get { return currentEnergy; }
        set { currentEnergy = value; }
    }

    public int MainGunCost
    {
        get { return mainGunCost; }
        set { mainGunCost = value; }
    }

    public int CannonCost
    {
        get { return cannonCost; }
        set { cannonCost = value; }
    }

    public int MissileCost
     {
        get { return missileCost; }
        set { missileCost = value; }
    }

    public int TotalEnergySpent
    {
        get { return totalEnergySpent; }
        set { totalEnergySpent = value; }
    }

    private BaseGun mainGun;

    private Touch currentTouch;

    private bool isStartMainShot;
    private Vector3 velocity = Vector3.zero;
    /// <summary>
    /// countMainShotTime starts high, so the first Update with firing on shoots at once.
    /// </summary>
    private float mainShotInterval = 0.125f, countMainShotTime = 1000;
    private WaitForSeconds waitOneSecond = new WaitForSeconds(1);
    private SoundController soundController;
    private UserData userData;
	private GameObject acScanGO;

    public TrainBaseLevel trainBaseLevel
    {
        get;
        set;
    }

    protected override void Awake()
    {
        base.Awake();

        bodyTransform = transform;
    }

    void Start()
	{
        gamePlayMenuController = TrainGamePlayMenu.Instance;
        soundController = SoundController.Instance;
        userData = UserData.ReadData();

        trainBaseLevel = GetComponent<TrainBaseLevel>();

        // mainGunLV is 1-based: level 6 reads index 5 of the design table.
        mainShotInterval = LVDesign.MainGunSpeed[mainGunLV - 1];
        soundController.ConfigSFXMainGun(mainGunLV);
		// Velocity becomes 0.3 local units per second along Y, added to localPosition each frame
		// in Update.
		speed = .3f;
		velocity = new Vector3 (0, speed, 0);

        Analytics.CustomEvent("Game Start", new Dictionary<string, object>
       {
          { "potions", 3 },
          { "coins", 100 },
          { "activeWeapon", "ngon" }
       });
        StartMainShot();
    }

    void Update()
    {
        // With a 0.125-second interval the gun fires about 8 times a second. The timer resets to 0
        // on each shot, and it keeps counting while firing is off, so firing resumes at once after
        // a long stop.
        if (countMainShotTime > mainShotInterval && isStartMainShot)
        {
            countMainShotTime = 0;
            trainBaseLevel.mainGun.Shot(Vector3.zero);
        }
        countMainShotTime += Time.deltaTime;
        // Movement goes on while firing is stopped; only StopTrain sets velocity to zero.
        transform.localPosition += velocity * Time.deltaTime;
    }

	public void StopTrain()
	{
		speed = 0;
		velocity = Vector3.zero;
		StopMainShot();
		GetComponentInChildren<TranslateLooping>().enabled = false;
	}

    
	void OnApplicationPause(bool state)
	{
		
	}

    public void StartMainShot()
    {
        isStartMainShot = true;
        soundController.PlayMainGunSFX(mainGunLV);
    }

    public void StopMainShot()
    {
        isStartMainShot = false;
        soundController.StopMainGunSFX();
    }

    #region Cannon

    public void CastAction()
    {
        // Fires the cannon at the indicator's current world position.
        trainBaseLevel.canonGun.ShotDestination(CasterIndicator.transform.position);

        AnalyticsResult result = Analytics.CustomEvent("TestEvent", new Dictionary<string, object>
        {
            { "firstObject", 10 }
        });
        Debug.Log(result);
    }
    #endregion

    public void LauncherMissile(Transform target)
    {
        soundController.PlaySFX(SoundController.SFXTrack.LockTarget, 1);
        trainBaseLevel.missileLauncher.Shot(target);
    }

    public void ActiveIndicator()
    {
    }

    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        // For example, point (1,0,0), a pivot at the origin and angles (0,0,90) give (0,1,0).
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point
        return point; // return it
    }

    public void ActiveScan()
    {
		if (acScanGO == null)
		{
			acScanGO = airCraftScaner.gameObject;
		}
		// A scale of (0,0,1) collapses the scanner before it grows to (5,8,1) over 0.3 seconds.
		acScanGO.transform.localScale = Vector3.forward;
        soundController.PlaySFX(SoundController.SFXTrack.ScanActive, 1);
		LeanTween.scale (acScanGO, new Vector3 (5, 8, 1), 0.3f);
		acScanGO.SetActive(true);
    }

    public void DeactiveScan()
    {
        soundController.PlaySFX(SoundController.SFXTrack.ScanDeactive, 1);
		// Shrinks X to 0 and then hides the object; the callback uses acScanGO, so ActiveScan must
		// have run at least once.
		LeanTween.scale(airCraftScaner.gameObject, new Vector3(0, 8, 1), 0.3f).setOnComplete(() => {
			acScanGO.SetActive(false);
		});
    }
}
