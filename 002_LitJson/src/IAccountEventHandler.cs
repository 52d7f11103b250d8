/// <summary>
/// Parameterless notifications for the outcomes of SSO login, linking, verification and sign-up
/// steps.
/// </summary>
public interface IAccountEventHandler
{
	void LoginSSOSucceed();

	void LinkSSOSucceed();

	void FacebookLoginSSOFailed();

	void VerifyFacebookEmail();

	void ReplaceSSOAccount();

	void LoginSSOLater();

	void SSOSignUPRecordDone();
}
