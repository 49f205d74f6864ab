/*
 * A button for one event in the selected stage: SetInfor fills its title, 1-based index, lock
 * overlay and three stars, and a click on an unlocked item opens that event by its zero-based
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EventItem : ButtonBase
{
    [SerializeField]
    private GameObject objLock;
    [SerializeField]
    private Image star1, star2, star3;
    [SerializeField]
    private TextMeshProUGUI nameEvent;
    [SerializeField]
    private int indexEvent;

    void Start()
    {
        OnClick.AddListener(() =>
        {
            // The visible lock overlay blocks the click.
            if (!objLock.activeInHierarchy)
            {
                // In stage 1, event 1 marks the tutorial as finished and event 6 sets the
                // ActiveButtons flag before the event opens.
                if (UserData.StageSelect == 1)
                {
                    if (indexEvent == 1)
                    {
                        PageManager.isRunning = true;
                        PlayerPrefs.SetInt("FinishTutorial",2);
                    }
                    if (indexEvent == 6)
                    {
                        PlayerPrefs.SetInt("ActiveButtons", 1);
                    }
                }

                SoundController.Instance.PlaySFX(SoundController.SFXTrack.ButtonClick);
                PageManager.Instance.SelectEventPage.OnEventClicked(indexEvent-1);
            }
        });
    }

    public void SetInfor(string stateName, int index, BattleResultData.EventResult eventResult)
    {

        nameEvent.text = stateName.ToUpper();
        indexEvent = index;
        objLock.SetActive(eventResult.isLock);
        // Stars light for finishing the event, the energy star and the HP star, using the sprites
        // of the stage page.
        star1.sprite = eventResult.isFinish ? PageManager.Instance.SelectStagePage.StarOn : PageManager.Instance.SelectStagePage.StarOff;
        star2.sprite = eventResult.isEnStar ? PageManager.Instance.SelectStagePage.StarOn : PageManager.Instance.SelectStagePage.StarOff;
        star3.sprite = eventResult.isHPStar ? PageManager.Instance.SelectStagePage.StarOn : PageManager.Instance.SelectStagePage.StarOff;
    }
}
