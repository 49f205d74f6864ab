/*
 * Drives a foot soldier that walks to a point with an AILerp pathfinder and then fires bursts at
 * the defended base. Movement calls go straight to the AILerp, and SoliderLerp starts the
 * StartShot coroutine once the path ends. StartShot launches a DoShot burst of three shots every
 * shotInterval. TobeDestroy removes the soldier from the GameManager's attackers, plays a death
 * sound scaled by distance and returns the object to its pool.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AILerp))]
public class Soldier : BloodedGameObject, IMove, IShot
{
    public Transform aimTarget;
	public float shotInterval;
	public float range;
	public GameObject projectile;
	public GameObject destroyAnimation;
	public Transform shotEffect;

	int indexSearchedPath;
	float SQRTDistanceToTarget;

	WaitForSeconds waitShotInterval;
	WaitForSeconds waitSingleShot;
	AILerp aiLerp;

	Vector3 lastTargetPosition;

	protected State currentState;
	protected State lastState;
	protected SpriteRenderer bodySpriteRenderer;
    SpriteAnimator spriteAnimator;
	protected Sprite normalBodySprite;
    WaitForSeconds waitTimeScan = new WaitForSeconds(2f);
    
    protected override void Awake()
    {
        base.Awake();

        aiLerp = GetComponent<AILerp>();
        bodySpriteRenderer = GetComponent<SpriteRenderer>();
        normalBodySprite = bodySpriteRenderer.sprite;
    }

    protected override void Start()
    {
        base.Start();

        currentState = State.waitingForTarget;
        lastState = currentState;

        // Holds range squared; a range of 3 gives 9.
        SQRTDistanceToTarget = range * range;

        aimTarget = DefendBaseManager.Instance.Transform;
        // Built once here, so later SetShotInterval calls do not change the wait that StartShot
        // uses.
        waitShotInterval = new WaitForSeconds(shotInterval);
        waitSingleShot = new WaitForSeconds(0.12f);

        spriteAnimator = GetComponent<SpriteAnimator>();

		if (mBloodBar != null)
			mBloodBar.Init (mTransform, 0.5f, 0.2f);
    }

    void UpdateState(State newState)
    {
        lastState = currentState;
        currentState = newState;

        switch (newState)
        {
        case State.targetReached:
            SetMoveState(0);
            break;

        case State.movingToTarget:
            SetMoveState(1);
            break;
        default:
            break;
        }
    }

    IEnumerator StartShot()
    {
        yield return new WaitForEndOfFrame();
        spriteAnimator.canRun = false;
        while (true)
        {
            StartCoroutine(DoShot());
            yield return waitShotInterval;
        }
    }

    IEnumerator DoShot()
    {
        // Fires three shots 0.12 seconds apart; after the burst, the muzzle flash grown in
        // SingleShot is shrunk back to zero.
        int count = 3;
        while (count > 0)
        {
            SingleShot(aimTarget);
            count--;
            yield return waitSingleShot;
        }
        shotEffect.localScale = Vector3.zero;
    }

    public override void GetHitAnimation(int dam)
    {
        base.GetHitAnimation(dam);
    }

    #region IMove implementation
    public void SetMoveSpeed(float speed)
    {
        this.aiLerp.speed = speed;
        this.aiLerp.switchPathInterpolationSpeed = speed;
    }

    public float GetMoveSpeed()
    {
        return aiLerp.speed;
    }

    public void ForceSetMoveTargetPosition(Vector3 targetPosition)
    {
        lastTargetPosition = targetPosition;
        aiLerp.ForceSeachPathByPosition(targetPosition);
        aiLerp.canMove = true;
    }

    public void ForceSetMoveTarget(Transform target)
    {
        aiLerp.target.Clear();
        aiLerp.target.Add(target);
        aiLerp.ForceSearchPath();
        aiLerp.canMove = true;
    }

    public override void TobeDestroy()
    {
        UpdateState(State.destroyed);
        GetComponent<Collider2D>().enabled = false;
        SetMoveState(0);

        if(destroyAnimation != null)
            destroyAnimation.Spawn(this.mTransform.parent,this.mTransform.position, this.mTransform.rotation);

        GameManager.Instance.RemoveAttacker(this.mTransform);

        float sqrDistance = this.mTransform.position.sqrMagnitude;
        // Volume falls with squared distance from the world origin: at the origin it is 1, at a
        // squared distance of 145 (about 12 units) it is 0.1, and at 6 units, 36/145 gives about
        // 0.78.
        float volume = (1f - sqrDistance/145f)*0.9f + 0.1f;
        Debug.Log(sqrDistance + " " + volume);
        // Picks one of the four tracks from Death1 on.
        SoundController.Instance.PlaySFX(SoundController.SFXTrack.Death1 + UnityEngine.Random.Range(0,4), volume);
        this.gameObject.Recycle();
    }

    public Transform GetMoveTarget()
    {
        return null;
    }

    public void SetMoveState(int state)
    {
        // State 0 equals State.movingToTarget, so SetMoveState(0) stops the AILerp and any other
        // value lets it move. Through this mapping, UpdateState(targetReached) halts the soldier
        // and UpdateState(movingToTarget) lets it move.
        if (state == (int)State.movingToTarget)
            aiLerp.canMove = false;
        else
            aiLerp.canMove = true;
    }

    public int GetMoveState()
    {
        // Returns the State value, whose numbering differs from the 0/1 codes that SetMoveState
        // takes.
        return (int)currentState;
    }

    public void AddTarget(Transform target)
    {
        // Adding a target that is already in the list does nothing, so no extra path search runs.
        if (!aiLerp.target.Contains(target))
        {
            aiLerp.target.Add(target);
            aiLerp.TrySearchPath();
            aiLerp.canMove = true;
        }
    }

    public void SetTargets(List<Transform> trs)
    {
        this.aiLerp.target = trs;
    }

    /// <summary>
    /// Repeats the search toward the last position given to ForceSetMoveTargetPosition.
    /// </summary>
    public void RescanPath()
    {
        aiLerp.ForceSeachPathByPosition(lastTargetPosition);
    }

    #endregion

    #region IShot implementation

    public float GetRange()
    {
        return range;
    }

    public void SetRange(float range)
    {
        this.range = range;
    }

    public float GetShotInterval()
    {
        return shotInterval;
    }

    public void SetShotInterval(float time)
    {
        this.shotInterval = time;
    }

    public void StartShotInterval(Transform target)
    {
    }

    public void StopShotInterval()
    {
    }

    public void SingleShot(Transform target)
    {
        // The projectile starts at the muzzle flash transform and always flies at aimTarget; the
        // flash then grows to full size over 0.1 seconds.
        GameObject go = projectile.Spawn(mTransform.parent, shotEffect.position, mTransform.rotation);
        Projectile bullet = go.GetComponent<Projectile>();
        bullet.StartMoving(aimTarget);

        LeanTween.scale(shotEffect.gameObject, Vector2.one, 0.1f);
    }

    #endregion

    protected enum State
    {
        movingToTarget, waitingForTarget, targetReached, searchingPath, destroyed
    }
}
