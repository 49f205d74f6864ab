/*
 * Sets up a bunker whose child Gun components all aim at the train. It shows hit and destroyed
 * states by swapping the top sprite and recycles itself after a wait set by its height.
 * TobeDestroy shuts down every child gun, the blood bar and the collider together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bunker : BloodedGameObject
{
    public List<Gun> ListGuns { get; set; }

    public Sprite bunkerTopGetHitSprite;
    public Sprite bunkerTopDestroySprite;
    Sprite bunkerTopNormalSpirte;
    public SpriteRenderer bodyTopSpriteRender;

    public GameObject destroyEffect;

    protected override void Start()
    {
        base.Start();
        ListGuns = new List<Gun>();
        ListGuns.AddRange(GetComponentsInChildren<Gun>());

        if (mBloodBar != null)
        {
            mBloodBar.Init(mTransform, 0.6f, 1f);
        }

        foreach (var item in ListGuns)
        {

            item.mainTarget = TrainManager.Instance.Transform;
        }

		// The starting sprite is saved here, after base Start, as the sprite each hit returns to.
		bunkerTopNormalSpirte = bodyTopSpriteRender.sprite;
		StartCoroutine (CheckSelfDestroy ());
    }

	IEnumerator CheckSelfDestroy () {
		// With the camera at y 0 and the bunker at y 10, the wait is (0 + 10 + 5) / 0.3 = 50
		// seconds. The value is read once, at Start.
		float timeToDestroy = (Camera.main.transform.position.y + transform.position.y + 5f)/0.3f;
		yield return new WaitForSeconds (timeToDestroy);
		gameObject.Recycle ();
	}



    public override void GetHitAnimation(int dam)
    {
        base.GetHitAnimation(dam);

        if (bunkerTopGetHitSprite != null)
        {
			bodyTopSpriteRender.sprite = bunkerTopGetHitSprite;


        }
        // The restore is queued even when no hit sprite is set, and it would undo any other sprite
        // set within the next 0.1 s.
        LeanTween.delayedCall(0.1f, () =>
        {
			bodyTopSpriteRender.sprite = bunkerTopNormalSpirte;

        });
    }

    public override void TobeDestroy()
    {
        GetComponent<Collider2D>().enabled = false;
        ListGuns.ForEach((gun) =>
        {
            gun.TobeDestroy();
        });

        if (mBloodBar != null)
        {
            mBloodBar.gameObject.Recycle();
        }

		if (bunkerTopDestroySprite != null)
		{
			// The 0.15 s delay outlasts the 0.1 s hit restore, so a restore queued by the killing
			// hit runs first and cannot replace the destroyed sprite.
			LeanTween.delayedCall(0.15f, () =>
				{
				bodyTopSpriteRender.sprite = bunkerTopDestroySprite;

				});

		}

        if (destroyEffect != null)
        {
            // The effect is spawned under the bunker's parent, so it is not a child of the bunker.
            destroyEffect.Spawn(mTransform.parent, mTransform.position);
        }

    }
}
