/*
 * Builds a black copy of the object's sprite as a drop shadow and keeps the object tied to it.
 * Start creates the shadow one sorting order below the body, under the same parent and offset by
 * shadowOffset, and hands its transform to any AirCraft on the object. While updatePosition is
 * set, Update copies the shadow's rotation and places the body shadowOffset away from it, so
 * moving the shadow moves the aircraft.
 */
using UnityEngine;

public class AirCraftShadow : MonoBehaviour
{

	public Transform shadowTransform;
	public Vector3 shadowOffset = new Vector3(0.1f, 0.1f, 0f);
	public bool updatePosition = true;

	Transform mTransform;
	Sprite targetSprite;

	void Awake ()
	{
		mTransform = transform;
	}

	// Use this for initialization
	void Start ()
	{
		GameObject shadow = new GameObject();
		shadow.name = gameObject.name + "_sd";
		SpriteRenderer sr = shadow.AddComponent<SpriteRenderer>();
		sr.color = Color.black;
		SpriteRenderer bodySpriteRenderer = GetComponent<SpriteRenderer>();
		sr.sprite = bodySpriteRenderer.sprite;
		sr.sortingOrder = bodySpriteRenderer.sortingOrder - 1;
		sr.sortingLayerName = bodySpriteRenderer.sortingLayerName;


		shadowTransform = shadow.transform;
		shadowTransform.parent = mTransform.parent;
		shadowTransform.position = mTransform.position + shadowOffset;
		shadowTransform.rotation = mTransform.rotation;

		AirCraft airCraft = GetComponent<AirCraft>();
		if (airCraft != null)
			airCraft.shadowTransform = shadowTransform;


		mTransform.position -= shadowOffset;
	}

	// Update is called once per frame
	void Update ()
	{
		if (!updatePosition)
			return;
		mTransform.position = shadowTransform.position - shadowOffset;
		mTransform.rotation = shadowTransform.rotation;
	}

	void OnDisable ()
	{
		// The shadow is a separate object, so disabling the aircraft destroys it here.
		if (shadowTransform != null)
			Destroy(shadowTransform.gameObject);
	}
}
