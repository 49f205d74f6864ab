/*
 * Runs a charge-up button: it fills over timeToFill seconds and, once full, lets the player drag a
 * caster indicator to a world position. Releasing the drag fires OnIndicatorEndDrag and starts a
 * new charge. Awake finds the foreground image, Start wires the three drag entries into the
 * required EventTrigger, and OnEnable subscribes the pulse tween to onFillFullDelegate. The drag
 * handlers do nothing until Update has clamped FillAmout to exactly 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

[RequireComponent(typeof(EventTrigger))]
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class BaseItemButton : MonoBehaviour {
    public delegate void OnFillFullDelegate();

    public float FillAmout { get; set; }
    /// <summary>
    /// Seconds for a full charge; with 4, each frame adds deltaTime/4 to FillAmout.
    /// </summary>
    public float timeToFill;
    public Transform targetTransform;
    public float indicatorDiameter;
    public OnFillFullDelegate onFillFullDelegate;
    public CasterIndicator casterIndicator;
    private Image backgroundImage;
    private Image forgroundImage;
    private Transform mTransform;

    /// <summary>
    /// Pointer id captured when a drag begins on a full button.
    /// </summary>
    public int currentTouchID;

    public UnityEngine.Events.UnityEvent OnIndicatorEndDrag;

    void Awake() {
        this.mTransform = transform;
        // The Image the attributes require here is the background; the foreground is the first
        // Image below it.
        this.forgroundImage = Array.Find(this.GetComponentsInChildren<Image>(), image => image.gameObject != this.gameObject);
    }

    // Use this for initialization
    void Start() {
        if (this.forgroundImage == null) {
            throw new Exception("not found forground image");
        }

        EventTrigger eventTrigger = this.GetComponent<EventTrigger>();

        EventTrigger.Entry drag = new EventTrigger.Entry();
        drag.eventID = EventTriggerType.Drag;
        drag.callback.AddListener((data) => { OnDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(drag);

        EventTrigger.Entry beginDrag = new EventTrigger.Entry();
        beginDrag.eventID = EventTriggerType.BeginDrag;
        beginDrag.callback.AddListener((data) => { OnBeginDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(beginDrag);

        //end drag
        EventTrigger.Entry endDrag = new EventTrigger.Entry();
        endDrag.eventID = EventTriggerType.EndDrag;
        endDrag.callback.AddListener((data) => { OnEndDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(endDrag);
    }

    void OnEnable() {
        this.ResetFill();
        // Subscribing here and unsubscribing in OnDisable keeps one OnFillFull handler on the
        // delegate across enable cycles.
        this.onFillFullDelegate += OnFillFull;
    }

    void OnDisable() {
        this.onFillFullDelegate -= OnFillFull;
    }

    private void OnFillFull() {
        LeanTween.scale(this.gameObject, new Vector2(1.1f, 1.1f), 0.5f).setLoopPingPong();
    }

    void Update() {
        // Once full, Update stops changing the fill, so the delegate fires once per charge.
        if (FillAmout >= 1) {
            return;
        }

        FillAmout += Time.deltaTime / timeToFill;
        if (FillAmout >= 1) {
            FillAmout = 1.0f;
            if (this.onFillFullDelegate != null) {
                this.onFillFullDelegate();
            }
        }

        forgroundImage.fillAmount = FillAmout;
    }

    public void ResetFill() {
        this.FillAmout = 0.0f;
        // Stops the ping-pong pulse from OnFillFull and restores normal scale; this uses
        // mTransform, so it must run after Awake.
        LeanTween.cancel(this.gameObject);
        this.mTransform.localScale = Vector2.one;
    }

    public void OnDrag(PointerEventData pointerData) {
        // The exact comparison works because Update assigns 1.0f when the charge completes.
        if (FillAmout != 1)
            return;
        if (pointerData == null)
            return;

        casterIndicator.SetSize(indicatorDiameter);
        casterIndicator.ShowAtPosition(Camera.main.ScreenToWorldPoint(pointerData.position), false);
    }

    public void OnBeginDrag(PointerEventData pointerData) {
        if (FillAmout != 1)
            return;

        casterIndicator.gameObject.SetActive(true);
        currentTouchID = pointerData.pointerId;
    }

    public void OnEndDrag(PointerEventData pointerData) {
        if (FillAmout != 1)
            return;

        casterIndicator.gameObject.SetActive(false);
        // The event is invoked before ResetFill, so listeners still see FillAmout at 1.
        OnIndicatorEndDrag.Invoke();
        this.ResetFill();
    }
}
