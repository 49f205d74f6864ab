/*
 * Moves a ship around a looping list of waypoints and destroys it once all its guns are gone.
 * ForceSetMoveTargetPosition takes a random path for the ship's type from ShipPathManager, turns
 * movement on and starts a once-per-second check ahead. It has to run before Start, which reads
 * the first waypoint. Update turns toward the current waypoint and steps forward, while CheckAhead
 * halts the ship when another ship blocks it. Start hooks OnGunDestroy to every gun, and when none
 * remain the ship is destroyed 1.5 seconds later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Ship : MonoBehaviour, IMove
{
	public ShipType shipType;
	public GameObject ripple;
	public Sprite destroySpriteBody;
	public GameObject destroyEffect;
	public Collider2D colliderShip;
	public float movingSpeed = 0.5f;

	public float turnAngSpeed = 0.3f;
	public List<Gun> listGuns = new List<Gun> ();
	List<Vector3> Paths;

	Transform mTransform;

	int remainGun;

	int pathIndex;
	Vector3 targetPosition;
	Vector3 newDir;
	Quaternion q;
	float lastQuaternionZ;
	float turnForwardSpeed;
	bool canMoving;
	Collider2D mCollider;
	protected SpriteRenderer bodySpriteRenderer;

	public LayerMask layerMask;

	void Awake ()
	{
		mTransform = transform;
		bodySpriteRenderer = GetComponent<SpriteRenderer> ();
	}

	protected void Start ()
	{
		listGuns.AddRange (GetComponentsInChildren<Gun> ());
		listGuns.ForEach (gun =>
			gun.OnDestroy = OnGunDestroy);
		remainGun = listGuns.Count;
		// While turning, the ship moves at three quarters of its speed; with movingSpeed 0.5 that
		// is 0.375 units per second.
		turnForwardSpeed = 0.75f * movingSpeed;
		targetPosition = Paths [pathIndex];
		mCollider = GetComponent<Collider2D> ();
	}

	void OnGunDestroy ()
	{
		remainGun--;
		if (remainGun <= 0) {
			LeanTween.delayedCall (1.5f, TobeDestroy);
			GameManager.Instance.achievementManager.RegisterEvent (AchievementType.Ship);
		} 
	}


	// Update is called once per frame
	void Update ()
	{
		if (!canMoving)
			return;
		float step = turnAngSpeed * Time.deltaTime;

		newDir = Vector3.RotateTowards (mTransform.up, targetPosition - mTransform.position, step, 0.0f);
		q = Quaternion.LookRotation (newDir, Vector3.back);
		// Zeroing x and y keeps only the z part, so the ship turns within the 2D plane.
		q.x = 0f;
		q.y = 0f;

		lastQuaternionZ = mTransform.rotation.eulerAngles.z;
		mTransform.rotation = q;
		// A change under 0.1 degrees counts as already facing the waypoint, so the ship moves at
		// full speed; otherwise it uses the slower turning speed.
		float change = Mathf.Abs (lastQuaternionZ - q.eulerAngles.z);
		if (change < 0.1) {
			mTransform.position += mTransform.up * movingSpeed * Time.deltaTime;
		} else {
			mTransform.position += transform.up * turnForwardSpeed * Time.deltaTime;
		}
		// A squared distance under 0.5 (about 0.71 units) counts as arrival. The index wraps, so
		// with four waypoints it goes from 3 back to 0 and the path loops.
		if (Vector2.SqrMagnitude (mTransform.position - targetPosition) < 0.5f) {
			pathIndex = (pathIndex + 1) % Paths.Count;
			targetPosition = Paths [pathIndex];
		}
	}

	IEnumerator CheckAhead ()
	{
		WaitForSeconds waitForCheck = new WaitForSeconds (1f);
		BoxCollider2D boxCollider = GetComponent<BoxCollider2D> ();
		float radius = 0.5f;
		while (true) {
			yield return waitForCheck;
			// The circle starts ahead of the centre by three quarters of the box height plus the
			// radius, which puts it just past the ship's front.
			Vector3 origin = mTransform.position + ((boxCollider.size.y * 0.75f + radius) * mTransform.up);
			RaycastHit2D hit = Physics2D.CircleCast (origin, radius, mTransform.up, 0.1f, layerMask.value);
			colliderShip = hit.collider;
			if (colliderShip != null) {
				// A ship does not stop for one that is itself waiting on this ship; in that case
				// canMoving is left as it is.
				if (!mCollider.Equals (colliderShip.GetComponent<Ship> ().colliderShip)) {
					canMoving = false;
					LeanTween.scale (ripple, Vector3.forward, 1f);
				} 

			} else {
				canMoving = true;
				LeanTween.scale (ripple, Vector3.one, 1);
			}
		}
	
	}

	public void TobeDestroy ()
	{
		LeanTween.delayedCall (0.5f, () => {
			bodySpriteRenderer.sprite = destroySpriteBody;
		});
		LeanTween.scale (ripple, Vector3.forward, 1);
		canMoving = false;
		StopCoroutine ("CheckAhead");
		if (destroyEffect != null)
			destroyEffect.Spawn (mTransform, Vector3.zero);
		SetMoveState (0);

		LeanTween.alpha(gameObject, 0f, 2f)
		         .setDelay(3f)
		         .setOnComplete(()=> {
			gameObject.Recycle();
		});
		GameManager.Instance.RemoveAttacker (mTransform);
	}

	public void SetMoveSpeed (float speed)
	{
		this.movingSpeed = speed;
		this.turnForwardSpeed = 0.75f * movingSpeed;
	}

	public float GetMoveSpeed ()
	{
		return movingSpeed;
	}

	public void ForceSetMoveTarget (Transform target)
	{
	}

	public void AddTarget (Transform target)
	{
	}

	public Transform GetMoveTarget ()
	{
		return null;
	}

	public void SetMoveState (int state)
	{
	}

	public int GetMoveState ()
	{
		return canMoving ? 1 : 0;
	}

	public void RescanPath ()
	{
	
	}

	public void ForceSetMoveTargetPosition (Vector3 targetPosition)
	{
		StartCoroutine ("CheckAhead");
		Paths = ShipPathManager.Instance.GetRandomShipPath (shipType).GetPathInWorldSpace ();
		canMoving = true;
	}

	public enum ShipType
	{
		all, small, big, huge
	}

}
