/*
 * Asynchronous account-service operations. Each call takes its inputs plus a callback that
 * receives a BaseResponse, UserInfoResponse or TokenResponse, so results arrive through the
 * callback rather than as a return value. It covers email, Facebook-token and anonymous-session
 * flows, and the linking methods take an existing session id.
 */
using System;

internal interface IHappyUserServiceConnector
{
	void CheckEmailAvailable(string email, Action<BaseResponse> callback);

	void Login(string email, string password, Action<UserInfoResponse> callback);

	void CreateAccount(string email, string password, Action<UserInfoResponse> callback);

	void LinkEmailToAnonymousSession(string email, string password, string sessionId, Action<BaseResponse> callback);

	void ResetPassword(string email, Action<BaseResponse> callback);

	/// <summary>
	/// Has the combined parameters of Login and CreateAccount plus a createAccount flag, and
	/// answers with the same UserInfoResponse type.
	/// </summary>
	void LoginOrCreate(string email, string password, bool createAccount, Action<UserInfoResponse> callback);

	void LoginByFB(string accessToken, Action<UserInfoResponse> callback);

	void LinkFBToAnonymousSession(string accessToken, string sessionId, Action<BaseResponse> callback);

	void VerifyEmailByPassword(string email, string password, string accessToken, Action<BaseResponse> callback);

	void CreateAnonymousSession(Action<UserInfoResponse> callback);

	void GetSessionToken(string sessionId, Action<TokenResponse> callback);

	void Logout(string sessionId, Action<BaseResponse> callback);
}
