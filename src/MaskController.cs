/*
 * Highlights one RectTransform at a time by moving this object onto it and tweening its own size
 * from zero to the target's size times RateSize, optionally pulsing the target's scale. The
 * previous target's tween is cancelled and its saved scale restored before a new target is taken
 * or the mask hides. Clicks are passed on to OnClick.
 */
using UnityEngine;

public class MaskController : MonoBehaviour
{
    static MaskController _instance;

    public static MaskController Instance
    {
        get
        {
            // Looked up lazily on first access and cached.
            if (_instance == null)
            {
                _instance = FindObjectOfType<MaskController>();
            }
            return _instance;
        }
    }

    static RectTransform _rectTransform;

    Transform _selectedObject;
    Vector3 _scaleSelectedObject;

    public System.Action OnClick;

    public float RateSize = 1.2f;
    public float DurationRate = 1f;
    public void ShowMask(RectTransform selectObj, bool scale = true)
    {
        gameObject.SetActive(true);

        Vector2 scaleObj = selectObj.GetComponent<RectTransform>().sizeDelta;

		// Restoring before overwriting _scaleSelectedObject keeps a mid-pulse scale from being
		// saved as the base.
		if(_selectedObject != null)
		{
            LeanTween.cancel(_selectedObject.gameObject);
			_selectedObject.localScale = _scaleSelectedObject;
		}

        _selectedObject = selectObj;
		_scaleSelectedObject = selectObj.localScale;

		if(scale)
		{
	        // A loop count of -1 repeats forever, so only the cancel calls stop it; a scale of 1
	        // pulses between 1 and 1.1.
	        LeanTween.scale(_selectedObject.gameObject, _scaleSelectedObject * 1.1f, 0.3f).setLoopPingPong(-1);
		}

        // For example, a 100x50 target with RateSize 1.2 gives 120x60.
        scaleObj *= RateSize;

        float durationScale = 0.3f;

		// Reset so the size tween grows from zero on every call.
		GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        LeanTween.size(GetComponent<RectTransform>(), scaleObj, durationScale);

        transform.position = selectObj.position;
    }

    public void OnPointerClick()
    {
        if (OnClick != null)
        {
            OnClick();
        }
        print("Clicked");
    }

    public void HideMask()
    {
        gameObject.SetActive(false);

		if(_selectedObject != null)
		{
			LeanTween.cancel(_selectedObject.gameObject);
			_selectedObject.localScale = _scaleSelectedObject;
		}
    }

}
