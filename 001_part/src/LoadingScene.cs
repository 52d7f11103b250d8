/*
 * Drives the startup loading screen. Awake installs the thread scheduler hook and the language.
 * The Start coroutine waits for Unity's caching system, clears cached bundles after an engine
 * version change, registers scene-opening delegates and begins avatar asset loading. Update then
 * polls each frame until the base avatar assets are prepared and opens either the account screen
 * or the configured start scene, once. LoadingProgress advances at each step, so the shown
 * progress reflects how far startup got.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LoadingScene : MonoBehaviour
{
	/// <summary>
	/// Set when the next scene is opened so that Update does it only once.
	/// </summary>
	private bool startedToLoadNextScene = false;
	private static readonly float CACHING_WAITING_TIME_OUT = 10f; // If caching system is not ready 10 seconds after Unity start, something goes wrong, we just ignore it.
	private bool loadingDebug = false;
	private GameObject kochava;
	
	public AudioClip splashSound;

	private void Awake()
	{
		LoadingProgress.SetProgress(20);
		ThreadSchedulerHook.Install();
		LoadingProgress.SetProgress(21);
		InitLanguage();
		LoadingProgress.SetProgress(22);

		// Open client, require server wizard
		LogSystem.LogOpenClientStage(LogSystem.OPEN_CLIENT_STAGE.REQUIRE_SERVER_WIZARD,
		                             LogSystem.OPEN_CLIENT_SUB_STAGE.NONE);
	}
	
	public void SetKochava(GameObject ko)
	{
		this.kochava = ko;
	}
	
	public IEnumerator Start()
	{
		LoadingProgress.SetProgress(23);
		// With loadingDebug set, Start stops here, and Update and OnDestroy also return early.
		if (loadingDebug)
		{
			yield break;
		}
		LoadingProgress.SetProgress(24);
		
		if (!IsDeviceSupported())
		{
			ShowUnsupportedDeviceDialog();
			yield break;
		}
		
		LoadingProgress.SetProgress(25);
		// Waits at most CACHING_WAITING_TIME_OUT seconds; startup continues even if Caching never
		// becomes ready.
		yield return StartCoroutine(WaitingForCachingSystem());
		LoadingProgress.SetProgress(26);
		
		//Need to check cached asset bundle version 
		CheckUnityVersionAndCleanCacheIfNeeded();

		LoadingProgress.SetProgress(27);
		RegisterHNSceneDelegates();
		LoadingProgress.SetProgress(28);

		AppController appController = AppController.instance;
		LoadingProgress.SetProgress(29);
		
		AvatarAssetManager assetManager = AvatarAssetManager.Instance;
		LoadingProgress.SetProgress(30);
		assetManager.Begin(); // Start loading assets ASAP.
		LoadingProgress.SetProgress(31);

		// The PlayerPrefs flag defaults to 1, so the stored object is activated unless the flag
		// was saved as 0 or less.
		int enableKochava = PlayerPrefs.GetInt("enableKochava", 1);
		LoadingProgress.SetProgress(32);
		if (enableKochava > 0) {
			LoadingProgress.SetProgress(33);
			if (kochava != null)
			{
				LoadingProgress.SetProgress(34);
				kochava.SetActive(true);
				LoadingProgress.SetProgress(35);
				DontDestroyOnLoad(kochava);	// To preserve from re-launch, FMT scene.
				LoadingProgress.SetProgress(36);
			}
			LoadingProgress.SetProgress(37);
		}
	}
	
	private static iPhoneGeneration[] unsupportedIOSDevices = 
	{ 
		iPhoneGeneration.iPhone, 
		iPhoneGeneration.iPhone3G,
		iPhoneGeneration.iPhone3GS,
		iPhoneGeneration.iPhone4,
		iPhoneGeneration.iPodTouch1Gen,
		iPhoneGeneration.iPodTouch2Gen,
		iPhoneGeneration.iPodTouch3Gen,
		iPhoneGeneration.iPodTouch4Gen,
		iPhoneGeneration.iPad1Gen
	};
		
	private bool IsDeviceSupported()
	{
		return true;
	}

	private void ShowUnsupportedDeviceDialog()
	{
		AlertDialogModule.Alert ( 
			new TDialog{
				Title = HNStrings.Get(HNString.OUTDATED_DEVICE__Title),
				Desc = HNStrings.Get(HNString.NEED_UPGRADE_2_NEWER_DEV__desc),
				Button_layout = TDIALOG_STYLE.ONE_BUTTON,
				Show_now = true			
			});
	}
	
	private void InitLanguage()
	{
		HNLocalizationUtils.InitLanguage();
	}
	
	private IEnumerator WaitingForCachingSystem()
	{
		float startWaitingTime = Time.time;
		// Checks once per frame and ends when Caching is ready or 10 seconds have passed since the
		// first check.
		while (!Caching.ready && (Time.time - startWaitingTime) < CACHING_WAITING_TIME_OUT)
		{
			yield return null;
		}
	}
	
	private void CheckUnityVersionAndCleanCacheIfNeeded()
	{
		string cachedUnityVersion = PlayerPrefs.GetString("UNITY_VERSION_KEY", string.Empty);
		string unityVersion = Application.unityVersion;
		HNDebug.Log("[LoadingScene CheckUnityVersionAndCleanCacheIfNeeded] cachedUnityVersion: '" + cachedUnityVersion + "', unityVersion: '" + unityVersion + "'");
		// On an engine version change, the stored version is updated, the cached bundle version
		// record is emptied in both PlayerPrefs and UserContext, and the cache is cleaned.
		if (cachedUnityVersion != unityVersion)
		{
			PlayerPrefs.SetString("UNITY_VERSION_KEY", unityVersion);
			PlayerPrefs.SetString("ASSET_BUNDLE_CACHED_VERSION", string.Empty);
			UserContext.assetBundleCachedVersion = new Hashtable();
			
			PlayerPrefs.Save();
			GameUtils.CleanCache();
		}
	}

	private void RegisterHNSceneDelegates()
	{
		// Registered in Start, before Update can leave the loading screen.
		HNSceneDelegates.openGetWampumScene = PurchaseScene.Open;
		HNSceneDelegates.openExhaustedScene = ExhaustedScene.Open;
		HNSceneDelegates.openAccountManageScene = AccountManageScene.Open;
		HNSceneDelegates.openMyDetailTab = MyDetailTab.Open;
		HNSceneDelegates.openTelegramListScene = TelegramListScene.OpenScene;
	}

	private void Update()
	{
		if (CrashManager.stopGame) return;

		if (loadingDebug) return;
		
		if (startedToLoadNextScene)
			return;

		// Waits each frame until the avatar base assets begun in Start are prepared.
		if (!AvatarAssetManager.Instance.basePrepared)
			return;

		if (!IsDeviceSupported())
			return;

		// Settings.needConnectToServer picks the account screen over the configured start scene.
		if (Settings.needConnectToServer) 
		{
			AccountManageScene.Open(AccountUtils.SITUATION.INIT);
			startedToLoadNextScene = true;
		} 
		else
		{
			HNSceneManager.instance.LoadLevel(Settings.startScene);
			startedToLoadNextScene = true;
		}
	}

	private void OnDestroy()
	{
		if (loadingDebug) return;

		AppController.instance.UnregisterIOSMessageHandler(this);
	}
}
