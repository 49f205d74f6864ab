/*
 * Drives the tutorial overlay: a background, guide text, and an animated hand placed over a real
 * gameplay control. Each Start method sets up the visuals and LeanTween animations. It then adds
 * EventTrigger entries to the hand that relay pointer or drag input to the underlying button, so
 * the player acts through the hand. The final relayed event calls DismissCurrentTutorial, which
 * hides the overlay, cancels the hand's tweens and removes the entries. The cannon and missile
 * tutorials wait three seconds before showing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

    public enum TutorialState {
        RotateTutorial, MainGunShot, CannonShot, AirCraftShot, Finish, None
    }

    private GamePlayMenuController playMenuController;
    private EventTrigger handEventTrigger;

    public GameObject bg;
    public GameObject phoneTilt;
    public TMPro.TextMeshProUGUI guideText;

    public RectTransform handRTransform;

    private void Awake() {
        playMenuController = GamePlayMenuController.Instance;
        // The hand must carry an EventTrigger; the relaying entries are added to it.
        handEventTrigger = handRTransform.GetComponent<EventTrigger>();
        // Set to 10000 whenever a tutorial object wakes; in this code, only
        // StartMissileShotTutorial sets it back to 0.
        PopupMenu.topPopupLevel = 10000;
    }

    public void StartMainShotTutorial() {
        bg.SetActive(true);
        guideText.text = "Touch and hold to Fire!";

        handRTransform.gameObject.SetActive(true);
        handRTransform.position = playMenuController.buttonMainGun.transform.position;

        // setLoopPingPong() with no count repeats the pulse until DismissCurrentTutorial cancels
        // the hand's tweens.
        LeanTween.scale(handRTransform, new Vector3(1.1f, 1.1f, 1), 1f).setLoopPingPong();

        var downEvent = new EventTrigger.Entry();
        downEvent.eventID = EventTriggerType.PointerDown;
        // Pressing the hand presses the main gun, and releasing it releases the gun and ends the
        // tutorial, so one hold fires.
        downEvent.callback.AddListener((data) => { playMenuController.buttonMainGun.GetComponent<EventTrigger>().OnPointerDown((PointerEventData)data); });

        var upEvent = new EventTrigger.Entry();
        upEvent.eventID = EventTriggerType.PointerUp;
        upEvent.callback.AddListener((data) => {
            playMenuController.buttonMainGun.GetComponent<EventTrigger>().OnPointerUp((PointerEventData)data);
            DismissCurrentTutorial();
        });

        handEventTrigger.triggers.Add(downEvent);
        handEventTrigger.triggers.Add(upEvent);
    }

    public void StartRotateTutorial() {
        bg.SetActive(true);
        guideText.text = "Drag right or left!";

        handRTransform.gameObject.SetActive(true);
        handRTransform.position = playMenuController.rotateControlGO.GetComponent<RotateController>().controllerTransform.position;
        // The hand swings 120 units right of its anchored x and back, repeating until cancelled.
        LeanTween.moveX(handRTransform, handRTransform.anchoredPosition.x + 120, 2f).setLoopPingPong();

        var beginDragEvent = new EventTrigger.Entry();
        beginDragEvent.eventID = EventTriggerType.BeginDrag;
        // The first drag switches to a tilt demonstration. It turns on tilt control, rocks the
        // phone image to 60 degrees for four ping-pong loops, and then dismisses the tutorial.
        beginDragEvent.callback.AddListener((data) => {
            handRTransform.gameObject.SetActive(false);
            guideText.text = "Or Tilt your device:";
            bg.SetActive(false);

            phoneTilt.SetActive(true);
            RotateController.Instance.SetIsUsingTiltControl(true, false);
            LeanTween.rotateZ(phoneTilt, 60, .75f).setLoopPingPong(4).setOnComplete(() => {
                phoneTilt.SetActive(false);

                DismissCurrentTutorial();
            });
        });

        handEventTrigger.triggers.Add(beginDragEvent);
    }

    public void StartCannonShotTutorial() {
        // The overlay appears only after a three-second delay; fields are read when the delayed
        // call runs.
        LeanTween.delayedCall(3, () => {
            guideText.text = "Drag to Fire!";
            bg.SetActive(true);

            handRTransform.gameObject.SetActive(true);
            handRTransform.position = playMenuController.buttonCannon.transform.position;
            // Clamp looping moves the hand up 120 units and snaps it back, ten times.
            LeanTween.moveY(handRTransform, handRTransform.anchoredPosition.y + 120, 1f).setLoopCount(10).setLoopClamp();

            EventTrigger cannonTrigger = playMenuController.buttonCannon.GetComponent<EventTrigger>();

            var endDragEvent = new EventTrigger.Entry();
            endDragEvent.eventID = EventTriggerType.EndDrag;
            endDragEvent.callback.AddListener((data) => {
                // The end-drag is relayed only when the cannon button has an EventTrigger, but the
                // tutorial is dismissed either way.
                if (cannonTrigger != null) {
                    cannonTrigger.OnEndDrag((PointerEventData)data);
                }
                DismissCurrentTutorial();
            });
            handEventTrigger.triggers.Add(endDragEvent);
        });
    }

    public void StartMissileShotTutorial() {
        // The reset happens immediately, before the delayed overlay appears.
        PopupMenu.topPopupLevel = 0;
        LeanTween.delayedCall(3, () => {
            guideText.text = "Hold to aim target in range in 3s!";
            bg.SetActive(true);

            handRTransform.gameObject.SetActive(true);
            handRTransform.position = playMenuController.buttonMissile.transform.position;
            LeanTween.scale(handRTransform, new Vector3(1.1f, 1.1f, 1), 1f).setLoopPingPong();

            var downEvent = new EventTrigger.Entry();
            downEvent.eventID = EventTriggerType.PointerDown;
            // Press and release are relayed to the missile button with no event data.
            downEvent.callback.AddListener((data) => { playMenuController.buttonMissile.GetComponent<EventTrigger>().OnPointerDown(null); });

            var upEvent = new EventTrigger.Entry();
            upEvent.eventID = EventTriggerType.PointerUp;
            upEvent.callback.AddListener((data) => {
                playMenuController.buttonMissile.GetComponent<EventTrigger>().OnPointerUp(null);
                DismissCurrentTutorial();
            });

            handEventTrigger.triggers.Add(upEvent);
            handEventTrigger.triggers.Add(downEvent);
        });
    }

    /// <summary>
    /// Called from each tutorial's final relayed event.
    /// </summary>
    public void DismissCurrentTutorial() {
        handRTransform.gameObject.SetActive(false);
        bg.SetActive(false);
        guideText.text = string.Empty;
        // This stops the infinite ping-pong and looping tweens on the hand; the phone-tilt tween
        // is not on this object.
        LeanTween.cancel(handRTransform.gameObject);
        // Removing the entries stops later touches on the hand from reaching gameplay buttons and
        // prevents duplicate relays if another tutorial starts on this object.
        handEventTrigger.triggers.Clear();
    }
}
