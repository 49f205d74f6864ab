/*
 * An enemy truck that moves with AILerp toward the targets it is given, drops soldiers as it goes,
 * and explodes when destroyed. Start picks the soldier count, starts DoSpawnSoldier and takes the
 * base position as the soldiers' destination. Each soldier is registered with GameManager, tweened
 * out behind the truck and then sent to a random point near the base. TobeDestroy stops movement
 * and spawning, spawns an effect carrying damExplode and unregisters the truck.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AILerp))]
public class TruckSoldier : BloodedGameObject, IMove {
    public int maxSoldier = 10;
    public Vector3 targetPosition;
	public Sprite destroySpriteBody;
	public Sprite getHitSprite;
	public GameObject destroyEffect;
	public int damExplode = 500;
    public float timeToSpawnSoldier = 2f;
    public GameObject soldierGameObject;
    WaitForSeconds waitSpawnSoldier;
    AILerp aiLerp;
	Sprite bodyNormalSprite;
    protected SpriteRenderer bodySpriteRenderer;
    Vector3 lastTargetPosition;
    protected override void Awake()
    {
        base.Awake();
        aiLerp = GetComponent<AILerp>();
        bodySpriteRenderer = GetComponent<SpriteRenderer>();
        bodyNormalSprite = bodySpriteRenderer.sprite;
    }

    protected override void Start()
    {
        base.Start();
        waitSpawnSoldier = new WaitForSeconds(timeToSpawnSoldier);
        // Started by name so TobeDestroy can stop it with StopCoroutine using the same string.
        StartCoroutine("DoSpawnSoldier");
		SetSpriteNormal();
        targetPosition = DefendBaseManager.Instance.Transform.position;
        // The int Random.Range excludes its upper bound, so with the default of 10 the truck
        // carries 5 to 9 soldiers.
        maxSoldier = Random.Range(5, maxSoldier);
		if (mBloodBar != null) {
			mBloodBar.Init(mTransform, 0.5f,0.2f);
		}
    }
    public void AddTarget(Transform target)
    {
        aiLerp.target.Add(target);
    }
    public void ForceSetMoveTarget(Transform target)
    {
        aiLerp.target.Clear();
        aiLerp.target.Add(target);
        // Clears earlier targets first so the path leads only to the new one, then forces a search
        // and resumes motion.
        aiLerp.ForceSearchPath();
        aiLerp.canMove = true;
    }
    IEnumerator DoSpawnSoldier()
    {
        GameManager gameManager = GameManager.Instance;
        while (maxSoldier > 0)
        {
            yield return waitSpawnSoldier;
            Vector3 offSet = Vector3.zero;
            maxSoldier--;
            // With right.x of 1 the range is -0.6 to 0.6 units. The spread shrinks as the truck
            // turns and right.x falls.
            offSet.x = 2f * Random.Range(mTransform.right.x * 0.3f, -mTransform.right.x * 0.3f);
            GameObject soGo = soldierGameObject.Spawn(mTransform.parent, mTransform.position);
            soGo.GetComponent<BHReward>().money = 4;
            var soldierMove = soGo.GetComponent<IMove>();
            // The soldier is set to state 0 while it is tweened out, and it gets its path in the
            // tween's completion callback.
            soldierMove.SetMoveState(0);
            gameManager.AddAttacker(soGo.transform);
            LeanTween.move(soGo, mTransform.position - mTransform.up * 0.15f + offSet, 0.5f).setOnComplete(() =>
            {
                soldierMove.ForceSetMoveTargetPosition(targetPosition.RandomPosition(1.2f));
            });
        }
    }

    public override void GetHitAnimation(int dam)
    {
        base.GetHitAnimation(dam);
        bodySpriteRenderer.sprite = getHitSprite;
        // Shows the hit sprite for 0.1 seconds; SetSpriteNormal then restores the sprite captured
        // in Awake.
        LeanTween.delayedCall(0.1f, SetSpriteNormal);
    }
	public override void TobeDestroy ()
	{
		base.TobeDestroy ();
		LeanTween.cancel (gameObject);
		bodySpriteRenderer.sprite = destroySpriteBody;
        aiLerp.canMove = false;
		if (destroyEffect != null) {
			var go = destroyEffect.Spawn (mTransform.parent, mTransform.position, mTransform.rotation);
			var ex = go.GetComponent<Explosion>();
			// Explosion damage is set only when the spawned effect has an Explosion component.
			if(ex != null)
			{
				ex.dam = damExplode;
			}
		}
		SoundController.Instance.PlaySFX (SoundController.SFXTrack.SuicideTruck);
        GameManager.Instance.RemoveAttacker(mTransform);
        gameObject.Recycle ();
        StopCoroutine("DoSpawnSoldier");
	}

	void SetSpriteNormal()
	{
        if(bodySpriteRenderer != null) bodySpriteRenderer.sprite = bodyNormalSprite;
	}

    public void ForceSetMoveTargetPosition(Vector3 targetPosition)
    {
        lastTargetPosition = targetPosition;
        aiLerp.ForceSeachPathByPosition(targetPosition);
        aiLerp.canMove = true;
    }

    public float GetMoveSpeed()
    {
        return aiLerp.speed;
    }

    public int GetMoveState()
    {
        // Reports 1 while AILerp may move and 0 otherwise. SetMoveState does nothing with its
        // argument.
        return aiLerp.canMove ? 1 : 0;
    }

    public Transform GetMoveTarget()
    {
        return null;
    }

    public void RescanPath()
    {
        // Searches again toward the last position given to ForceSetMoveTargetPosition.
        aiLerp.ForceSeachPathByPosition(lastTargetPosition);
    }

    public void SetMoveSpeed(float speed)
    {
        aiLerp.speed = speed;
    }

    public void SetMoveState(int state)
    {
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag.Equals("MainTarget"))
        {
            // Touching a MainTarget-tagged collider applies 100000 damage through the normal
            // ApplyDamage path.
            ApplyDamage(100000);
            return;
        }
    }
}
