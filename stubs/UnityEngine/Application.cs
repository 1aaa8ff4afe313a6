// Stand-in for UnityEngine.Application, Time, Debug, PlayerPrefs, Screen and SystemInfo: the player's clock, console, data folders, saved settings and device values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Loads a scene's root objects (scene name, additive); set by whoever starts the program.</summary>
		public static Action<string, bool> loadLevelHook;

		/// <summary>The folder that holds persistentDataPath, temporaryCachePath and the PlayerPrefs file.</summary>
		public static string dataRoot = Path.Combine(Path.GetTempPath(), "player");

		/// <summary>Every URL OpenURL was asked to open, oldest first.</summary>
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>Whether Quit was called.</summary>
		public static bool quitRequested;

		public static int targetFrameRate = -1;

		/// <summary>The URL the app was opened with; empty when none.</summary>
		public static string absoluteURL = string.Empty;

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string persistentDataPath
		{
			get { return Folder("persistent"); }
		}

		public static string temporaryCachePath
		{
			get { return Folder("cache"); }
		}

		static string Folder(string name)
		{
			string path = Path.Combine(dataRoot, name);
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>Loads the scene at the end of this frame, after destroying every root object.</summary>
		public static void LoadLevel(string name)
		{
			PlayerLoop.QueueLoad(name, false, null);
		}

		public static void LoadLevelAdditive(string name)
		{
			PlayerLoop.QueueLoad(name, true, null);
		}

		/// <summary>Loads the scene at the end of this frame; the operation is done the frame after.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.QueueLoad(name, true, op);
			return op;
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
		}

		public static void Quit()
		{
			quitRequested = true;
		}

		public static void CaptureScreenshot(string filename)
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int _doneFrame = int.MaxValue;

		public bool isDone
		{
			get { return Time.frameCount >= _doneFrame; }
		}
	}

	public enum NetworkReachability
	{
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	/// <summary>The frame clock; PlayerLoop.RunFrame advances it by a fixed step.</summary>
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message == null ? "Null" : message.ToString());
		}

		/// <summary>Prints the exception's type, message and first stack line.</summary>
		public static void LogException(Exception exception)
		{
			string stack = exception.StackTrace ?? "";
			int end = stack.IndexOf('\n');
			Console.Error.WriteLine(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + (end < 0 ? stack : stack.Substring(0, end)).TrimEnd());
		}
	}

	/// <summary>Saved settings, kept in a file under Application.dataRoot and written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string _path;

		static Dictionary<string, string> Values()
		{
			string path = Path.Combine(Application.dataRoot, "playerprefs.json");
			if (_values == null || _path != path)
			{
				_path = path;
				_values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
			}
			return _values;
		}

		static void Set(string key, string value)
		{
			Values()[key] = value;
			Save();
		}

		public static void Save()
		{
			Dictionary<string, string> values = Values();
			Directory.CreateDirectory(Application.dataRoot);
			File.WriteAllText(_path, JsonSerializer.Serialize(values));
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "i" + value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values().TryGetValue(key, out string v) && v.StartsWith("i") ? int.Parse(v.Substring(1)) : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, "s" + value);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values().TryGetValue(key, out string v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1136;
		public static int height { get; set; } = 640;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public enum ScreenOrientation
	{
		AutoRotation = 5,
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class SystemInfo
	{
		public static bool supportsImageEffects
		{
			get { return false; }
		}

		/// <summary>The game runs as on an Android device, so the OS reads as Unity reports Android's.</summary>
		public static string operatingSystem
		{
			get { return "Android OS 10 / API-29 (Player)"; }
		}

		public static string deviceModel
		{
			get { return "Player"; }
		}

		public static int graphicsMemorySize
		{
			get { return 1024; }
		}

		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); }
		}
	}
}
