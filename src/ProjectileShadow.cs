/*
 * Makes an arcing look for a shot to a fixed point. StartShadow turns the projectile's own sprite
 * black, so it becomes the shadow, and spawns a coloured copy one sorting order above it. Update
 * places the copy up and to the left of the projectile by an offset that rises and falls during
 * the flight. When the tween ends, the copy is destroyed and the colour is put back.
 */
using UnityEngine;

[RequireComponent(typeof(Projectile))]
public class ProjectileShadow : MonoBehaviour
{
    //Transform for displaying the shadow onscreen, red top left
    private Transform displayTransform;
    // tr
    private Transform mTransform;
    private readonly Vector3 MaxOffset = new Vector3(1,-1,0);
    private Vector3 shadowOffset;
    private Vector3 shadowOffsetMax;
    private Projectile mProjectile;// turntime, speed
    private float timeToReach;

    void Awake()
    {
        mTransform = transform;
        mProjectile = GetComponent<Projectile>();
    }

    void Start()
    {
    }

    void Update()
    {
        if (displayTransform == null) return;
        // Subtracting (v, -v) moves the copy left and up by v.
        displayTransform.position = mTransform.position - shadowOffset;
    }

    public void StartShadow()
    {
        // 1 create linked shadow
        {
            GameObject sprite = new GameObject();
            sprite.name = gameObject.name + "_sd";
            var sr = sprite.AddComponent<SpriteRenderer>();
            var selfSrc = GetComponent<SpriteRenderer>();
            sr.sprite = selfSrc.sprite;
            sr.sortingOrder = selfSrc.sortingOrder + 1;
            sr.sortingLayerName = selfSrc.sortingLayerName;
            displayTransform = sprite.transform;
            displayTransform.parent = mTransform.parent;
            // update shadow position
            displayTransform.position = mTransform.position - shadowOffset;
            displayTransform.rotation = mTransform.rotation;

            // change color
            var selfSr = GetComponent<SpriteRenderer>();
            // The copy takes the original colour before the projectile's own sprite is blackened.
            sr.color = selfSr.color;
            selfSr.color = Color.black;
            
            // 
            timeToReach = mProjectile.timeToReach;
            // The offset rises to 0.2 × timeToReach over half the flight and eases back once. For
            // example, with 2 seconds of flight it peaks at 0.4 after 1 second and returns to 0 at
            // 2 seconds.
            LeanTween.value(gameObject, (v) =>
            {
                shadowOffset = new Vector3(v,-v);
            }, 0,
            MaxOffset.x * timeToReach * .2f, timeToReach * .5f).setLoopPingPong(1).setEase(LeanTweenType.easeOutQuart)
            .setOnComplete(() =>
                {
                    Destroy(displayTransform.gameObject);
                    selfSr.color = sr.color;
                });
        }
    }
}
