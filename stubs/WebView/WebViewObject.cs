// Stand-in for unity-webview's WebViewObject: a native web view over the game, not rebuilt. It keeps the callback, headers, URL, margins and visibility it was given and shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	/// <summary>What Init was given: the page's messages to the game.</summary>
	public Action<string> callback { get; private set; }
	public Dictionary<string, string> headers { get; private set; }
	public string url { get; private set; }
	public int marginLeft { get; private set; }
	public int marginTop { get; private set; }
	public int marginRight { get; private set; }
	public int marginBottom { get; private set; }
	public bool visibility { get; private set; }

	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void RequestHeader(Dictionary<string, string> headers)
	{
		this.headers = headers;
	}

	public void LoadURL(string url)
	{
		this.url = url;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		marginLeft = left;
		marginTop = top;
		marginRight = right;
		marginBottom = bottom;
	}

	public void SetVisibility(bool v)
	{
		visibility = v;
	}
}
