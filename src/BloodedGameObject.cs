/*
 * Holds hit points for anything that can be damaged. ApplyDamage subtracts from CurrentHP, updates
 * the optional blood bar, and then calls either TobeDestroy or GetHitAnimation, which subclasses
 * override.
 */
using UnityEngine;

public class BloodedGameObject : MonoBehaviour, ICanGetHit {
    public bool isShowBloodBar = true;
    public AchievementType achievementType;
    public int TotalHP;
    public int CurrentHP;

    /// <summary>
    /// Cleared in OnEnable so that a pooled object can be destroyed again after it is re-spawned.
    /// </summary>
    public bool isDestroyed = false;

    protected Transform mTransform;
    public BloodBar mBloodBar { get; set; }

    protected virtual void Awake() {
        this.mTransform = this.transform;
    }

    protected virtual void Start() {
        if (this.isShowBloodBar) {
            GameObject bloodBarPrefab = GameObjectLoader.Instance.DictionaryGameObjects["BloodBar"];
            this.mBloodBar = bloodBarPrefab.Spawn().GetComponent<BloodBar>();
        }
    }

    protected virtual void OnEnable() {
        this.isDestroyed = false;
    }

    public virtual void ApplyDamage(int dam) {
        this.CurrentHP -= dam;
        if (this.mBloodBar != null) {
            // The bar gets the remaining fraction; for example, 30 of 120 HP gives 0.25.
            this.mBloodBar.SetProgress(this.CurrentHP / (float)TotalHP);
        }

        if (CurrentHP <= 0) {
            CurrentHP = 0;
            // This guard runs TobeDestroy once, even if damage keeps arriving at zero HP.
            if (!isDestroyed) {
                TobeDestroy();
                this.isDestroyed = true;
            }
        } else {
            GetHitAnimation(dam);
        }
    }

    public virtual void GetHitAnimation(int dam) {
    }

    public virtual void TobeDestroy() {
    }
}
