/*
 * Transitional scene that brings up the saloon. On its first Update it starts an additive async
 * load of SaloonScene and applies the navigation target of any pending notification. It then polls
 * every frame until the load is done and the saloon reports itself prepared. At that point it
 * highlights characters, enables the saloon camera and destroys itself. The static instance points
 * to the live object while it exists.
 */
using UnityEngine;
using System.Collections;
using System;

class PreSaloonScene : HN3DScene {
	
	private AsyncOperation saloonLoading;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no PreSaloonScene exists.
	/// </summary>
	public static PreSaloonScene instance;

    string lastLevel = String.Empty;
    public string LastLevel {
        get {
            return lastLevel;
        }
    }

    public override void Awake() {
    	base.Awake();
        instance = this;
    }

    void OnDestroy() {
        instance = null;
    }

    void Start() {
        ChallengeAudioController.instance.Stop();

        if (LoadingProgress.instance != null) {
            Destroy(LoadingProgress.instance.gameObject);
        }
    }

    void OnLevelWasLoaded(int levelNum) {
        // The previous level is recorded only when the level just loaded is this scene.
        if (AppController.levelNames[levelNum] == "PreSaloonScene") {
            lastLevel = AppController.instance.lastLevel;
        }
    }

    void Update()
    {
    	// The null check makes the load and the notification handling run only once.
    	if (saloonLoading == null)
    	{
    		saloonLoading = HNSceneManager.instance.LoadLevelAdditiveAsync("SaloonScene");
    		
    		Hashtable notificationData = HNToolsController.NotificationData;
    		if (notificationData != null) {
    			string sceneName = null;
    			string pageName = null;
    			APNS_TYPE type;
    			NotificationHandler.ExtractNavigationParameters(notificationData, out type, out sceneName, out pageName);
                LogSystem.LogClickedNotification(type);
    			// Only notifications that target SaloonScene set the saloon's default page and
    			// data; others are only logged here.
    			if (sceneName == "SaloonScene") {
    				SaloonBaseScene.defaultOpenGUIPageName = pageName;
    				SaloonBaseScene.defaultOpenGUIPageData = notificationData;
    			}
    		}
    	}
        // Both conditions are needed: a finished load is not enough until SaloonScene.instance
        // exists and reports that it is prepared.
        if (saloonLoading != null && saloonLoading.isDone && IsSaloonReadyToShow())
        {
            SceneFadingOut();
        }
    }

    bool IsSaloonReadyToShow() {
        if (SaloonScene.instance) {
            return SaloonScene.instance.IsScenePrepared();
        }
        return false;
    }


    void SceneFadingOut()
    {
        SaloonCharacterManager.HighlightCharacter();

        if (SaloonScene.instance) {
            // Layer 0 is Unity's Default layer.
            SaloonScene.instance.charactersRoot.SetCharactersLayer(0);
            SaloonScene.instance.mainCamera.enabled = true;
        }

        // Destroying this object runs OnDestroy, which clears instance.
        Destroy(this.gameObject);
    }
}
