/*
 * Base class for a sprite progress bar. Awake measures the width of the mBar sprite, and
 * SetProgress shrinks that bar horizontally so that its left side stays in place.
 */
using UnityEngine;

public class CommonBar : MonoBehaviour
{
    protected float barWidthSize; // tren atlas
    protected float barWidthSizeInScene;// tren scren size
    protected Vector3 startScale;
    public Transform mBar;

    private float imageScale;
    protected bool isShow;

    protected Transform mTransform;
    protected virtual void Awake()
    {
        mTransform = transform;
        startScale = mTransform.localScale;
        barWidthSize = mBar.GetComponent<SpriteRenderer>().sprite.rect.width;
        // Pixels are turned into world units at 100 per unit, so a 200-pixel sprite is 2 units
        // wide.
        barWidthSizeInScene = barWidthSize * 0.01f;
        imageScale = barWidthSize / barWidthSizeInScene;
    }

    public virtual void SetProgress(float progress)
    {
        // Values below 0 or above 1 are clamped into that range first.
        progress = Mathf.Clamp01(progress);
        mBar.localScale = new Vector3(progress,1);
        // progress bar value - anchor position
        mBar.localPosition = new Vector3((progress - 1) / 2 * barWidthSizeInScene, 0);
    }

    public void Show()
    {
        isShow = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        isShow = false;
        gameObject.SetActive(false);
    }
}
