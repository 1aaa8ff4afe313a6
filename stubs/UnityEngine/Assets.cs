// Stand-in for Unity's asset loading: Resources, AssetBundle and its requests, TextAsset. No assets exist here, so loads give null (Load and a bundle's LoadAsset give what a test hands in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>Assets by path for Load(path), typed or not; empty, a test may hand in its own and clears them.</summary>
		public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>No asset exists here: null, unless a test handed one in under this path.</summary>
		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { _doneFrame = Time.frameCount };
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
		public byte[] bytes { get; set; }
	}

	/// <summary>Bundle contents can't be read here: a loaded bundle is an empty placeholder whose assets are null, unless a test handed one in under its name.</summary>
	public class AssetBundle : Object
	{
		/// <summary>Assets by name for any bundle's LoadAsset(name, type); empty, a test may hand in its own and clears them.</summary>
		public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			return binary == null ? null : new AssetBundle();
		}

		public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
		{
			return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary), _doneFrame = Time.frameCount + 1 };
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return System.IO.File.Exists(path) ? new AssetBundle() : null;
		}

		public Object LoadAsset(string name)
		{
			return null;
		}

		public Object LoadAsset(string name, Type type)
		{
			Object asset;
			return assets.TryGetValue(name, out asset) ? asset : null;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return null;
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return new AssetBundleRequest { _doneFrame = Time.frameCount + 1 };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset
		{
			get { return null; }
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}
}
