/*
 * Locks onto an aircraft that stays inside the trigger and, once timeToLock seconds have built up,
 * asks DefendBaseManager to fire a missile at it and switches itself off. OnTriggerStay2D both
 * picks the target and adds up lock time. OnTriggerExit2D resets when that target leaves. OnEnable
 * zeroes the count and OnDisable drops the target, so each activation starts fresh.
 */
using UnityEngine;

public class AirCraftScaner : MonoBehaviour {

    public GameObject lockTargetIndicator;
    Collider2D currentColLockTarget;
    float countTimeToLock = 0f;
    LockTargetIndicator lockIndicator;
    public float timeToLock = 2f;
	// Use this for initialization
	void Awake () {
        lockIndicator = lockTargetIndicator.GetComponent<LockTargetIndicator>();
	}
	
	void Start () {
	
	}

    private void OnEnable()
    {
        countTimeToLock = 0f;
    }

    private void OnTriggerStay2D(Collider2D col)
    {
        // A new target is taken only when none is held or the held collider is disabled. An
        // aircraft that is landing is skipped, and the scanner keeps waiting.
        if(currentColLockTarget == null || !currentColLockTarget.enabled)
        {
            var air = col.GetComponent<AirCraft>();
            if (air.isLandingOff) return;

            currentColLockTarget = col;
            lockIndicator.StartLock(currentColLockTarget.transform);
        }
        else
        {
            // Adds one fixed step per stay callback, so with timeToLock 2 and a 0.02 step the
            // launch comes after about 100 steps. Deactivating right after the launch stops any
            // repeat.
            countTimeToLock += Time.fixedDeltaTime;
            if(countTimeToLock >= timeToLock)
            {
                DefendBaseManager.Instance.LauncherMissile(currentColLockTarget.transform);
                gameObject.SetActive(false);

            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if(col.Equals(currentColLockTarget))
        {
            currentColLockTarget = null;
            countTimeToLock = 0f;
            lockIndicator.StopLock();
        }
    }

    private void OnDisable()
    {
        currentColLockTarget = null;
        lockIndicator.StopLock();
    }
}
