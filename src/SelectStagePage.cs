using UnityEngine;

/// <summary>
/// Stage list; choosing a stage opens its events. Also holds the star sprites the event items use.
/// </summary>
public class SelectStagePage : BasePage
{
    public Sprite StarOn;
    public Sprite StarOff;

    public void OnStateItemClicked(int index)
    {
        // Stages are numbered from one while the items are indexed from zero.
        UserData.StageSelect = index + 1;
        PageManager.Instance.ShowPage(PageManager.Instance.SelectEventPage.name, true);
    }
}
