/*
 * Sends account requests to the sign-on server as form posts and turns each reply into a typed
 * response for a callback. Every public method builds a field table, Access turns it into a
 * started WWW request, and one of three coroutines waits for it, runs ValidateResponse and parses
 * the result. Replies that fail, time out or are not JSON become a flat table with error set to
 * true, while server replies carry nested Status, Context, UserInfo or Token tables. A second
 * class implements the same interface with no networking, answering every call at once with fixed
 * success data.
 */
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;


#region HappyUserServiceConnector

/// <summary>
/// 由其他物件透過 HappyUserServiceController 呼叫
/// </summary>
public class HappyUserServiceConnector : UnityEngine.MonoBehaviour, IHappyUserServiceConnector
{
	/// <summary>
	/// Base address put in front of every endpoint path; it must be assigned before the first call,
	/// because with its empty default each URL is just the path.
	/// </summary>
	public static string ServerUrlFormat = string.Empty;
	/// <summary>
	/// Seconds that the timed coroutines wait before giving up on a request.
	/// </summary>
	private static readonly int WWW_TIMEOUT = 20; // unit: seconds
	
	// for converting string error code to localized error message in response
	public LocalizedError localizedErrorHandler{ get; set; }

	// ---------- API Methods ----------
	public void CheckEmailAvailable(string email, System.Action<BaseResponse> callback)
	{
		// Like every request method here, the request is already sent when Access returns. The
		// coroutine runs on this component, so the callback does not fire if the component is
		// destroyed or its object deactivated first.
		string url = ServerUrlFormat + "/check_email_available_api";
		
		Hashtable postData = new Hashtable();
		postData.Add("email", email);
		WWW www = Access(url, postData);
		
		StartCoroutine(WaitForRequestWithBaseResponse(www, callback));
	}

	public void Login(string email, string password, System.Action<UserInfoResponse> callback)
	{
		// Login and CreateAccount share one endpoint and differ only in the auto_create_account
		// flag.
		LoginOrCreate(email, password, false, callback);		
	}
	
	public void CreateAccount(string email, string password, System.Action<UserInfoResponse> callback)
	{
		LoginOrCreate(email, password, true, callback);
	}
	
	public void ResetPassword(string email, System.Action<BaseResponse> callback)
	{
		string url = ServerUrlFormat + "/password_reset_api";
		
		Hashtable postData = new Hashtable();
		postData.Add("simple_mode", "True"); // magic word. Delete this line if you need another email page after clicking link in email.
		postData.Add("email", email);
		WWW www = Access(url, postData);
		
		StartCoroutine(WaitForRequestWithBaseResponse(www, callback));
	}

	public void LinkEmailToAnonymousSession(string email, string password, string sessionId, System.Action<BaseResponse> callback)
	{
		string url = ServerUrlFormat + "/link_email_api";
		
		Hashtable postData = new Hashtable();
		postData.Add("email", email);
		postData.Add("password", password);
		postData.Add("session_id", sessionId);
		WWW www = Access(url, postData);
		
		StartCoroutine(WaitForRequestWithBaseResponse(www, callback));
	}

	public void LoginByFB(string accessToken, System.Action<UserInfoResponse> callback)
	{
		string url = ServerUrlFormat + "/facebook_login_api";
		
		Hashtable postData = new Hashtable();
		postData.Add ("language", "en-US");
		postData.Add("access_token", accessToken);
		WWW www = Access(url, postData);
		
		// Facebook login returns the full user reply, so it goes through WaitForRequest rather
		// than the status-only coroutine.
		StartCoroutine(WaitForRequest(www, callback));
	}
	
	public void LinkFBToAnonymousSession(string accessToken, string sessionId, System.Action<BaseResponse> callback)
	{
		string url = ServerUrlFormat + "/link_facebook_api";			
		
		Hashtable postData = new Hashtable();
		postData.Add("access_token", accessToken);
		postData.Add("session_id", sessionId);
		WWW www = Access(url, postData);
		
		StartCoroutine(WaitForRequestWithBaseResponse(www, callback));
	}
	
	public void VerifyEmailByPassword(string email, string password, string accessToken, System.Action<BaseResponse> callback)
	{
		string url = ServerUrlFormat + "/verify_email_by_password_api";			
		
		Hashtable postData = new Hashtable();
		postData.Add("email", email);
		postData.Add("password", password);
		postData.Add("access_token", accessToken);
		postData.Add("language", "en-US");
		WWW www = Access(url, postData);
		
		StartCoroutine(WaitForRequestWithBaseResponse(www, callback));
	}
	
