// Stand-in for the unity-webview plug-in's WebViewObject (Android). There is no browser view here: the page of the URL
// it is given is fetched over HTTP (HttpClient) in the background and only its links are kept (an anchor's text and
// href). While visible, the player's tap on a link's text (Play.Tap) follows it as the plug-in's page would: a link
// calling the plug-in's JS bridge (href "javascript:Unity.call('msg')") hands msg to the message callback; a page that
// failed to load has no links.
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	static readonly HttpClient http = new HttpClient();
	static readonly Regex Anchor = new Regex("<a href=\"([^\"]*)\"[^>]*>([^<]*)</a>");
	static readonly Regex Bridge = new Regex("^javascript:Unity\\.call\\('(.*)'\\)$");
	Action<string> callback;
	string url;
	bool visibility;
	Task<string> page = Task.FromResult(string.Empty);

	public void Init(Action<string> callback)
	{
		this.callback = callback;
	}

	public void LoadURL(string url)
	{
		this.url = url;
		page = http.GetStringAsync(url);
	}

	public void SetVisibility(bool visibility)
	{
		this.visibility = visibility;
	}

	// The player's tap on the link of this text, once the page is in; tells whether there was one to tap.
	public bool Tap(string text)
	{
		if (!visibility)
			return false;
		try
		{
			page.Wait();
		}
		catch (AggregateException)
		{
			return false;
		}
		foreach (Match link in Anchor.Matches(page.Result))
		{
			if (link.Groups[2].Value != text)
				continue;
			Match call = Bridge.Match(link.Groups[1].Value);
			if (call.Success && callback != null)
				callback(call.Groups[1].Value);
			return true;
		}
		return false;
	}
}
