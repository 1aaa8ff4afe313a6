// Stand-in for Easy Save 2's ES2: saves values to real files and loads them back. A path is taken under Application.persistentDataPath unless it is absolute; of its "?a=b&c=d" settings only tag is read (encrypt and password are ignored). A saved file is a JSON object from tag to value ("" without a tag; a save without a tag replaces the whole file), the value written by System.Text.Json with public fields included. LoadRaw and SaveRaw move the file's bytes as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using UnityEngine;

public static class ES2
{
	internal static readonly JsonSerializerOptions kOptions = new JsonSerializerOptions { IncludeFields = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

	public static void Save<T>(T param, string identifier)
	{
		string tag;
		string path = FilePath(identifier, out tag);
		JsonObject file = tag == null || !File.Exists(path) ? new JsonObject() : Read(path);
		file[tag ?? ""] = JsonSerializer.SerializeToNode(param, kOptions);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, file.ToJsonString());
	}

	/// <summary>Throws FileNotFoundException (or DirectoryNotFoundException) for a missing file, KeyNotFoundException for a missing tag and ES2InvalidDataException for a file or value it cannot read as T.</summary>
	public static T Load<T>(string identifier)
	{
		string tag;
		string path = FilePath(identifier, out tag);
		JsonNode value;
		if (!Read(path).TryGetPropertyValue(tag ?? "", out value))
		{
			throw new KeyNotFoundException("ES2: no tag \"" + tag + "\" in " + path);
		}
		try
		{
			return value.Deserialize<T>(kOptions);
		}
		catch (JsonException e)
		{
			throw new ES2InvalidDataException("ES2: " + path + " holds no " + typeof(T).Name + ": " + e.Message);
		}
	}

	/// <summary>Whether the file exists and, with a tag, holds it.</summary>
	public static bool Exists(string identifier)
	{
		string tag;
		string path = FilePath(identifier, out tag);
		if (!File.Exists(path))
		{
			return false;
		}
		if (tag == null)
		{
			return true;
		}
		try
		{
			return Read(path).ContainsKey(tag);
		}
		catch (ES2InvalidDataException)
		{
			return false;
		}
	}

	/// <summary>Deletes the file, or with a tag only that tag.</summary>
	public static void Delete(string identifier)
	{
		string tag;
		string path = FilePath(identifier, out tag);
		if (tag == null || !File.Exists(path))
		{
			File.Delete(path);
			return;
		}
		JsonObject file = Read(path);
		file.Remove(tag);
		File.WriteAllText(path, file.ToJsonString());
	}

	public static byte[] LoadRaw(string identifier)
	{
		string tag;
		return File.ReadAllBytes(FilePath(identifier, out tag));
	}

	public static void SaveRaw(byte[] bytes, string identifier)
	{
		string tag;
		string path = FilePath(identifier, out tag);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}

	/// <summary>The file of a path with settings, and the tag setting (null without one).</summary>
	static string FilePath(string identifier, out string tag)
	{
		tag = null;
		int q = identifier.IndexOf('?');
		if (q >= 0)
		{
			foreach (string setting in identifier.Substring(q + 1).Split('&'))
			{
				if (setting.StartsWith("tag=", StringComparison.Ordinal))
				{
					tag = setting.Substring(4);
				}
			}
			identifier = identifier.Substring(0, q);
		}
		return Path.Combine(Application.persistentDataPath, identifier);
	}

	static JsonObject Read(string path)
	{
		string text = File.ReadAllText(path);
		try
		{
			JsonObject file = JsonNode.Parse(text) as JsonObject;
			if (file != null)
			{
				return file;
			}
		}
		catch (JsonException)
		{
		}
		throw new ES2InvalidDataException("ES2: " + path + " is not a saved file");
	}
}
