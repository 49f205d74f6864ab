using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The six events of the selected stage, with their locks and stars refreshed from the saved
/// results each time the page is shown.
/// </summary>
public class SelectEventPage : BasePage
{
    public List<EventItem> EventItems;
    public Text StageNameText;

    public override void ShowPage()
    {
        // StageSelect starts at 1, so 1 is taken away to index the names and results.
        int stageIndex = UserData.StageSelect - 1;
        StageNameText.text = LVDesign.StageName[stageIndex];
        List<BattleResultData.EventResult> results = BattleResultData.ReadData().battleStageResult[stageIndex].listEventResults;
        for (int i = 0; i < EventItems.Count; i++)
        {
            EventItems[i].SetInfor("Day " + (i + 1), i + 1, results[i]);
        }
        base.ShowPage();
    }

    public void OnEventClicked(int index)
    {
        UserData.EventSelect = index + 1;
        PageManager.Instance.LoadScene("TestScene");
    }
}
