// Stand-in for the Growthbeat SDK's GrowthPush and Growthbeat: push notifications and event/tag analytics, not rebuilt. They keep every event, tag and logger setting they were asked for.
using System.Collections.Generic;

public class GrowthPush
{
	static readonly GrowthPush _instance = new GrowthPush();

	/// <summary>Every TrackEvent call (value null without one), oldest first.</summary>
	public static readonly List<(string name, string value)> trackedEvents = new List<(string name, string value)>();
	/// <summary>Every SetTag call, oldest first.</summary>
	public static readonly List<(string name, string value)> tags = new List<(string name, string value)>();

	public static GrowthPush GetInstance()
	{
		return _instance;
	}

	public void TrackEvent(string name, string value = null)
	{
		trackedEvents.Add((name, value));
	}

	public void SetTag(string name, string value)
	{
		tags.Add((name, value));
	}
}

public class Growthbeat
{
	static readonly Growthbeat _instance = new Growthbeat();

	/// <summary>Every SetLoggerSilent call, oldest first.</summary>
	public static readonly List<bool> loggerSilentCalls = new List<bool>();

	public static Growthbeat GetInstance()
	{
		return _instance;
	}

	public void SetLoggerSilent(bool silent)
	{
		loggerSilentCalls.Add(silent);
	}
}
