/*
 * Runs the popup that confirms leaving a stage. There are two paid exits: OK halves energy and
 * base HP, and the gold option spends one gold. Both exits then save, shrink the panel and load
 * the menu scene. Cancel only shrinks and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmAbortMenu : PopupMenu {
    public RectTransform fgRect;
    public GameObject btOneGold;
    DefendBaseManager defendBaseManager;

    protected override void Start() {
        base.Start();

        var userData = UserData.ReadData();
        // With no gold, the gold button is dimmed and stops receiving raycasts, so OnOkGoldClick
        // cannot be tapped.
        if (userData.Gold == 0) {
            var imgComp = btOneGold.GetComponent<Image>();
            imgComp.color = new Color(1, 1, 1, 0.2f);
            imgComp.raycastTarget = false;
        }

        this.defendBaseManager = DefendBaseManager.Instance;
    }

    public void OnOkClick() {
        this.defendBaseManager.CurrentEnergy /= 2;
        // Integer halving rounds down; for example, 75 HP becomes 37.
        this.defendBaseManager.defendBaseLevel.CurrentHP /= 2;
        this.MoveToMenu();
    }

    public void OnOkGoldClick() {
        UserData.ReadData().Gold--;
        this.MoveToMenu();
    }

    private void MoveToMenu() {
        UserData.BreakOutStage = 2;
        LeanTween.cancelAll();
        // LeanTween.cancelAll runs first. The close tween then ignores time scale so it still
        // plays while the game is paused, and timeScale is restored only after the scene load is
        // requested.
        LeanTween.scale(this.fgRect, Vector2.zero, 0.4f).setOnComplete(() => {
            UnityEngine.SceneManagement.SceneManager.LoadScene((int)Scenes.MENU);
            Time.timeScale = 1;
        }).setIgnoreTimeScale(true);

        // The save happens at once, before the shrink tween finishes and the scene changes.
        this.defendBaseManager.SaveCurrentUserData();
    }

    public void OnCancelClick() {
        // topPopupLevel is decremented before the closing animation begins.
        topPopupLevel--;
        LeanTween.scale(this.fgRect, Vector2.zero, 0.4f).setOnComplete(() => {
            Destroy(this.gameObject);
        }).setIgnoreTimeScale(true);
    }
}