	/// <summary>
	/// Guest sign-in sends only the language field; the new session id comes back in the reply's
	/// Context.
	/// </summary>
	public void CreateAnonymousSession(System.Action<UserInfoResponse> callback)
	{
		string url = ServerUrlFormat + "/anonymous_login_api";
		
		Hashtable postData = new Hashtable();
		postData.Add("language", "en-US");
		WWW www = Access(url, postData);
		
		StartCoroutine(WaitForRequest(www, callback));
	}
	
	public void LoginOrCreate(string email, string password, bool createAccount, System.Action<UserInfoResponse> callback)
	{
		string url = ServerUrlFormat + "/password_login_api";
		
		Hashtable postData = new Hashtable();
		postData.Add("email", email);
		postData.Add("password", password);
		postData.Add ("language", "en-US");
		// When false, the field is left out entirely rather than sent with another value.
		if(createAccount)
			postData.Add ("auto_create_account", "True");
		WWW www = Access(url, postData);

		StartCoroutine(WaitForRequest(www, callback));
	}

	public void GetSessionToken(string sessionId, System.Action<TokenResponse> callback)
	{
		string url = ServerUrlFormat + "/get_session_token_api";
		
		Hashtable postData = new Hashtable();
		postData.Add ("session_id", sessionId);
		WWW www = Access(url, postData);

		// Token replies use their own coroutine, which waits with the same timeout loop.
		StartCoroutine(WaitForRequestWithTokenResponse(www, callback));
	}
	
	public void Logout(string sessionId, System.Action<BaseResponse> callback)
	{
		string url = ServerUrlFormat + "/logout_api";
		
		Hashtable postData = new Hashtable();
		postData.Add("session_id", sessionId);
		WWW www = Access(url, postData);

		StartCoroutine(WaitForRequestWithBaseResponse(www, callback));
	}
	
	// ---------- Access ----------
	private WWW Access(string url, Hashtable postData)
	{
		// Copies every table entry into a form field. Each value is cast to string, so a
		// non-string value throws InvalidCastException. Passing a form makes WWW send a POST.
		WWWForm form = new WWWForm();
		foreach(string key in postData.Keys)
		{
			form.AddField(key, (string)postData[key]);
		}
		return new WWW(url, form);
	}

	// ---------- WaitForRequest ----------
	private IEnumerator WaitForRequest(WWW www, System.Action<UserInfoResponse> callback)
	{
		HNDebug.Log ("SSO Request Start: " + www.url);
		// The deadline is measured in game time: a request started at Time.time 5.0 is abandoned
		// once Time.time passes 25.0 if it has not finished.
		float timeoutTime = Time.time + WWW_TIMEOUT;
		
		// Yielding 0 resumes the loop on the next frame.
		while(!www.isDone && timeoutTime > Time.time)
			yield return 0;
		
		// Validation reads isDone, error and bytes, so it has to run before Dispose. An unfinished
		// request at the deadline is reported as a timeout by HandleUnexpectedError.
		Hashtable validatedResponse = ValidateResponse(www);
		
		// Only a request still running at the deadline is disposed here, which aborts it.
		if(!www.isDone)
			www.Dispose();
		
		UserInfoResponse result = new UserInfoResponse();
		
		// Locally built failures are flat tables, so the whole table is parsed as the status.
		// Empty Context and User objects are filled in so that callers get non-null objects on
		// failure.
		if (validatedResponse.ContainsKey("error") && (bool)validatedResponse["error"])
		{
			result.Status = StatusInfo.ParseResponse(validatedResponse);
			result.Context = new ServiceContext ();
			result.User = new UserInfo();
		}
		else
		{
			// On a server reply each part is parsed only if present; a missing key leaves that
			// field null.
			if (validatedResponse.ContainsKey("Status"))
			{
				result.Status = StatusInfo.ParseResponse((Hashtable)validatedResponse["Status"]);
			}

			if (validatedResponse.ContainsKey("Context"))
			{
				result.Context = ServiceContext.ParseResponse((Hashtable)validatedResponse["Context"]);
			}
			
			if (validatedResponse.ContainsKey("UserInfo"))
			{
				result.User = UserInfo.ParseResponse((Hashtable)validatedResponse["UserInfo"]);
			}
		}
		if (callback != null)
			callback (result);
	}

