/*
 * Rotates a target transform from three inputs: the Z and X keys, device tilt, and a slider handle
 * dragged along a background bar. Start works out the bar's X range and registers drag handlers on
 * the handle's EventTrigger. OnDrag moves the handle within that range, and Update turns the
 * handle's offset from its rest position into rotation speed. Nothing rotates until SetTarget
 * supplies a target. The tilt setting is read from saved UserData in Start; SetIsUsingTiltControl
 * can change it later and, by default, hides the slider.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class RotateController : GALSAROSingletonMonoBehaviour<RotateController>
{
    public RectTransform controllerTransform;
    public RectTransform bgRecTransform;
    public Transform rotateTargetTransform;

	public float deltaX;
    private RectTransform mTransform;
    private Camera mCam;
    private bool isTouching, isUsingTiltControl, canRotate;
    private Vector3 controlPosition;
    private float minX, maxX, controlY;
    private Vector3 startPoint;
    private int currentTouchID;
    private Touch[] touchs;
    private Touch currentTouch;
    private float scaleRate;

    protected override void Awake()
    {
        base.Awake();

        mTransform = GetComponent<RectTransform>();
        mCam = Camera.main;
    }

    void Start()
    {
        // The bar's limits in anchored coordinates: a centre of 0 and a width of 400 give minX
        // -200 and maxX 200.
        minX = bgRecTransform.anchoredPosition.x - (bgRecTransform.rect.width / 2);
        maxX = bgRecTransform.anchoredPosition.x + (bgRecTransform.rect.width / 2);
        // The reciprocal of the X world scale of the first RectTransform found from this object
        // upward; a scale of 2 gives 0.5, which OnDrag applies to pointer deltas.
        scaleRate = 1 / GetComponentInParent<RectTransform>().lossyScale.x;
        // Tilt is off until the saved setting asks for it, which also hides the slider.
        isUsingTiltControl = false;

        Debug.Log(scaleRate);
        Debug.Log(minX + "  " + maxX);

        // The handle's rest position: deltaX is measured from it, and OnPointerUp tweens the
        // handle back to it.
        startPoint = controllerTransform.anchoredPosition;

        var eventTrigger = controllerTransform.GetComponent<EventTrigger>();

        var entryBegin = new EventTrigger.Entry();
        entryBegin.eventID = EventTriggerType.PointerDown;
        entryBegin.callback.AddListener((data) => {
            OnPointerDown((PointerEventData)data);
        });
        eventTrigger.triggers.Add(entryBegin);

        var entryDrag = new EventTrigger.Entry();
        entryDrag.eventID = EventTriggerType.Drag;
        entryDrag.callback.AddListener((data) => {
            OnDrag((PointerEventData)data);
        });
        eventTrigger.triggers.Add(entryDrag);

        var entryBeginDrag = new EventTrigger.Entry();
        entryBeginDrag.eventID = EventTriggerType.BeginDrag;
        entryBeginDrag.callback.AddListener((data) => {
            OnBeginDrag((PointerEventData)data);
        });
        eventTrigger.triggers.Add(entryBeginDrag);

        if (UserData.ReadData().isUsingTiltControl)
        {
            controllerTransform.gameObject.SetActive(false);
            bgRecTransform.gameObject.SetActive(false);
            isUsingTiltControl = true;
        }
    }

    void Update()
    {
        if (!canRotate)
        {
            return;
        }

        // The keys turn at a fixed 20 degrees per second, Z one way and X the other.
        if (Input.GetKey(KeyCode.Z))
        {
            rotateTargetTransform.Rotate(Vector3.back, -20 * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.X))
        {
            rotateTargetTransform.Rotate(Vector3.back, 20 * Time.deltaTime);
        }

        if (isUsingTiltControl)
        {
            // Tilt speed scales with sideways acceleration: an x of 0.5 turns 60 degrees per
            // second.
            rotateTargetTransform.Rotate(Vector3.back, Input.acceleration.x * 120f * Time.deltaTime);
        }

        // Keys and tilt act even without a drag; only the slider's contribution needs one in
        // progress.
        if (!isTouching)
        {
            return;
        }

        deltaX = controllerTransform.anchoredPosition.x - startPoint.x;
        // Rotation speed is half the handle's offset per second: a handle 100 units right of rest
        // turns 50 degrees per second.
        rotateTargetTransform.Rotate(Vector3.back, deltaX * 0.5f * Time.deltaTime);
    }

    public void SetIsUsingTiltControl(bool isUsingTilt, bool isHideIfUsingTiltControl = true)
    {
        isUsingTiltControl = isUsingTilt;

        if (isHideIfUsingTiltControl)
        {
            controllerTransform.gameObject.SetActive(!isUsingTilt);
            bgRecTransform.gameObject.SetActive(!isUsingTilt);
        }
    }

    public void OnDrag(PointerEventData pointerData)
    {
        if (pointerData == null)
        {
            return;
        }

        Vector2 currentPosition = controllerTransform.anchoredPosition;

        // A handle already outside the range from minX to maxX ignores the drag entirely.
        if (currentPosition.x > maxX || currentPosition.x < minX)
        {
            return;
        }

        // For example, a 30-pixel drag with a scaleRate of 0.5 moves the handle 15 units, which is
        // then clamped to the bar.
        currentPosition.x += (pointerData.delta.x * scaleRate);
        currentPosition.x = Mathf.Clamp(currentPosition.x, minX, maxX);

        controllerTransform.anchoredPosition = currentPosition;

        deltaX = currentPosition.x - startPoint.x;
    }

    public void SetTarget(Transform tr)
    {
        rotateTargetTransform = tr;
        // Enables rotation in Update; until this is first called, Update returns at once.
        canRotate = true;
    }

    public void OnBeginDrag(PointerEventData pointerData)
    {
        isTouching = true;
        currentTouchID = pointerData.pointerId;
	    // Stops any return tween started by OnPointerUp, so it doesn't pull the handle back during
	    // the drag.
	    LeanTween.cancel(controllerTransform.gameObject);
    }

    void DragControllerAndRotate(Vector3 touchPosition)
    {
        controlPosition = mCam.ScreenToWorldPoint(touchPosition);

        Vector2 coverToScreenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, controlPosition);
        Debug.Log(coverToScreenPos);

        coverToScreenPos.x = Mathf.Clamp(coverToScreenPos.x, minX, maxX);
        coverToScreenPos.y = 50;

        controllerTransform.anchoredPosition = coverToScreenPos;

        deltaX = coverToScreenPos.x - startPoint.x;

        rotateTargetTransform.Rotate(Vector3.back, deltaX * 0.5f * Time.deltaTime);

        Debug.Log(coverToScreenPos);
    }

    public void OnPointerDown(PointerEventData data)
    {
    }

    /// <summary>
    /// Ends the slider's contribution to rotation and slides the handle back to rest over half a
    /// second.
    /// </summary>
    public void OnPointerUp()
    {
        isTouching = false;
        LeanTween.move(controllerTransform, startPoint, 0.5f);
    }


}
