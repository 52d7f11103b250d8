/*
 * Gives the rest of the game one long-lived entry point for account requests and forwards each
 * call unchanged to a connector chosen at start-up. The first read of instance creates the
 * controller's object and keeps it across scene loads. Awake runs during that AddComponent call
 * and builds a child object that holds either the networked connector with localized errors or the
 * offline mock, depending on a settings flag. The response classes at the end hold the parsed
 * reply data that the connector hands to callbacks.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Happy User Service Controller
/// </summary>
public class HappyUserServiceController : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set only by the instance getter and cleared on quit.
	/// </summary>
	private static HappyUserServiceController _instance;
	private IHappyUserServiceConnector _connector;
	
	public void Awake()
	{
		// Parenting the connector under this object keeps it alive across scene loads together
		// with the controller.
		GameObject go = new GameObject("IHappyUserServiceConnector");
		go.transform.parent = transform;
		// The flag picks the networked connector or the offline mock; only the networked one gets
		// a localized error handler.
		if (Settings.needConnectToHUSServer)
		{
			HappyUserServiceConnector connector = go.AddComponent<HappyUserServiceConnector>();
			connector.localizedErrorHandler = new LocalizedError(HNStrings.GetForSSOError);	//create handler for retrieving localized message
			_connector = connector;
		}
		else
			_connector = go.AddComponent<HappyUserServiceConnectorMock>();
	}
	
	public static HappyUserServiceController instance
	{
		get
		{
			if(_instance == null)
			{
				// AddComponent runs Awake immediately, so _connector is set before the getter
				// returns.
				_instance = new GameObject("HappyUserServiceController").AddComponent<HappyUserServiceController>();
				// The object survives scene loads, and its child connector goes with it.
				GameObject.DontDestroyOnLoad(_instance);
			}
			return _instance;
		}
	}
	
	// ---------- Destroy When Application Quit ----------
	public void OnApplicationQuit()
	{
		_instance = null;
	}

	public void CheckEmailAvailable(string email, System.Action<BaseResponse> callback)
	{
		_connector.CheckEmailAvailable(email, callback);
	}

	public void Login(string email, string password, System.Action<UserInfoResponse> callback)
	{
		_connector.Login(email, password, callback);
	}

	public void CreateAccount(string email, string password, System.Action<UserInfoResponse> callback)
	{
		_connector.CreateAccount(email, password, callback);
	}
	
	
	public void ResetPassword(string email, System.Action<BaseResponse> callback)
	{
		_connector.ResetPassword(email, callback);
	}
	
	/// <summary>
	/// Register is another name for CreateAccount and sends the same request.
	/// </summary>
	public void Register(string email, string password, System.Action<UserInfoResponse> callback)
	{
		_connector.CreateAccount(email, password, callback);
	}
	
	public void LoginByFB(string accessToken, System.Action<UserInfoResponse> callback)
	{
		_connector.LoginByFB(accessToken, callback);
	}
	
	public void VerifyEmailByPassword(string email, string password, string accessToken, System.Action<BaseResponse> callback)
	{
		_connector.VerifyEmailByPassword(email, password, accessToken, callback);
	}
	
	/// <summary>
	/// Forwards to CreateAnonymousSession; the new guest session id arrives in the callback's
	/// Context.
	/// </summary>
	public void AnonymousSession(System.Action<UserInfoResponse> callback)
	{
		_connector.CreateAnonymousSession(callback);
	}
	
	public void LinkEmailToAnonymousSession(string email, string password, string sessionId, System.Action<BaseResponse> callback)
	{
		_connector.LinkEmailToAnonymousSession(email, password, sessionId, callback);
	}
	
	public void LinkFBToAnonymousSession(string accessToken, string sessionId, System.Action<BaseResponse> callback)
	{
		_connector.LinkFBToAnonymousSession(accessToken, sessionId, callback);
	}
	
	public void GetSessionToken(string sessionId, System.Action<TokenResponse> callback)
	{
		_connector.GetSessionToken(sessionId, callback);
	}

	public void Logout(string sessionId, System.Action<BaseResponse> callback)
	{
		_connector.Logout(sessionId, callback);
	}
}


#region Response Structure
/// <summary>
/// Reply for login-style calls. On a locally built failure, Context and User are empty objects; on
/// a server reply, any part the server left out stays null.
/// </summary>
public class UserInfoResponse
{
	public StatusInfo Status;
	public ServiceContext Context;
	// Please refer response messages overview for struct of session
	
	public UserInfo User;
}

public class BaseResponse
{
	public StatusInfo Status;
}

public class StatusInfo
{
	// Status codes for general error
	public const int SSO_NOT_REACHABLE = -1;
	/// <summary>
	/// In the connector these negative codes only select localized messages; the status_code
	/// reported for those failures is UNEXPECTED_ERROR.
	/// </summary>
	public const int HTTP_ERROR = -2;
	
	// ----- Common status codes -----
	public const int SUCCESS = 1;
	/// <summary>
	/// UNEXPECTED_ERROR is also the code the connector gives every failure it detects locally.
	/// </summary>
	public const int UNEXPECTED_ERROR = 100;
	public const int SESSION_INVALID_OR_EXPIRED = 101;
	public const int ANONYMOUS_USER_PERMISSION_ERROR = 102;
	public const int IP_INVALID_ERROR = 103;
	public const int TOKEN_INVALID_OR_EXPIRED = 104;
	public const int ACCOUNT_CLOSED = 105;
	public const int LOCKOUT = 106;
	public const int NOT_SUPPORTED_LANGUAGE = 110;
	
	// ----- Facebook related -----
	public const int FACEBOOK_UNEXPECTED_ERROR = 300;
	public const int FACEBOOK_ALREADY_LINKED = 301;
	public const int FACEBOOK_INVALID_APP_ID = 302;
	public const int FACEBOOK_VERIFICATION_NOT_MATCHED_EMAIL = 303;
	public const int FACEBOOK_USER_INFO_MISSING_FIELD = 304;
	public const int FACEBOOK_UNKNOWN_APP_ID = 305;
	public const int FACEBOOK_NOT_LINKED = 306;
	public const int FACEBOOK_REFRESH_TOKEN_WRONG_ACCOUNT = 307;
	
	// ----- Browser ID related -----
	public const int BROWSERID_UNEXPECTED_ERROR = 330;
	public const int BROWSERID_INVALID_ASSERTION = 331;
	public const int BROWSERID_INVALID_AUDIENCE = 332;
	
	// ----- Email address related -----
	public const int EMAIL_ALREADY_LINKED = 351;
	public const int EMAIL_VERIFY_CODE_INVALID = 352;
	public const int EMAIL_ALREADY_VERIFIED = 353;
	public const int EMAIL_NEEDS_PASSWORD_TO_LINK = 354;
	public const int EMAIL_NEEDS_VERIFICATION = 355;
	public const int EMAIL_ALREADY_EXIST = 356;
	public const int EMAIL_ADDRESS_INVALID = 357;
	public const int EMAIL_NOT_VERIFIED = 358;
	
	// ----- Password related -----
	public const int PASSWORD_UNEXPECTED_ERROR = 360;
	public const int PASSWORD_INVALID_EMAIL = 361;
	public const int PASSWORD_INVALID = 362;
	public const int PASSWORD_AUTH_CODE_INVALID = 363;
	public const int PASSWORD_LOGIN_NOT_ENABLED = 364;
	public const int PASSWORD_INVALID_LENGTH = 365;
	public const int PASSWORD_SAME_WITH_EMAIL = 366;
	public const int PASSWORD_INVALID_FORMAT = 367;
	
	// ----- Account Info -----
	public const int UNABLE_TO_GENERATE_NAME = 401;
	public const int MISSING_EMAIL_IN_SESSION_ERROR = 405;
	
	public int status_code;
	public string message;
	
	// parsers
	public static StatusInfo ParseResponse(Hashtable response)
	{
		// A missing key reads as null from the Hashtable, which Convert.ToInt32 turns into 0; a
		// non-string message value makes the cast throw.
		return new StatusInfo() {
			status_code = System.Convert.ToInt32 (response["status_code"]),
			message = (string)response["message"]
		};
	}
}

public class ServiceContext
{
	public string session_id;
	public int account_id;
	public double session_expiration;
	public string method; // LastIdentityMethodUsed, e.g. facebook, browserid, anonymous, email, ...
	
	// account session data
	public Hashtable custom_session_data;
	
	// parsers
	public static ServiceContext ParseResponse(Hashtable response)
	{
		// Numbers go through Convert because the decoder's numeric type need not match the field.
		// Missing numbers become 0 and missing strings become null.
		return new ServiceContext() {
			session_id = (string)response["session_id"],
			account_id = System.Convert.ToInt32 (response["account_id"]),
			session_expiration = System.Convert.ToDouble (response["session_expiration"]),
			method = (string)response["method"],
			custom_session_data = (Hashtable)response["custom_session_data"],
			
		};
	}
}

public class UserInfo
{
	public string email;
	
	// parsers
	public static UserInfo ParseResponse(Hashtable response)
	{
		return new UserInfo()
		{
			email = (string)response["email"],
		};
	}
}

public class TokenInfo
{
	public string token;
	public double expiration;
	
	// parsers
	public static TokenInfo ParseResponse(Hashtable response)
	{
		// The token string is read from the id key, and its expiry from session_expiration.
		return new TokenInfo()
		{
			token = (string)response["id"],
			expiration = System.Convert.ToDouble (response["session_expiration"]),
		};
	}
}

public class TokenResponse
{
	public StatusInfo Status;
	public TokenInfo Token;
}
#endregion//
