/*
 * Flies an enemy aircraft by steering and moving its shadow transform toward a target, while a
 * scan once a second decides whether its child guns fire. Update turns the shadow by at most
 * turnAngSpeed times deltaTime radians each frame and moves it forward at full speed, or at 60
 * percent while turning. The Scan coroutine casts rays ahead for the MainTarget tag and, when the
 * body is far from the target, nudges the heading left or right. TobeDestroy stops the guns and
 * the scan, animates the shadow offset to zero over three seconds, then spawns an effect and
 * recycles the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class AirCraft : BloodedGameObject , IMove {
    private Vector3 newScale = Vector3.one;
    public Sprite getHitSpriteBody;
    public Sprite destroySpriteBody;
    public GameObject destroyEffect;
    protected SpriteRenderer bodySpriteRenderer;
    /// <summary>
    /// Holds the sprite present at Awake, which GetHitAnimation restores after each hit flash.
    /// </summary>
    private Sprite normalSprite;

    private float TimeToLandOff = 3f;

    public Transform aimTransformTarget;
    public float movingSpeed = 10.0f;
    public float turnAngSpeed = 4;
    /// <summary>
    /// Holds the forward speed used while turning, set in Start as 0.6 of movingSpeed, so 10 gives
    /// 6; a later SetMoveSpeed call does not change it.
    /// </summary>
    private float turnForwardSpeed;

    public float distanceScan = 3f;
    public float distanceToReturn = 5f;

    private Vector3 targetPosition;

    [HideInInspector]
    public List<AirCraftGun> listGuns
    {
        get;
        set;
    }
    WaitForSeconds waitScan = new WaitForSeconds(1f);
    Vector3 newDir;
    Quaternion q;
    /// <summary>
    /// Holds the shadow's z angle before the latest turn; Update compares it with q to tell whether
    /// a turn happened.
    /// </summary>
    float lastQuaternionZ;
    public GameObject smokeGameObject;
    public LayerMask layerScan;
    /// <summary>
    /// Copies layerScan's bit mask once in Awake, so changing layerScan afterwards does not change
    /// the scans.
    /// </summary>
    int layerMask;
    bool isTurning;
    public bool isLandingOff;

    [HideInInspector]
    public Transform shadowTransform;
    [HideInInspector]
    public AirCraftShadow airCraftShadow
    {
        get;
        set;
    }

    protected override void Awake()
    {
        base.Awake();
        listGuns = new List<AirCraftGun>();
        bodySpriteRenderer = GetComponent<SpriteRenderer>();
        normalSprite = bodySpriteRenderer.sprite;
        // Guns are gathered once, so a gun added as a child later is not driven by Scan or
        // TobeDestroy.
        listGuns.AddRange(GetComponentsInChildren<AirCraftGun>());
        layerMask = layerScan.value;
    } 

    protected override void Start()
    {
        base.Start();

        turnForwardSpeed = 0.6f * movingSpeed;
        // The next line needs this component, so an aircraft without an AirCraftShadow throws
        // here.
        airCraftShadow = GetComponent<AirCraftShadow>();
        shadowTransform = airCraftShadow.shadowTransform;
        foreach (var gun in listGuns)
        {
            gun.parentShadow = airCraftShadow;
        }
        if (mBloodBar != null)
        {
            mBloodBar.Init(transform, 0.5f, 1f);
        }
        // The coroutine is started by name so that TobeDestroy can stop it with
        // StopCoroutine("Scan").
        StartCoroutine("Scan");
    }

    void Update()
    {
        if (aimTransformTarget  == null || shadowTransform == null)
        {
            return;
        }
        targetPosition = aimTransformTarget.position;
        float step = turnAngSpeed * Time.deltaTime;
        // The step is in radians: turnAngSpeed 4 at 60 fps turns about 0.067 rad, roughly 3.8
        // degrees, per frame.
        newDir = Vector3.RotateTowards(shadowTransform.up, targetPosition - shadowTransform.position, step, 0f);
        if (Vector2.Angle(shadowTransform.up, newDir) > 0.01f)
        {
            // Vector3.back as the up vector keeps the result in the 2D plane, and clearing x and y
            // keeps only the z part.
            q = Quaternion.LookRotation(newDir, Vector3.back);
            q.x = 0;
            q.y = 0;
            lastQuaternionZ = shadowTransform.rotation.eulerAngles.z;
            shadowTransform.rotation = q;
        }
        // If no turn happened this frame, q and lastQuaternionZ keep their values from the last
        // turn, so the speed choice repeats that turn's result.
        float deltaZ = Mathf.Abs(lastQuaternionZ - q.eulerAngles.z);
        if(deltaZ < 0.1)
        {
            shadowTransform.position += shadowTransform.up * movingSpeed * Time.deltaTime;
        }
        else
        {
            shadowTransform.position += shadowTransform.up * turnForwardSpeed * Time.deltaTime;
        }
    }

    IEnumerator Scan()
    {
        // The distance check compares squared lengths to avoid a square root; distanceToReturn 5
        // gives 25.
        float sqrtDistanceToReturn = distanceToReturn * distanceToReturn;
        while (true)
        {
            yield return waitScan;
            // Rays start at the shadow and follow its heading, so the scan looks up to
            // distanceScan units along the flight path.
            RaycastHit2D[] rayCast2Ds = Physics2D.RaycastAll(shadowTransform.position, shadowTransform.up, distanceScan, layerMask);
            bool foundMainTarget = false;
            int i = 0;
            while (i < rayCast2Ds.Length)
            {
                Debug.Log(rayCast2Ds[i].collider.name);
                if (rayCast2Ds[i].transform.tag.Equals("MainTarget"))
                {
                    foundMainTarget = true;
                    break;
                }
                i++;
            }
            // Guns keep firing between scans until a scan finds no MainTarget along the ray.
            if (foundMainTarget)
            {
                listGuns.ForEach((AirCraftGun gun) => 
                {
                    gun.shotTarget = aimTransformTarget;
                    gun.StartShot();
                });
            }
            else
            {
                listGuns.ForEach((AirCraftGun gun) => 
                {
                    gun.StopShot();
                });
            }
            // This measures from the body transform, not the shadow, and the Vector2 overload
            // drops z.
            if(Vector2.SqrMagnitude(transform.position - aimTransformTarget.position) >= sqrtDistanceToReturn)
            {
                // Random.Range(0, 2) returns 0 or 1, so each side is equally likely, and the turn
                // is a single frame's step applied at most once per scan.
                newDir =  Vector3.RotateTowards(shadowTransform.up, UnityEngine.Random.Range(0, 2) == 1 ? shadowTransform.right : -shadowTransform.right, turnAngSpeed * Time.deltaTime, 0f);
                q = Quaternion.LookRotation(newDir, Vector3.back);
                q.x = 0;
                q.y = 0;
                lastQuaternionZ = shadowTransform.rotation.eulerAngles.z;
                shadowTransform.rotation = q;
            }
        }
    }

    public override void GetHitAnimation(int dam)
    {
        // Shows the hit sprite for 0.1 s; the check inside skips the restore if the object was
        // disabled or recycled in the meantime.
        bodySpriteRenderer.sprite = getHitSpriteBody;

        LeanTween.delayedCall(0.1f, () =>
        {
            if (isActiveAndEnabled)
            {
                bodySpriteRenderer.sprite = normalSprite;
            }
        });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Clears the flag TobeDestroy sets, so a reused instance starts out flying normally.
        isLandingOff = false;
        GetComponent<Collider2D>().enabled = true;
    }

    public override void TobeDestroy()
    {
        if (smokeGameObject != null)
        {
            smokeGameObject.SetActive(true);
        }
        listGuns.ForEach((AirCraftGun gun) =>
        {
            gun.StopShot();
        });
        StopCoroutine("Scan");
        isLandingOff = true;
        if (destroySpriteBody != null)
        {
            bodySpriteRenderer.sprite = destroySpriteBody;
        }
        // Tweens the shadow offset from its current x to 0 over 3 seconds with y mirrored as
        // -value, so an x of 0.5 moves the shadow from (0.5, -0.5) onto the body.
        LeanTween.value(gameObject, (float value) => 
        {
            airCraftShadow.shadowOffset = new Vector3(value, -value, 0f);
        }, airCraftShadow.shadowOffset.x, 0f, 3f).setOnComplete(() =>
            {
                if (destroyEffect != null)
                {
                    destroyEffect.Spawn(transform.parent, transform.position);
                }
                gameObject.Recycle();
            });
        // This runs at once, not when the tween completes, so the falling aircraft stops counting
        // as an attacker immediately.
        GameManager.Instance.RemoveAttacker(transform);
    }

    #region IMove implementation

    public void ForceSetMoveTargetPosition(Vector3 targetPosition)
    {
        aimTransformTarget = DefendBaseManager.Instance.Transform; 
    }

    public void AddTarget(Transform target)
    {
        aimTransformTarget = target;
    }

    public void ForceSetMoveTarget(Transform target)
    {
        aimTransformTarget = target;
    }

    public float GetMoveSpeed()
    {
        return movingSpeed;
    }

    public int GetMoveState()
    {
        return 1;
    }

    public Transform GetMoveTarget()
    {
        return aimTransformTarget;
    }

    public void RescanPath()
    {
        
    }

    public void SetMoveSpeed(float speed)
    {
        movingSpeed = speed;
    }

    public void SetMoveState(int state)
    {
        
    }
    #endregion
}
