/*
 * Shows the local player's name, level, bounty, money, wampum and energy in a HUD tab, handing all
 * drawing to the MyDetailTabViewController obtained by casting the inherited viewController. Open
 * instantiates the prefab and copies the saloon flag into both the tab and its controller before
 * Start runs. Start then drops the top bar outside the saloon and locks the store and energy
 * buttons during the early tutorial, and a tutorial-complete listener unlocks them later. Each
 * enabled Update pushes UserContext data to the controller once at first and afterwards only when
 * needsUpdate is raised. The tap handlers check tutorial step, current scene and EnableTouch
 * before opening the detail, purchase or store scenes.
 */
using UnityEngine;

public class MyDetailTab : HNNGUIiHud
{
        
        /// <summary>
        /// Set after the first unconditional Refresh; later refreshes wait for
        /// UserContext.needsUpdate.
        /// </summary>
        bool isInited;
        /// <summary>
        /// Assigned by Open right after instantiation; Start reads it, so a tab created without
        /// Open keeps false and loses its top bar.
        /// </summary>
        bool inSaloon = false;
        bool shouldResponse = true;
        /// <summary>
        /// Checked by every tap handler; when false, taps on the tab do nothing.
        /// </summary>
        public bool EnableTouch = true;

        /// <summary>
        /// Forwards to the controller's field, which invokes the callback once when a reward
        /// animation finishes and then clears it.
        /// </summary>
        public RewardAnimController.OnAnimFinished collectAnimCallback
        {
            set
            {
                (viewController as MyDetailTabViewController).collectAnimCallback = value;
            }
            get
            {
                return (viewController as MyDetailTabViewController).collectAnimCallback;
            }
        }

        public void Start()
        {
            Messenger.MarkAsPermanent(MessengerEventType.TUTORIAL_COMPLETE_EVENT);
            // The listener is removed again in OnDestroy.
            Messenger.AddListener(MessengerEventType.TUTORIAL_COMPLETE_EVENT, OnTutorialComplete);
            if (!inSaloon)
            {
                (viewController as MyDetailTabViewController).RemoveTopBar();
            }

            // Below fixed step 16 of an unfinished tutorial both buttons start locked, e.g. step
            // 10 locks them while step 16 or a finished tutorial leaves them unlocked.
            if (!TutorialUtils.FixedStepsFinished && TutorialUtils.CurrentFixedStep < 16)
            {
                shouldResponse = false;
                LockStoreButton(true);
                LockEnergyButton(true);
            }
            else
            {
                LockStoreButton(false);
                LockEnergyButton(false);
            }

            if (HNSceneManager.instance.currentScene is DuelResult) {
            }
        }

        public override void OnDestroy(){
            // Unregisters so the message no longer reaches a destroyed tab.
            Messenger.RemoveListener(MessengerEventType.TUTORIAL_COMPLETE_EVENT, OnTutorialComplete);
            base.OnDestroy();
        }


        //react to this particular message to unlock the store&energy button
        void OnTutorialComplete(){
            LockStoreButton(false);
            LockEnergyButton(false);
        }

        public void LockStoreButton(bool needLock){
            (viewController as MyDetailTabViewController).LockStoreButton(needLock);
        }

        void LockEnergyButton(bool needLock){
            (viewController as MyDetailTabViewController).LockEnergyButton(needLock);
        }

        public void Update()
        {
            if (!isEnabled) return;
            UpdateMyDetailTab();
        }

        /// <summary>
        /// Fills the view with a placeholder player (level 1, zero currencies, 10/10 energy) for
        /// use when no user data is available.
        /// </summary>
        public void DisplayDefaults() 
        {
            HNPlayer player = new HNPlayer();
            player.Name = string.Empty;
            player.Level =1;
            player.Wampum = 0;
            player.Money = 0;
            player.Bounty = 0;
            player.Energy = 10;
            player.Max_energy = 10;
            (viewController as MyDetailTabViewController).Refresh(player);
        }

        /// <summary>
        /// Does nothing until UserContext exists; the first call always refreshes, later calls only
        /// when needsUpdate is set, and each such refresh clears that flag.
        /// </summary>
        public void UpdateMyDetailTab(){
            if(UserContext.instance == null) return;

            MyDetailTabViewController viewController = this.viewController as MyDetailTabViewController;
            if (isInited)
            {
                if (UserContext.instance.needsUpdate)
                {
                    viewController.Refresh(UserContext.instance.me);
                    UserContext.instance.needsUpdate = false;
                }
            }
            else
            {
                viewController.Refresh(UserContext.instance.me);
                isInited = true;
            }

        }

