/*
 * Adds hit points, a pooled blood bar and a destroy effect to Gun, and destroys the gun when its
 * points run out.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class GunBlooded : Gun {
	public int TotalHP, CurrentHP;
	public GameObject destroyEffect;
	private BloodBar mBloodBar;

	// Use this for initialization
	protected override void  Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
		var prefab = GameObjectLoader.Instance.DictionaryGameObjects["BloodBar"];
		mBloodBar = prefab.Spawn().GetComponent<BloodBar>();
		mBloodBar.Init(mTransform, 0.5f, 1f);
	}

	public override void ApplyDamage(int dam) {
		CurrentHP -= dam;
		// With TotalHP 500, CurrentHP 500 and 200 damage, CurrentHP becomes 300 and the bar shows
		// 0.6. The float cast keeps the fraction from rounding to 0.
		mBloodBar.SetProgress((float)CurrentHP / TotalHP);
		if (CurrentHP <= 0)
		{
			TobeDestroy();
		}
		else
		{
			GetHitAnimation(dam);
		}
	}

	public override void TobeDestroy ()
	{
		base.TobeDestroy();
		GetComponent<Collider2D>().enabled = false;
		// The effect goes under the gun's grandparent, so the gun needs a parent that has its own
		// parent.
		destroyEffect.Spawn(mTransform.parent.parent, mTransform.position);
	}


}
