/*
 * Starts the gameplay tutorials when the scene starts. Start logs tutorial-begin analytics for
 * stage 1, then starts a coroutine that keeps energy and HP above floors unless the state is
 * RotateTutorial. It then picks which tutorial to run from the stage and event selection and from
 * PlayerPrefs flags. Each chosen tutorial is the Menu/Tutorial prefab, placed under the gameplay
 * menu's parent and started through its TutorialManager. OnDestroy logs the matching end event.
 */
using System.Collections;
using UnityEngine;

public class TutorialLoader : MonoBehaviour {

    public TutorialManager.TutorialState state;
    public float delay;

    void Start() {
        var myData = UserData.ReadData();

        //Game tutorial begin analytics
        if (UserData.StageSelect == 1) {
            FireBaseAllHelper.Instance.AnalyticsBeginTutorial(UserData.EventSelect);
            #region GoogleAnalyticsV4
            GoogleAnalyticsV4.instance.LogScreen("Tutorial-GamePlay" + UserData.EventSelect);
            #endregion
        }

        // The rotate tutorial runs without the HP and energy floor.
        if (state != TutorialManager.TutorialState.RotateTutorial) {
            StartCoroutine(CheckHPAndEnergy());
        }

        myData.TutorialGamePlayState = 10;

        //Rotate
        if (UserData.StageSelect == 0 && UserData.EventSelect == 1) {
            var tutorial = Instantiate(Resources.Load("Menu/Tutorial") as GameObject, GamePlayMenuController.Instance.transform.parent, false);
            var tutorialManager = tutorial.GetComponent<TutorialManager>();
            tutorialManager.StartRotateTutorial();
        }

        //MainShot
        if (UserData.StageSelect == 1 && UserData.EventSelect == 1 && PlayerPrefs.GetInt("ShotTutorial", 0) == 0) {
            var tutorial = Instantiate(Resources.Load("Menu/Tutorial") as GameObject, GamePlayMenuController.Instance.transform.parent, false);
            var tutorialManager = tutorial.GetComponent<TutorialManager>();
            tutorialManager.StartMainShotTutorial();
            PlayerPrefs.SetInt("ShotTutorial", 1);
        }

        //Cannon
        if (PlayerPrefs.GetInt("CannonTutorial", 0) == 0 && UserData.EventSelect == 3) {
            // The cannon is unlocked at level 1 and saved before the tutorial, so there is a
            // weapon to demonstrate. string.Format("{0},{1}", true, 1) stores "True,1" under the
            // Cannon key.
            UserData.ReadData().CanonLevel = 1;
            UserData.SaveData();
            PlayerPrefs.SetString("Cannon", string.Format("{0},{1}", true, 1));
            var cannonTutorial = Instantiate(Resources.Load("Menu/Tutorial") as GameObject, GamePlayMenuController.Instance.transform.parent, false);
            var cannonTutorialManager = cannonTutorial.GetComponent<TutorialManager>();
            cannonTutorialManager.StartCannonShotTutorial();
            PlayerPrefs.SetInt("CannonTutorial", 1);
        }

        //Missile
        if (PlayerPrefs.GetInt("MissileTutorial", 0) == 0 && UserData.EventSelect == 6) {
            // This mirrors the cannon branch for event 6, granting missile level 1 and storing
            // "True,1" under Missile.
            UserData.ReadData().MissileLevel = 1;
            UserData.SaveData();
            PlayerPrefs.SetString("Missile", string.Format("{0},{1}", true, 1));
            var missileTutorial = Instantiate(Resources.Load("Menu/Tutorial") as GameObject, GamePlayMenuController.Instance.transform.parent, false);
            var missileTutorialManager = missileTutorial.GetComponent<TutorialManager>();
            missileTutorialManager.StartMissileShotTutorial();
            PlayerPrefs.SetInt("MissileTutorial", 1);
        }
    }

    void OnDestroy() {
        //Game tutorial quit analytics
        try {
            FireBaseAllHelper.Instance.AnalyticsEndTutorial(UserData.EventSelect);
        } catch (System.Exception) {
        }
    }

    /// <summary>
    /// Once per second, energy below 7500 is raised to 7500 and HP below 1300 to 1300; higher
    /// values are left alone. For example, HP 900 becomes 1300 and HP 2000 stays. The manager and
    /// level are fetched once, and the loop runs until the coroutine stops with this component.
    /// </summary>
    IEnumerator CheckHPAndEnergy() {
        var waitCheck = new WaitForSeconds(1);
        var defendBaseManager = DefendBaseManager.Instance;
        var defendBaseLevel = defendBaseManager.defendBaseLevel;

        while (true) {
            yield return waitCheck;
            if (defendBaseManager.CurrentEnergy < 7500) {
                defendBaseManager.CurrentEnergy = 7500;
            }
            if (defendBaseLevel.CurrentHP < 1300) {
                defendBaseLevel.CurrentHP = 1300;
            }
        }
    }
}
