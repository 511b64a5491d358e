// Stand-in for the web-view plug-in (WebViewObject): keeps and prints the address it is asked to
// load and its visibility; it loads nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	internal string url;
	internal bool visible;

	public void Init(Action<string> callFromJS) { }

	public void LoadURLWithData(string url)
	{
		this.url = url;
		Engine.Print("webview: load " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom) { }

	public void SetVisibility(bool visibility)
	{
		visible = visibility;
		Engine.Print("webview: " + (visibility ? "shown" : "hidden"));
	}
}
