// Stand-in for CRI ADX2's CriAtom, CriAtomExAcb, CriAtomEx.CueInfo and CriWareErrorHandler: the audio middleware's cue sheet registry. Cue sheets are added and removed by name; their files are not read, so a sheet holds no cues.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The library's component: keeps its settings and the cue sheets added by name.</summary>
public class CriAtom : MonoBehaviour
{
	/// <summary>Every cue sheet added and not removed, by name.</summary>
	public static readonly Dictionary<string, CriAtomExAcb> cueSheets = new Dictionary<string, CriAtomExAcb>();

	public string acfFile;
	public bool dontDestroyOnLoad;

	/// <summary>Adds (or replaces) the cue sheet of this name.</summary>
	public static void AddCueSheet(string name, string acbFile, string awbFile)
	{
		cueSheets[name] = new CriAtomExAcb(acbFile, awbFile);
	}

	public static void RemoveCueSheet(string name)
	{
		cueSheets.Remove(name);
	}

	/// <summary>The cue sheet added under this name, or null.</summary>
	public static CriAtomExAcb GetAcb(string name)
	{
		CriAtomExAcb acb;
		return cueSheets.TryGetValue(name, out acb) ? acb : null;
	}
}

/// <summary>A cue sheet: the names of its files. Its data is not read, so it holds no cues.</summary>
public class CriAtomExAcb
{
	public readonly string acbFile;
	public readonly string awbFile;

	internal CriAtomExAcb(string acbFile, string awbFile)
	{
		this.acbFile = acbFile;
		this.awbFile = awbFile;
	}

	/// <summary>False, with an empty info (length 0): the sheet holds no cues.</summary>
	public bool GetCueInfo(string name, out CriAtomEx.CueInfo info)
	{
		info = new CriAtomEx.CueInfo();
		return false;
	}

	public CriAtomEx.CueInfo[] GetCueInfoList()
	{
		return new CriAtomEx.CueInfo[0];
	}
}

public static class CriAtomEx
{
	public struct CueInfo
	{
		public string name;
		/// <summary>Milliseconds.</summary>
		public long length;
	}

	public enum ResumeMode
	{
		PausedPlayback,
	}
}

public static class CriWareErrorHandler
{
	/// <summary>The last error of the library; nothing fails here, so it stays null.</summary>
	public static string errorMessage;
}