	private IEnumerator WaitForRequestWithBaseResponse(WWW www, System.Action<BaseResponse> callback) {
		HNDebug.Log ("SSO Request Start: " + www.url);
		float timeoutTime = Time.time + WWW_TIMEOUT;
		
		while(!www.isDone && timeoutTime > Time.time)
			yield return 0;
		
		Hashtable validatedResponse = ValidateResponse(www);

		if(!www.isDone)
			www.Dispose();

		BaseResponse result = new BaseResponse();
		if (validatedResponse.ContainsKey("error") && (bool)validatedResponse["error"])
		{
			result.Status = StatusInfo.ParseResponse(validatedResponse);
			if (callback != null)
				callback (result);
		}
		else
		{
			if (validatedResponse.ContainsKey("Status"))
			{
				result.Status = StatusInfo.ParseResponse((Hashtable)validatedResponse["Status"]);
			}
			if (callback != null)
				callback (result);
		}
	}
	
	private IEnumerator WaitForRequestWithTokenResponse(WWW www, System.Action<TokenResponse> callback)
	{
		// An unfinished request at the deadline is reported as a timeout by ValidateResponse.
		float timeoutTime = Time.time + WWW_TIMEOUT;
		
		while(!www.isDone && timeoutTime > Time.time)
			yield return 0;
		
		TokenResponse result = new TokenResponse();
		
		Hashtable validatedResponse = ValidateResponse(www);
		
		if(!www.isDone)
			www.Dispose();
		
		if (validatedResponse.ContainsKey("error") && (bool)validatedResponse["error"])
		{
			result.Status = StatusInfo.ParseResponse(validatedResponse);
			result.Token = new TokenInfo();
		}
		else
		{
			if (validatedResponse.ContainsKey("Status"))
			{
				result.Status = StatusInfo.ParseResponse((Hashtable)validatedResponse["Status"]);
			}
			
			if (validatedResponse.ContainsKey("Token"))
			{
				result.Token = TokenInfo.ParseResponse((Hashtable)validatedResponse["Token"]);
			}
		}
		if (callback != null)
			callback (result);
	}
	
	// ---------- Handle Response ----------
	private Hashtable ValidateResponse(WWW www)
	{
		// A transport failure, an unfinished request or an empty body is turned into the flat
		// error table before any decoding is tried.
		if(!www.isDone || www.error != null || www.bytes == null || www.bytes.Length == 0)
			return HandleUnexpectedError(www);
		
		string responseString = System.Text.Encoding.UTF8.GetString(www.bytes);
		HNDebug.Log ("===== response from sso =====" + responseString);

		// A body that does not decode, such as an HTML error page, yields null and is handed to
		// HandleHTTPError.
		Hashtable resp = (Hashtable)MiniJSON.JsonDecode(responseString);
		if (resp == null)
			return HandleHTTPError(responseString);
		
		// Only decoded server replies are localized here; locally built errors already take their
		// message from the handler.
		UpdateResponseWithLocalization(resp);
		return resp;
	}
	
	private void UpdateResponseWithLocalization(Hashtable resp)
	{
		if (localizedErrorHandler == null) return;
		if (!resp.ContainsKey("Status"))	return;
		
		Hashtable status = (Hashtable)resp["Status"];
		if (!status.ContainsKey("status_code"))	return;
		
		// Convert.ToInt32 accepts whichever numeric type the decoder produced. A success code
		// keeps the server's own message.
		int statusCode = System.Convert.ToInt32 (status["status_code"]);
		if (statusCode == StatusInfo.SUCCESS)	return;
		
		// Any other code has its server message replaced in place with the handler's text, so the
		// parsers later read the localized string.
		status["message"] = localizedErrorHandler (statusCode);
	}

	private Hashtable HandleUnexpectedError(WWW www)
	{
		Hashtable errorResponse = new Hashtable();
		errorResponse["error"] = true;
		// The table carries UNEXPECTED_ERROR as its code, while the message is looked up with
		// SSO_NOT_REACHABLE, so callers see a generic code with a connection-specific text.
		errorResponse["status_code"] = StatusInfo.UNEXPECTED_ERROR;
		if (localizedErrorHandler == null)
			errorResponse["message"] = "Could not connect to the account server, please try again in a few minutes"; 
		else
			errorResponse["message"] = localizedErrorHandler (StatusInfo.SSO_NOT_REACHABLE);
		
		// isDone separates the two failure causes only for logging: finished with an error, or
		// still running at the deadline.
		if(www.isDone)
		{
			HNDebug.Log("===== response from sso ERROR: " + www.error);
		}
		else
		{
			HNDebug.Log ("===== SSO connection time out, timeout value: " + WWW_TIMEOUT);
		}
		
		return errorResponse;
	}

