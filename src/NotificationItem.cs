/*
 * A toast that slides in from one height above its place and fades in over 0.3 s, holds about one
 * second, then slides and fades out and deactivates itself; tweens ignore time scale, so it runs
 * while paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationItem : MonoBehaviour
{
    public RectTransform Rect;
    public Text TxtMessage;
    public Vector2 DefaultPosition;
    public CanvasGroup CanvasGroup;

    private void Awake()
    {
        Rect = GetComponent<RectTransform>();
        TxtMessage = transform.GetChild(0).GetComponent<Text>();
        CanvasGroup = GetComponent<CanvasGroup>();
    }

    public void Show(string message)
    {
        // Cancels any running tween first, so a new message restarts the animation instead of
        // mixing with an old one.
        LeanTween.cancel(gameObject);
        gameObject.SetActive(true);
        transform.localScale = Vector3.one;
        CanvasGroup.alpha = 0;
        LeanTween.alphaCanvas(CanvasGroup, 1, 0.3f).setIgnoreTimeScale(true);
        Rect.anchoredPosition = new Vector2(Rect.anchoredPosition.x, Rect.sizeDelta.y);
        TxtMessage.text = message;

        LeanTween.move(Rect, DefaultPosition, 0.3f).setEase(LeanTweenType.easeOutQuad).setIgnoreTimeScale(true).setOnComplete(() =>
        {
            LeanTween.alphaCanvas(CanvasGroup, 0, 0.3f).setDelay(1).setIgnoreTimeScale(true);
            LeanTween.move(Rect, new Vector2(Rect.anchoredPosition.x, Rect.sizeDelta.y), 0.3f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeOutQuad).setDelay(1).setOnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        });
    }
}
