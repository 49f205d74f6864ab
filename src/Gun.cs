/*
 * Runs an enemy turret that scans on a timer for the main target, or else the nearest collider in
 * range, turns toward it and fires one projectile per muzzle, 0.2 s apart. Enabling the object
 * starts the scan coroutine and disabling it stops it. Each scan that finds a target fires at
 * once: homing for StraightType, toward a fixed point otherwise. Hits briefly swap the sprite, and
 * TobeDestroy stops scanning, raises OnDestroy and fades the object out before recycling it;
 * ApplyDamage does nothing here.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Gun : MonoBehaviour, ICanGetHit {

	public List<Vector3> listProjectilePositionsSpawn;
	public GameObject projectTile, shotEffect;
	public bool shotOnlyMainTarget;
	public ShotType mShotType = ShotType.StraightType;
	public float range, scanInterval;
	public LayerMask ScanLayer;
	public Transform mainTarget;
	public Sprite getHitSprite;
	public Sprite destroySprite;
	public int dam = 0;
	protected Transform mTransform, targetTransform;
	private List<Transform> listTargets = new List<Transform>();
	public Action OnDestroy;
	private WaitForSeconds waitForScan;
	private int maskValue;
	private Quaternion q;
	private SpriteRenderer spriteRenderer;
	private Sprite normalSprite;
	private Transform stageTrans;
	/// <summary>
	/// Set on destruction so a pending hit-sprite restore does not replace the destroyed sprite.
	/// </summary>
	private bool isDestroyed;

	public enum ShotType
	{
		CannonType,
		StraightType
	}


	protected virtual void Awake () {
		mTransform = transform;
		maskValue = ScanLayer.value;
		spriteRenderer = GetComponent<SpriteRenderer>();
		normalSprite = spriteRenderer.sprite;

	}

	protected virtual void Start(){
		// OnEnable starts ScanTarget before this runs, but the coroutine's first 1.5 s wait means
		// waitForScan is assigned before it is used.
		waitForScan = new WaitForSeconds(scanInterval);
		stageTrans = GameManager.Instance.Transform;

	}

	void OnEnable ()
	{
		// Started by name because StopCoroutine with a string stops only coroutines started the
		// same way.
		StartCoroutine ("ScanTarget");
	}

	void OnDisable ()
	{
		StopCoroutine ("ScanTarget");
	}

	void Update () {
		if (targetTransform == null) {
			return;
		}

		// Each frame, moves halfway from the current rotation toward facing the target, turning
		// around z only.
		q = Quaternion.Lerp(Quaternion.LookRotation(targetTransform.position - mTransform.position, Vector3.back), mTransform.rotation, 0.5f);
		q.x = 0f;
		q.y = 0f;
		mTransform.rotation = q;
	}

	public void Shot (Transform target) {
		for (int i = 0; i < listProjectilePositionsSpawn.Count; i++) {
			var index = i;
			LeanTween.delayedCall(index * 0.2f, () =>
				{
					// The projectile leaves with the gun's rotation at the moment it is fired.
					Action fire = () =>
					{
						var projectilePos = VectorUltility.RotatePointAroundPivot(listProjectilePositionsSpawn[index] + mTransform.position, mTransform.position, mTransform.eulerAngles);
							var p = projectTile
							.Spawn(stageTrans,projectilePos,mTransform.rotation);
						var projectile = p.GetComponent<Projectile>();
						projectile.StartMoving(target);
						projectile.Damage = dam;
					};
					if (shotEffect != null)
					{
						var ob = shotEffect.Spawn(mTransform);

						ob.transform.localPosition = listProjectilePositionsSpawn[index];
						var script = ob.GetComponent<SpriteAnimator>();
						if (script != null)
						{
							// An animated effect recycles itself; the projectile leaves at once.
							script.autoRecycle = true;
							fire();
						}
						else
						{
							// Vector3.forward is (0, 0, 1), so the effect starts with zero width
							// and height and grows to full size.
							ob.transform.localScale = Vector3.forward;
							LeanTween.scale(ob, Vector3.one, 0.2f)
								.setEase(LeanTweenType.easeInCirc).setOnComplete(() =>
								{
									// The projectile is spawned when the effect finishes growing.
									fire();
									LeanTween.alpha(ob, 0, 0.2f).setOnComplete(() =>
									{
										ob.Recycle();

									});
								});
						}
					}
					else
					{
						fire();
					}
				});
		}	
	}

  public void Shot (Vector3 destination) {
		for (int i = 0; i < listProjectilePositionsSpawn.Count; i++) {
			var index = i;
			LeanTween.delayedCall(index * 0.2f, () =>
				{
					var projectilePos = VectorUltility.RotatePointAroundPivot(listProjectilePositionsSpawn[index] + mTransform.position, mTransform.position, mTransform.eulerAngles);
					var p = projectTile
						.Spawn(stageTrans,projectilePos,mTransform.rotation);
					var projectile = p.GetComponent<Projectile>();
					projectile.StartMoving(destination);
					projectile.Damage = dam;

					if (shotEffect != null)
					{
						var ob = shotEffect.Spawn(mTransform, projectilePos);
						ob.transform.localPosition = listProjectilePositionsSpawn[index];
						var script = ob.GetComponent<SpriteAnimator>();
						if (script != null)
						{
							script.autoRecycle = true;
						}
						else
						{
							// Here the projectile has already left, and the effect only decorates:
							// it scales up and back down twice in ping-pong, then is recycled.
							ob.transform.localScale = Vector3.forward;
							LeanTween.scale(ob, Vector3.one, 0.2f).setLoopPingPong().setLoopCount(2).setOnComplete(() =>
								{
									ob.Recycle();

								});
						}
					}
				});

		}	
	}

    public void UpdateTarget()
    {
        var cols = Physics2D.OverlapCircleAll(mTransform.position, range, maskValue);

        // The target is cleared on every scan, so a gun with nothing in range stops turning and
        // firing.
        targetTransform = null;
        float minDis = float.MaxValue;
        for (int i = 0; i < cols.Length; i++)
        {
            var col = cols[i].transform;
			Debug.Log(cols[i].name);
            // The main target wins as soon as it is met and ends the loop, even if a nearer
            // collider was picked earlier in the array.
            if (col.Equals(mainTarget))
            {
                mainTarget = col;
                targetTransform = col;
                break;
            }

            // With shotOnlyMainTarget set, a scan that misses the main target leaves the target
            // null and fires nothing.
            if (!shotOnlyMainTarget)
            {
                var dis = (cols[i].transform.position - mTransform.position).sqrMagnitude;
                if (minDis > dis)
                {
                    minDis = dis;
                    targetTransform = cols[i].transform;
                }
            }
        }

        // Firing happens on each scan that finds a target, so scanInterval is also the firing
        // interval.
        if (targetTransform != null)
        {
            if (mShotType == ShotType.StraightType)
            {
                Shot(targetTransform);
            }
            else
            {
                Shot(targetTransform.position);
            }

        }

    }

	IEnumerator ScanTarget ()
	{
		// The first scan comes 1.5 s after enabling, then one every scanInterval.
		yield return new WaitForSeconds (1.5f);
		while (true) {
			
			UpdateTarget();

			yield return waitForScan;
		}
	}

	public virtual void ApplyDamage (int dam)
	{

	}

	public virtual void TobeDestroy ()
	{
		spriteRenderer.sprite = destroySprite;
		StopCoroutine ("ScanTarget");
		targetTransform = null;
        isDestroyed = true;
        if (OnDestroy != null) {
			OnDestroy();
		}
		// The fade runs for 3 s, and the gun is recycled only when it ends.
		LeanTween.alpha(gameObject, 0f, 3f).setOnComplete(() =>
			{
				gameObject.Recycle();
			});
	}

	public virtual void GetHitAnimation (int dam){
		if (getHitSprite != null)
		{
			spriteRenderer.sprite = getHitSprite;
			// Restores the normal sprite 0.2 s later, unless the gun was destroyed in the
			// meantime.
			LeanTween.delayedCall(0.2f, () =>
				{
                    if (!isDestroyed)
                    {
                        spriteRenderer.sprite = normalSprite;
                    }

				});

		}
	}
}