	private Hashtable HandleHTTPError(string responseString)
	{
		Hashtable errorResponse = new Hashtable();
		int startTitleIndex = responseString.IndexOf("<title>");
		int endTitleIndex = responseString.IndexOf("</title>");
		errorResponse["error"] = true;
		errorResponse["status_code"] = StatusInfo.UNEXPECTED_ERROR;
		// Without both title tags, a fixed or localized HTTP_ERROR message is used.
		if (startTitleIndex < 1 || endTitleIndex < 1)
		{
			if (localizedErrorHandler == null)
				errorResponse["message"] = "Sorry, unknown error";
			else
				errorResponse["message"] = localizedErrorHandler(StatusInfo.HTTP_ERROR);
		}
		else
		{
			// The title text is cut out by skipping the seven characters of the opening tag. For
			// "<html><title>502 Bad Gateway</title>", start is 6 and end is 28, so the substring
			// starts at 13 and runs 28 - 6 - 7 = 15 characters.
			errorResponse["message"] = responseString.Substring(startTitleIndex + 7, endTitleIndex - startTitleIndex - 7);
		}
		return errorResponse;
	}
}

#endregion


#region HappyUserServiceConnectorMock

/// <summary>
/// 用於 Unity Editor 測試之用.
/// </summary>
public class HappyUserServiceConnectorMock : UnityEngine.MonoBehaviour, IHappyUserServiceConnector
{
	/// <summary>
	/// Mock calls answer at once: the callback runs before the method returns, unlike the real
	/// connector, whose callbacks come on a later frame. Code 1 equals StatusInfo.SUCCESS.
	/// </summary>
	public void CheckEmailAvailable(string email, System.Action<BaseResponse> callback)
	{
		BaseResponse result = new BaseResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		result.Status.message = "mock message CheckEmailAvailable";

		if (callback != null)
			callback (result);
	}

	public void Login(string email, string password, System.Action<UserInfoResponse> callback)
	{
		LoginOrCreate(email, password, false, callback);
		
	}
	
	public void CreateAccount(string email, string password, System.Action<UserInfoResponse> callback)
	{
		LoginOrCreate(email, password, true, callback);
	}

	public void LinkEmailToAnonymousSession(string email, string password, string sessionId, System.Action<BaseResponse> callback)
	{
		BaseResponse result = new BaseResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		result.Status.message = "mock message LinkEmailToAnonymousSession";

		if (callback != null)
			callback (result);
	}

	public void ResetPassword(string email, System.Action<BaseResponse> callback)
	{
		BaseResponse result = new BaseResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		result.Status.message = "mock message ResetPassword";

		if (callback != null)
			callback (result);
	}
	
	public void LoginByFB(string accessToken, System.Action<UserInfoResponse> callback)
	{
		UserInfoResponse result = new UserInfoResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		result.Status.message = "mock message LoginByFB";
		// Login-style mock replies carry a fixed session id but leave User null.
		result.Context = new ServiceContext();
		result.Context.session_id = "123";

		if (callback != null)
			callback (result);
	}
	
	public void LinkFBToAnonymousSession(string accessToken, string sessionId, System.Action<BaseResponse> callback)
	{
		BaseResponse result = new BaseResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		result.Status.message = "mock message LinkFBToAnonymousSession";

		if (callback != null)
			callback (result);
	}
	
	public void VerifyEmailByPassword(string email, string password, string accessToken, System.Action<BaseResponse> callback)
	{
		BaseResponse result = new BaseResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		result.Status.message = "mock message VerifyEmailByPassword";

		if (callback != null)
			callback (result);
	}
	
	public void CreateAnonymousSession(System.Action<UserInfoResponse> callback)
	{
		UserInfoResponse result = new UserInfoResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		result.Status.message = "mock message CreateAnonymousSession";
		result.Context = new ServiceContext();
		result.Context.session_id = "123";

		if (callback != null)
			callback (result);
	}
	
	public void LoginOrCreate(string email, string password, bool createAccount, System.Action<UserInfoResponse> callback)
	{
		UserInfoResponse result = new UserInfoResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		result.Status.message = "mock message LoginOrCreate: " + createAccount;
		result.Context = new ServiceContext();
		result.Context.session_id = "123";

		if (callback != null)
			callback (result);
	}

	public void GetSessionToken(string sessionId, System.Action<TokenResponse> callback)
	{
		TokenResponse result = new TokenResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		// The mock token reply sets no message and a fixed token string.
		result.Token = new TokenInfo();
		result.Token.token = "123";

		if (callback != null)
			callback (result);
	}
	
	public void Logout(string sessionId, System.Action<BaseResponse> callback)
	{
		BaseResponse result = new BaseResponse();
		result.Status = new StatusInfo();
		result.Status.status_code = 1;
		result.Status.message = "mock message Logout";

		if (callback != null)
			callback (result);
	}
}

#endregion
