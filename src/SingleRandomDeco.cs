/*
 * Makes the object a random decoration when StartCreate is called. It picks one sprite from
 * listSprites, can set a random z rotation, and can add a black shadow child. The shadow copies
 * the sprite, sorting layer and rotation, draws one order below the original and sits shadowOffset
 * away in world space.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class SingleRandomDeco : MonoBehaviour {
	public List<Sprite> listSprites;
	public bool createShadow;
	public Vector3 shadowOffset = new Vector3(0.1f, -0.1f, 0f);
	public bool randomRotation;
	SpriteRenderer mRenderer;

    public void StartCreate()
    {
		mRenderer = GetComponent<SpriteRenderer> ();
		mRenderer.sprite = listSprites [Random.Range (0, listSprites.Count)];

		Transform mTransform = transform;

		if (randomRotation) {
			// The int Random.Range returns 0 to 359, so rotations are whole degrees.
			mTransform.eulerAngles = new Vector3(0,0, Random.Range(0, 360));
		}

		if (createShadow) {
			/*create shadow of this object if set*/
			GameObject go = new GameObject ();
			Transform shadowTransform = go.transform;
			SpriteRenderer childRenderer = go.AddComponent<SpriteRenderer> ();
			go.name = gameObject.name + "_sd";
			shadowTransform.parent = mTransform;
			childRenderer.sprite = mRenderer.sprite;
			childRenderer.color = Color.black;
			childRenderer.sortingLayerName = mRenderer.sortingLayerName;
			childRenderer.sortingOrder = mRenderer.sortingOrder -1;
			shadowTransform.position = mTransform.position + shadowOffset;
			shadowTransform.eulerAngles = mTransform.eulerAngles; 
		}
    }
}
