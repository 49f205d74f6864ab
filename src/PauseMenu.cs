/*
 * A pause popup with toggles for control mode, sound and music, plus two buttons that show a
 * rewarded video, built on PopupMenu's slide-in and slide-out. Start loads each checkbox from
 * saved UserData or UserSetting. It then wires click listeners that write the new value back, save
 * it, and refresh SoundController or RotateController. A rewarded video only grants its top-up
 * when it finishes, and that also hides its button. The two static flags keep that hidden state
 * for later instances of the menu, and SetMessageAutoShow reads the energy flag to choose its
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Advertisements;

public class PauseMenu : PopupMenu
{
    public GameObject btGetHP;
    public GameObject btGetEN;
    public GameObject shopPrefab;
    /// <summary>
    /// Static, so a used reward stays hidden on every later pause menu; the code here only ever
    /// sets these flags to false.
    /// </summary>
    public static bool shouldShowBtGetHP = true;
    public static bool shouldShowBtGetEN = true;
    public CheckBox CBControl;
    public CheckBox CBSound;
    public CheckBox CBMusic;
    public TextMeshProUGUI pauseMessage;

    private UserData userData;
    private RectTransform mRectTransform;

    protected override void Awake()
    {
        base.Awake();
        mRectTransform = GetComponent<RectTransform>();
    }

    protected override void Start()
    {
        // Cached copy used only by the reward handlers when saving; the listeners below call
        // UserData.ReadData() afresh each time.
        userData = UserData.ReadData();
        CBControl.IsChecked = UserData.ReadData().isUsingTiltControl;
        CBControl.Change();
        CBMusic.IsChecked = UserSetting.ReadData().isBGM;
        CBMusic.Change();
        CBSound.IsChecked = UserSetting.ReadData().isSFX;
        CBSound.Change();
        // Reads IsChecked after the click, stores it, switches RotateController (hiding the slider
        // when tilt is on) and saves the data.
        CBControl.OnClick.AddListener(() => {
            // mode control
            UserData.ReadData().isUsingTiltControl = CBControl.IsChecked;
            RotateController.Instance.SetIsUsingTiltControl(CBControl.IsChecked, true);
            SoundController.Instance.PlaySFX(SoundController.SFXTrack.ButtonClick, 1);
            UserData.SaveData(UserData.ReadData());
        });
        CBMusic.OnClick.AddListener(() => {
            // music setting (bool)
            UserSetting.ReadData().isBGM = CBMusic.IsChecked;
            SoundController.Instance.PlaySFX(SoundController.SFXTrack.ButtonClick, 1);

            UserSetting.SaveData(UserSetting.ReadData());
            SoundController.Instance.Refresh();
            if (CBMusic.IsChecked) {
                // The integer overload of Random.Range excludes its upper bound, so this picks one
                // of the BGMTrack values 3 to 7.
                SoundController.Instance.PlayBGM((SoundController.BGMTrack)UnityEngine.Random.Range(3, 8), true);
            } else {
                SoundController.Instance.StopBGM();
            }
        });
        CBSound.OnClick.AddListener(() => {
            // sfx setting (bool)
            UserSetting.ReadData().isSFX = CBSound.IsChecked;
            SoundController.Instance.PlaySFX(SoundController.SFXTrack.ButtonClick, 1);

            UserSetting.SaveData(UserSetting.ReadData());
            SoundController.Instance.Refresh();
        });

        // Applied before base.Start calls Show, so a button whose reward was already used is
        // hidden before the panel slides in.
        btGetEN.SetActive(shouldShowBtGetEN);
        btGetHP.SetActive(shouldShowBtGetHP);
        base.Start();
    }

    public void SetMessageAutoShow(string ms)
    {
        // Once the energy reward is spent (flag false), the caller's text is replaced by a fixed
        // out-of-energy prompt.
        if (shouldShowBtGetEN)
        {
            pauseMessage.text = ms;
        }
        else
        {
            pauseMessage.text = "Out of Energy, do you want abort mission?";
        }
    }

    public void OnAbortClick()
    {
        // The confirm dialog is created under the same parent and centred, and this menu stays
        // open behind it.
        GameObject go = Instantiate(Resources.Load("Menu/ConfirmAbortMenu") as GameObject, transform.parent, false);
        go.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
    }

    public void OnContinueClick()
    {
        Debug.Log("Continue clicked");
        Hide();
    }

    public void GetMoreInsHP()
    {
        // If no rewarded video is ready, nothing happens: the button stays visible and the flag is
        // unchanged.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResultHP() };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void GetMoreInsEN()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResultEN() };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Returns a new callback for each ad shown, so the reward is applied only when the video
    /// reports Finished; a skipped or failed video grants nothing.
    /// </summary>
    private Action<ShowResult> HandleShowResultHP()
    {
        return delegate (ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                // Adds a quarter of the total HP.
                DefendBaseManager.Instance.AddHP(0.25f);
                UserData.SaveData(userData);
                btGetHP.SetActive(false);
                shouldShowBtGetHP = false;
            }
        };
    }

    private Action<ShowResult> HandleShowResultEN()
    {
        return delegate (ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                // Passed the same 0.25f as the HP handler, then the button is hidden for this menu
                // and, through the static flag, for later ones.
                DefendBaseManager.Instance.AddEnergy(0.25f);
                UserData.SaveData(userData);
                btGetEN.SetActive(false);
                shouldShowBtGetEN = false;
            }
        };
    }

}
