/*
 * Gives a UI object pointer feedback by tweening its scale with LeanTween. Hovering shrinks it to
 * 95% or grows it to 105% of the scale saved in Awake, depending on Mode. Leaving restores that
 * scale. A click also restores it and raises OnClick only when that 0.1-second tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ButtonBase : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public ButtonEffectMode Mode = ButtonEffectMode.ZoomIn;
    /// <summary>
    /// When true, the tweens still run while Time.timeScale is zero, as in a paused menu.
    /// </summary>
    public bool isIgnoreTimeScale = false;
    public UnityEvent OnClick;

    /// <summary>
    /// Saved once in Awake, and every tween scales relative to it.
    /// </summary>
    Vector3 normalScale;

    void Awake()
    {
        normalScale = transform.localScale;
    }

    bool canClick = true;
    void Clicked()
    {
        canClick = true;
        OnClick.Invoke();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        switch (Mode)
        {
            case ButtonEffectMode.ZoomIn:
                DownZoomIn();
                break;
            case ButtonEffectMode.ZoomOut:
                DownZoomOut();
                break;
        }
        
        canClick = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        DownZoomNormal();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        DownZoomNormal(true);
    }

    public void DownZoomIn()
    {
        // For example, a saved scale of (2,2,2) shrinks to (1.9,1.9,1.9).
        LeanTween.scale(gameObject, normalScale * 0.95f, 0.1f).setIgnoreTimeScale(isIgnoreTimeScale);
    }

    public void DownZoomNormal(bool callBack = false)
    {
        if(callBack == true)
        {
            LeanTween.scale(gameObject, normalScale, 0.1f).setIgnoreTimeScale(isIgnoreTimeScale).setOnComplete(Clicked);
        }
        else
        {
            LeanTween.scale(gameObject, normalScale, 0.1f).setIgnoreTimeScale(isIgnoreTimeScale);
        }
    }

    public void DownZoomOut()
    {
        LeanTween.scale(gameObject, normalScale * 1.05f, 0.1f).setIgnoreTimeScale(isIgnoreTimeScale);
    }
}
