/*
 * Plays a scripted dialogue over the battle. Each entry slides the panel in, types its text and
 * then freezes time until the player clicks. On each click, OnClick either advances to the next
 * enum value or takes a branch. The OrderDefend branch starts the fight and launches CheckHP,
 * which later triggers the Air1 and Lose1 lines. Finishing Lose3 resets the save and returns to
 * the menu.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;

public class ConversationMNG : MonoBehaviour {
    public TextMeshProUGUI titleText;
    public TMPAutoText contentText;
    public RectTransform fg;

    RectTransform mRectTransform;

    DefendBaseLevel defendBaseLevel;

    /// <summary>
    /// The dialogue advances by incrementing this int, so the declared enum order is the playback
    /// order: WEnemiAppear through OrderDefend, then Air1 to Air2, then Lose1 to Lose3.
    /// </summary>
    int currentConversationIndex;

    public enum ConversationIndex {
        WEnemiAppear, R_WEnemiAppear,
        WAmount, R_Amount,
        OrderDefend, None,
        Air1, Air2, Lose1, Lose2, Lose3
    }


    public Dictionary<ConversationIndex, string> conversationDict = new Dictionary<ConversationIndex, string>();

    private void Awake() {
        this.mRectTransform = this.fg;
    }

    private void Start() {
        GamePlayMenuController.Instance.pauseButton.SetActive(false);
        this.InitConversationDic();

        this.Show(ConversationIndex.WEnemiAppear);
    }

    private void InitConversationDic() {
        // Each entry has the form side#speaker#text, where side 0 aligns the title left and any
        // other value aligns it right. Splitting on '#' means the text itself cannot contain '#'.
        conversationDict.Add(ConversationIndex.WEnemiAppear, "0#Sergeant John#Sir!A lot of enemies approaching detected");
        conversationDict.Add(ConversationIndex.R_WEnemiAppear, "1#Major Q#Don't worry, we are always ready");

        conversationDict.Add(ConversationIndex.WAmount, "0#Sergeant John#But this time it seems very strong");
        conversationDict.Add(ConversationIndex.R_Amount, "1#Major Q#You think our base is weak?");

        conversationDict.Add(ConversationIndex.OrderDefend, "1#Major Q#We will win as last battle, get ready!");

        conversationDict.Add(ConversationIndex.Air1, "0#Sergeant John#Sir! Enemy's Air force are comming \n But our main missile system is not working right now.\n I'm afraid that we cannot against");
        conversationDict.Add(ConversationIndex.Air2, "1#Major Q#Focus, They come so unforeseenly, we will fight at the end!");

        conversationDict.Add(ConversationIndex.Lose1, "1#Major Q#We were too subjective in this battle");
        conversationDict.Add(ConversationIndex.Lose2, "1#Major Q#We need to withdrew to excape tunnel, right now!");
        conversationDict.Add(ConversationIndex.Lose3, "1#Major Q#We will train new base much better");
    }

    public void Show(string title, string content) {
        this.titleText.text = title;
        this.contentText.PlayText(content, TextAppearType.Word);
    }

    void Update() {
        // Pressing K performs the same reset as finishing Lose3: it saves default user data and
        // loads the menu.
        if (Input.GetKeyDown(KeyCode.K)) {
            LeanTween.cancelAll();
            Time.timeScale = 1;
            GameTutorial.State = TutorialState.Demo;
            var newData = UserData.DefaultUserData();
            UserData.SaveData(newData);
            UnityEngine.SceneManagement.SceneManager.LoadScene((int)Scenes.MENU);
        }
    }

    private void Show(ConversationIndex index) {
        // Clicks are blocked from the start of the slide-in until typing completes. The index and
        // text are applied only when the 0.5s slide finishes.
        canClick = false;
        LeanTween.moveY(mRectTransform, 50, 0.5f).setOnComplete(() => {
            this.currentConversationIndex = (int)index;
            var content = conversationDict[index];
            string[] parts = content.Split(new char[] { '#' });
            var side = int.Parse(parts[0]);
            if (side == 0) {
                this.titleText.alignment = TextAlignmentOptions.TopLeft;
            } else {
                this.titleText.alignment = TextAlignmentOptions.TopRight;
            }
            this.titleText.text = parts[1];
            this.contentText.PlayText(parts[2], TextAppearType.Word);
            this.contentText.OnComplete = () => {
                SoundController.Instance.StopMainGunSFX();
                // Freezing time holds the game on this line; OnClick sets timeScale back to 1.
                Time.timeScale = 0;
                this.canClick = true;
            };
        });
    }

    bool canClick = true;
    public void OnClick() {
        if (!canClick)
            return;

        Time.timeScale = 1;

        // Lose3 is checked before Hide because it leaves the scene instead of advancing.
        if (this.currentConversationIndex == (int)ConversationIndex.Lose3) {
            GameTutorial.State = TutorialState.Demo;

            LeanTween.cancelAll();

            var newData = UserData.DefaultUserData();
            UserData.SaveData(newData);
            UnityEngine.SceneManagement.SceneManager.LoadScene((int)Scenes.MENU);
            return;
        }

        this.Hide();
        // After Air2 the panel just hides, and CheckHP keeps watching for defeat.
        if (this.currentConversationIndex == (int)ConversationIndex.Air2) {
            SoundController.Instance.PlayMainGunSFX(7);
            return;
        } else if (this.currentConversationIndex == (int)ConversationIndex.OrderDefend) {
            AttackerSpawner.Instance.SetPauserSpawn(false);
            var mainGun = DefendBaseManager.Instance.defendBaseLevel.canonGun;
            mainGun.isUnFollowMouse = true;
            DefendBaseManager.Instance.StartMainShot();
            var cAutoFire = mainGun.gameObject.AddComponent<CannonAutoFire>();
            TutorialLoader tutorialLoader = GamePlayMenuController.Instance.gameObject.AddComponent<TutorialLoader>();
            tutorialLoader.state = TutorialManager.TutorialState.RotateTutorial;

            // Set to None so the index no longer matches OrderDefend; CheckHP later reassigns it
            // through Show(Air1).
            this.currentConversationIndex = (int)ConversationIndex.None;

            defendBaseLevel = DefendBaseManager.Instance.defendBaseLevel;

            SoundController.Instance.ConfigSFXMainGun(7);

            StartCoroutine(CheckHP());
            return;
        }

        // The 0.8s delay lets the 0.5s hide tween finish before the next line slides in.
        LeanTween.delayedCall(0.8f, () => {
            this.currentConversationIndex++;
            this.Show((ConversationIndex)this.currentConversationIndex);
        });
    }

    private IEnumerator CheckHP() {
        GameManager.Instance.SetShoudShowResult(false);
        WaitForSeconds waitCheckHP = new WaitForSeconds(1);

        // Counts seconds of scaled time, so counting stops while dialogue has timeScale at 0. Air1
        // appears on the 41st tick. Setting int.MinValue then keeps the count from passing 40
        // again.
        var countTime = 0;

        while (true) {
            yield return waitCheckHP;
            countTime++;
            if (countTime > 40) {
                this.Show(ConversationIndex.Air1);
                countTime = int.MinValue;
            }

            // Checked once per second; on defeat it stops every BaseGunAuto under
            // DefendBaseManager, shows Lose1 and ends the coroutine.
            if (this.defendBaseLevel.CurrentHP <= 0) {

                BaseGunAuto[] baseGunAutos = DefendBaseManager.Instance.GetComponentsInChildren<BaseGunAuto>();
                foreach (BaseGunAuto baseGun in baseGunAutos) {
                    baseGun.StopShotAuto();
                }

                this.Show(ConversationIndex.Lose1);
                break;
            }
        }
    }

    public void Hide() {
        this.canClick = false;
        // The text is cleared only after the panel has slid out of view.
        LeanTween.moveY(this.mRectTransform, -80, 0.5f).setOnComplete(() => {
            this.titleText.text = string.Empty;
            this.contentText.text = string.Empty;
        });
    }
}
