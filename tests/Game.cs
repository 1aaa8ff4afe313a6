using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		// The first scene's setting pass loads the saved device data and options before any request,
		// and the resident sound sheet that buttons and windows play.
		Scenes.Common.DataManager.requiredInfoLoad(false);
		Scenes.Common.DataManager.optionLoad();
		Scenes.Common.ResidentCueManager.cueload();
	}

	/// <summary>
	/// The touch blocker and the connecting mark find their objects in the Common scene's UI, which is
	/// not written: hands them a collider and an object of their own, so flows that show them while
	/// they talk to the server run on.
	/// </summary>
	public static void CommonMarks()
	{
		GameObject common = GameObject.Find("Common");
		if (common.GetComponent<BoxCollider>() != null)
		{
			return;
		}
		typeof(Scenes.Common.NoTouchManager).GetField("_boxCollider", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(common.GetComponentInChildren<Scenes.Common.NoTouchManager>(), common.AddComponent<BoxCollider>());
		GameObject connecting = new GameObject("Loading_Connecting");
		connecting.transform.SetParent(common.transform, false);
		typeof(Scenes.Common.LoadingCtlManager).GetField("_connecting", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(common.GetComponentInChildren<Scenes.Common.LoadingCtlManager>(), connecting);
	}

	/// <summary>The object at this path under root, made where missing, with these components added.</summary>
	public static GameObject At(GameObject root, string path, params Type[] components)
	{
		Transform at = root.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = at.Find(name);
			if (next == null)
			{
				next = new GameObject(name).transform;
				next.SetParent(at, false);
			}
			at = next;
		}
		foreach (Type type in components)
		{
			at.gameObject.AddComponent(type);
		}
		return at.gameObject;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.RunFrame();
		}
	}

	/// <summary>
	/// Runs frames until done() holds; false if it still does not after maxFrames, or after ten
	/// seconds where a reply from the local server is slower than those frames.
	/// </summary>
	public static bool RunUntil(Func<bool> done, int maxFrames = 600)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		for (int i = 0; i < maxFrames || clock.Elapsed.TotalSeconds < 10; i++)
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

	/// <summary>Runs frames until the last request has let the network go (a frame after it ended).</summary>
	public static void NetworkFree()
	{
		Assert.True(RunUntil(() => !Scenes.Common.NetworkManager.isNetworkActive()));
	}

	/// <summary>
	/// Once the network is free, sends one request through one of NetworkManager's access methods,
	/// given the success and failure callbacks; runs frames until one has run, ends the request as the
	/// scenes do and waits until the network is free again. Returns the reply (default on failure) and
	/// the error (null on success).
	/// </summary>
	public static T Reply<T>(Action<Action<T>, Action<Scenes.Common.ErrorObject>> send, out Scenes.Common.ErrorObject error)
	{
		T got = default(T);
		Scenes.Common.ErrorObject failed = null;
		bool done = false;
		NetworkFree();
		send(d => { got = d; done = true; }, e => { failed = e; done = true; });
		Assert.True(RunUntil(() => done));
		Scenes.Common.NetworkManager.end();
		NetworkFree();
		error = failed;
		return got;
	}

	/// <summary>Reply for a request whose success callback takes no reply (call done() from it): the error, or null on success.</summary>
	public static Scenes.Common.ErrorObject Request(Action<Action, Action<Scenes.Common.ErrorObject>> start)
	{
		Scenes.Common.ErrorObject error;
		Reply<bool>((ok, ng) => start(() => ok(true), ng), out error);
		return error;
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

/// <summary>
/// A signed-in player for the menu jobs, as the basic and low info replies and the title's new-mark
/// load leave DataManager: the tutorial done, card 101 twice (levels 3 and 1) and card 201, one team
/// of cards 1 and 2, 100 free discs, 10000 coins, 3 scout tickets, 10 card slots, LP 10 of 50, one
/// gift ticket kind. Dispose puts the data back as it was.
/// </summary>
public sealed class SignedInPlayer : IDisposable
{
	readonly Common.Data.Server.BasicInfoData _basic = Scenes.Common.DataManager.basicInfoData;
	readonly Common.Data.Server.LowFrequencyData _low = Scenes.Common.DataManager.lowFrequencyData;

	public SignedInPlayer()
	{
		Scenes.Common.DataManager.lowFrequencyData = LitJson.JsonMapper.ToObject<Common.Data.Server.LowFrequencyData>(
			"{\"m_card\":{" +
			"\"101\":{\"card_id\":101,\"chara_id\":1,\"card_type\":1,\"rarity\":1,\"card_level_max\":30,\"awake_card_id\":102,\"card_growth_group_id\":1,\"wild_base\":100,\"pop_base\":100,\"cool_base\":100}," +
			"\"102\":{\"card_id\":102,\"chara_id\":1,\"card_type\":2,\"rarity\":2,\"card_level_max\":40,\"card_growth_group_id\":2}," +
			"\"201\":{\"card_id\":201,\"chara_id\":2,\"card_type\":3,\"rarity\":5,\"card_level_max\":60,\"card_growth_group_id\":7}," +
			"\"301\":{\"card_id\":301,\"chara_id\":2,\"card_type\":1,\"rarity\":7,\"card_level_max\":70,\"card_growth_group_id\":8}}," +
			"\"m_chara\":{\"1\":{\"chara_id\":1,\"group_id\":1},\"2\":{\"chara_id\":2,\"group_id\":2}}," +
			"\"m_player_rank\":{\"1\":{\"player_rank\":1,\"lp_max\":50}},\"m_song_normal\":{}}");
		Scenes.Common.DataManager.basicInfoData = LitJson.JsonMapper.ToObject<Common.Data.Server.BasicInfoData>(
			"{\"master\":{\"m_song_special\":{},\"m_song_guerrilla\":{},\"m_go_ticket_exchange\":{\"1\":{\"go_ticket_exchange_id\":1}}}," +
			"\"user\":{\"player_id\":1,\"public_id\":1,\"player_name\":\"P\",\"producer_name\":\"Q\",\"self_introduction\":\"\",\"birthday\":\"2000-01-01\",\"tutorial_id\":8," +
			"\"u_status\":{\"player_rank\":1,\"disc_free\":100,\"coin\":10000,\"scout_ticket\":3,\"card_max\":10,\"lp\":10,\"lp_recovery_time\":300,\"lp_next_recovery_time\":30,\"support_card_no\":1}," +
			"\"u_card\":{\"1\":{\"card_no\":1,\"card_id\":101,\"card_exp\":10,\"card_level\":3,\"skill_level\":1},\"2\":{\"card_no\":2,\"card_id\":201,\"card_level\":1,\"skill_level\":1},\"3\":{\"card_no\":3,\"card_id\":101,\"card_level\":1,\"skill_level\":1}}," +
			"\"u_card_album\":{\"101\":{\"card_id\":101,\"card_level_max_flag\":1},\"201\":{\"card_id\":201,\"intimacy_max_flag\":1}}," +
			"\"u_card_album_reward\":{\"1\":{\"card_album_reward_id\":1}},\"u_chara\":{},\"u_song\":{}," +
			"\"u_card_unit\":{\"1\":{\"unit_no\":1,\"unit_name\":\"A\",\"leader_card_no\":1,\"card_no_4\":1,\"card_no_3\":2,\"main_unit_flag\":1}}," +
			"\"u_box\":{\"list\":{}},\"u_go_ticket\":{\"1\":{\"go_ticket_exchange_id\":1,\"count_ticket\":3}}}}");
		Scenes.Common.DataManager.NewDataLoad();
	}

	public void Dispose()
	{
		Scenes.Common.DataManager.basicInfoData = _basic;
		Scenes.Common.DataManager.lowFrequencyData = _low;
	}
}

/// <summary>
/// The Common scene's dialog box and text part that the window manager makes its windows from, which are
/// not written: a box whose every kind has all the window manager's buttons (a window shows the ones it
/// asks for), with its frame, filter and title, body and button parents, kept inactive as a prefab; and a
/// label for the texts. Dispose takes them away once the windows have closed.
/// </summary>
public sealed class Dialogs : IDisposable
{
	readonly PrideRia.AdvancedDialogManager _dialogs;
	readonly Dictionary<string, int> _open;
	readonly GameObject _box = new GameObject("DialogBox");
	GameObject _webView;

	public Dialogs()
	{
		Game.Start();
		_dialogs = PrideRia.AdvancedDialogManager.GetInstance();
		object windows = Inner.Get(typeof(Scenes.Common.WindowManager), "_instance");
		_open = (Dictionary<string, int>)Inner.Get(windows, "_windowDic");
		_box.SetActive(false);
		PrideRia.AdvancedDialogBox box = _box.AddComponent<PrideRia.AdvancedDialogBox>();
		box.DialogAnimator = _box.AddComponent<Animator>();
		box.BaseSprite = _box.AddComponent<UISprite>();
		box.FilterObj = Game.At(_box, "Filter", typeof(UIPanel), typeof(Animator), typeof(PrideRia.WidgetColorContainer));
		box.FilterAnimator = box.FilterObj.GetComponent<Animator>();
		box.FilterColors = box.FilterObj.GetComponent<PrideRia.WidgetColorContainer>();
		box.FilterColors.WidgetColor = new Color[0];
		box.TitleParent = Game.At(_box, "Title").transform;
		box.BodyParent = Game.At(_box, "Body").transform;
		box.BtnParent = Game.At(_box, "Btn").transform;
		UIAtlas atlas = _box.AddComponent<UIAtlas>();
		atlas.spriteList.Add(new UISpriteData { name = "Window_Btn" });
		PrideRia.AdvancedDialogBox.DialogBoxType kind = new PrideRia.AdvancedDialogBox.DialogBoxType
		{
			ScrollViewParams = new PrideRia.AdvancedDialogBox.DialogBoxType.ScrollViewParam[0],
			Buttons = ((Dictionary<int, string>)Inner.Get(windows, "_buttonTagDic")).Values.Select(n => new PrideRia.AdvancedDialogBox.DialogBoxType.Button
			{
				Name = n,
				Atlas = atlas,
				SpriteName = "Window_Btn",
				TagInfo = new PrideRia.AdvancedDialogBox.DialogBoxType.Button.Tag(),
			}).ToArray(),
		};
		box.DialogBoxKindAry = Enumerable.Repeat(kind, Enum.GetValues(typeof(Scenes.Common.WindowManager.boxWindowType)).Length).ToArray();
		_dialogs.DialogBoxPrefab = box;
		GameObject text = new GameObject("DialogPartText");
		_dialogs.PartText = text.AddComponent<PrideRia.AdvancedDialogPartText>();
		_dialogs.PartText.LabelObj = Game.At(text, "Label", typeof(UILabel));
		_dialogs.PartText.LabelObj.SetActive(false);
		_dialogs.PartText.LabelParams = Enumerable.Range(0, (int)Scenes.Common.WindowManager.textType.kBoxTitle + 1).Select(i => new PrideRia.AdvancedDialogPartText.UILabelParams()).ToArray();
	}

	/// <summary>
	/// Hands in the box's web view part (the DialogBoxParts_WebView asset: a web view controller with its own UI
	/// root, as the Common scene's dialog root isn't here) and the body's scroll view panel it takes its size from.
	/// </summary>
	public void WebView()
	{
		_webView = new GameObject("DialogBoxParts_WebView");
		_webView.AddComponent<PrideRia.WebViewController>().TargetUIRoot = _webView.AddComponent<UIRoot>();
		_webView.SetActive(false);
		Resources.assets["DialogBoxParts_WebView"] = _webView;
		_dialogs.DialogBoxPrefab.BodyParent.gameObject.AddComponent<UIPanel>();
		_dialogs.DialogBoxPrefab.BodyParent.gameObject.AddComponent<UIScrollView>();
	}

	public bool IsOpen(string key)
	{
		return _open.ContainsKey(key);
	}

	/// <summary>The newest window, or the window of key (null: the newest), once it has opened; else null.</summary>
	PrideRia.AdvancedDialogBox Window(string key, out int handle)
	{
		handle = -1;
		bool found = key == null ? _dialogs.GetLatestDialogHandle(out handle) : _open.TryGetValue(key, out handle);
		PrideRia.AdvancedDialogBox box = found ? _dialogs.GetDialogByHandle(handle) as PrideRia.AdvancedDialogBox : null;
		return box != null && box.isEndOpen ? box : null;
	}

	/// <summary>Runs frames until the window of that key has opened.</summary>
	public void Opened(string key)
	{
		int handle;
		Assert.True(Game.RunUntil(() => Window(key, out handle) != null));
	}

	/// <summary>Presses a button of the newest window; see Press(key, button).</summary>
	public void Press(string button)
	{
		Press(null, button);
	}

	/// <summary>
	/// Presses a button of the window of that key (null: the newest) once it has opened with that button
	/// shown; then runs frames until that window has gone or another has opened over it.
	/// </summary>
	public void Press(string key, string button)
	{
		int handle = -1, newest;
		Transform tap = null;
		Assert.True(Game.RunUntil(() =>
		{
			PrideRia.AdvancedDialogBox box = Window(key, out handle);
			tap = box == null ? null : box.BtnParent.Find(button);
			return tap != null && tap.gameObject.activeSelf;
		}));
		tap.gameObject.SendMessage("OnClick");
		Assert.True(Game.RunUntil(() => !_dialogs.GetLatestDialogHandle(out newest) || newest != handle));
	}

	/// <summary>
	/// Polls a screen's server class once a frame, as the screen does, through a request the server refuses
	/// into its error window (the window of key when given): presses the window's OK, polls the class to its
	/// end and returns whether it ended aborted (the screen then goes back to the title) rather than just
	/// ended; it never succeeds, and no window is left.
	/// </summary>
	public bool Refused(object server, string submit = "submit", string key = null)
	{
		int handle;
		bool ended = false;
		Assert.True(Game.RunUntil(() => (ended = (bool)Inner.Call(server, submit)) || Window(key, out handle) != null));
		Assert.False(ended);
		Press(key, "01:Ok");
		Assert.True(Game.RunUntil(() => (bool)Inner.Call(server, submit)));
		Assert.False((bool)Inner.Get(server, "success"));
		Assert.Equal(0, _dialogs.GetDialogCount());
		return (bool)Inner.Get(server, "isAbort");
	}

	public void Dispose()
	{
		Game.RunUntil(() => _dialogs.GetDialogCount() == 0);
		_dialogs.DialogBoxPrefab = null;
		UnityEngine.Object.DestroyImmediate(_dialogs.PartText.gameObject);
		_dialogs.PartText = null;
		UnityEngine.Object.DestroyImmediate(_box);
		if (_webView != null)
		{
			Resources.assets.Remove("DialogBoxParts_WebView");
			UnityEngine.Object.DestroyImmediate(_webView);
		}
	}
}

/// <summary>
/// The story scene as the Player loads it (its root and Adv on the child Main, from the scene list), with
/// the screen objects that its start and its script engine find by path; its root registers and parks
/// on its first frame and is activated as the transition manager does; then it starts for this story kind
/// (0, the tutorial, has no setting and off buttons) and is kept out of the frame loop, whose update would
/// run the setting pass and fetch and play the script. Connect starts the scene's request for the step
/// its fields and StoryRapData hold, as its update does once the script asks for it and the network is
/// free. Dispose runs the scene's terminate step, which lifts its touch block, and removes the scene.
/// </summary>
public sealed class AdvScene : IDisposable
{
	public readonly Common.Adv.Adv adv;
	readonly GameObject _root;
	readonly int _distinction = Common.RapData.StoryRapData._selectDistinctionData;

	public AdvScene(int distinction)
	{
		Game.Start();
		Game.CommonMarks();
		Game.NetworkFree();
		Common.RapData.StoryRapData._selectDistinctionData = distinction;
		_root = SceneList.Load("Adv");
		adv = _root.GetComponentInChildren<Common.Adv.Adv>();
		adv.enabled = false;
		const string kView = "UI Root_3D/Camera_SS1/View/", kClear = kView + "story_clear/PT_story_clear/";
		foreach (string path in new[] { "UI Root_Chr/Adv_Chr", "UI Root_Chr/UICamera/AnchorCenter", "UI Root/UICamera/AnchorCenter/Adv_Cut01/Ctrl_Cut", "UI Root/UICamera/AnchorCenter/Adv_Cut02/Ctrl_Cut",
			"UI Root/UICamera/AnchorBottom/Adv_SettingBtn/Btn_Setting", "UI Root/UICamera/AnchorBottom/Adv_Off/Btn_Off",
			kView + "Adv_Effect27_kirakiraF", kView + "Adv_Effect28_kirakiraB", kView + "Adv_Effect29_FlowerB", kView + "Adv_Effect30_FireB", kView + "Adv_Effect31_donyoriF", kView + "Adv_Effect32_donyoriB",
			kClear + "story_clear_Star1", kClear + "story_clear_Star2", kClear + "story_clear_kirakira", kClear + "InGame_Mask" })
		{
			Game.At(_root, path);
		}
		Game.At(_root, kView + "story_clear", typeof(Script_SpriteStudio_PartsRoot));
		Game.Frames(1);
		_root.SetActive(true);
		try
		{
			Inner.Call(adv, "Start");
		}
		catch (TargetInvocationException)
		{
			// The start stops at the story's strings, which the Common scene's string database holds and which is
			// not written; the script engine and the touch block are made before them.
		}
	}

	/// <summary>failed gets the error the step hands back for the way to the title.</summary>
	public void Connect(Action<Scenes.Common.ErrorObject> failed = null)
	{
		Game.NetworkFree();
		adv.StartCoroutine((IEnumerator)Inner.Call(adv, "networkConnect", failed ?? (e => { })));
	}

	public void Dispose()
	{
		adv.StartCoroutine((IEnumerator)Inner.Call(adv, "subTerminate"));
		PrideRia.SceneTransitionManager manager = PrideRia.SceneTransitionManager.GetInstance();
		manager.SetRequest(PrideRia.SceneTransitionManager.enRequestType.Remove, "Adv");
		Assert.True(Game.RunUntil(() => !manager.IsExistScene("Adv")));
		Common.RapData.StoryRapData._selectDistinctionData = _distinction;
		Game.NetworkFree();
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
