/*
 * Every 6 seconds, checks for an Attacker-layer collider within 10 units of the world origin. When
 * it finds one, it sets that collider as the BaseGun target and fires ShotDestination at its
 * position.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(BaseGun))]
public class CannonAutoFire : MonoBehaviour {
	BaseGun baseGun;
	int layerMask;
	void Awake () {
		baseGun = GetComponent<BaseGun>();
		// NameToLayer gives a layer index, and shifting 1 by it makes the one-bit mask that
		// OverlapCircle expects.
		layerMask = 1 << LayerMask.NameToLayer("Attacker");
		Debug.Log("attacker mask "+layerMask);
	}

	// Use this for initialization
	void Start () {
		StartCoroutine(DoScan());
	}

	IEnumerator DoScan () {

		var waitScan = new WaitForSeconds(6f);

		while (true) {
			var col = Physics2D.OverlapCircle(Vector3.zero, 10f, layerMask);
			if (col != null) {
				var transformTarget = col.transform;
				baseGun.targetTransform = transformTarget;
				baseGun.ShotDestination(transformTarget.position);
			}
			yield return waitScan;
		}


	}
}
