/*
 * Fires projectiles from an aircraft-mounted gun in a repeating coroutine while shooting is
 * switched on. Start picks the interval from the shot type and caches it along with the stage
 * transform, so StartShot should only be called after Start. StartShot and StopShot start and stop
 * the same coroutine by name and share the isShoting flag, which keeps a second loop from
 * starting. Each pass spawns a projectile under the stage, aims it according to the shot type,
 * shows a brief muzzle effect and then waits.
 */
using UnityEngine;
using System.Collections;

public class AirCraftGun : MonoBehaviour
{
	public GameObject projectile;
	public GameObject shotEffect;

	public ShotType shotType;

	public Transform shotTarget;

	float shotInterval;

	WaitForSeconds waitShotInterval;

	Transform mTransform;
	Transform stageTransform;

	bool isShoting;

	/// <summary>
	/// Must be assigned before straight shots fire, because their aim point adds its shadowOffset.
	/// </summary>
	public AirCraftShadow parentShadow {
		get;
		set;
	}

	void Awake ()
	{
		mTransform = transform;
	}

	// Use this for initialization
	void Start ()
	{
		if (shotType == ShotType.straight)
			shotInterval = 0.2f;
		else if (shotType == ShotType.homingmiss)
			shotInterval = 9f;
		else
			shotInterval = 1.8f;

		waitShotInterval = new WaitForSeconds(shotInterval);
		stageTransform = GameManager.Instance.Transform;
	}

	public void StartShot ()
	{
		if (isShoting)
			return;
		isShoting = true;
		StartCoroutine("DoContinueShot");
	}

	public void StopShot ()
	{
		isShoting = false;
		StopCoroutine("DoContinueShot");
	}

	IEnumerator DoContinueShot ()
	{
		for (; ; ) {
			GameObject pgo;
			Projectile projectileScript;

			pgo = projectile.Spawn(stageTransform, mTransform.position, mTransform.rotation);
			projectileScript = pgo.GetComponent<Projectile>();

			switch(shotType)
			{
			case AirCraftGun.ShotType.straight:
				projectileScript.StartMoving(mTransform.position + mTransform.up * 2f + parentShadow.shadowOffset);
				SoundController.Instance.PlaySFX(SoundController.SFXTrack.AirCraft1Shot,0.6f);
				break;
			case AirCraftGun.ShotType.homingmiss:
				projectileScript.StartMoving(shotTarget);
				break;
			case AirCraftGun.ShotType.boom:
				AirCraft airCraft = mTransform.GetComponentInParent<AirCraft>();
				projectileScript.StartMoving(airCraft.shadowTransform.position);
				break;
			}

			if (shotEffect != null) {
				GameObject go = shotEffect.Spawn(mTransform.parent, mTransform.localPosition);
				LeanTween.delayedCall(0.1f, ()=>go.Recycle());
			}
			yield return waitShotInterval;
		}
	}

	public enum ShotType
	{
		straight,homingmiss,boom
	}
}
