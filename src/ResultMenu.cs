/*
 * An end-of-battle popup: SetResult fills in the outcome and counts up the battle totals. On
 * success it also records stars and unlocks the next event. Delayed LeanTween calls reveal the
 * counters, medals and buttons in a timed sequence after the panel slides in. Results are stored
 * per stage and event in BattleResultData, indexed by the 1-based UserData.StageSelect and
 * EventSelect. ContinueClick and MainMenuClick both load the menu scene but set a different
 * BreakOutStage value before loading it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class ResultMenu : PopupMenu
{
    public TextMeshProUGUI textTotalEnemyDown;
    public TextMeshProUGUI textTotalMoneyGain;
    public TextMeshProUGUI textTotalEnergySpent;
    public TextMeshProUGUI textTotalHPLost;
    public TextMeshProUGUI textResult;
    public TextMeshProUGUI textEnRequire;
    public TextMeshProUGUI textFinish;
    public TextMeshProUGUI textHPRequire;
    public TextMeshProUGUI textFirstFinish;
    public GameObject FinishStar;
    public GameObject HPStar;
    public GameObject EnStar;
    public GameObject continueButtion;
    public GameObject mainStageButton;
    public GameObject buttonSuggest;

    public Sprite activeMedalSprite;

    public void SetResult(bool success)
    {
        // Escape must not close this popup; the player leaves only through the buttons that are
        // shown later.
        ignoreEscape = true;

        // The full-screen ad is skipped only for stage 1, events 1 and 2.
        if (UserData.StageSelect > 1 || UserData.EventSelect >= 3)
        {
            GoogleAds.ShowFull();
        }

        if (success)
        {
            textResult.text = "Success!";
        }
        else
        {
            textResult.text = "Fall!";
        }
        LeanTween.moveLocalY(forgroundGO, 0f, 0.8f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(textResult.gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeInCirc);
        // Fades the result text's alpha from 0 to 1 over one second while keeping it white.
        LeanTween.value(textResult.gameObject, e => textResult.color = new Color(1, 1, 1, e), 0f, 1f, 1f);

        int totalMoneyGain = GameManager.Instance.totalMoneyReward;
        int totalEnergySpent = DefendBaseManager.Instance.TotalEnergySpent;
        int totalHPLost = DefendBaseManager.Instance.defendBaseLevel.totalHPLost;
        int totalEnemyDown = GameManager.Instance.totalEnemyDown;

        // count result
        LeanTween.value(gameObject, e => textTotalMoneyGain.text = ((int)e).ToString(), 0f, totalMoneyGain, 1f).setDelay(1.0f);
        // The counters start at delays of 1, 4, 5 and 6 seconds, and each runs for one second from
        // 0 to its total, truncating the tweened float.
        LeanTween.value(gameObject, e => textTotalEnemyDown.text = ((int)e).ToString(), 0f, totalEnemyDown, 1f).setDelay(4.0f);
        LeanTween.value(gameObject, e => textTotalEnergySpent.text = ((int)e).ToString(), 0f, totalEnergySpent, 1f).setDelay(5.0f);
        LeanTween.value(gameObject, e => textTotalHPLost.text = ((int)e).ToString(), 0f, totalHPLost, 1f).setDelay(6.0f);

        UserData.ReadData().Money += totalMoneyGain;
        // save data
        DefendBaseManager.Instance.SaveCurrentUserData();

        AttackerSpawner attackerSpawner = AttackerSpawner.Instance;
        int EnergyRequire;
        // The default requirement is 1.75 times the total enemy HP, truncated: 1000 HP gives 1750,
        // and the energy star needs less spent than that.
        if (attackerSpawner.isUsingDefaultEnRequire)
        {
            EnergyRequire = (int)(GameManager.Instance.totalEnemyHP * 1.75f) ;
        } else
        {
            EnergyRequire = attackerSpawner.minEnRequire;
        }
        textEnRequire.text = "< " + EnergyRequire;

        int currentStage = UserData.StageSelect;
        int currentEvent = UserData.EventSelect;
        // Stage and event numbers are 1-based, hence the -1 when indexing the lists.
        BattleResultData.StageResult sr = BattleResultData.ReadData().battleStageResult[currentStage - 1];
        // Changes to er are stored by writing it back into the list inside the 4.1-second
        // callback.
        BattleResultData.EventResult er = sr.listEventResults[currentEvent - 1];

        if (success)
        {
            GoogleAnalyticsV4.instance.LogEvent(string.Format("{0}.{1}", UserData.StageSelect, UserData.EventSelect), "Win", string.Empty, 0);
            int sfxStar = (int)SoundController.SFXTrack.Star1;
            SoundController.Instance.PlayBGM(SoundController.BGMTrack.Win);
            er.isFinish = true;

            // Stars are set here on er, and the reveal callbacks below check the same conditions
            // again to decide which medals to light.
            if (totalEnergySpent < EnergyRequire){
                er.isEnStar = true;
            }

            // The HP star needs fewer than 1000 HP lost.
            if (totalHPLost < 1000)
            {
                er.isHPStar = true;
            }

            int stage = UserData.StageSelect;
            int eventlv = UserData.EventSelect;
            // Each stage has six events: after event 6 the unlock moves to event 1 of the next
            // stage (2.6 leads to 3.1); otherwise the event number goes up by one (2.3 leads to
            // 2.4).
            if (eventlv == 6)
            {
                eventlv = 1;
                stage++;
            }
            else
            {
                eventlv++;
            }

            // After the final event no later stage exists, and nothing is unlocked.
            if (stage <= BattleResultData.ReadData().battleStageResult.Count)
            {
                // Copied out, changed and stored back, so the unlock lands in the list whether
                // EventResult is a class or a struct.
                BattleResultData.EventResult newEvent = BattleResultData.ReadData().battleStageResult[stage - 1].listEventResults[eventlv - 1];
                newEvent.isLock = false;
                BattleResultData.ReadData().battleStageResult[stage - 1].listEventResults[eventlv - 1] = newEvent;
            }

            // Reveals the finish star and plays the first star sound. The first clear of an event
            // grants 2 Gold once, guarded by isNotFirstFinish, and then er and BattleResultData
            // are saved.
            LeanTween.delayedCall(4.1f, () =>
            {
                if (UserData.StageSelect == 1)
                {
                    buttonSuggest.SetActive(true);
                }
                textFinish.gameObject.SetActive(true);
                textEnRequire.gameObject.SetActive(true);
                FinishStar.SetActive(true);
                LeanTween.scale(FinishStar, Vector3.one, 0.5f).setEase(LeanTweenType.easeInQuart);
                SoundController.Instance.PlaySFX((SoundController.SFXTrack)sfxStar, 1);

                if (!er.isNotFirstFinish)
                {
                    er.isNotFirstFinish = true;
                    textFirstFinish.gameObject.SetActive(true);
                    UserData.ReadData().Gold += 2;
                    UserData.SaveData();
                }

                BattleResultData.ReadData().battleStageResult[UserData.StageSelect - 1].listEventResults[UserData.EventSelect - 1] = er;
                BattleResultData.SaveData();
            });

            // Fires at 6.1 seconds, after the 5.1-second HP callback declared below, so sfxStar
            // has already gone up by one if the HP star was earned.
            LeanTween.delayedCall(6.1f, () =>
            {
                textEnRequire.gameObject.SetActive(true);
                EnStar.SetActive(true);

                continueButtion.SetActive(true);
                mainStageButton.SetActive(true);

                if (totalEnergySpent < EnergyRequire)
                {
                    er.isEnStar = true;
                    EnStar.GetComponent<Image>().sprite = activeMedalSprite;
                    // sfxStar is one local shared by all three callbacks. The sound therefore
                    // steps up with each star: finish plays Star1, and each earned HP or energy
                    // star plays the next value in turn.
                    sfxStar++;
                    SoundController.Instance.PlaySFX((SoundController.SFXTrack)sfxStar, 1);
                }
            });

            LeanTween.delayedCall(5.1f, () =>
            {
                textHPRequire.gameObject.SetActive(true);
                HPStar.SetActive(true);

                if (totalHPLost < 1000)
                {
                    er.isHPStar = true;
                    HPStar.GetComponent<Image>().sprite = activeMedalSprite;
                    sfxStar++;
                    SoundController.Instance.PlaySFX((SoundController.SFXTrack)sfxStar, 1);
                }
            });

        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent(string.Format("{0}.{1}", UserData.StageSelect, UserData.EventSelect), "Fall", string.Empty, 0);
            SoundController.Instance.PlayBGM(SoundController.BGMTrack.Lose);
            continueButtion.SetActive(true);
            mainStageButton.SetActive(true);
            // On failure BreakOutStage is set to 2 at once, the same value MainMenuClick uses.
            UserData.BreakOutStage = 2;
        }
    }

    public void ContinueClick()
    {
        UserData.BreakOutStage = 1;
        SceneManager.LoadScene((int)Scenes.MENU);
    }

    public void MainMenuClick()
    {
        UserData.BreakOutStage = 2;
        SceneManager.LoadScene((int)Scenes.MENU);
    }

    /// <summary>
    /// Only stage 1 has suggestion videos, matching the stage-1 check that shows the button; an
    /// event number outside 1 to 6 falls back to the event-6 video.
    /// </summary>
    public void ShowSuggest()
    {
        if (UserData.StageSelect == 1)
        {
            GoogleAnalyticsV4.instance.LogEvent("ButtonClick", "OpenYoutube", string.Empty + UserData.EventSelect, 0);
            switch (UserData.EventSelect)
            {
                case 1:
                    Application.OpenURL("https://www.youtube.com/watch?v=diAoREcQMao");
                    break;
                case 2:
                    Application.OpenURL("https://www.youtube.com/watch?v=ijF1P_1brMs");
                    break;
                case 3:
                    Application.OpenURL("https://www.youtube.com/watch?v=3X7MAsGnT8Q");
                    break;
                case 4:
                    Application.OpenURL("https://www.youtube.com/watch?v=Sm3DfHbGFVQ");
                    break;
                case 5:
                    Application.OpenURL("https://www.youtube.com/watch?v=CGt1_mL8H6s");
                    break;
                case 6:
                    Application.OpenURL("https://www.youtube.com/watch?v=enofA-dF9FE");
                    break;
                default:
                    Application.OpenURL("https://www.youtube.com/watch?v=enofA-dF9FE");
                    break;
            }
        }
    }
}
