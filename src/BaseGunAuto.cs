/*
 * Turns BaseGun into a turret that picks its own target and fires on a timer. One coroutine
 * rescans every 0.5 s and sets targetTransform, which BaseGun.Update turns the gun toward. A
 * second coroutine fires every shotInterval once the gun faces the target within 5 degrees.
 */
using System.Collections;
using UnityEngine;

public class BaseGunAuto : BaseGun {
	public float range;
	public float shotInterval = 1f;
	public LayerMask scanLayer;

	WaitForSeconds waitScan = new WaitForSeconds(0.5f);
	WaitForSeconds waitForShot;
	int layerMask;
	public bool ProjectileFollowTarget;

	protected override void Start () {
		base.Start();
		layerMask = scanLayer.value;
		waitForShot = new WaitForSeconds(shotInterval);
		// ScanTarget is started by name so StopShotAuto can stop it by name. ShotContinue keeps
		// running but fires nothing while the target stays null.
		StartCoroutine ("ScanTarget");
		StartCoroutine (ShotContinue());
	}

	public void StopShotAuto () {
		StopCoroutine ("ScanTarget");
		targetTransform = null;
	}

	IEnumerator ScanTarget () {
		while (true) {
			yield return waitScan;
			var cols = Physics2D.OverlapCircleAll (mTransform.position, range, layerMask);
			if (cols.Length > 0) {
				// Only colliders with a squared distance under 10000, that is closer than 100
				// units, can become the nearest.
				float minDis = 10000;
				int index = -1;
				for (int i = 0; i < cols.Length; i++) {
					if (cols[i].tag.Equals("PThrough")) {
						continue;
					}
					// A target already held and still in range is kept, even if a nearer collider
					// was seen first, so the turret does not switch on every scan.
					if (cols[i].transform.Equals(targetTransform)) {
						index = i;
						break;
					}
					var dis =  Vector2.SqrMagnitude(cols[i].transform.position - mTransform.position);
					if (dis < minDis) {
						minDis = dis;
						index = i;
					}
				}
				if (index >= 0) {
					targetTransform = cols[index].transform;
				} else {
					targetTransform = null;
				}
			} else {
				targetTransform = null;

			}
		}
	}

	IEnumerator ShotContinue () {
		while (true) {
			yield return waitForShot;
			if (targetTransform == null) {
				continue;
			}

			Debug.Log(Vector2.Angle(mTransform.up, targetTransform.position-mTransform.position));
			if (Vector2.Angle(mTransform.up, targetTransform.position-mTransform.position)<5) {
				// Homing mode passes the transform to BaseGun.Shot(Transform), which spawns
				// MissileShadow projectiles.
				if (!ProjectileFollowTarget) {
					Shot (targetTransform.position);
				}else {
					Shot (targetTransform);
				}
			}
			
		}
	}
}
