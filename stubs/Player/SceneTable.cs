// The host's part (stand-in for Unity's player): the build's scene table, each level with the
// MonoBehaviours its root object carries (the level's script, and its view where the script
// uses one of its own), in build order (AppController.levelNames), then the levels the game
// loads by name outside that list, and the values a level file saves on its root's behaviours
// where the code shows them. The behaviours are named, as some of them are internal to the
// game's assembly.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class SceneTable
{
	public static void Register()
	{
		Level("LoadingScene", "ObbDownloaderControllor");
		// The name input's hud, on the NGUI overlay's layer, carries its view, which is not named after it (SignUp2DScene.cs:46
		// uses it as SignUp2DViewController), with the confirm button whose collider it listens to (SignUp2DViewController.cs:24, 78).
		Level("SignUpScene", root => NameHud(root.GetComponent<SignUp3DScene>().guiHud.gameObject), "SignUp3DScene");
		// The saloon's main camera with its controller: SaloonScene.Start (SaloonScene.cs:230) uses SaloonCameraController.instance.
		Level("SaloonScene", SaloonCamera, "SaloonSceneManager");
		// Base scenes: a challenge is taken only while the scene is enabled (WildcatScene.cs:244), which its place on the stack gives.
		Level("WildcatScene", BaseScene, "WildcatScene");
		Level("ChallengeScene", ChallengeButtons, "ChallengeScene");
		Level("HolsterScene", "HolsterScene");
		Level("DuelScene", "DuelManager");
		Level("DuelSceneHK", "DuelManager");
		Level("DuelSceneLA", "DuelManager");
		Level("DuelScene1920s", "DuelManager");
		Level("DuelSceneBikers", "DuelManager");
		Level("DuelSceneMerc", "DuelManager");
		// The store is a base scene, on the scene stack as StoreScene.Open finds it (StoreScene.cs:1788), and its view
		// is the level root's StoreViewController (StoreScene.cs:92).
		Level("StoreScene", Store, "StoreScene", "StoreViewController");
		Level("PreSaloonScene", "PreSaloonScene");
		// A base scene: on the scene stack from its Awake (HNScene.Awake), as AccountManageScene.IsTopScene expects.
		Level("AccountManageScene", BaseScene, "AccountManageScene", "SplashPageController");
		// The debug screen's edit popup shows the value in its text field's label (DebugGuiPopupViewController.cs:33).
		Level("DebugScene", root => {
			UIInput input = root.GetComponent<DebugGui>().debugGuiPopup.GetComponent<DebugGuiPopupViewController>().popupInput;
			input.label = input.gameObject.AddComponent<UILabel>();
		}, "DebugGui");
		// A base scene: the back key reaches its OnBack as the scene stack's current scene (HardwareInputHandler.cs:24).
		Level("InstructionsScene", BaseScene, "InstructionsScene");
		// A base scene, as the saloon's (CityScene.BeginCoroutine blocks HNSceneManager's currentScene); its top bar, a hud, holds
		// a view (HNNGUIiHud.Enable sets viewController.ShouldResponse), in the level and in its prefab (CityTopBar.Open).
		Level("CityScene", root => { BaseScene(root); HudView(root.GetComponent<CityScene>().cityTopBar.gameObject); }, "CityScene");
		EngineHost.RegisterPrefab("NGUI/MyCity/CityTopBar", HudView);
		// The city's dialogs hold the buttons their OnClick tells by name (TakingBuildings_newController.cs:546).
		EngineHost.RegisterPrefab("NGUI/MyCity/TakingBuildings_new", prefab => Buttons(prefab, "CloseButton", "InstantButton", "UpgradeButton"));
		EngineHost.RegisterPrefab("NGUI/MyCity/UpgradeBuiding", prefab => Buttons(prefab, "CloseButton", "InstantButton", "UpgradeButton")); // UpgradeBuidingController.cs:575
		EngineHost.RegisterPrefab("NGUI/MyCity/Bar", prefab => Buttons(prefab, "CloseButton", "FinishButton")); // BarController.cs:412
		EngineHost.RegisterPrefab("NGUI/MyCity/CollectionReport", prefab => Buttons(prefab, "CloseButton", "CollectButton")); // CollectGangBuildingController.cs:565
		EngineHost.RegisterPrefab("NGUI/MyCity/ExpansionsReport", prefab => Buttons(prefab, "CloseButton")); // ExpansionsReportController.cs:155
		EngineHost.RegisterPrefab("NGUI/MyCity/TakingGangBuilding_Instant", prefab => Buttons(prefab, "CloseButton", "InstantButton", "TakeButton")); // TakingGangBuilding_InstantController.cs:394
		EngineHost.RegisterPrefab("NGUI/MyCity/TakingGangBuilding_Ongoing", prefab => Buttons(prefab, "CloseButton", "FinishButton", "DoneButton",
			"Sprite - AvatarBgLeft", "Sprite - AvatarBgRight")); // TakingGangBuilding_OngoingController.cs:322-388
		EngineHost.RegisterPrefab("NGUI/MyCity/CollectGangBuilding", prefab => Buttons(prefab, "CloseButton", "ChangeButton", "DoneButton",
			"Sprite - AvatarBgLeft", "Sprite - AvatarBgRight")); // CollectGangBuildingController.cs:341-399
		EngineHost.RegisterPrefab("NGUI/MyCity/NotEnoughResouces", prefab => Buttons(prefab, "CloseButton", "FinishButton")); // NotEnoughResoucesController.cs:358
		EngineHost.RegisterPrefab("NGUI/MyCity/UnlockDistrictPreview", prefab => Buttons(prefab, "CloseButton", "UnlockButton")); // UnlockDistrictPreviewController.cs:395
		// The city's detail tab holds its collect-all and expansions buttons, heard as "On" + name (MyCityDetailTab.cs:155, 161).
		EngineHost.RegisterPrefab("NGUI/MyCity/MyCityDetailTab", prefab => Buttons(prefab.GetComponent<MyCityDetailTabController>().gameObject, "Collect", "Expansions"));
		// The city reward carries its view, which tells its button's event by the name's part after " - "
		// (CityRewardViewController.cs:104; CityRewardScene.cs:47 hears "OK").
		EngineHost.RegisterPrefab("NGUI/CityReward/CityRewardPrefab", prefab => {
			prefab.GetComponent<CityRewardViewController>();
			Buttons(prefab, "Button - OK");
		});

		// The saloon's scene is the base scene on the stack once the account scene has gone (SaloonScene.cs:347), and its
		// wildcat carries the tag its tap is told by (SaloonScene.cs:946).
		EngineHost.RegisterPrefab("Saloon/SaloonScene", prefab => {
			BaseScene(prefab);
			prefab.GetComponent<SaloonScene>().wildcatPrefab.tag = "Wildcat";
			// Its ATM holds "atm", with the collider a tap hits (SaloonScene.cs:959 tells it by name).
			prefab.GetComponent<SaloonScene>().atmPrefab.transform.Find("atm").gameObject.AddComponent<BoxCollider>();
		});
		// The tutorial mask's backdrop texture holds its clipping material (TutorialMaskViewController.cs:209).
		EngineHost.RegisterPrefab("NGUI/Mask", prefab => prefab.GetComponent<TutorialMaskViewController>().bg.material = new Material(Shader.Find("Unlit/Transparent Colored")));
		// The saloon's sounds hold the store's music, one tune of which it plays (SaloonAudioController.cs:53).
		EngineHost.RegisterPrefab("Saloon/SaloonAudioController", prefab => prefab.GetComponent<SaloonAudioController>().storeBgm = new[] { prefab.AddComponent<AudioSource>() });
		// The challenge's sound for a challenged player holds its clip, whose length it waits (ChallengeAudioController.cs:79).
		EngineHost.RegisterPrefab("Duel/ChallengeAudioController", prefab => prefab.GetComponent<ChallengeAudioController>().getsChallengedSound.clip = new AudioClip());
		// The defeat comic holds four panels, each shown by its camera's render texture (ComicScript.cs:16, 72).
		EngineHost.RegisterPrefab("DeathComic", prefab => {
			ComicScript comic = prefab.GetComponent<ComicScript>();
			for (int i = 0; i < 4; i++)
			{
				new GameObject("Panel" + i, typeof(MeshRenderer)).transform.parent = comic.ComicPanels.transform;
				Camera camera = new GameObject("Camera" + i).AddComponent<Camera>();
				camera.transform.parent = prefab.transform;
				camera.targetTexture = new RenderTexture(512, 256, 24);
				comic.RenderCameras.Add(camera);
			}
		});
		// The winning shot's bullet hole plays its clip, whose length it waits (WinBulletScript.cs:30).
		foreach (string bullet in new[] { "Duel/WinBulletPrefab", "Duel/WinBulletPrefab_Shotgun", "Duel/WinBulletPrefab_Uzi" })
			EngineHost.RegisterPrefab(bullet, prefab => prefab.GetComponent<WinBulletScript>().hole.animation.clip = new AnimationClip());
		// The result screens' buttons are named after their handlers (DuelResult.cs:831-1054, called On<name> by
		// HNNGUIScene.HandleUIEventWithObject); the win screen has two dividing lines with the points above and below
		// them (DuelResultViewController.cs:51, 158).
		foreach (string result in new[] { "Win", "Lost", "Draw" })
			EngineHost.RegisterPrefab("NGUI/DuelResult/DuelResult" + result + "_Prefab", prefab => {
				DuelResultViewController view = prefab.GetComponent<DuelResult>().GetComponentInChildren<DuelResultViewController>();
				view.collectRewardBtn.name = "CollectRewardBtn";
				view.returnSaloonBtn.name = "ReturnBtn";
				view.stealGoldBtn.name = "StealGoldBtn";
				view.sendTelegramBtn.name = "SendTelegramBtn";
				view.shitlist.name = "Shitlist";
				// Each holds its collider, by which the view hears it (DuelResultViewController.cs:272).
				foreach (MonoBehaviour button in new MonoBehaviour[] { view.collectRewardBtn, view.returnSaloonBtn, view.stealGoldBtn, view.sendTelegramBtn, view.shitlist })
					button.gameObject.AddComponent<BoxCollider>();
				view.devideLines = Parts(prefab, "devideLine");
				view.devideLineUpRefPoints = Parts(prefab, "devideLineUp");
				view.devideLineDownRefPoints = Parts(prefab, "devideLineDown");
			});
		// The duel HUD's Run button is the view's button named "Run", whose press RunButton hears by that name
		// (RunButton.cs:38); the view listens on its collider (RunButtonController, RunButton.cs:15).
		EngineHost.RegisterPrefab("NGUI/DuelScene/Run", prefab => Button(prefab.GetComponent<RunButtonController>().btn, "Run"));
		// The practice's aiming toggle holds its collider, by which its view hears it (PracticeSettingsViewController.cs:19,
		// 47) and PracticeSettings.HitBtn tells a finger on it.
		EngineHost.RegisterPrefab("NGUI/DuelScene/PracticeSettings", prefab => prefab.transform.Find("Flip/FlipHorizontal").gameObject.AddComponent<BoxCollider>());
		// The dynamite carries its script (ItemUtils.cs:26 takes it as the prefab's BaseDuelItem) and lies before the camera at
		// the bottom left of the screen, where a finger applies it (PlayerController.itemRect, PlayerController.cs:103, 1051).
		EngineHost.RegisterPrefab("DuelItem/dynamite_1_prefab", prefab => {
			prefab.GetComponent<DynamiteItem>();
			prefab.transform.position = new Vector3(-0.75f, -0.45f, 1f);
		});
		// A duel weapon's prefab (named as WeaponUtils.GetWeaponNameBySlug; the content's two guns) carries its gun's script,
		// which Weapon.CreateWeapon takes as GetComponent<Weapon> (Weapon.cs:197), and in a part of its own the gun's reload
		// indicator, which reloads its bullets (RevolverReloadIndicatorManager.cs:90, ShotgunReloadIndicatorManager.cs:120).
		foreach (System.Type[] gun in new[] { new[] { typeof(WeaponRevolver), typeof(RevolverReloadIndicatorManager) },
			new[] { typeof(WeaponShotgun), typeof(ShotgunReloadIndicatorManager) } })
			EngineHost.RegisterPrefab("DuelWeapon/" + gun[0].Name.Substring(6) + "Prefab", prefab => {
				Weapon weapon = (Weapon)prefab.GetComponent(gun[0]);
				weapon.reloadIndicatorManager = (BaseReloadIndicatorManager)prefab.transform.Find("ReloadIndicator").gameObject.GetComponent(gun[1]);
				// The shotgun's model holds its barrel with its two shells (WeaponShotgun.cs:44-66).
				if (weapon is WeaponShotgun)
					foreach (string shell in new[] { "left", "right" })
						((WeaponShotgun)weapon).logicObject.transform.Find("Shotgun/shotgun_barrel/shotgun_shell_" + shell);
			});
		// A blood spatter holds its fade, which it plays as soon as it is made (BloodSpatterManager.cs:14, 113), before its Start.
		EngineHost.RegisterPrefab("Duel/BloodSpatterManager", prefab => {
			GameObject spatter = prefab.GetComponent<BloodSpatterManager>().spatterPrefab;
			spatter.GetComponent<BloodSpatter>().anim = spatter.GetComponent<TweenAlpha>();
		});
		// The tutorial's comic carries its view, which is not named after the scene (ComicScene.cs:147 uses it as ComicViewController).
		EngineHost.RegisterPrefab("NGUI/Comic/ComicScene", prefab => prefab.GetComponent<ComicViewController>());
		// The feature comics' prefab carries the comic scene and its view (ComicScene.cs:286 takes its instance from it).
		EngineHost.RegisterPrefab("NGUI/Comic/Comic_GetEnergizedHitlistMessagingPickPocketing", prefab => {
			prefab.GetComponent<ComicViewController>();
			prefab.GetComponent<ComicScene>();
		});
		// The avatar bases' animation holds the sign-up's step forward with its length, which SignUpCharacter waits before
		// the name input slides in (SignUpCharacter.cs:101; SignUp3DScene.cs:126 goes on only for a length above 0).
		foreach (string gender in new[] { "male", "female" })
			EngineHost.RegisterPrefab(gender + "_avatarbase/" + gender, prefab => prefab.AddComponent<Animation>().AddClip(new AnimationClip { name = "Gender_Choosen", length = 1f }, "Gender_Choosen"));
		// The full-screen comic carries its view, which is not named after the scene (ComicFullScreenScene.cs:87 uses it as
		// ComicFullScreenViewController).
		EngineHost.RegisterPrefab("NGUI/Comic/ComicFullScreenScene", prefab => prefab.GetComponent<ComicFullScreenViewController>());
		// The practice stand holds its target, whose collider a tap hits (SaloonScene.cs:940 tells it by its parent).
		EngineHost.RegisterPrefab("Saloon/Practice", prefab => prefab.transform.Find("Target").gameObject.AddComponent<BoxCollider>());
		// A cardboard target holds its head's collider, tagged as an avatar's part, by whose parent the shot finds the target
		// (PlayerController.cs:826-828, PracticeDuelScene.GetOpponentForHit).
		EngineHost.RegisterPrefab("Duel/CardboardOpponent", prefab => {
			GameObject head = new GameObject("g_Head_collider");
			head.tag = "AvatarCollider";
			head.AddComponent<BoxCollider>();
			head.transform.SetParent(prefab.transform, false);
		});
		// The social scenes' prefabs carry their views, which are not named "<prefab>ViewController": each scene takes its view
		// as its own (HNNGUIScene.Awake; AddFriendScene.cs:32, ShitlistScene.cs:47, OpponentShitlistScene.cs:16).
		EngineHost.RegisterPrefab("NGUI/Social/AddFriendScene", prefab => prefab.GetComponent(typeof(AppController).Assembly.GetType("AddFriendViewController", true)));
		// The opponent's hit lists' row holds the collider the view listens to (OpponentShitlistViewController.cs:151).
		EngineHost.RegisterPrefab("NGUI/OpponentShitlist/OpponentShitlistScene", prefab => prefab.GetComponent<OpponentShitlistViewController>().itemPrefab.AddComponent<BoxCollider>());
		// The hit list's view (its instruction, a part of its own, is shown only for an empty list: ShitlistViewController.cs:73).
		EngineHost.RegisterPrefab("NGUI/Social/ShitlistScene", prefab => prefab.GetComponent<ShitlistViewController>());
		// A hit list's row carries its view and a collider on the row and on its checkbox, which the list listens to
		// (ShitlistViewController.MakeAnItem) and knows by the names the row gives them (ShitlistItemBaseViewController.LoadData).
		foreach (string[] row in new[] { new[] { "MyShitlistItem", "MyShitlistItemViewController" }, new[] { "ReverseShitlistItem", "ReverseShitlistItemViewController" } })
			EngineHost.RegisterPrefab("NGUI/Social/" + row[0], prefab => {
				prefab.AddComponent<BoxCollider>();
				((ShitlistItemBaseViewController)prefab.GetComponent(typeof(AppController).Assembly.GetType(row[1], true))).shitlistCheckbox.gameObject.AddComponent<BoxCollider>();
			});
		// Telegrams: the compose and list prefabs carry their scenes and views (TelegramComposeScene.OpenScene,
		// TelegramListScene.OpenScene take the scene by type). The compose view's buttons are told by name
		// (TelegramComposeViewController.OnClickEvent), the send button's collider being sendButtonCollider; its text field
		// submits to OnInputSubmit. The list's back button sits in fixedUIPart (TelegramListViewController.AddUIEventListeners).
		EngineHost.RegisterPrefab("NGUI/Telegram/ComposePrefab", prefab => {
			prefab.GetComponent<TelegramComposeScene>();
			TelegramComposeViewController view = prefab.GetComponent<TelegramComposeViewController>();
			view.sendButtonCollider.name = "Button - Send";
			Buttons(view.gameObject, "Button - Back");
			view.input.eventReceiver = view.gameObject;
			view.input.functionName = "OnInputSubmit";
		});
		EngineHost.RegisterPrefab("NGUI/Telegram/ListPrefab", prefab => {
			prefab.GetComponent<TelegramListScene>();
			Buttons(prefab.GetComponent<TelegramListViewController>().fixedUIPart, "Button - Back");
		});
		// A telegram's cell: its buttons are told by name (TelegramCellController.OnClickEvent); the opponent's button holds
		// opponentButtonCollider, the reply button holds the reply sprite (TelegramCellController.cs:89 takes its parent).
		foreach (string cell in new[] { "ReceivedMessagePrefab", "SentMessagePrefab" })
			EngineHost.RegisterPrefab("NGUI/Telegram/" + cell, prefab => {
				TelegramCellController view = prefab.GetComponent<TelegramCellController>();
				view.opponentButton = view.opponentButtonCollider.transform;
				view.opponentButton.name = "Button - Opponent";
				Buttons(prefab, "Button - Reply", "Button - Delete");
				view.replyButtonBg.transform.parent = prefab.transform.Find("Button - Reply");
			});
		// The ladder's table lies in a scrolling panel of its own under the scene's root (LadderSceneViewController.Awake takes
		// the table's parent as the draggable panel, CenterOnSelected that panel's parent); a row holds its collider, by which
		// the view hears it (LadderSceneViewController.GenerateRowsForSection).
		// The nearby tab's switch between the national and the local ranking (shown for those ranges, LadderSceneViewController.UpdateTopSection)
		// is named after its handler (LadderScene.OnNearbyBottom).
		EngineHost.RegisterPrefab("NGUI/LadderScene", prefab => {
			LadderSceneViewController view = prefab.GetComponent<LadderSceneViewController>();
			view.ladderTable.transform.parent = prefab.transform.Find("Panel");
			Button(view.nearbyBottomButton, "NearbyBottom");
		});
		EngineHost.RegisterPrefab("NGUI/LadderItem", prefab => prefab.AddComponent<BoxCollider>());
		// The journal's example entry (a part of its own, hidden at Start, copied for each entry: JournalSceneViewController.cs:27,
		// 71) holds the collider an entry is tapped by (:104).
		EngineHost.RegisterPrefab("NGUI/JournalScene", prefab => prefab.GetComponent<JournalSceneViewController>().journalItemExample.gameObject.AddComponent<BoxCollider>());
		// The player's profile: the save-character button, shown to a player without an account (MyDetailSceneViewController.cs:44),
		// and the purchase button, named after their handlers (MyDetailScene.OnSaveCharacter, OnGetMoreWampum); the top HUD
		// under it has a purchase button of the same name, which a tap would take if the profile had none.
		EngineHost.RegisterPrefab("NGUI/MyDetailScene", prefab => {
			Button(prefab.GetComponent<MyDetailSceneViewController>().saveCharaterButton, "SaveCharacter");
			Buttons(prefab, "GetMoreWampum");
		});
		// The top HUD's buttons hold their colliders, named as MyDetailTab's handlers tell them ("On" + name, MyDetailTab.cs:111,
		// 129, 170): the profile's part of the bar, the wampum and the energy button; the store button's badge holds its label,
		// which Refresh shows and hides by its parent (MyDetailTabViewController.cs:97-99).
		EngineHost.RegisterPrefab("NGUI/MyDetailTab", prefab => {
			MyDetailTabViewController view = prefab.GetComponent<MyDetailTabViewController>();
			view.storeBadgeLabel.transform.parent = new GameObject("StoreBadge").transform;
			view.storeBadgeLabel.transform.parent.parent = view.storeButton.transform;
			GameObject personal = new GameObject("PersonalDetail");
			personal.transform.parent = view.transform;
			view.getMoreWampumButton.name = "GetMoreWampum";
			view.energyButton.name = "Energy";
			foreach (GameObject button in new[] { personal, view.getMoreWampumButton.gameObject, view.energyButton.gameObject })
				button.AddComponent<BoxCollider>();
			// The store button "StoreButton" holds its collider "Store", whose click reaches MyDetailTab.OnStore (MyDetailTab.cs:145),
			// and its lock "Lock", which MyDetailTab.OnLock tells by its parent's name (MyDetailTab.cs:183).
			view.storeButton.name = "StoreButton";
			view.storeButton.transform.Find("Store").gameObject.AddComponent<BoxCollider>();
			view.storeButton.transform.Find("Lock").gameObject.AddComponent<BoxCollider>();
		});
		// The level-up screen carries its view, not named after the prefab (LevelUpScene.cs:387-388), which hears its buttons
		// ("Button - OK", "Button - StoreDress - <slug>": LevelUpViewController.OnClickWithParam); its hint, a part of the view,
		// is hidden when nothing is unlocked (LevelUpViewController.cs:63).
		EngineHost.RegisterPrefab("NGUI/LevelUp/LevelUpPrefab", prefab => prefab.GetComponent<LevelUpViewController>());
		// An unlocked item's or dress's button on the level-up screen (named a button at LevelUpGeneralGroup.cs:34) holds the
		// collider that its view hears (LevelUpViewController.AddUIEventListenerForCollider).
		EngineHost.RegisterPrefab("NGUI/LevelUp/GeneralPrefab", prefab => prefab.AddComponent<BoxCollider>());
		// Their group's grid lays them out some to a line (LevelUpGeneralGroup.cs:50 divides by it).
		EngineHost.RegisterPrefab("NGUI/LevelUp/GeneralGroupPrefab", prefab => prefab.GetComponent<LevelUpGeneralGroup>().gridScript.maxPerLine = 4);
		// The purchase screen: Open adds its billing's scene (PurchaseScene.cs:317), so the prefab carries no PurchaseScene of its
		// own; the free-wampum and back buttons sit in the product list with colliders (PurchaseSceneViewController.
		// ResetClickEventHandler), named after their handlers (PurchaseScene.OnGetFree, OnWait), as each product is.
		EngineHost.RegisterPrefab("NGUI/PurchaseScene", prefab => {
			Object.DestroyImmediate(prefab.GetComponent<PurchaseScene>());
			PurchaseSceneViewController view = prefab.GetComponent<PurchaseSceneViewController>();
			view.freeWampumBtn.name = "GetFree";
			view.backBtn.name = "Wait";
			foreach (GameObject button in new[] { view.freeWampumBtn, view.backBtn }) {
				button.transform.parent = view.clippingGo.transform;
				button.AddComponent<BoxCollider>();
			}
		});
		EngineHost.RegisterPrefab("NGUI/PurchaseProductButton", prefab => prefab.AddComponent<BoxCollider>());
		// The daily surprise carries its scene and its view, which the scene holds before its Awake enables it (DailySurpriseScene.cs:23);
		// the view's button is heard as OnSurprise by its name, with its collider (HNViewController.AddUIEventListeners).
		EngineHost.RegisterPrefab("NGUI/DailySurprise/DailyDeputy_Prefab", prefab => {
			DailySurpriseViewController view = prefab.GetComponent<DailySurpriseViewController>();
			prefab.GetComponent<DailySurpriseScene>().viewController = view;
			Button(view.surprise.gameObject, "Surprise");
		});
		// A dialog's button holds its collider, by which the dialog hears it (AlertDialogController.InitUIEventListener).
		EngineHost.RegisterPrefab("NGUI/StandardButtonPrefab", prefab => prefab.AddComponent<BoxCollider>());
		// The email log-in's text fields, which hand their text to the view (SSOEmailLoginViewController.OnEmailSubmit,
		// OnPasswordSubmit: the typed text GetEmail and GetPassword give outside the editor).
		EngineHost.RegisterPrefab("NGUI/SSO/SSOEmailLoginScene", prefab => {
			SSOEmailLoginViewController view = prefab.GetComponent<SSOEmailLoginViewController>();
			TextField(view.emailLabel, view.gameObject, "OnEmailSubmit");
			TextField(view.passwordLabel, view.gameObject, "OnPasswordSubmit");
		});
		// The saloon's mission board carries SaloonMissionMap at its root (SaloonMissionMap.cs:24), not the board HUD named
		// like the prefab; its slots are parts of the saloon that its camera's ray hits, tagged and named by their slot
		// number (SaloonScene.cs:953, SaloonMissionListMap.OnClickMissionSlot), beside the board's list.
		EngineHost.RegisterPrefab("NGUI/MissionSystem/SaloonMissionBoard", prefab => {
			Object.DestroyImmediate(prefab.GetComponent<SaloonMissionBoardController>());
			Object.DestroyImmediate(prefab.GetComponent<SaloonMissionBoard>());
			GameObject[] slots = prefab.GetComponent<SaloonMissionMap>().missionlistMap.GetComponent<SaloonMissionListMapController>().missionSlotGo;
			for (int i = 0; i < slots.Length; i++) {
				slots[i].name = "MissionSlot" + (i + 1);
				slots[i].tag = "SaloonMission";
				slots[i].AddComponent<BoxCollider>();
				slots[i].transform.SetParent(prefab.transform, false);
			}
		});
		// The saloon's map: its icons are children of its view, each with SaloonMapIconController (SaloonMapController.cs:19
		// keys them by name, SaloonScene.GetStorePath takes the name as the store path, SaloonMapIconController.cs:12-23)
		// and a collider the saloon camera's ray hits (SaloonScene.OnTap); the three lockable ones are the view's buttons
		// (SaloonMapController.cs:30-41), each holding its "Lock", hit when the button's collider is off (SaloonMapController.cs:58).
		EngineHost.RegisterPrefab("NGUI/SaloonMap", prefab => {
			SaloonMapController view = prefab.GetComponent<SaloonMapController>();
			foreach (UIButton button in new[] { view.gunShop, view.indianTrading, view.expressionShop })
				new GameObject("Lock", typeof(BoxCollider)).transform.parent = button.transform;
			string[] names = { "gun-shop", "indian-trading-post", "expression", "wampum", "gang-hideout" };
			GameObject[] icons = { view.gunShop.gameObject, view.indianTrading.gameObject, view.expressionShop.gameObject,
				new GameObject(), new GameObject() };
			for (int i = 0; i < icons.Length; i++) {
				Button(icons[i], names[i]);
				icons[i].AddComponent<SaloonMapIconController>();
				icons[i].transform.parent = view.transform;
			}
		});
		// A mission slot's dialog carries MissionDialogController (SaloonMissionListMap.cs:171); its buttons are the parts
		// it shows and hides, with their colliders, named as its OnClick tells them (MissionDialogController.cs:96-108).
		EngineHost.RegisterPrefab("NGUI/MissionSystem/MissionDialogPrefab_new", prefab => {
			MissionDialogController dialog = prefab.GetComponent<MissionDialogController>();
			Button(dialog.fightButtonGo, "ChallengeButton");
			Button(dialog.autocompleteGO1, "AutoCompleteStep1-Button");
			Button(dialog.autocompleteGO2, "AutoCompleteStep2-Button");
			Button(prefab.transform.Find("CloseButton").gameObject, "CloseButton");
		});
		// The mission results' buttons with their colliders, which its view listens to (MissionSceneViewController.cs:62-63).
		EngineHost.RegisterPrefab("NGUI/MissionSystem/MissionScene", prefab => {
			prefab.transform.Find("Panel/Anchor-Bottom/CollectRewardBtn").gameObject.AddComponent<BoxCollider>();
			prefab.transform.Find("Panel/Anchor-Bottom/ContinueBtn").gameObject.AddComponent<BoxCollider>();
		});
		// The settings' screens hold their views: MainSettingsScene.SceneDidAppear (MainSettingsScene.cs:121),
		// AimingCtrlSettingsScene.SceneDidAppear (AimingCtrlSettingsScene.cs:36) and NotiSettingsScene.Start
		// (NotiSettingsScene.cs:26) use them as theirs; a notification's checkbox tells its item
		// (NotiItemController.OnCheckboxActivate, NotiItemController.cs:25). The vibration one (a device with a vibrator,
		// MainSettingsScene.cs:11) is the same view with its vibrationCheckbox, which the other lacks (MainSettingsViewController.cs:34).
		EngineHost.RegisterPrefab("NGUI/Settings/MainSettings", prefab => {
			MainSettingsViewController view = prefab.GetComponent<MainSettingsViewController>();
			Object.DestroyImmediate(view.vibrationCheckbox.gameObject);
			view.vibrationCheckbox = null;
		});
		EngineHost.RegisterPrefab("NGUI/Settings/MainSettings_Vibration", prefab => prefab.GetComponent<MainSettingsViewController>());
		EngineHost.RegisterPrefab("NGUI/Settings/AimingCtrlSettings", prefab => prefab.GetComponent<AimingCtrlViewController>());
		EngineHost.RegisterPrefab("NGUI/Settings/NotiSettings", prefab => prefab.GetComponent<NotiSettingsViewController>());
		EngineHost.RegisterPrefab("NGUI/Settings/Notification/Item", prefab => {
			UICheckbox checkbox = prefab.GetComponent<NotiItemController>().checkbox;
			checkbox.eventReceiver = prefab;
			checkbox.functionName = "OnCheckboxActivate";
		});
	}

	static void Level(string name, params string[] rootBehaviours) { Level(name, null, rootBehaviours); }

	static void Level(string name, System.Action<GameObject> saved, params string[] rootBehaviours)
	{
		Assembly game = typeof(AppController).Assembly;
		EngineHost.RegisterLevel(name, saved ?? (root => { }), rootBehaviours.Select(b => game.GetType(b, true)).ToArray());
	}

	static void BaseScene(GameObject root) { root.GetComponent<HNScene>().isBaseScene = true; }

	static void NameHud(GameObject hud)
	{
		hud.layer = LayerMask.NameToLayer(GameUtils.OVERLAY_NGUI_LAYER);
		Buttons(hud.GetComponent<SignUp2DViewController>().gameObject, "Button - Confirm");
	}

	// The challenge screen is the level's UI root, to which its fight button reports (FightButton.cs:37 sends GoToFight to
	// uiRoot); its buttons and candidates carry the names and colliders its clicks are told by (ChallengeScene.cs:138, 186).
	static void ChallengeButtons(GameObject root)
	{
		BaseScene(root);
		root.AddComponent<UIRoot>();
		ChallengeScene scene = root.GetComponent<ChallengeScene>();
		scene.fightButton.uiRoot = root;
		Button(scene.fightButton, "Button - Fight");
		Button(scene.runButton, "Button - Run");
		Button(scene.openWeaponSelector, "Button - OpenWeaponSelector");
		Button(scene.openItemSelector, "Button - OpenItemSelector");
		scene.candidateSelector.candidatePrefab.AddComponent<BoxCollider>();
		// The weapon's displayer shows guns (ChallengeScene.cs:332; ObjectDisplayer.cs:14 starts it with the dressing's gun).
		scene.weaponDisplayer.weaponOrItem = true;
	}

	static void Button(Component button, string name) { Button(button.gameObject, name); }

	static Transform[] Parts(GameObject parent, string name)
	{
		Transform[] parts = { new GameObject(name + "0").transform, new GameObject(name + "1").transform };
		foreach (Transform part in parts)
			part.parent = parent.transform;
		return parts;
	}

	// The store's index page: each page's button is named Index_<page> (StoreScene.cs:525 takes the page from it), holds
	// its lock "Lock" (StoreScene.cs:569 takes the page from the lock's parent) and its badge, in which the badge label
	// sits (StoreViewController.cs:245 hides the badge).
	static void Store(GameObject root)
	{
		BaseScene(root);
		StoreViewController view = root.GetComponent<StoreViewController>();
		IndexButton(view.gunShopIndexButton, "gun-shop", view.gunShopIndexBadgesLabel, view.gunShopIndexLock);
		IndexButton(view.generalStoreIndexButton, "general-store", view.generalStoreIndexBadgesLabel, null);
		IndexButton(view.westernWearIndexButton, "western-wear", view.westernWearIndexBadgesLabel, null);
		IndexButton(view.barberShopIndexButton, "barber-shop", view.barberShopIndexBadgesLabel, null);
		IndexButton(view.indianTradingIndexButton, "indian-trading-post", view.indianTradingIndexBadgesLabel, view.indianTradingIndexLock);
		IndexButton(view.wampumIndexButton, "wampum", null, null);
		IndexButton(view.expressionIndexButton, "expression", null, view.expressionIndexLock);
		// The scene and its view share the one item popup (StoreScene.OnBuyBtn acts on what the view's popup shows),
		// whose buttons' names are the scene's handlers' (StoreScene.cs:538, OnBuyBtn, OnUseBtn, OnCloseBtn, OnBackBtn)
		// and whose price label has its font (StorePopupController.cs:415 measures with it).
		StorePopupController popup = root.GetComponent<StoreScene>().popupController;
		view.popupController = popup;
		Button(popup.buyButton.gameObject, "BuyBtn");
		Button(popup.useButton.gameObject, "UseBtn");
		Button(popup.closeButton.gameObject, "CloseBtn");
		Button(view.backBtn, "BackBtn");
		popup.priceLabel.font = popup.priceLabel.gameObject.AddComponent<UIFont>();
	}

	static void Button(GameObject button, string name)
	{
		button.name = name;
		button.AddComponent<BoxCollider>();
	}

	static void IndexButton(Component button, string page, Component badgeLabel, GameObject lockObject)
	{
		Button(button.gameObject, "Index_" + page);
		if (badgeLabel != null)
			badgeLabel.transform.parent = button.transform.Find("Badge");
		if (lockObject != null)
		{
			lockObject.name = "Lock";
			lockObject.transform.parent = button.transform;
			lockObject.AddComponent<BoxCollider>();
		}
	}

	// A text field on its label, submitting to the receiver's function.
	static void TextField(UILabel label, GameObject receiver, string function)
	{
		UIInput input = label.gameObject.AddComponent<UIInput>();
		input.label = label;
		input.eventReceiver = receiver;
		input.functionName = function;
	}

	static void Buttons(GameObject prefab, params string[] names)
	{
		foreach (string name in names)
			new GameObject(name).AddComponent<BoxCollider>().transform.parent = prefab.transform;
	}

	static void HudView(GameObject hud)
	{
		HNViewController view = new GameObject("View").AddComponent<HNViewController>();
		view.transform.parent = hud.transform;
		hud.GetComponent<HNNGUIScene>().viewController = view;
	}

	static void SaloonCamera(GameObject root)
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.parent = root.transform;
		camera.AddComponent<Camera>();
		camera.AddComponent<SaloonCameraController>();
	}
}
