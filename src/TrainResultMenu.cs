/*
 * Turns the train's final height into item rewards. Start reads the distance, shows it, and counts
 * HP and EN items against fixed thresholds. The main-menu button adds those counts to the saved
 * user data and then loads the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class TrainResultMenu : PopupMenu
{
    // ui
    public TextMeshProUGUI textHP25;
    public TextMeshProUGUI textHP50;
    public TextMeshProUGUI textEN25;
    public TextMeshProUGUI textEN50;
    public TextMeshProUGUI textDistance;
    //
    private int hp25; private int en25; private int hp50; private int en50;
    protected override void Start() {
        base.Start();
        CanculateReward();
    }
    /// <summary>
    /// Each threshold passed adds one item. For example, a distance of 25 gives EN25 1, HP25 1 and
    /// HP50 1. Anything above 38 gives 2 of each.
    /// </summary>
    private void CanculateReward() {
        var distance = TrainManager.Instance.Transform.position.y;
        textDistance.text = distance.ToString();
        if (distance > 15f) {
            en25++;
        }

        if (distance > 20f) {
            hp25++;
        }

        if (distance > 23f) {
            hp50++;
        }

        if (distance > 27f) {
            en50++;
        }

        if (distance > 30f) {
            en25++;
        }

        if (distance > 32f) {
            hp25++;
        }

        if (distance > 35f) {
            hp50++;
        }

        if (distance > 38f) {
            en50++;
        }

        textHP25.text = hp25.ToString();
        textHP50.text = hp50.ToString();
        textEN25.text = en25.ToString();
        textEN50.text = en50.ToString();
    }

    public void OnMainMenuClick() {
        // The counts are worked out once in Start, so each click adds them to freshly read data
        // before saving.
        var user = UserData.ReadData();
        user.HP25 = user.HP25+ hp25;
        user.HP50 += hp50;
        user.EN25 = user.EN25 + en25;
        user.EN50 += en50;
        // SAVE
        UserData.SaveData(user);
        SceneManager.LoadScene((int)Scenes.MENU);
    }
}
