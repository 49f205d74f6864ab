using UnityEngine;

/// <summary>
/// A menu page that PageManager shows and hides by activating its GameObject.
/// </summary>
public class BasePage : MonoBehaviour
{
    public virtual void ShowPage()
    {
        gameObject.SetActive(true);
    }

    public virtual void HidePage()
    {
        gameObject.SetActive(false);
    }
}
