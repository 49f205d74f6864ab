/*
 * A training-level button that is shown, unlocked with gold and then held back by a ten-minute
 * wait after each play, which ReadTime enforces. Unlock state lives in PlayerPrefs under the
 * GameObject's name, the last play time under "time" plus that name, and the highest bought level
 * under MaxTrain. Start must find the unlock text before Init, because ReadTime writes to it;
 * Update then counts the wait down and reuses the same text as a mm:ss timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChooseTrainButton : MonoBehaviour
{
    private float countDownTime;
    public bool Active;
    public int Level;
    public int CoinToOpen;
    public bool CanPlay = true;
    public ChooseTrainButton NextTrailLevel;
    private Text txtUnlock;
    private TimeSpan timeSpan;

    private void Start()
    {
        txtUnlock = transform.FindChild("UnLockText").GetComponent<Text>();
        txtUnlock.text = "Unlock by " + CoinToOpen + " gold";
        Init();
        GetComponent<ButtonBase>().OnClick.AddListener(OnClick);
    }

    public void Init()
    {

        // A level stays visible only up to one past the highest bought level: with MaxTrain at its
        // default 1, levels 1 and 2 show and level 3 hides.
        if (PlayerPrefs.GetInt("MaxTrain", 1) + 1 >= Level)
        {
            gameObject.SetActive(true);
        }
        else gameObject.SetActive(false);

        if (Active)
        {
            transform.FindChild("UnLockText").gameObject.SetActive(false);
            ReadTime();
        }
        else if (PlayerPrefs.GetInt(name, 0) == 1)
        {
            Active = true;
            transform.FindChild("UnLockText").gameObject.SetActive(false);
            ReadTime();
        }
    }

    private void OnClick()
    {
        // An unlocked level that is still waiting ignores the click.
        if (Active)
        {
            if (CanPlay)
            {
                UserData.TrainLevel = Level;
                PageManager.Instance.LoadScene("AidTrain");
                SoundController.Instance.PlaySFX(SoundController.SFXTrack.ButtonClick);
                CanPlay = false;
                // Records the play moment that ReadTime measures the ten-minute wait from.
                SaveTime();
            }
        }
        else
        {
            UserData data = AutoIncrease.Instance.data;
            if (data.Gold >= CoinToOpen)
            {
                Active = true;
                CanPlay = true;
                PlayerPrefs.SetInt(name, 1);
                // MaxTrain keeps the highest level bought.
                PlayerPrefs.SetInt("MaxTrain", Mathf.Max(Level, PlayerPrefs.GetInt("MaxTrain", 1)));
                transform.FindChild("UnLockText").gameObject.SetActive(false);
                // Shows the next level right away, without waiting for its own Init to re-read
                // MaxTrain.
                if (NextTrailLevel != null)
                {
                    NextTrailLevel.ActiveNextTrailLevel();
                }
                data.Gold -= CoinToOpen;
                PageManager.Instance.OnGoldChange.Invoke();
            }
            else
            {
                NotificationManager.Instance.ShowMessage("Not enough gold");
            }
        }

    }

    public void ActiveNextTrailLevel()
    {
        gameObject.SetActive(true);
    }

    private void Update()
    {
        if (!CanPlay && Active)
        {
            countDownTime -= Time.deltaTime;
            if (countDownTime <= 0)
            {
                CanPlay = true;
                txtUnlock.gameObject.SetActive(false);
            }

            timeSpan = TimeSpan.FromSeconds(countDownTime);
            txtUnlock.text = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
        }
    }

    private void SaveTime()
    {
        PlayerPrefs.SetString("time" + name, DateTime.Now.ToString());
        string str = PlayerPrefs.GetString("time" + name);
        print("Save: " + str);
    }

    private void ReadTime()
    {
        string str = PlayerPrefs.GetString("time" + name);
        // With no stored play time the level is ready at once.
        if (str == string.Empty)
        {
            CanPlay = true;
            txtUnlock.gameObject.SetActive(false);
            return;
        }
        double elapsedSeconds = (DateTime.Now - Convert.ToDateTime(str)).TotalSeconds;
        print(elapsedSeconds);

        if (elapsedSeconds >= 600)
        {
            CanPlay = true;
            txtUnlock.gameObject.SetActive(false);
            return;
        }
        else
        {
            // Whole seconds left of the 600-second wait: a play 240 seconds ago leaves 360, which
            // Update shows as 06:00.
            countDownTime = 600 - (int)elapsedSeconds;
            CanPlay = false;
            txtUnlock.gameObject.SetActive(true);
        }
    }
}
