/*
 * A toggle that flips IsChecked on each pointer click, animates the check mark to match, then
 * raises OnClick, so listeners already see the new value.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CheckBox : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent OnClick;
    public bool IsChecked;

    public void OnPointerClick(PointerEventData eventData)
    {
        IsChecked = !IsChecked;
        Change();
        OnClick.Invoke();
    }

    public void Change()
    {
        if (IsChecked)
        {
            Transform trans = transform.FindChild("BgCheck").GetChild(0);
            trans.gameObject.SetActive(true);
            // Grows the mark from (0,0,1), flat in X and Y, to full size in 0.3 s, even at zero
            // time scale.
            trans.localScale = Vector3.forward;
            LeanTween.scale(trans.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeInOutBack).setIgnoreTimeScale(true);
        }
        else
        {
            Transform trans = transform.FindChild("BgCheck").GetChild(0);
            trans.gameObject.SetActive(false);
            LeanTween.cancel(trans.gameObject);
        }
    }
}
