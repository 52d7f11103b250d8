// Stand-in for the unity-webview plug-in's WebViewObject. There is no browser view here: the
// component only keeps what it is given (the page's message callback, the URL, the visibility);
// no page loads, so the page never calls back.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	string url;
	bool visibility;

	public void Init(Action<string> callback)
	{
		this.callback = callback;
	}

	public void LoadURL(string url)
	{
		this.url = url;
	}

	public void SetVisibility(bool visibility)
	{
		this.visibility = visibility;
	}
}
