/*
 * Drives a tank that follows an AILerp path toward a target and carries child Guns. Awake collects
 * the child guns, and Start points each one at the DefendBaseManager object; hits and destruction
 * are then passed on to every gun. Movement calls go straight to the AILerp, as in Soldier.
 * TobeDestroy swaps in the wreck sprite, fades the tank out over three seconds before returning it
 * to its pool, and removes it from the GameManager's attackers at once.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(AILerp))]
public class Tank : BloodedGameObject, IMove
{
    public Sprite getHitSpriteBody,
    destroySpriteBody;

    public GameObject destroyEffect;

	public GameObject aimTarget; // object to shoot
	public float distanceToTarget;
	public List<Gun> listGuns = new List<Gun>();

	int indexSearchedPath;
	float SQRTDistanceToTarget;
	AILerp aiLerp;

	bool targetsUpdated; // become true when add target event call

	Vector3 lastTargetPosition;

	protected State currentState;
	protected State lastState;
	protected SpriteRenderer bodySpriteRenderer;
	protected Sprite normalBodySprite;

    WaitForSeconds waitTimeScan = new WaitForSeconds(2f);
    
    protected override void Awake()
    {
        base.Awake();

        aiLerp = GetComponent<AILerp>();
        bodySpriteRenderer = GetComponent<SpriteRenderer>();
        normalBodySprite = bodySpriteRenderer.sprite;
        listGuns.AddRange(GetComponentsInChildren<Gun>());
    }

    protected override void Start()
    {
        base.Start();

        currentState = State.waitingForTarget;
        lastState = currentState;

        // Holds distanceToTarget squared; a distance of 4 gives 16.
        SQRTDistanceToTarget = distanceToTarget * distanceToTarget;

        aimTarget = DefendBaseManager.Instance.gameObject;

        listGuns.ForEach(gun =>
                         {
            gun.mainTarget = aimTarget.transform;
        });
		if (mBloodBar != null)
			mBloodBar.Init (mTransform, 0.5f, 1f);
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

    public override void GetHitAnimation(int dam)
    {
        base.GetHitAnimation(dam);

        bodySpriteRenderer.sprite = getHitSpriteBody;
        listGuns.ForEach(gun => gun.GetHitAnimation(dam));
        // The hit sprite shows for 0.1 seconds; the check keeps it from replacing the wreck sprite
        // if the tank was destroyed or disabled in the meantime.
        LeanTween.delayedCall(0.1f, () =>
                              {
            if(this.isActiveAndEnabled && !isDestroyed)
                                  bodySpriteRenderer.sprite = normalBodySprite;
        });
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

    public void ForceSetMoveTarget(Transform target)
    {
        targetsUpdated = true;
        // Clearing first makes the given target the only one before the forced search.
        aiLerp.target.Clear();
        aiLerp.target.Add(target);
        aiLerp.ForceSearchPath();
        aiLerp.canMove = true;
    }

    public void ForceSetMoveTargetPosition(Vector3 targetPosition)
    {
        lastTargetPosition = targetPosition;
        aiLerp.ForceSeachPathByPosition(targetPosition);
        aiLerp.canMove = true;
    }


    public override void TobeDestroy()
    {
        bodySpriteRenderer.sprite = destroySpriteBody;
        listGuns.ForEach(gun => gun.TobeDestroy());
        UpdateState(State.destroyed);
        destroyEffect.Spawn(mTransform.parent, this.mTransform.position);
        GetComponent<Collider2D>().enabled = false;
        SetMoveState(0);
        SoundController.Instance.PlaySFX(SoundController.SFXTrack.VehicalExplode,1);
        LeanTween.alpha(gameObject,0f,3f).setOnComplete(()=>{
            gameObject.Recycle();
        });
        // The tank leaves the attacker list right away, even though it stays visible during the
        // fade.
        GameManager.Instance.RemoveAttacker(this.mTransform);
    }

    public Transform GetMoveTarget()
    {
        return null;
    }

    public void SetMoveState(int state)
    {
        // As in Soldier, 0 matches State.movingToTarget and stops the AILerp, so
        // UpdateState(targetReached) halts the tank and UpdateState(movingToTarget) lets it move.
        if (state == (int)State.movingToTarget)
            aiLerp.canMove = false;
        else
            aiLerp.canMove = true;
    }

    public int GetMoveState()
    {
        return (int)currentState;
    }

    public void AddTarget(Transform target)
    {
        // Only a new target sets targetsUpdated and triggers a path search.
        if (!aiLerp.target.Contains(target))
        {
            targetsUpdated = true;
            aiLerp.target.Add(target);
            aiLerp.TrySearchPath();
            aiLerp.canMove = true;
        }
    }

    public void SetTargets(List<Transform> trs)
    {
        this.aiLerp.target = trs;
    }

    public void RescanPath()
    {
        // Searches again toward the position last passed to ForceSetMoveTargetPosition; if none
        // was given, this is the zero vector.
        aiLerp.ForceSeachPathByPosition(lastTargetPosition);
    }

    #endregion

    protected enum State
    {
        movingToTarget, waitingForTarget, targetReached, searchingPath, destroyed
    }
}
