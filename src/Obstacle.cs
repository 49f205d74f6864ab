/*
 * A damageable object whose blood bar is set up at start. When destroyed, it spawns its effect at
 * its own spot under the same parent and then calls Recycle on itself.
 */
using UnityEngine;
public class Obstacle : BloodedGameObject {

	public GameObject destroyEffect;

    protected override void Start()
    {
        base.Start();
        if (mBloodBar != null)
        {
            mBloodBar.Init(mTransform, 0.3f, 0.15f);
        }
    }

    public override void TobeDestroy()
	{
		base.TobeDestroy ();
		if (destroyEffect != null) {
			destroyEffect.Spawn (mTransform.parent , mTransform.localPosition);
		}
		gameObject.Recycle ();
    }
}
