using UnityEngine;

public class MissileShadow : MonoBehaviour
{
    public int Damage = 0;

    public float speed;
    public GameObject hitAnimation;

    private Projectile projectile;
    // shadowTransform
    private Transform shadowTransform;
    // member
    private Transform mTransform;
    // follow target
    private Transform targetShadowTransform;
    // follow target
    private Transform targetTransform;
    

    private Quaternion q;
    private Quaternion qs;
    private Vector2 dir;
    private Vector2 dirS;

    private void Awake()
    {
        mTransform = transform;
    }

    // Use this for initialization
    void Start()
    {
        // 1 create shadow trans
        GameObject sprite = new GameObject();
        sprite.name = gameObject.name + "_sd";
        var sr = sprite.AddComponent<SpriteRenderer>();
        sr.color = Color.black;
        var mSR = GetComponent<SpriteRenderer>();
        sr.sprite = mSR.sprite;
        sr.sortingOrder = mSR.sortingOrder - 1;
        sr.sortingLayerName = mSR.sortingLayerName;
        shadowTransform = sprite.transform;
        shadowTransform.parent = mTransform.parent;
        shadowTransform.position = mTransform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // A missile reused from the pool gets no second Start, and its shadow went with its hit.
        if (shadowTransform == null) Start();
        // 2 if target died
        if (targetShadowTransform == null)
        {        
///     CONTINUES WHERE STRAIGHT   //////
            mTransform.position += mTransform.up * speed * Time.deltaTime;
            shadowTransform.position += shadowTransform.up * speed * Time.deltaTime;
            return;
        }
        // update move
        dir = targetTransform.position - mTransform.position;
        // LookRotation with back as up; clearing x and y keeps only the turn around z.
        q = Quaternion.LookRotation(dir, Vector3.back);
        // reset y,x rotate
        q.x = 0;
        q.y = 0;
        mTransform.rotation = q;

        dirS = targetShadowTransform.position - shadowTransform.position;
        qs = Quaternion.LookRotation(dirS, Vector3.back);
        // reset y,x rotate
        qs.x = 0;
        qs.y = 0;
        shadowTransform.rotation = qs;

        var speedDir = (Vector3)dir.normalized * speed * Time.deltaTime;
        mTransform.position += speedDir; 
        // The shadow's step is scaled by the shadow to missile distance ratio, so both close their
        // gap at the same time.
        shadowTransform.position += Mathf.Sqrt(dirS.SqrMagnitude()/dir.SqrMagnitude()) * Vector3.ClampMagnitude(dirS,speedDir.magnitude);
    }
    //////////////////////////////////////////////////////////////
    public void  SetTarget(Transform target)
    {
        if (target == null) return;
        // A target must carry an AirCraftShadow; a null target is ignored and keeps the straight
        // flight.
        targetShadowTransform = target.GetComponent<AirCraftShadow>().shadowTransform;
        targetTransform = target;
    }
    /////////////////////////////////////////////////////
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Only the assigned target counts; other colliders are passed through.
        if (!col.transform.Equals(targetTransform)) return;
        var justHit = col.GetComponent<ICanGetHit>();
        if (justHit != null)
        {
            // apply dam...
            justHit.ApplyDamage(Damage);

            // Jus hit target count damage etc.. Then recycle bullet
            gameObject.Recycle();
            // Real recycle shadow
            Destroy(shadowTransform.gameObject);
        }

        // The hit animation also spawns when the target has no ICanGetHit, and the missile then
        // keeps flying.
        if (hitAnimation != null)
        {
            // hit animation
            hitAnimation.Spawn(mTransform.parent, mTransform.position);
        }
    }
}
