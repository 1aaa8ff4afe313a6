using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The game keeps its managers in static singletons, as Unity scripts do: one game per test run, one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the Player starts it: the first scene of the build, which loads Common with its
/// managers, frames on demand, and the data folder under the test run's temp folder.
/// </summary>
public static class Game
{
	static bool _started;

	/// <summary>Scenes loaded through the engine's hook, oldest first.</summary>
	public static readonly List<string> loaded = new List<string>();

	/// <summary>Starts Entry (once a run) and runs frames until Common is up, active and started.</summary>
	public static void Start()
	{
		if (_started)
		{
			return;
		}
		_started = true;
		Application.dataRoot = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		Application.loadLevelHook = (name, additive) =>
		{
			loaded.Add(name);
			SceneList.Load(name);
		};
		Application.loadLevelHook("Entry", false);
		// Common is loaded, parks itself inactive, and is activated by the transition manager; its
		// managers start the frame after.
		Assert.True(RunUntil(() => GameObject.Find("Common") != null));
		Frames(10);
		// The first scene's setting pass loads the saved device data and options before any request.
		Scenes.Common.DataManager.requiredInfoLoad(false);
		Scenes.Common.DataManager.optionLoad();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.RunFrame();
		}
	}

	/// <summary>Runs frames until done() holds; false if it still does not after maxFrames.</summary>
	public static bool RunUntil(Func<bool> done, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (done())
			{
				return true;
			}
			PlayerLoop.RunFrame();
			Thread.Sleep(i < 10 ? 0 : 2);
		}
		return done();
	}

	/// <summary>
	/// Once the NetworkManager is idle, sends one request through one of its access methods, given the
	/// success and failure callbacks; runs frames until one has run, ends the request as the scenes do
	/// and waits until the manager is idle again. Returns the reply (default on failure) and the error (null on success).
	/// </summary>
	public static T Reply<T>(Action<Action<T>, Action<Scenes.Common.ErrorObject>> send, out Scenes.Common.ErrorObject error)
	{
		T got = default(T);
		Scenes.Common.ErrorObject failed = null;
		bool done = false;
		Assert.True(RunUntil(() => !Scenes.Common.NetworkManager.isNetworkActive()));
		send(d => { got = d; done = true; }, e => { failed = e; done = true; });
		Assert.True(RunUntil(() => done));
		Scenes.Common.NetworkManager.end();
		Assert.True(RunUntil(() => !Scenes.Common.NetworkManager.isNetworkActive()));
		error = failed;
		return got;
	}
}

/// <summary>
/// A small game server on 127.0.0.1 for one test: the game's API host is pointed at it through the
/// engine's WWW host map. Each path answers the reply a test sets (status 200 and JSON by default);
/// every request is kept.
/// </summary>
public sealed class LocalServer : IDisposable
{
	public sealed class Request
	{
		public string path;
		public string body;
		public WebHeaderCollection headers;
	}

	readonly HttpListener _listener = new HttpListener();
	readonly Dictionary<string, Func<Request, (int status, string body)>> _routes = new Dictionary<string, Func<Request, (int, string)>>();
	readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
	readonly string _host;
	public readonly List<Request> requests = new List<Request>();
	public readonly string url;

	public LocalServer(string host = "https://game-api.example")
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port;
		_listener.Prefixes.Add(url + "/");
		_listener.Start();
		_host = host;
		WWW.hostMap[host] = url;
		new Thread(Serve) { IsBackground = true }.Start();
	}

	/// <summary>Answers path with status 200 and this JSON.</summary>
	public LocalServer On(string path, string json)
	{
		return On(path, r => (200, json));
	}

	public LocalServer On(string path, Func<Request, (int status, string body)> reply)
	{
		lock (_routes)
		{
			_routes[path] = reply;
		}
		return this;
	}

	/// <summary>Answers path with status 200 and these bytes, as the resource host serves a file.</summary>
	public LocalServer On(string path, byte[] file)
	{
		lock (_routes)
		{
			_routes.Remove(path);
			_files[path] = file;
		}
		return this;
	}

	void Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext ctx;
			try
			{
				ctx = _listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			Request req = new Request
			{
				path = ctx.Request.Url.AbsolutePath,
				body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd(),
				headers = (WebHeaderCollection)ctx.Request.Headers,
			};
			Func<Request, (int, string)> reply;
			byte[] file;
			lock (_routes)
			{
				requests.Add(req);
				_routes.TryGetValue(req.path, out reply);
				_files.TryGetValue(req.path, out file);
			}
			(int status, string body) answer = reply != null ? reply(req) : (file != null ? 200 : 404, "");
			byte[] bytes = reply == null && file != null ? file : Encoding.UTF8.GetBytes(answer.body);
			ctx.Response.StatusCode = answer.status;
			ctx.Response.ContentType = "application/json";
			ctx.Response.Headers["X-DATE"] = DateTime.UtcNow.ToString("R");
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	public void Dispose()
	{
		WWW.hostMap.Remove(_host);
		_listener.Close();
	}
}
