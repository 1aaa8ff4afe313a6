// Stand-in for CRI ADX2's CriAtomSource, CriAtomExPlayer and CriAtomExPlayback: a sound source, its player and a playing cue. Nothing sounds; a playback's time runs on the frame clock (Time.realtimeSinceStartup) while it is not paused. A cue has no data, so its length is 0: a playback ends (Removed, the player PlayEnd) on the first frame its time advances, that is the next unpaused frame; a looping one plays until stopped.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A sound source on a GameObject: plays cues of its cue sheet through its player.</summary>
public class CriAtomSource : MonoBehaviour
{
	readonly CriAtomExPlayer _player = new CriAtomExPlayer();

	public string cueSheet;
	/// <summary>The cue last played.</summary>
	public string cueName;
	public float volume = 1f;
	public bool loop;
	/// <summary>Where the next Play starts, in milliseconds.</summary>
	public long startTime;
	public bool androidUseLowLatencyVoicePool;

	public CriAtomExPlayer player
	{
		get { return _player; }
	}

	public CriAtomExPlayback Play(string cueName)
	{
		this.cueName = cueName;
		return _player.Start(cueName, startTime, loop);
	}

	public void Stop()
	{
		_player.Stop();
	}

	public void Pause(bool sw)
	{
		_player.Pause(sw);
	}
}

/// <summary>Plays cues: Stop until started or after Stop, Playing while one of its playbacks plays, PlayEnd when all have ended.</summary>
public class CriAtomExPlayer
{
	public enum Status
	{
		Stop,
		Prep,
		Playing,
		PlayEnd,
	}

	readonly List<CriAtomExPlayback> _playbacks = new List<CriAtomExPlayback>();
	bool _started;

	public bool paused { get; private set; }
	public int voicePriority { get; private set; }
	/// <summary>Milliseconds.</summary>
	public float envelopeAttackTime { get; private set; }
	/// <summary>Milliseconds.</summary>
	public float envelopeReleaseTime { get; private set; }

	public void SetVoicePriority(int priority)
	{
		voicePriority = priority;
	}

	public void SetEnvelopeAttackTime(float attackTimeMs)
	{
		envelopeAttackTime = attackTimeMs;
	}

	public void SetEnvelopeReleaseTime(float releaseTimeMs)
	{
		envelopeReleaseTime = releaseTimeMs;
	}

	public Status GetStatus()
	{
		if (!_started)
		{
			return Status.Stop;
		}
		foreach (CriAtomExPlayback p in _playbacks)
		{
			if (p.GetStatus() != CriAtomExPlayback.Status.Removed)
			{
				return Status.Playing;
			}
		}
		return Status.PlayEnd;
	}

	/// <summary>Starts a playback of the cue; it starts paused while the player is paused.</summary>
	internal CriAtomExPlayback Start(string cueName, long startTime, bool loop)
	{
		_playbacks.RemoveAll(p => p.GetStatus() == CriAtomExPlayback.Status.Removed);
		CriAtomExPlayback playback = new CriAtomExPlayback(cueName, startTime, loop, paused);
		_playbacks.Add(playback);
		_started = true;
		return playback;
	}

	internal void Stop()
	{
		foreach (CriAtomExPlayback p in _playbacks)
		{
			p.Stop(false);
		}
		_playbacks.Clear();
		_started = false;
	}

	/// <summary>Pauses or resumes the player and every playback of it.</summary>
	internal void Pause(bool sw)
	{
		paused = sw;
		foreach (CriAtomExPlayback p in _playbacks)
		{
			p.SetPaused(sw);
		}
	}
}

/// <summary>One playing cue: Playing until stopped or, unless it loops, until its time advances past its length (0); then Removed.</summary>
public class CriAtomExPlayback
{
	public enum Status
	{
		Playing,
		Removed,
	}

	public readonly string cueName;
	public readonly bool loop;
	readonly long _startTime;
	bool _removed;
	bool _paused;
	float _startedAt;
	float _pausedAt;

	/// <summary>A playback of nothing: Removed.</summary>
	public CriAtomExPlayback()
	{
		_removed = true;
	}

	internal CriAtomExPlayback(string cueName, long startTime, bool loop, bool paused)
	{
		this.cueName = cueName;
		this.loop = loop;
		_startTime = startTime;
		_startedAt = Time.realtimeSinceStartup;
		_pausedAt = _startedAt;
		_paused = paused;
	}

	/// <summary>Seconds played since the start, pauses left out.</summary>
	float played
	{
		get { return (_paused ? _pausedAt : Time.realtimeSinceStartup) - _startedAt; }
	}

	public Status GetStatus()
	{
		return _removed || (!loop && played > 0f) ? Status.Removed : Status.Playing;
	}

	/// <summary>The position in milliseconds: the start time plus the time played.</summary>
	public long GetTime()
	{
		return _startTime + (long)(played * 1000f);
	}

	public void Stop(bool ignoresReleaseTime)
	{
		_removed = true;
	}

	public void Pause()
	{
		SetPaused(true);
	}

	public void Resume(CriAtomEx.ResumeMode mode)
	{
		SetPaused(false);
	}

	public bool IsPaused()
	{
		return _paused;
	}

	internal void SetPaused(bool sw)
	{
		if (sw == _paused)
		{
			return;
		}
		if (sw)
		{
			_pausedAt = Time.realtimeSinceStartup;
		}
		else
		{
			_startedAt += Time.realtimeSinceStartup - _pausedAt;
		}
		_paused = sw;
	}
}
