/*
 * Sizes a circular sprite to a given world diameter and places it at a point, optionally snapped
 * to whole units.
 */
using UnityEngine;

public class CasterIndicator : MonoBehaviour {
    public float diameter { get; set; }
    SpriteRenderer spriteRenderer;
    protected Transform mTransform;
    // Use this for initialization
    void Awake()
    {
        mTransform = transform;
    }
    protected virtual void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            throw new System.Exception("Sprite render null");
        }
	}

    public BaseItemButton baseItemButton { get; set; }

	/// <summary>
	/// Start must have run first, since it sets spriteRenderer. With PixelPerUnit 100, a
	/// 200-pixel-wide sprite and size 4, the scale is 4 * 100 / 200 = 2.
	/// </summary>
	public void SetSize (float size) {
		diameter = size;
		var spriteWidth = spriteRenderer.sprite.rect.width;
		var scaleSize = diameter*GameConstant.PixelPerUnit/spriteWidth;
		mTransform.localScale = new Vector3(scaleSize,scaleSize,1);
	}

	public void ShowAtPosition (Vector3 position,bool isSnapPosition) {
		if (!isSnapPosition) {
			mTransform.position = (Vector2)position;	
		}

		if (isSnapPosition) {
			// Mathf.Round snaps to the nearest whole unit, so (2.6, -1.4) becomes (3, -1). Both
			// branches set z to 0.
			mTransform.position = new Vector2(Mathf.Round(position.x),Mathf.Round(position.y));

		}
		
	}
}