        public void OnPersonalDetail(GameObject go) {
            // Taps are ignored up to fixed step 26, while a DailySurpriseScene exists, inside a
            // MissionScene, or when touch is disabled.
            if(TutorialUtils.CurrentFixedStep <= 26) return;

            if(DailySurpriseScene.instance) return;

            if(HNSceneManager.instance.currentScene is MissionScene) return;

        	if(!EnableTouch) return;

            Enable = false;
            // In the saloon the saloon scene handles the switch and tutorial tap; elsewhere the
            // detail scene is opened with a level load.
            if (SaloonScene.instance)
            {
                SaloonScene.instance.GoToMyDetailScene();
                SaloonScene.instance.ProcessTutorialWhenTap("ui");
            }
            else
            {
                MyDetailScene me = MyDetailScene.Open(HNSceneManager.SCENE_TRANSITION.LOAD_LEVEL);
            }

			// Closes a store that is open so it does not stay on top of the new scene.
			if(StoreScene.instance != null) StoreScene.instance.OnCloseBtn();
        }

        public void OnGetMoreWampum(GameObject go)
        {
            // Same gates as the detail tap, without the daily surprise check.
            if(TutorialUtils.CurrentFixedStep <= 26) return;

            if (HNSceneManager.instance.currentScene is MissionScene) return;

            if (!EnableTouch) return;

            Enable = false;
            SaloonScene.instance.ProcessTutorialWhenTap("ui");
            PurchaseScene.Open(false);
			
			if(StoreScene.instance != null) StoreScene.instance.OnCloseBtn();
        }

        public void OnStore(GameObject go) {
            // Steps 23 and 26 always block the store; the next check also blocks every step up to
            // 23 except 16, so step 16 passes, step 20 is blocked and step 24 passes.
            if(TutorialUtils.CurrentFixedStep == 26 || TutorialUtils.CurrentFixedStep == 23) return;

            if(!EnableTouch) return;

			// hack
            if(TutorialUtils.CurrentFixedStep <= 23 && TutorialUtils.currentFixedStep != 16) return;

			if (HNSceneManager.instance.currentScene is MissionScene) return;
			
            // Waits until a current saloon scene reports itself prepared.
            if(HNSceneManager.instance.currentScene is SaloonScene && (HNSceneManager.instance.currentScene as SaloonScene).IsScenePrepared() == false ){
                return;
            }

            HNDebug.Log("inSaloon=" + inSaloon + ", (DuelContext.instance==null)=" + (DuelContext.instance == null));
            Enable = false;
            LockStoreButton(false);
            SaloonScene.instance.ProcessTutorialWhenTap("ui");

            // At step 16 the store tap is the tutorial action itself, so the step is advanced and
            // logged before the store opens.
            if(TutorialUtils.CurrentFixedStep == 16){
                TutorialUtils.GoToNextFixedStep();
                LogSystem.LogTutorialStage(LogSystem.TUTORIAL_STAGE.TUT16_STORE, LogSystem.TUTORIAL_SUBSTAGE.STORE_OPENED, LogSystem.TUTORIAL_ACTION.BUTTON_CLICK, LogSystem.TUTORIAL_CLICK_TYPE.TAP);
            }
            StoreScene.Open();
        }

        public void OnEnergy(GameObject go){

            // Only EnableTouch is checked; the store opens directly on the energy refill page.
            if(!EnableTouch) return;

            SaloonScene.instance.ProcessTutorialWhenTap("ui");
            StoreScene.Open("general-store-popup?slug=energy_refill");
        }

        /// <summary>
        /// Handles taps on a lock overlay: the name of the overlay's parent picks the
        /// locked-feature prompt, and any other name or no parent does nothing.
        /// </summary>
        public void OnLock(GameObject go)
        {
            if (go.transform.parent == null) return;
            string parentName = go.transform.parent.name;
            if (parentName == "StoreButton")
            {
                TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.STORE_BUTTON);
            }
            else if (parentName == "EnergyButton")
            {
                TutorialUtils.PromptLockedFeature(TutorialUtils.LOCKED_BUTTONS.ENERGY_BUTTON);
            }
        }

        /// <summary>
        /// Loads the "NGUI/MyDetailTab" resource; inSaloon defaults to true and must be set before
        /// Start, which reads it here and in the controller.
        /// </summary>
        public static MyDetailTab Open(bool inSaloon = true)
        {
            GameObject prefab = Instantiate(Resources.Load("NGUI/MyDetailTab")) as GameObject;
            MyDetailTab tab = prefab.GetComponent<MyDetailTab>();
            tab.inSaloon = inSaloon;
            (tab.viewController as MyDetailTabViewController).inSaloon = inSaloon;

            return tab;
        }

        public void RefreshAppearance()
        {
            MyDetailTabViewController c = (this.viewController as MyDetailTabViewController);
            if(c != null)
            {
                c.RefreshAppearance();
            }
        }

        // to avoid refresh other stuffs after wampum changes
        public void RefreshMoneyAndWampum() {
            MyDetailTabViewController c = (this.viewController as MyDetailTabViewController);
            // Skips quietly while the controller or the user data is not available.
            if(c != null && UserContext.instance != null && UserContext.instance.me != null)
            {
                c.RefreshMoneyAndWampum(UserContext.instance.me.Money, UserContext.instance.me.Wampum);
            }
        }

}
