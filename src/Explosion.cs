/*
 * Applies an area blast each time the object is enabled. After delay seconds it plays the sound,
 * finds every collider on effectLayer within radius, fades out and destroys Tree-tagged objects,
 * and calls ApplyDamage(dam) on everything else that implements ICanGetHit. The sprite animator
 * recycles the object afterwards.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteAnimator))]
public class Explosion : MonoBehaviour
{
    public float delay = .1f;
    public int dam;
    public LayerMask effectLayer;
    public float radius;
    public SoundController.SFXTrack sfx;

    private SpriteAnimator spriteAnimator;

    private void Awake()
    {
        spriteAnimator = GetComponent<SpriteAnimator>();
    }   

    // Runs on every enable, since a blast reused from the pool gets no second Start.
    void Explode()
    {
        // All of the effect waits for delay, so callers such as Projectile can set dam after
        // spawning and still have it used.
        LeanTween.delayedCall(delay, () =>
        {
            SoundController.Instance.PlaySFX(sfx);
            // The overlap check runs after the delay, so it uses the blast's position at that
            // moment.
            var col = Physics2D.OverlapCircleAll(transform.position, radius, effectLayer.value);
            // random rotate
            transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            // transform child when controll by train
            if (TrainMapGenerator.Instance != null)
            {
                // The blast is moved under the train map object when one exists, so it moves along
                // with that map.
                transform.parent = TrainMapGenerator.Instance.transform;
            }

            if (col != null)
            {
                for (int i = 0; i < col.Length; i++)
                {
                    var tag = col[i].tag;
                    // destroy tree if Tree
                    if (tag.Equals("Tree"))
                    {
                        var tree = col[i].transform;
                        // A tree that is already tweening is skipped, so that overlapping blasts
                        // cannot start a second fade and Destroy on it.
                        if (!LeanTween.isTweening(tree.gameObject))
                        { 
                            // fix bug multi destroy
                            LeanTween.alpha(tree.gameObject, 0, 1).setOnComplete(() =>
                            {
                                Destroy(tree.gameObject);
                            });
                            // The children are faded too, because they are not covered by the fade
                            // on the parent's own object.
                            foreach (Transform child in tree)
                                LeanTween.alpha(child.gameObject, 0, 1);
                        }
                    }
                    else 
                    {
                        // Colliders without ICanGetHit are ignored.
                        var haveHitTarget = col[i].GetComponent<ICanGetHit>();
                        if (haveHitTarget != null)
                        {
                            haveHitTarget.ApplyDamage(dam);
                        }
                    }
                   
                }
            }
        });
    }

    private void OnEnable()
    {
        // This is set again on each enable, so a reused blast still returns itself to the pool.
        spriteAnimator.autoRecycle = true;
        Explode();
    }
}
