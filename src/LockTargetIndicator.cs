/*
 * Shows a two-part lock-on marker that follows a target. After a 2 s lock animation, it calls
 * ApplyDamage(0) on the target's ICanGetHit component, unless StopLock cancels it first.
 */
using UnityEngine;

public class LockTargetIndicator : MonoBehaviour {
    public GameObject rotateIndicator, lockIndicator;
    Transform mTransform;
    Transform targetTransform;
    void Awake () {
		mTransform = transform;
    }
	protected void Start () {
        // The two parts swing in opposite directions and keep ping-ponging for as long as the
        // object lives.
        LeanTween.rotateZ(rotateIndicator, 180f, 1.5f).setLoopPingPong();
        LeanTween.rotateZ(lockIndicator, -180f, 1.5f).setLoopPingPong();
	}
	
	// Update is called once per frame
	void Update () {
        if (targetTransform == null) {
            return;
        }
        mTransform.position = targetTransform.position;
	}

    public void StartLock (Transform tr)
    {
        targetTransform = tr;
        gameObject.SetActive(true);
        lockIndicator.transform.localScale = Vector3.one;
        LeanTween.scale(lockIndicator, new Vector3(0.2f,0.2f,1f),2f).setOnComplete(() => {
			// The target must have an ICanGetHit component when the lock completes.
			tr.GetComponent<ICanGetHit>().ApplyDamage(0);
        });
    }
	
	public void StopLock () {
        // Cancelling the tween also drops its completion callback, so no ApplyDamage call follows.
        LeanTween.cancel(lockIndicator);
        gameObject.SetActive(false);

    }


}
