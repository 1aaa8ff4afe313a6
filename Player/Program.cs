// The start: does the Unity player's part. It loads the first scene of the build (Entry) or the scene
// named on the command line, then runs frames, printing each scene loaded, activated, deactivated or
// removed. The engine stand-in prints each exception with its first stack line.
//   dotnet run --project Player [-- SCENE [FRAMES]]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>Frames run when none are asked: ten seconds at the default 60 frames a second.</summary>
	const int kDefaultFrames = 600;

	public static int Main(string[] args)
	{
		string first = args.Length > 0 ? args[0] : "Entry";
		int frames = args.Length > 1 ? int.Parse(args[1]) : kDefaultFrames;
		if (!SceneList.roots.ContainsKey(first))
		{
			Console.Error.WriteLine("No scene named " + first + ". Scenes: " + string.Join(", ", SceneList.roots.Keys));
			return 2;
		}
		Application.dataRoot = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");

		// Scene roots the player made, with the state last printed (null once removed).
		Dictionary<GameObject, bool?> scenes = new Dictionary<GameObject, bool?>();
		Application.loadLevelHook = (name, additive) =>
		{
			Console.WriteLine("[frame " + Time.frameCount + "] load " + name + (additive ? " (additive)" : ""));
			GameObject root = SceneList.Load(name);
			scenes[root] = root.activeSelf;
		};
		Application.loadLevelHook(first, false);

		int frame = 0;
		for (; frame < frames; frame++)
		{
			PlayerLoop.RunFrame();
			foreach (GameObject root in scenes.Keys.ToList())
			{
				bool? now = root == null ? (bool?)null : root.activeSelf;
				if (now != scenes[root])
				{
					string what = now == null ? "removed" : now.Value ? "activated" : "deactivated";
					Console.WriteLine("[frame " + Time.frameCount + "] " + what + " " + root.name);
					scenes[root] = now;
				}
				if (now == null)
				{
					scenes.Remove(root);
				}
			}
			if (Application.quitRequested || UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Length == 0)
			{
				frame++;
				break;
			}
		}
		Console.WriteLine("[frame " + Time.frameCount + "] stopped after " + frame + " frames; scenes: "
			+ string.Join(", ", scenes.Keys.Where(r => r != null).Select(r => r.name + (r.activeSelf ? "" : " (inactive)"))));
		// The player's end ends the process, and with it the threads the scripts started (ResourceManager's).
		Environment.Exit(0);
		return 0;
	}
}
