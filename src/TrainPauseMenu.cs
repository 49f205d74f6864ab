/*
 * Handles the pause popup's buttons. Continue hides the popup and restarts the train's main shot.
 * Abort records a break-out stage, shrinks the popup, and then loads the menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//=====================TrainPauseMenu===========================//
public class TrainPauseMenu : PopupMenu{
    

    //=====================Start of Buttons Event===========================//
    public void OnContinue(){
        Hide();
        TrainManager.Instance.StartMainShot();
    }
    public void OnAbortMission(){
        UserData.BreakOutStage = 2;
        // Every running tween is cancelled first, so none of them outlive the scene change.
        LeanTween.cancelAll();
        LeanTween.scale(forgroundGO.GetComponent<RectTransform>(), Vector2.zero,.4f).setOnComplete(()=>{                     
            SceneManager.LoadScene((int)Scenes.MENU);
            // Time.timeScale is put back to 1, and the tween above ignores time scale so it still
            // plays when time is stopped.
            Time.timeScale = 1; 

        }).setIgnoreTimeScale(true);

        
    }
}
