/*
 * Base class for damageable objects that fire on a timer. A subclass calls StartShotLoop, and the
 * coroutine then calls Shot every shotInterval seconds, but only while mTarget is set.
 */
using UnityEngine;
using System.Collections;

public class CanShotGameObject : BloodedGameObject {

    public float shotInterval = 3.0f;
    public float range;
    public int Damage { get; set; }
    public GameObject aimTarget;

    public Projectile projectile;
    public ICanGetHit mTarget;

    private WaitForSeconds waitShot;
    protected Transform mTransform;

    protected virtual void Awake() {
        // The wait is built once from shotInterval, so changing shotInterval later does not change
        // the loop's pace.
        this.waitShot = new WaitForSeconds(shotInterval);
        this.mTransform = transform;
    }

    protected virtual void Start() {
    }

    protected void StartShotLoop() {
        StartCoroutine(ShotLoop());
    }

    private IEnumerator ShotLoop() {

        // This loop has no exit; it ends only when the coroutine is stopped or the object is
        // deactivated.
        while (true) {
            if (mTarget != null) {
                this.Shot();
            }
            yield return this.waitShot;
        }
    }

    public virtual void Shot() {
    }
}
