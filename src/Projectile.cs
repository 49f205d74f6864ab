/*
 * Moves a pooled projectile in one of three ways. It can home on a transform, fly to a fixed
 * point, or fly in a fixed direction. On contact it damages ICanGetHit colliders and spawns a hit
 * effect that passes its Damage on to any Explosion. A shot to a point ignores collisions and goes
 * off when its flight time runs out. Every enable restarts a RecycleTime timer that returns the
 * projectile to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public int Damage = 0;
    public float Speed;
    public Transform TargetTransform;
    public GameObject hitAnimation;
    public Vector2 startScale;

    public float RecycleTime = 5;
    public bool isHomingMiss;
    public bool isLockRotation;

    private Transform mTransform;
    private Vector3 direction;
    private Vector3 nextPosition;
    private WaitForSeconds waitRecycle = new WaitForSeconds(5);
    /// <summary>
    /// This is true only for shots to a fixed point. It turns off trigger hits and turns on the
    /// timeToReach countdown.
    /// </summary>
    private bool isShotDistance;

    public float timeToReach { get; set; }

    void Awake()
    {
        mTransform = transform;
    }

    void Update()
    {
        // The check on timeToReach comes before the decrement, so the shot goes off on the first
        // frame after the timer drops below zero.
        if (isShotDistance)
        {
            // someone hit en pass furthe more
            if (timeToReach < 0)
            {
                if (hitAnimation != null)
                {
                    var hitObject = hitAnimation.Spawn(mTransform.parent, mTransform.position);
                    var explosion = hitObject.GetComponent<Explosion>();
                    if (explosion != null)
                    {
                        explosion.dam = Damage;
                    }
                    gameObject.Recycle();
                }
                else
                {
                    // A shot to a point cannot end without a hit effect, so a missing hitAnimation
                    // throws here.
                    throw new System.SystemException("Hit animation null");
                }
            }
            if (timeToReach >= 0)
            {
                timeToReach -= Time.deltaTime;
            }
        }

        // A homing shot recomputes its direction every frame from TargetTransform.
        if (isHomingMiss)
        {
            // update move
            direction = TargetTransform.position - mTransform.position;
            direction.z = 0f;
            direction.Normalize();
            var q = Quaternion.LookRotation(direction, Vector3.back);
            // reset y,x rotate
            q.x = 0;
            q.y = 0;
            mTransform.rotation = q;
        }

        // The direction is a unit vector in every mode, so each frame moves Speed multiplied by
        // deltaTime.
        nextPosition = mTransform.position + direction * Time.deltaTime * Speed;
        mTransform.position = nextPosition;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Shots to a fixed point pass through everything until their timer ends.
        if (isShotDistance) return;//ignore
        var colTag = col.tag;
        // if projective hit undestroy object - recycle
        if (colTag.Equals("UnDestroy"))
        {
            // effect
            gameObject.Recycle();
            return;
        }

        if (colTag.Equals("PThrough"))
        {
            // ignore
            return;
        }

        // The projectile is recycled only when the collider can take a hit.
        var justHit = col.GetComponent<ICanGetHit>();
        if (justHit != null)
        {
            // apply dam...
            justHit.ApplyDamage(Damage);

            // Jus hit target count damage etc.. Then recycle bullet
            gameObject.Recycle();
        }

        // A hit effect spawns for any collider that reaches this point, even if that collider took
        // no damage.
        if (hitAnimation != null)
        {
            var hitObject = hitAnimation.Spawn(mTransform.parent, mTransform.position);
            var explosion = hitObject.GetComponent<Explosion>();
            if (explosion != null)
            {
                explosion.dam = Damage;
            }
            // hit animation
        }
    }

    public void StartMoving(Transform target)
    {
        isShotDistance = false;
        TargetTransform = target;
        // The direction is normalised again after z is zeroed, because dropping z shortens the
        // vector.
        direction = (TargetTransform.position - mTransform.position).normalized;
        direction.z = 0f;
        direction.Normalize();
        if (!isLockRotation)
        {
            var q = Quaternion.LookRotation(direction, Vector3.back);
            // reset y,x rotate
            q.x = 0;
            q.y = 0;
            mTransform.rotation = q;
        }
    }

    public void StartMoving(Vector3 destination)
    {
        isShotDistance = true;
        TargetTransform = null;
        var movingVector = destination - mTransform.position;
        // For example, a point 10 units away at a Speed of 5 gives 2 seconds of flight.
        timeToReach = movingVector.magnitude/Speed;
        direction = movingVector.normalized;
        direction.z = 0f;
        direction.Normalize();
        var qu = Quaternion.LookRotation(direction, Vector3.back);
        // reset y,x rotate
        qu.x = 0;
        qu.y = 0;
        if (!isLockRotation)
        {
            mTransform.rotation = qu;
        }
        else
        {
            // When rotation is locked, the projectile turns toward its heading over the whole
            // flight instead of snapping to it.
            LeanTween.rotate(gameObject, qu.eulerAngles, timeToReach);
        }
        // have shadow
        var mShadow = GetComponent<ProjectileShadow>();
        if (mShadow != null)
        {
            mShadow.StartShadow();
        }
    }      
    
    public void StartMovingDirection(Vector3 directionToShot)
    {
        isShotDistance = false;
        TargetTransform = null;
        direction = directionToShot;
        direction.z = 0f;
        direction.Normalize();

        var q = Quaternion.LookRotation(direction, Vector3.back);
        // reset y,x rotate
        q.x = 0;
        q.y = 0;
        mTransform.rotation = q;
    }

    void OnEnable()
    {
        // A non-unit startScale makes the projectile pop up to full size over 0.06 seconds.
        if (!startScale.Equals(Vector2.one))
        {
            mTransform.localScale = startScale;
            LeanTween.scale(gameObject, Vector3.one, 0.06f);// fix bug
        }
        // This resets the flag on reuse from the pool, so a recycled shot acts on triggers again
        // until it is told otherwise.
        isShotDistance = false;
        StartCoroutine(AutoRecycle());
    }

    IEnumerator AutoRecycle()
    {
        yield return new WaitForSeconds(RecycleTime);
        // This recycles the projectile RecycleTime seconds after each enable, whether or not it
        // has hit anything.
        gameObject.Recycle();
    }
}
