/*
 * Player base for training mode, built on the HP holder. Start reads saved data and builds the
 * guns. The main gun is built at once, and the cannon and missile launcher after one second. Each
 * prefab is chosen by its level in TrainManager, with damage from the LVDesign tables and costs
 * written back to TrainManager. Damage and healing refresh the HUD HP bar. Destruction stops the
 * train and, after the explosion, opens the result menu.
 */
using UnityEngine;
using System;

public class TrainBaseLevel : BloodedGameObject {
    /// <summary>
    /// Sums all damage received, including damage taken after HP has reached zero.
    /// </summary>
    public int totalHPLost { get; set; }

    public GameObject destroyEffect;
    public BaseGun mainGun;
    public BaseGun canonGun;
    public BaseGun missileLauncher;
    public Vector3 canonPos;
    public Vector3 missileLauncherPos;
    public Vector3 mainGunPos;

    public int baseLevel = 1;
    public UserData userData;

    TrainManager trainManager;
    TrainGamePlayMenu trainPlayMenuController;
    UIBar hpBar;
    SoundController soundController;
    readonly float GridSize = 0.53f;

    protected override void Awake() {
        base.Awake();
        // TrainManager sits on the same object and is fetched here so that CreateBase in Start can
        // read the gun levels.
        trainManager = GetComponent<TrainManager>();
    }

    protected override void Start() {
        base.Start();
        userData = UserData.ReadData();
        this.baseLevel = userData.BaseLevel;

        trainPlayMenuController = TrainGamePlayMenu.Instance;
        soundController = SoundController.Instance;
        CreateBase();
    }

    public void CreateBase() {
        // Levels pick both the prefab and the table entry; for example, level 2 loads "MainGunLV2"
        // and uses MainGunDam[1], so levels must start at 1.
        var mainGunPrefab = Resources.Load("Prefabs/Guns/MainGunLV" + trainManager.mainGunLV) as GameObject;
        GameObject maingunGO = Instantiate(mainGunPrefab, this.mTransform, true);
        maingunGO.transform.localPosition = this.mainGunPos;
        this.mainGun = maingunGO.GetComponent<BaseGun>();
        this.mainGun.parentTrans = this.mTransform.parent;

        RotateController.Instance.SetTarget(mainGun.transform);

        this.mainGun.dam = LVDesign.MainGunDam[trainManager.mainGunLV - 1];

        // The cannon and missile launcher are added one second later, and each then reveals its
        // menu button.
        LeanTween.delayedCall(1.0f, () => {
            var canonPrefab = Resources.Load("Prefabs/Guns/CanonLV" + trainManager.cannonLV) as GameObject;
            GameObject cannonGO = Instantiate(canonPrefab, this.mTransform, true);
            cannonGO.transform.localPosition = canonPos;
            this.canonGun = cannonGO.GetComponent<BaseGun>();
            this.canonGun.dam = LVDesign.MainCannonDam[trainManager.cannonLV - 1];
            // Cost is spawn points times damage; for example, 3 points at 20 damage cost 60.
            trainManager.CannonCost = this.canonGun.listProjectilePositionsSpawn.Count * canonGun.dam;
            trainPlayMenuController.ActiveCannonButtion();
        });

        LeanTween.delayedCall(1.0f, () => {
            var missilePrefab = Resources.Load("Prefabs/Guns/MissileLV" + trainManager.missileLV) as GameObject;
            GameObject missileGO = Instantiate(missilePrefab, this.mTransform, true);
            missileGO.transform.localPosition = this.missileLauncherPos;
            this.missileLauncher = missileGO.GetComponent<BaseGun>();
            this.missileLauncher.parentTrans = this.mTransform.parent;

            var airCraftSlanerPrefab = Resources.Load("Prefabs/Guns/ScanAirCraft") as GameObject;
            GameObject aircraftScanerGO = Instantiate(airCraftSlanerPrefab, this.mTransform, true);
            // The scanner is moved under the launcher, centred and disabled, then handed to
            // TrainManager.
            aircraftScanerGO.transform.parent = missileGO.transform;
            aircraftScanerGO.transform.localPosition = Vector3.zero;
            aircraftScanerGO.SetActive(false);
            trainManager.airCraftScaner = aircraftScanerGO.GetComponent<AirCraftScaner>();

            // RotateCopy makes the launcher follow the main gun's rotation.
            var rotateMainGun = missileGO.AddComponent<RotateCopy>();
            rotateMainGun.target = maingunGO.transform;

            this.missileLauncher.dam = LVDesign.MainMissileDam[trainManager.missileLV - 1];
            trainManager.MissileCost = this.missileLauncher.listProjectilePositionsSpawn.Count * this.missileLauncher.dam;
            trainPlayMenuController.ActiveMissileButton();
        });
    }

    public void AddHP(float percent) {
        // Heals a share of TotalHP, truncated and capped at TotalHP; for example, 0.15 of 250 adds
        // 37.
        this.CurrentHP += (int)(this.TotalHP * percent);
        this.CurrentHP = this.CurrentHP >= this.TotalHP ? this.TotalHP : this.CurrentHP;

        // The HUD bar is fetched on first use from TrainManager's menu controller.
        if (this.hpBar == null) {
            this.hpBar = trainManager.gamePlayMenuController.HPBar;
        }

        this.hpBar.SetProgress(CurrentHP / (float)TotalHP);
    }

    public override void ApplyDamage(int dam) {
        // The base call runs first, so HP is already clamped, and TobeDestroy may already have
        // run, before the sound and bar update.
        base.ApplyDamage(dam);

        // Hits under 100 play one of the three impact sounds that follow BaseImpact1, since
        // Random.Range(0, 3) yields 0 to 2.
        if (dam < 100)
            soundController.PlayBaseImpactSFX(SoundController.SFXBaseImpact.BaseImpact1 + UnityEngine.Random.Range(0, 3));

        this.totalHPLost += dam;

        if (this.hpBar == null) {
            this.hpBar = trainManager.gamePlayMenuController.HPBar;
        }

        this.hpBar.SetProgress(CurrentHP / (float)TotalHP);
    }

    public override void TobeDestroy() {
        base.TobeDestroy();
        // The collider is disabled so the base stops receiving hits once it is destroyed.
        this.GetComponent<Collider2D>().enabled = false;
        trainManager.StopTrain();

        if (destroyEffect != null) {
            GameObject explodeEffect = destroyEffect.Spawn(this.mTransform);
            var explodeArea = explodeEffect.GetComponent<ExplodeArea>();
            // The result menu opens only when the explosion reports completion, so without
            // destroyEffect no result menu appears.
            explodeArea.completeAction = () => {
                var resultPrefab = Resources.Load("Menu/TrainResultMenu") as GameObject;
                GameObject resultGO = Instantiate(resultPrefab, TrainGamePlayMenu.Instance.transform.parent, false);
                var resultRectTranform = resultGO.GetComponent<RectTransform>();
                resultRectTranform.anchoredPosition = Vector3.zero;
            };
        }
    }
}
