using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hint panel of the menu tutorial: a title and a line of advice.
/// </summary>
public class SuggestionPanel : MonoBehaviour
{
    public Text TitleText;
    public Text ContentText;

    public void ShowSuggestion(string title, string content)
    {
        TitleText.text = title;
        ContentText.text = content;
        gameObject.SetActive(true);
    }

    public void HideSuggestion()
    {
        gameObject.SetActive(false);
    }
}
