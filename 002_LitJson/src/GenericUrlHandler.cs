/*
 * Follows a link from a server dialog or a telegram. The game's own links have the scheme
 * "redirect": redirect://opp_detail/player_id=<id> opens that player's profile (as the journal
 * reads it); redirect://get_wampum opens the purchase screen for a player short of wampum (the opener
 * LoadingScene registers in HNSceneDelegates); any other redirect link carries in its query the parameters of a push notification
 * (type=<APNS_TYPE>, ...) and goes where that notification would, through
 * AppController.DoNavigate. Any other link opens in the browser.
 */
using System;
using UnityEngine;

public static class GenericUrlHandler
{
	private const string PLAYER_ID_PREFIX = "player_id=";

	public static void HandleUrl(string url, string source)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}
		HNDebug.Log("[GenericUrlHandler] " + source + ": " + url);

		Uri uri;
		if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Scheme != "redirect")
		{
			Application.OpenURL(url);
			return;
		}

		string[] segments = uri.LocalPath.Split('/');
		if (uri.Host == "opp_detail")
		{
			if (segments.Length == 2 && segments[1].StartsWith(PLAYER_ID_PREFIX))
			{
				OpponentDetailScene.PrepareToOpen(Convert.ToInt64(segments[1].Substring(PLAYER_ID_PREFIX.Length)), HNSceneManager.SCENE_TRANSITION.NORMAL);
			}
		}
		else if (uri.Host == "get_wampum")
		{
			HNSceneDelegates.openGetWampumScene(true);
		}
		else if (uri.Query.Length > 1)
		{
			AppController.instance.DoNavigate(GameUtils.GetQueryParameters(uri.Query.Substring(1)));
		}
	}
}
