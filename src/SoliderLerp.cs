/*
 * When the path ends, turns the Soldier on this object toward its aimTarget over half a second,
 * stops moving and starts its StartShot coroutine by name.
 */
using UnityEngine;

public class SoliderLerp : AILerp
{
	public override void OnTargetReached ()
	{
		base.OnTargetReached ();

		Soldier soldier = GetComponent<Soldier> ();
		Quaternion q = Quaternion.LookRotation (soldier.aimTarget.position - transform.position, Vector3.back);	
		q.x = 0f;
		q.y = 0f;
		LeanTween.rotateZ (gameObject, q.eulerAngles.z, 0.5f);
		canMove = false;
		GetComponent<Soldier> ().StartCoroutine ("StartShot");
	}

}
