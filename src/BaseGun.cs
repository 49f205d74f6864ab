/*
 * Aims a gun sprite and fires its projectiles from a list of muzzle offsets, one muzzle after
 * another. Update turns the gun toward the mouse and then, if a target transform is set, toward
 * that target, so the target wins in the same frame. Each Shot variant schedules one delayed call
 * per muzzle, and each call spawns a projectile at the rotated muzzle position and shows that
 * muzzle's effect. Start must run before firing, because it sets the spawn parent and the sound
 * controller, and for effects without a SpriteAnimator it spawns one pooled effect per muzzle.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseGun : MonoBehaviour {
	public GameObject projectTile;
	public GameObject shotEffect;
	public bool isUnFollowMouse;
	/// <summary>
	/// Offsets in the gun's local space, one per muzzle. Their order sets the firing order and
	/// indexes the preloaded effects.
	/// </summary>
	public List<Vector3> listProjectilePositionsSpawn;
	public Vector3 targetPosition;
	public Transform targetTransform;
	public Transform parentTrans;
	public float delayBetweenMuzzle = 0.05f;

	bool isPreloadEffect = false;
	public int dam = 50;
	SpriteRenderer spriteRenderer;
	private Vector2 gunDirection;
	private Quaternion gunQuaternion;
	protected Transform mTransform;
	private List<GameObject> listPreloadEffect;
	private Camera camera;
	SoundController soundController;
	void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		mTransform = transform;
		camera = Camera.main;
	}

	protected virtual void Start () {
		parentTrans = GameManager.Instance.Transform;
		if (shotEffect != null) {
			var script = shotEffect.GetComponent<SpriteAnimator>();
			// The non-preloaded path relies on SpriteAnimator.onComplete to recycle each copy.
			// Without that component, one hidden copy per muzzle is spawned here and reused on
			// every shot.
			if (script == null) {
				isPreloadEffect = true;
			}
				
			if (isPreloadEffect) {
				listPreloadEffect = new List<GameObject>();
				for (int i = 0; i < listProjectilePositionsSpawn.Count; i++) {
					var gOb = shotEffect.Spawn(mTransform,listProjectilePositionsSpawn[i],Quaternion.identity);
					gOb.SetActive(false);
					listPreloadEffect.Add(gOb);
				}

			}

		}
		

		soundController = SoundController.Instance;

	}

	void Update () {
		if (!isUnFollowMouse) {
			gunDirection = camera.ScreenToWorldPoint(Input.mousePosition) - mTransform.position;
			// LookRotation with Vector3.back as up points the forward axis at the mouse. Lerping
			// at 0.5 with the current rotation moves halfway each frame, and clearing x and y
			// keeps the turn around z.
			gunQuaternion = Quaternion.Lerp(Quaternion.LookRotation(gunDirection, Vector3.back), mTransform.rotation, 0.5f);
			gunQuaternion.x = 0f;
			gunQuaternion.y = 0;
			mTransform.rotation = gunQuaternion;
		}

		if (targetTransform != null) {
			gunDirection = targetTransform.position - mTransform.position;
			// Same turn, but with weight 0.8 on the current rotation, so it moves only a fifth of
			// the way per frame and tracks a target more slowly than the mouse.
			gunQuaternion = Quaternion.Lerp(Quaternion.LookRotation(gunDirection, Vector3.back), mTransform.rotation, 0.8f);
			gunQuaternion.x = 0f;
			gunQuaternion.y = 0;
			mTransform.rotation = gunQuaternion;
		}
	}

		
	public void Shot (Transform target) {
		for (int i = 0; i < listProjectilePositionsSpawn.Count; i++) {
			// Copying i gives each delayed closure its own muzzle index. With three muzzles and a
			// delay of 0.05, the calls run at 0, 0.05 and 0.1 seconds.
			var index = i;
			var time = index * delayBetweenMuzzle;
			LeanTween.delayedCall(time, () => {
				soundController.PlaySFX(SoundController.SFXTrack.MissileShot, 0.5f);

				// The muzzle position is read when the call runs, so a gun that turns between
				// muzzles fires each one from its new orientation.
				var projectilePos = VectorUltility.RotatePointAroundPivot(listProjectilePositionsSpawn[index] + mTransform.position, mTransform.position, mTransform.eulerAngles);
				var p = projectTile
					.Spawn(parentTrans,projectilePos,mTransform.rotation);

				var missle = p.GetComponent<MissileShadow>();
				missle.Damage = dam;
				missle.SetTarget(target);

				MakeShotEffect(index);

			});
		}	
	}

	public void Shot (Vector3 direction) {
		for (int i = 0; i < listProjectilePositionsSpawn.Count; i++) {
			var index = i;
			var time = index * delayBetweenMuzzle;
			LeanTween.delayedCall(time, ()=> {
				var p = SpawnProjectile(listProjectilePositionsSpawn[index]);
				p.StartMovingDirection(mTransform.up);

				MakeShotEffect(index);

			});
			


		}	
	}

	public void ShotDestination (Vector3 destination) {
		for (int i = 0; i < listProjectilePositionsSpawn.Count; i++) {
			var index = i;
			var time = index * delayBetweenMuzzle;
			LeanTween.delayedCall(time, ()=> {
				soundController.PlaySFX(SoundController.SFXTrack.CannonShot, 1f);
				var p = SpawnProjectile(listProjectilePositionsSpawn[index]);
				p.StartMoving(destination);

				MakeShotEffect(index);

			});

		}	
	}

	/// <summary>
	/// When effects are preloaded, index must fall within listPreloadEffect. That holds while the
	/// muzzle list keeps the count it had in Start.
	/// </summary>
	void MakeShotEffect (int index) {

		if (shotEffect != null) {
			if (!isPreloadEffect) {
				var ob = shotEffect.Spawn(mTransform);
				ob.transform.localPosition = listProjectilePositionsSpawn[index];
				ob.GetComponent<SpriteAnimator>().onComplete = () => {
					ob.Recycle();
				};
			} else {
				listPreloadEffect[index].SetActive(true);
				listPreloadEffect[index].transform.localScale = Vector3.zero;
				// The preloaded effect grows from zero to full size in 0.1 s, then stays hidden
				// until the next shot from that muzzle.
				LeanTween.scale(listPreloadEffect[index],Vector3.one,0.1f).setOnComplete(()=>{
					listPreloadEffect[index].SetActive(false);
				});
			}
		}

	}

	Projectile SpawnProjectile (Vector3 pos) {
		// pos is a local offset. With the gun at (2,3,0) and offset (0.5,0,0), the point (2.5,3,0)
		// is rotated about the gun by its Euler angles.
		var projectilePos = VectorUltility.RotatePointAroundPivot(pos + mTransform.position, mTransform.position, mTransform.eulerAngles);
		var p = projectTile
			.Spawn(parentTrans,projectilePos,mTransform.rotation);


		var projectileComp = p.GetComponent<Projectile>();
		projectileComp.Damage = dam;


		return projectileComp;

	}
}
