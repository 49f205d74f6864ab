/*
 * A scene-persistent message service: Instance loads the CanvasNotification prefab on first use,
 * and the copy's Awake sets _instance before Instantiate returns. Every message reuses the first
 * child, so a new one replaces the one showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour
{
    private static NotificationManager _instance;

    public static NotificationManager Instance
    {
        get
        {
            if (_instance == null)
            {
                Instantiate(Resources.Load<GameObject>("CanvasNotification"));
            }
            return _instance;
        }
    }

    public GameObject MessagePrefab;

    private void Awake()
    {
        _instance = this;

        DontDestroyOnLoad(gameObject);
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void ShowMessage(string message)
    {
        Transform msg = transform.GetChild(0);

        msg.GetComponent<NotificationItem>().Show(message);
        SoundController.Instance.PlaySFX(SoundController.SFXTrack.Warning);

    }
}
