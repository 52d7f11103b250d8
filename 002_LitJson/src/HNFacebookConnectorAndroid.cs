/// <summary>
/// Handles Android login through the FacebookAndroid plugin. The static constructor creates the
/// "FacebookManager" object before any instance exists. The instance constructor then finds it by
/// name, moves it under the AppController and adds an event listener there. The plugin is
/// initialized once, lazily, before any login, logout or token call. Login sets both launch flags,
/// so OpenedFromFacebook reports true until FinishedLaunchFacebook or a logout clears them.
/// Required read permissions come from the facebookRequiredPerms config.
/// </summary>
public class HNFacebookConnectorAndroid : HNFacebookConnectorBase {
	public static bool isLaunchingFacebook = false;
	
	private static bool bInited = false;
	public HNFacebookConnectorAndroid()
	{
		UnityEngine.GameObject go = UnityEngine.GameObject.Find("FacebookManager");
		go.transform.parent = AppController.instance.transform;
		AppController.instance.gameObject.AddComponent<HNFacebookEventListener>();
	}
	
	static HNFacebookConnectorAndroid()
	{
		// Initialize FacebookAndroidManager before app awake
		UnityEngine.GameObject go = new UnityEngine.GameObject();
		go.name = "FacebookManager";
		go.AddComponent<FacebookManager>();
	}
	
	private static void InitFaceBook()
	{
		if(!bInited)
		{
			FacebookAndroid.init();
			bInited = true;
		}
	}
	
	public override void StartLogin()
	{
	    InitFaceBook();
		HNFacebookConnectorBase.shouldCheckLaunchUrl = true;
		isLaunchingFacebook = true;
		var requiredPermissions = AppController.instance.GetStringArrayConfig ("facebookRequiredPerms");
		FacebookAndroid.loginWithReadPermissions (requiredPermissions);
	}
	
	public override void StartLogout()
	{
		InitFaceBook();
		HNFacebookConnectorBase.shouldCheckLaunchUrl = false;
		isLaunchingFacebook = false;
		FacebookAndroid.logout();
	}
	
	public static void StartStaticLogout()
	{
		InitFaceBook();
		HNFacebookConnectorBase.shouldCheckLaunchUrl = false;
		isLaunchingFacebook = false;
		FacebookAndroid.logout();
	}
	
	public override string GetAccessToken()
	{
		InitFaceBook();
		return FacebookAndroid.getAccessToken();
	}
	
	public override bool OpenedFromFacebook()
	{
		if (HNFacebookConnectorBase.shouldCheckLaunchUrl && isLaunchingFacebook) {
			return true;
		}
		return false;
	}

	public override void FinishedLaunchFacebook()
	{
		isLaunchingFacebook = false;
	}
}
