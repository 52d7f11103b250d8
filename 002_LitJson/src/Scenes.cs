/// <summary>
/// Scene names as string constants, which Settings uses for its default start scene. Being const,
/// the values are copied into calling code at compile time, so changing one means recompiling every
/// assembly that uses it.
/// </summary>
public class  Scenes
{

	public const string LOADING = "LoadingScene";
	
	public const string SSO_LOGIN_SELECT = "SSOLoginSelectScene";
	
	public const string SIGN_UP = "SignUpScene";
	
	public const string SALOON = "SaloonScene";
	
	public const string WILDCAT = "WildcatScene";

	public const string CHALLENGE = "ChallengeScene";

	public const string HOLSTER = "HolsterScene";

	public const string DUEL = "DuelScene";
	
	public const string DUEL_HK = "DuelSceneHK";
	
	public const string DUEL_LA = "DuelSceneLA";
	
	public const string DUEL_1920S = "DuelScene1920s";
	
	public const string DUEL_BIKERS = "DuelSceneBikers";
	
	public const string DUEL_MERC = "DuelSceneMerc";
	
	public const string STORE = "StoreScene";

	public const string PRE_SALOON = "PreSaloonScene";
	
	public const string AVATAR_STAGE = "AvatarStageScene";
	
	public const string ACCOUNT_MANAGE = "AccountManageScene";
	
	public const string DEBUG = "DebugScene";

	public const string INSTRUCTIONS = "InstructionsScene";
	
	public const string CITY = "CityScene";

}
