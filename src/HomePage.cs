/// <summary>
/// First page of the menu; its campaign button leads to the stage page.
/// </summary>
public class HomePage : BasePage
{
    public void OnButtonCampainClicked()
    {
        PageManager.Instance.ShowPage(PageManager.Instance.SelectStagePage.name, true);
    }
}
