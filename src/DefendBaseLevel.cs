/*
 * Builds the player's base from saved progress and keeps its HP bar in step with healing and
 * damage. Start runs a coroutine that waits one second, reads UserData and spawns the main gun
 * from a prefab chosen by level. One second later it spawns the cannon and the missile launcher.
 * Each gun gets its damage from the level tables, and its energy cost is written into the
 * DefendBaseManager on the same GameObject. Auto guns and auto missiles go to fixed diagonal slots
 * on a grid of GridSize. Destruction spawns an effect, and when that effect completes the losing
 * result is shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[System.Serializable]
public class DefendBaseLevel : BloodedGameObject
{
    public GameObject bkItemMainGun, destroyEffect;
    public BaseGun mainGun;
    public BaseGun canonGun;
    public BaseGun missileLauncher;
    public Transform funPosGO;
	public Vector3 canonPos;
	public Vector3 missileLauncherPos;
	public UserData userData;
    DefendBaseManager defendBaseManager;

	GamePlayMenuController gamePlayMenuController;

    UIBar hpBar;

    /// <summary>
    /// Slot spacing in world units: the cannon sits at x = -0.53, the missile launcher at x =
    /// +0.53, and the auto weapons take the four diagonal corners.
    /// </summary>
    readonly float GridSize = 0.53f;

	public int baseLevel = 1;

    /// <summary>
    /// Running sum of every damage value passed to ApplyDamage, added without any clamping.
    /// </summary>
    public int totalHPLost { get; set; }
    // Use this for initialization
    protected override void Awake ()
    {
        base.Awake();
        // DefendBaseManager must be on the same GameObject, because CreateBase writes gun costs,
        // energy and the scanner into it.
        defendBaseManager = GetComponent<DefendBaseManager>();
    }

    protected override void Start ()
    {
        base.Start();

        gamePlayMenuController = GamePlayMenuController.Instance;
		
		soundController = SoundController.Instance;
		
		StartCoroutine(CreateBase());
	}

	SoundController soundController;

    IEnumerator CreateBase()
    {
		// Until this wait and the data read below finish, mainGun is null and the saved HP and
		// energy are not applied.
		yield return new WaitForSeconds(1f);

		userData = UserData.ReadData();
		baseLevel = userData.BaseLevel;

		// Create main gun
		var maingunGO = Instantiate(Resources.Load ("Prefabs/Guns/MainGunLV" + userData.MainGunLevel)as GameObject, funPosGO, true);
		mainGun = maingunGO.GetComponent<BaseGun>();
        mainGun.parentTrans = funPosGO.parent;

		CameraRotateFollow cr = Camera.main.transform.parent.gameObject.AddComponent<CameraRotateFollow>();
        if(cr!=null)
        {
            cr.targetTransform= mainGun.transform;
        }
        
        RotateController.Instance.SetTarget(mainGun.transform);

		// Level tables are indexed from zero, so MainGunLevel 1 reads element 0.
		mainGun.dam = LVDesign.MainGunDam[userData.MainGunLevel-1];
				
		// Energy per shot is the number of spawn points times per-projectile damage. For example,
		// 2 spawn points at 15 damage cost 30 energy, and SpendEnergy deducts that on each main
		// gun shot.
		defendBaseManager.MainGunCost = mainGun.listProjectilePositionsSpawn.Count * mainGun.dam;
        Debug.Log(defendBaseManager.MainGunCost);
		// Create other gun
		if(userData.CanonLevel >= 1)
		{
			// canonGun and missileLauncher stay null for one more second, and each fire button is
			// enabled only at the end of its callback.
			LeanTween.delayedCall(1f, () => {
							
				canonPos = new Vector3(-GridSize, 0, 0);

				if(bkItemMainGun != null)
				{
					CreateBKItem(canonPos);
				}

				var canonGO = Instantiate(Resources.Load ("Prefabs/Guns/CanonLV" + userData.CanonLevel)as GameObject, funPosGO, true);

				canonGO.transform.position = canonPos;

				canonGun = canonGO.GetComponent<BaseGun>();

				canonGun.dam = LVDesign.MainCannonDam[userData.CanonLevel-1];
				
				defendBaseManager.CannonCost = canonGun.listProjectilePositionsSpawn.Count * canonGun.dam;
				
				gamePlayMenuController.ActiveCannonButtion();
			});		
		}

		if(userData.MissileLevel >= 1)
		{
			LeanTween.delayedCall(1f, () => {

				missileLauncherPos = new Vector3(GridSize, 0, 0);

				if(bkItemMainGun != null)
				{
					CreateBKItem(missileLauncherPos);
				}

				var missileLauncherGO = Instantiate(Resources.Load ("Prefabs/Guns/MissileLV" + userData.MissileLevel)as GameObject, funPosGO, true);

				missileLauncherGO.transform.position = missileLauncherPos;

				missileLauncher = missileLauncherGO.GetComponent<BaseGun>();
                missileLauncher.parentTrans =funPosGO.parent;

                // The scanner is placed at the launcher's origin as its child and starts inactive.
                // DefendBaseManager.ActiveScan and DeactiveScan show and hide it.
                var scanGO = Instantiate(Resources.Load ("Prefabs/Guns/ScanAirCraft")as GameObject, funPosGO, true);
                scanGO.transform.parent = missileLauncherGO.transform;
                scanGO.transform.localPosition = Vector3.zero;
                scanGO.SetActive(false);
                defendBaseManager.airCraftScaner = scanGO.GetComponent<AirCraftScaner>();
                RotateCopy rotateMissiles = missileLauncherGO.AddComponent<RotateCopy>();
                rotateMissiles.target = maingunGO.transform;
				missileLauncher.dam = LVDesign.MainMissileDam[userData.MissileLevel-1];
				
				defendBaseManager.MissileCost = missileLauncher.listProjectilePositionsSpawn.Count * missileLauncher.dam;
				
				gamePlayMenuController.ActiveMissileButton();
			});	
		}

        #region Create Auto

        // Auto weapons need no delay or button, and a level of 0 builds none.
        if (userData.AutoGun1Level > 0)
        {
            ConfigureAutoGun(1, userData.AutoGun1Level);
        }

        if (userData.AutoGun2Level > 0)
        {
            ConfigureAutoGun(2, userData.AutoGun2Level);
        }

        if (userData.AutoMissile1Level > 0)
        {
            ConfigureAutoMissile(1, userData.AutoMissile1Level);
        }

        if (userData.AutoMissile2Level > 0)
        {
            ConfigureAutoMissile(2, userData.AutoMissile2Level);
        }

        #endregion
		
		// Saved HP is applied only here, after the wait. The energy copied just below is what
		// SpendEnergy and the energy bar then work from.
		CurrentHP = userData.CurrentHP;
		
		// TotalHP is the saved total, so a base loaded damaged can be healed back to full.
		TotalHP = userData.TotalHP;
		
        // Add energy
        defendBaseManager.TotalEnergy = userData.TotalEnergy;

        defendBaseManager.CurrentEnergy = userData.CurrentEnergy;
    }

    /// <summary>
    /// percent is a fraction, not 0 to 100. With TotalHP 500 and percent 0.2, CurrentHP gains 100
    /// and is then capped at 500.
    /// </summary>
    public void AddHP(float percent)
    {
        CurrentHP += (int)(TotalHP * percent);
        CurrentHP = CurrentHP >= TotalHP ? TotalHP : CurrentHP;

        // The bar is looked up lazily from the manager's menu controller the first time it is
        // needed.
        if (hpBar == null)
        {
            hpBar = defendBaseManager.gamePlayMenuController.HPBar;
        }

        hpBar.SetProgress((float)CurrentHP / TotalHP);
    }

    void ConfigureAutoGun(int number, int level)
    {
        var autoGun = Instantiate(Resources.Load("Prefabs/Guns/Auto_Gun") as GameObject, funPosGO, true);

        var autoGunComponent = autoGun.GetComponentInChildren<BaseGunAuto>();
     
        autoGunComponent.dam = LVDesign.AutoGunDam[level - 1];

        autoGunComponent.shotInterval = LVDesign.AutoGunSpeed[level - 1];

        // Only numbers 1 and 2 get a slot; any other number leaves the gun where Instantiate put
        // it.
        if (number == 1)
        {
            autoGun.transform.position = new Vector3(-GridSize, GridSize, 0f);
        }
        else if(number == 2)
        {
            autoGun.transform.position = new Vector3(GridSize, -GridSize, 0f);
        }
    }

    void ConfigureAutoMissile(int number, int level)
    {
        var autoMissile = Instantiate(Resources.Load("Prefabs/Guns/Auto_Missile") as GameObject, funPosGO, true);

        var autoMissileComponent = autoMissile.GetComponentInChildren<BaseGunAuto>();

        autoMissileComponent.dam = LVDesign.AutoMissileDam[level - 1];

        autoMissileComponent.shotInterval = LVDesign.AutoMissileSpeed[level - 1];

        if (number == 1)
        {
            // Auto missiles take the two corners the auto guns leave free: (+g,+g) and (-g,-g).
            autoMissile.transform.position = new Vector3(GridSize, GridSize, 0f);
        }
        else if (number == 2)
        {
            autoMissile.transform.position = new Vector3(-GridSize, -GridSize, 0f);
        }
    }

    Transform CreateBKItem(Vector3 pos)
	{
		var bkItemMainGunGO = Instantiate(bkItemMainGun, funPosGO, true);
		
		bkItemMainGunGO.transform.localPosition = pos;
		
		return bkItemMainGunGO.transform;
	}

    public override void ApplyDamage(int dam)
    {
        // The bar is refreshed after base.ApplyDamage, so it shows whatever CurrentHP the base
        // class leaves.
        base.ApplyDamage(dam);
		// damage < 100
		if(dam < 100)
		{
			// Random.Range(int, int) excludes its max, so one of the three tracks from BaseImpact1
			// on plays. Hits of 100 or more play none.
			soundController.PlayBaseImpactSFX(SoundController.SFXBaseImpact.BaseImpact1 + UnityEngine.Random.Range(0, 3));
		}
        totalHPLost += dam;
        if (hpBar == null)
        {
            hpBar = defendBaseManager.gamePlayMenuController.HPBar;
        }
        hpBar.SetProgress((float)CurrentHP / TotalHP);
    }

    public override void TobeDestroy()
    {
        base.TobeDestroy();
        gamePlayMenuController.HideAllFireButton();
        if(destroyEffect != null)
        {
            // The result screen is requested only from the effect's completeAction, so with no
            // destroyEffect assigned nothing here shows it.
            var destroyEffectGO = destroyEffect.Spawn(funPosGO);
            var explodeArea = destroyEffectGO.GetComponent<ExplodeArea>();

            explodeArea.completeAction = () => {
                    GameManager.Instance.ShowResult(false);
            };

        }
      
    }
}
