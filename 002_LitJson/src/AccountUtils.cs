/*
 * The player's account on the account service (SSO) as the game keeps it in the player
 * preferences: the session id, whether the session is anonymous, and the addresses it was logged
 * in with. Also the states of the account flow and the login screens it opens.
 */
using UnityEngine;

public static class AccountUtils
{
	// The steps of AccountManageScene's flow (the values it tests). Each reason it is opened for is
	// the step that reason starts at:
	// - the start of the game (INIT) and the end of character creation (AFTER_CONFIRM_SIGNUP) sign in
	//   with the saved session or let the player choose how to log in (LOGIN_MAIN); after character
	//   creation the sign-in goes on to offer saving the new character (LOGIN_DEV);
	// - a sign-in forced after a reconnection (RE_SIGNIN) does the same (NEED_LOGIN_MAIN);
	// - every other opening, all from the game for a player with an anonymous session, marks the
	//   player busy and offers to save the character to an account or go back (NEED_SSO_LOGIN).
	public enum SITUATION
	{
		LOGIN_MAIN,
		NEED_LOGIN_MAIN,
		NEED_SSO_LOGIN,
		NEED_SSO_UPDATE,
		LOGIN_DEV,
		LOGIN_SUCCEED,
		NEED_GENDER_PICK,
		SSO_RECORD_LOGIN,
		SSO_RECORD_REPLACE,
		SSO_REPLACE_SUCCESS,

		INIT = LOGIN_MAIN,
		AFTER_CONFIRM_SIGNUP = LOGIN_MAIN,
		RE_SIGNIN = NEED_LOGIN_MAIN,
		HOME_PAGE = NEED_SSO_LOGIN,
		DETAIL = NEED_SSO_LOGIN,
		NO_NAME_ACCOUNT_ACCESS = NEED_SSO_LOGIN,
		REWARD = NEED_SSO_LOGIN,
		MISSION = NEED_SSO_LOGIN,
		AFTER_FIRST_DUEL_WON = NEED_SSO_LOGIN,
		CROSS_PLATFORM_NOTICE_AFTER_DUEL_RESULTS = NEED_SSO_LOGIN
	}

	// The kind of the saved session: none, anonymous, or linked to an account (NORMAL). The saved
	// preferences do not show a Facebook login under way, so the other kinds are not reported.
	public enum SSO_SESSION_STATUS
	{
		NONE,
		ANONYMOUS,
		NORMAL,
		FACEBOOK,
		HANDLED_BY_FB,
		LINKED_INACTIVE,
		LINKED_ACTIVE = NORMAL
	}

	// Variants of SSOLoginSelectScene: WELCOME, FROM_GAME and FROM_SAVE_LIMIT have prefabs of their
	// own, SELECT_LOGIN and EMAIL_LOGIN the plain one.
	public enum SSO_SCENE
	{
		SELECT_LOGIN,
		EMAIL_LOGIN,
		WELCOME,
		FROM_GAME,
		FROM_SAVE_LIMIT
	}

	public static SSO_SESSION_STATUS GetSSOSessionStatus()
	{
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("ACCOUNT_SESSION_ID", string.Empty)))
		{
			return SSO_SESSION_STATUS.NONE;
		}
		return PlayerPrefs.GetInt("ACCOUNT_SESSION_IS_ANON", 0) == 1 ? SSO_SESSION_STATUS.ANONYMOUS : SSO_SESSION_STATUS.NORMAL;
	}

	public static bool HaveAnonymousSession()
	{
		return GetSSOSessionStatus() == SSO_SESSION_STATUS.ANONYMOUS;
	}

	// Forgets the saved session; withFacebook also forgets the Facebook login kept with it.
	public static void ResetAccount(bool withFacebook)
	{
		PlayerPrefs.DeleteKey("ACCOUNT_SESSION_ID");
		PlayerPrefs.DeleteKey("ACCOUNT_SESSION_IS_ANON");
		if (withFacebook)
		{
			PlayerPrefs.DeleteKey("FB_ACCESS_TOKEN");
			PlayerPrefs.DeleteKey("FB_EXPIRE_DATE");
			PlayerPrefs.DeleteKey("FB_EMAIL");
		}
		PlayerPrefs.Save();
	}

	public static string GetFacebookEmail()
	{
		return PlayerPrefs.GetString("FB_EMAIL", string.Empty);
	}

	// The address the account was logged in with: its e-mail, else its Facebook e-mail.
	public static string GetCurrentAddress()
	{
		string email = PlayerPrefs.GetString("NORMAL_EMAIL", string.Empty);
		return string.IsNullOrEmpty(email) ? GetFacebookEmail() : email;
	}
}
