using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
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
			lock (_routes)
			{
				requests.Add(req);
				_routes.TryGetValue(req.path, out reply);
			}
			(int status, string body) answer = reply == null ? (404, "") : reply(req);
			byte[] bytes = Encoding.UTF8.GetBytes(answer.body);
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

/// <summary>
/// The scenes' rule classes that sit private in their scene class (the play's managers in
/// InGameMain), reached as the scene reaches them: made with their own constructor, or bare where
/// that constructor looks up screen content, with the fields the rule reads set.
/// </summary>
public static class Inner
{
	const BindingFlags kAll = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>A nested type by its path under outer, e.g. "InGameInheritance+ManiacManager".</summary>
	public static Type T(Type outer, string path)
	{
		return outer.Assembly.GetType(outer.FullName + "+" + path, true);
	}

	public static object New(Type type, params object[] args)
	{
		return Activator.CreateInstance(type, kAll, null, args, null);
	}

	/// <summary>An instance whose constructor did not run.</summary>
	public static object Bare(Type type)
	{
		return RuntimeHelpers.GetUninitializedObject(type);
	}

	/// <summary>A member's value; o may be a Type for a static member.</summary>
	public static object Get(object o, string name)
	{
		MemberInfo m = Member(o, name);
		object target = o is Type ? null : o;
		return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
	}

	/// <summary>Sets members by name: Set(o, "a", 1, "b", 2); o may be a Type for static members.</summary>
	public static void Set(object o, params object[] namesAndValues)
	{
		object target = o is Type ? null : o;
		for (int i = 0; i < namesAndValues.Length; i += 2)
		{
			MemberInfo m = Member(o, (string)namesAndValues[i]);
			if (m is FieldInfo f)
			{
				f.SetValue(target, namesAndValues[i + 1]);
			}
			else
			{
				((PropertyInfo)m).SetValue(target, namesAndValues[i + 1]);
			}
		}
	}

	static MemberInfo Member(object o, string name)
	{
		for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
		{
			MemberInfo m = (MemberInfo)t.GetField(name, kAll) ?? t.GetProperty(name, kAll);
			if (m != null)
			{
				return m;
			}
		}
		throw new MissingMemberException((o as Type ?? o.GetType()).Name, name);
	}

	/// <summary>Calls the method of that name taking that many arguments; ref arguments come back in args.</summary>
	public static object Call(object o, string name, params object[] args)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(kAll | BindingFlags.DeclaredOnly))
			{
				if (m.Name == name && m.GetParameters().Length == args.Length)
				{
					return m.Invoke(o, args);
				}
			}
		}
		throw new MissingMethodException(o.GetType().Name, name);
	}
}
