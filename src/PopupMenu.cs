/*
 * A base popup that slides its foreground panel to local Y 0 on Show and back to its starting Y on
 * Hide, then destroys itself. A shared static counter numbers the open popups so that Escape
 * closes only the newest one.
 */
using UnityEngine;
using UnityEngine.Events;

public class PopupMenu : MonoBehaviour
{

    public static int topPopupLevel = 0;
    private int currentPopupLevel;
    protected bool ignoreEscape;
    public GameObject forgroundGO;
    public GameObject backgroundGO;
    private Vector3 fgStartPosition;

    protected virtual void Awake()
    {
        // Recorded before Start calls Show, so Hide can return the panel to its scene position.
        fgStartPosition = forgroundGO.GetComponent<RectTransform>().anchoredPosition;
    }

    protected virtual void Start()
    {
        Show();
    }

    public virtual void Hide()
    {
        Time.timeScale = 1;
        topPopupLevel--;
        LeanTween.moveLocalY(forgroundGO, fgStartPosition.y, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
            {
                Destroy(gameObject);
            });
    }

    public virtual void Show()
    {
        topPopupLevel++;
        currentPopupLevel = topPopupLevel;

        // Ignores time scale, so the panel still slides in while the game is paused at timeScale
        // 0.
        LeanTween.moveLocalY(forgroundGO, 0, 0.8f).setEase(LeanTweenType.easeOutBack).setIgnoreTimeScale(true);
    }

    void Update()
    {
        if (ignoreEscape)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // For example, with two popups at levels 1 and 2 and topPopupLevel at 2, only the
            // second one closes.
            if (currentPopupLevel == topPopupLevel)
            {
                Hide();
            }
        }
    }
}
