// Game-server stand-in: the account service the client calls over HTTP (HappyUserServiceConnector): form posts to
// <ssoHttpUrl>/<name>_api, JSON replies with a Status (status_code, message) and, on sign-in, the session's Context
// and UserInfo, or a Token. Facebook sign-in and linking are refused; a password reset sends no mail.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GameServerStandIn
{
	sealed class AccountService
	{
		// The codes of StatusInfo (HappyUserServiceController.cs) that this service answers.
		const int SUCCESS = 1;
		const int SESSION_INVALID_OR_EXPIRED = 101;
		const int FACEBOOK_UNEXPECTED_ERROR = 300;
		const int EMAIL_ALREADY_LINKED = 351;
		const int EMAIL_ALREADY_EXIST = 356;
		const int EMAIL_ADDRESS_INVALID = 357;
		const int PASSWORD_INVALID_EMAIL = 361;
		const int PASSWORD_INVALID = 362;
		const int PASSWORD_INVALID_LENGTH = 365;

		readonly Accounts accounts;
		readonly Dictionary<string, Func<NameValueCollection, object>> apis;

		public AccountService(Accounts accounts)
		{
			this.accounts = accounts;
			apis = new Dictionary<string, Func<NameValueCollection, object>> {
				{ "anonymous_login_api", AnonymousLogin },
				{ "password_login_api", PasswordLogin },
				{ "check_email_available_api", CheckEmailAvailable },
				{ "password_reset_api", ResetPassword },
				{ "link_email_api", LinkEmail },
				{ "facebook_login_api", Facebook },
				{ "link_facebook_api", Facebook },
				{ "verify_email_by_password_api", Facebook },
				{ "get_session_token_api", SessionToken },
				{ "logout_api", Logout }
			};
		}

		// The reply to one call, or null for an unknown name.
		public object Answer(string api, NameValueCollection form)
		{
			Func<NameValueCollection, object> call;
			return apis.TryGetValue(api, out call) ? call(form) : null;
		}

		object AnonymousLogin(NameValueCollection form)
		{
			return SignedIn(accounts.OpenSession(accounts.Create(null, null), "anonymous"));
		}

		// Login, or with auto_create_account=True login or create (HappyUserServiceConnector.LoginOrCreate).
		object PasswordLogin(NameValueCollection form)
		{
			Account account = accounts.FindByEmail(form["email"]);
			if (account == null) {
				if (form["auto_create_account"] != "True")
					return Reply(PASSWORD_INVALID_EMAIL, "No account has this email.");
				object refused = RefuseCredentials(form["email"], form["password"]);
				if (refused != null)
					return refused;
				account = accounts.Create(form["email"], form["password"]);
			}
			else if (account.Password != form["password"]) {
				return Reply(PASSWORD_INVALID, "Wrong password.");
			}
			return SignedIn(accounts.OpenSession(account, "email"));
		}

		object CheckEmailAvailable(NameValueCollection form)
		{
			return accounts.FindByEmail(form["email"]) == null ? Reply(SUCCESS, "The email is free.") : Reply(EMAIL_ALREADY_EXIST, "The email is taken.");
		}

		object ResetPassword(NameValueCollection form)
		{
			if (accounts.FindByEmail(form["email"]) == null)
				return Reply(PASSWORD_INVALID_EMAIL, "No account has this email.");
			GameServer.Log("password reset asked for " + form["email"] + " (the stand-in sends no mail)");
			return Reply(SUCCESS, "Reset asked.");
		}

		// Gives the anonymous account of the session an email and password.
		object LinkEmail(NameValueCollection form)
		{
			Session session = accounts.FindSession(form["session_id"]);
			if (session == null)
				return Reply(SESSION_INVALID_OR_EXPIRED, "The session is unknown or has expired.");
			if (session.Account.Email != null || accounts.FindByEmail(form["email"]) != null)
				return Reply(EMAIL_ALREADY_LINKED, "The email is already linked to an account.");
			object refused = RefuseCredentials(form["email"], form["password"]);
			if (refused != null)
				return refused;
			session.Account.Email = form["email"];
			session.Account.Password = form["password"];
			return Reply(SUCCESS, "Linked.");
		}

		object Facebook(NameValueCollection form)
		{
			return Reply(FACEBOOK_UNEXPECTED_ERROR, "Facebook is not available on the stand-in server.");
		}

		object SessionToken(NameValueCollection form)
		{
			Session session = accounts.FindSession(form["session_id"]);
			if (session == null)
				return Reply(SESSION_INVALID_OR_EXPIRED, "The session is unknown or has expired.");
			return new { Status = Status(SUCCESS, "ok"), Token = new { id = Guid.NewGuid().ToString("N"), session_expiration = GameServer.Epoch(session.Expires) } };
		}

		object Logout(NameValueCollection form)
		{
			return accounts.CloseSession(form["session_id"]) ? Reply(SUCCESS, "Logged out.") : Reply(SESSION_INVALID_OR_EXPIRED, "The session is unknown or has expired.");
		}

		static object RefuseCredentials(string email, string password)
		{
			int at = email == null ? -1 : email.IndexOf('@');
			if (at < 1 || at == email.Length - 1)
				return Reply(EMAIL_ADDRESS_INVALID, "The email address is not valid.");
			if (string.IsNullOrEmpty(password))
				return Reply(PASSWORD_INVALID_LENGTH, "The password is empty.");
			return null;
		}

		static object SignedIn(Session session)
		{
			return new {
				Status = Status(SUCCESS, "ok"),
				Context = new {
					session_id = session.Id,
					account_id = session.Account.Id,
					session_expiration = GameServer.Epoch(session.Expires),
					method = session.Method,
					custom_session_data = new Dictionary<string, object>()
				},
				UserInfo = new { email = session.Account.Email }
			};
		}

		// A reply that carries only its Status, as the connector reads a BaseResponse or a failure.
		static object Reply(int code, string message)
		{
			return new { Status = Status(code, message) };
		}

		static object Status(int code, string message)
		{
			return new { status_code = code, message = message };
		}
	}
}
