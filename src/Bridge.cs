/*
 * A destructible bridge that counts hits down from HP and, on the last hit, swaps to broken-end
 * sprites and blocks passage. ApplyDamage ignores the damage amount and removes one HP per hit.
 * While HP is 1 or more it spawns two break effects. At 0, TobeDestroy hides the deck children,
 * adds flipped destroySprite objects at the "top" and "bottom" children, hits every Attacker-layer
 * object on the bridge and asks GameManager to update all paths.
 */
using UnityEngine;
public class Bridge : MonoBehaviour, ICanGetHit {
	public Sprite topSprite;
	public Sprite midSprite;
	public Sprite destroySprite;

	/*used midSprite*/
	public int numberOfMId = 1;

	/*Bridge 's HP*/
	public int HP = 2;

	public GameObject breakEffect;

	Transform mTransform;

	float midHeight;
	float midWidth;
	float topWidth;
	float topHeight;
	float totalLength;

	private void Awake()
	{
		mTransform = transform;
	}

	public void SetIsThrough()
	{
		gameObject.layer = LayerMask.NameToLayer ("Attacker");
		// Puts the bridge on the Attacker layer and rescans the A* graph at once, so pathfinding
		// uses the new layer.
		AstarPath.active.Scan ();
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		
	}

	void DestroyObjectOnBridge()
	{
		BoxCollider2D b2d = GetComponent<BoxCollider2D> ();
		// The query box is the collider size centred on the transform position.
		Vector2 bottomLeft = (Vector2)mTransform.position - (b2d.size * 0.5f);
		Vector2 topRight = (Vector2)mTransform.position + (b2d.size * 0.5f);
		Collider2D[] colsAttacker = Physics2D.OverlapAreaAll (bottomLeft, topRight , LayerMask.GetMask("Attacker"));
		for (int i = 0; i < colsAttacker.Length; i++) {
			// Passes the largest int as damage to each Attacker-layer collider found inside that
			// box.
			colsAttacker [i].gameObject.GetComponent<ICanGetHit> ().ApplyDamage (int.MaxValue);
		}
	}
	public void ApplyDamage(int dam)
	{
		HP--;
		// Damage is not subtracted. With HP 2, the first hit leaves 1 and plays the hit effect,
		// and the second hit reaches 0 and destroys. Later hits push HP below 0 and do nothing.
		if (HP >= 1) {
			GetHitAnimation (dam);
		} else if (HP == 0) {
			TobeDestroy ();
		}
	}

	public void TobeDestroy()
	{
		//deactivate all children but the first two
		for (int i = 2; i < mTransform.childCount; i++) {
			mTransform.GetChild (i).gameObject.SetActive (false);
		}
		//start destroy proccess
		Transform topTransform = mTransform.FindChild ("top");
		// Leaving the Attacker layer before DestroyObjectOnBridge keeps the bridge's own collider
		// out of the Attacker query, which would otherwise call its own ApplyDamage. It ends on
		// UnThrough afterwards.
		gameObject.layer = LayerMask.NameToLayer ("Obstacle");
		GameObject destroyTop1 = new GameObject ();
		destroyTop1.name = "Destroy_top";
		destroyTop1.transform.parent = mTransform;
		destroyTop1.transform.localRotation = Quaternion.identity;
		destroyTop1.transform.localPosition = topTransform.localPosition;
		SpriteRenderer destroySprite1 = destroyTop1.AddComponent<SpriteRenderer> ();
		destroySprite1.sprite = destroySprite;
		destroySprite1.flipX = true;
		destroySprite1.flipY = true;
		destroySprite1.sortingLayerName = "Map1";

		Transform bottomTransform = mTransform.FindChild ("bottom");
		gameObject.layer = LayerMask.NameToLayer ("Obstacle");
		GameObject destroyTop2 = new GameObject ();
		destroyTop2.name = "Destroy_top";
		destroyTop2.transform.parent = mTransform;
		destroyTop2.transform.localRotation = Quaternion.identity;
		destroyTop2.transform.localPosition = bottomTransform.localPosition;
		SpriteRenderer destroySprite2 = destroyTop2.AddComponent<SpriteRenderer> ();
		destroySprite2.sprite = destroySprite;
		destroySprite2.flipX = true;
		destroySprite2.sortingLayerName = "Map1";
		DestroyObjectOnBridge ();
		gameObject.layer = LayerMask.NameToLayer ("UnThrough");
		GameManager.Instance.RequestUpdateAllPath ();
	}

	public void GetHitAnimation(int dam)
	{
		for (int i = 0; i < 2; i++) {
			GameObject go = breakEffect.Spawn (mTransform);
			go.transform.localPosition = Vector3.zero.RandomPosition (0f, 2f);
		}
	}
}
