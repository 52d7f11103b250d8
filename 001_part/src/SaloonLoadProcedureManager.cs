/*
 * Runs the steps that follow loading the saloon in a fixed order: comic, queued alert dialogs,
 * daily surprise, account page, then starting the saloon. Each Try step returns true when it
 * opened something, and most of them also force the player busy and switch state. Update then
 * polls that state until the screen closes and resumes the chain from the following step.
 * BeginSaloon sets NORMAL, which Update ignores, so the chain finishes once.
 */
using UnityEngine;

public class SaloonLoadProcedureManager : MonoBehaviour {
    public enum State {
        PREPARING,
        COMICING,
        ALERTING,
        DAILYSURPRISING,
        NORMAL,
    }
    
    State state;
    
    public void Awake() {
        // Marks login as finished as soon as the component wakes, before any step runs.
        UserContext.instance.isLoginFinished = true;
    }
    
    public void Update() {
        switch(state) {
        case State.PREPARING:
            UpdatePreparing();
            break;
        case State.ALERTING:
            UpdateAlerting();
            break;
        case State.DAILYSURPRISING:
            UpdateDailySurprising();
            break;
        default:
            break;
        }
    }
    
    private void UpdatePreparing() {
        if (TryToShowComic())
            return;
            
        if (TryToAlert())
            return;
            
        if (TryToShowDailySurprise())
            return;
        
        if (TryToGoSSO())
            return;
        
        BeginSaloon();
    }
    
    private void UpdateAlerting() {
        // Waits while any alert is on screen, then continues from the daily surprise, skipping the
        // comic and alert steps.
        if (AlertDialogModule.Alerting)
            return;
            
        if (TryToShowDailySurprise())
            return;
        
        if (TryToGoSSO())
            return;
        
        BeginSaloon();
    }
    
    private void UpdateDailySurprising() {
        // The daily surprise counts as closed once its scene instance is gone.
        if (DailySurpriseScene.instance != null)
            return;
            
        if (TryToGoSSO())
            return;
            
        BeginSaloon();
    }
    
    private void BeginSaloon() {
        if (SaloonScene.instance)
            SaloonScene.instance.Begin();
        SaloonAudioController.instance.PlayStreetNoise();
        state = State.NORMAL;
    }
    
    private bool TryToAlert() {
        // Alerts the saloon dialog and clears it so later passes do not show it again, then pops
        // delayed dialogs; the step takes over only when one of them is on screen.
        AlertDialogModule.Alert(UserContext.instance.dialogToShowInSaloon);
        UserContext.instance.dialogToShowInSaloon = null;
        AlertDialogModule.PopupDelayedDialogs();
        
        if (AlertDialogModule.Alerting) {
            HNPlayerStateManager.ForceBusy = true;
            state = State.ALERTING;
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Comic close callback: runs the alert step after the comic.
    /// </summary>
    private void TryToAlertCallback(string param) {
       TryToAlert();
    }
    
    private bool TryToGoSSO() {
        // Opens the account page's home situation when character info has been saved and the
        // session is anonymous.
        if (UserContext.instance.saveCharacterInfo != null && AccountUtils.HaveAnonymousSession()) {
            AccountManageScene.Open(AccountUtils.SITUATION.HOME_PAGE);
            
            return true;
        }
        return false;
    }
    
    private bool TryToShowDailySurprise() {
        if (UserContext.instance.afterOnePlay && UserContext.instance.dailySurpriseItem != null) {
            DailySurpriseScene.OpenScene(HNSceneManager.SCENE_TRANSITION.FADE, false);
            HNPlayerStateManager.ForceBusy = true;
            state = State.DAILYSURPRISING;
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// For the one slug handled, a tutorial stage is logged but the page type stays INVALID, so no
    /// comic opens and the step returns false, as it also does for any other slug or when no dialog
    /// is set.
    /// </summary>
    private bool TryToShowComic() {
        if (UserContext.instance.dialogToShowInSaloon != null) {
            PAGE_TYPE type = PAGE_TYPE.INVALID;
            
            switch (UserContext.instance.dialogToShowInSaloon.Slug) {
            case "review-in-itune-first-time":
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUTORIALSTAGE_07_DEVELOP_REVIEW,
                                           LogSystem.TUTORIAL_SUBSTAGE.DEVELOP_REVIEW_01_AUTOMATIC,
                                           LogSystem.TUTORIAL_ACTION.SHOW_COMIC,
                                           LogSystem.TUTORIAL_CLICK_TYPE.NORMAL, false);
                
                type = PAGE_TYPE.INVALID;
                
                break;
            default:
                break;
            }
            
            if (type != PAGE_TYPE.INVALID) {
                ComicScene.OpenScene(type, true, TryToAlertCallback);
                HNPlayerStateManager.ForceBusy = true;
                state = State.COMICING;
                return true;
            }
            
            return false;
        }
        
        return false;
    }
}
