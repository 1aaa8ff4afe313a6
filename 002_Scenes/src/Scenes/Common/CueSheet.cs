/*
 * Wraps one CRI Atom source for a single cue sheet and remembers the playback handle of each cue
 * played by name. init must run first, because it adds the CriAtomSource component that every
 * other call relies on. play and seekPlay copy the stored loop, volume and fade settings onto that
 * source before each Play call. The per-cue methods then act on the handle kept in the dictionary,
 * while coroutines poll that handle each frame to log CRI errors and to detect when a cue ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideRia;

namespace Scenes.Common
{
	public class CueSheet : MonoBehaviour
	{
		/// <summary>
		/// Holds the latest playback handle per cue name; replaying a cue overwrites it, so per-cue
		/// calls affect only the most recent playback. Per-cue methods that index this dictionary
		/// throw KeyNotFoundException for a cue never played.
		/// </summary>
		private Dictionary<string, CriAtomExPlayback> _cueList; 
		private CriAtomSource _atomSource;
		private string		  _cueSheetName;
		private string[]      _cueNameList = new string[0];
		private float         _volume;
		/// <summary>
		/// Fade times are held in milliseconds, converted and capped by setFadeInTime and
		/// setFadeOutTime.
		/// </summary>
		private float         _fadeInTime;
		private float         _fadeOutTime;
		private bool          _pauseFlag;
		private bool          _loopFlag;
		/// <summary>
		/// Keeps soundErrorCheck polling; the end callback registered in play clears it.
		/// </summary>
		private bool          _checkFlag;

		public CueSheet()
		{
			_cueList      = new Dictionary<string, CriAtomExPlayback>();
			_volume       = 1.0f;
			_fadeInTime   = 0.0f;
			_fadeOutTime  = 0.0f;
			_cueSheetName = string.Empty;
			_pauseFlag    = false;
			_loopFlag     = false;
			_checkFlag    = true;
		}

		public void init(string cueSheetName_, bool androidUseLowLatencyVoicePool_ = false, int voicePriority_ = 0)
		{
			_cueSheetName 					    = cueSheetName_;
			// Each call adds another component, and only the newest is kept in _atomSource.
			_atomSource 						= gameObject.AddComponent<CriAtomSource>();
			_atomSource.cueSheet 				= cueSheetName_;
			_atomSource.androidUseLowLatencyVoicePool = androidUseLowLatencyVoicePool_;
			_atomSource.player.SetVoicePriority(voicePriority_);
		}

		public void play(string cueName_, bool errorCheckFlag_ = true)
		{
			if (!_cueList.ContainsKey(cueName_))
			{
				_cueList.Add(cueName_, new CriAtomExPlayback());
			}

			if (_atomSource != null)
			{
				_atomSource.loop           = _loopFlag;
				_atomSource.volume         = _volume;
				_atomSource.player.SetEnvelopeAttackTime(_fadeInTime);
				_atomSource.player.SetEnvelopeReleaseTime(_fadeOutTime);
				_cueList[cueName_]         = _atomSource.Play(cueName_);

				if(errorCheckFlag_)
				{
					// The error check loops until the end watcher below sees the cue reach Removed
					// and clears _checkFlag, or until CRI reports an error.
					StartCoroutine(soundErrorCheck(_cueSheetName));
					setPlayEndFunc(cueName_,()=>{
						_checkFlag = false;
					});
				}
			}
			else
			{
				Sys.Log("**AtomSource is NULL**");
			}
		}

		// CRIのエラーチェック
		public IEnumerator soundErrorCheck(string cueSheetName_)
		{
			_checkFlag = true;
			while(_checkFlag)
			{
				if(CriWareErrorHandler.errorMessage != null)
				{
					Sys.Log("soundError : " + cueSheetName_ + "::" + CriWareErrorHandler.errorMessage);
					break;
				}

				yield return 0;
			}

			yield return 0;
		}

		public void seekPlay(string cueName_, float startSeconds_)
		{
			if (_atomSource != null)
			{
				// startTime is in milliseconds, so 1.5 seconds becomes 1500.
				_atomSource.startTime = (int)(startSeconds_*1000);
				if (!_cueList.ContainsKey(cueName_))
				{
					_cueList.Add(cueName_, new CriAtomExPlayback());
				}
				_atomSource.loop           = _loopFlag;
				_atomSource.volume         = _volume;
				_atomSource.player.SetEnvelopeAttackTime(_fadeInTime);
				_atomSource.player.SetEnvelopeReleaseTime(_fadeOutTime);
				_cueList[cueName_]	  = _atomSource.Play(cueName_);
				// Reset so a later play starts from the beginning.
				_atomSource.startTime = 0;
			}
		}

		public void stop()
		{
			if (_atomSource != null)
			{
				_atomSource.Stop();
			}
		}

		public void stop(string cueName_)
		{
			if (_atomSource != null)
			{
				// The release time is set again so this stop fades out over the current fade-out
				// time.
				_atomSource.player.SetEnvelopeReleaseTime(_fadeOutTime);
				_cueList[cueName_].Stop(false);
			}
		}

		public float cueLength(string cueName_)
		{
			CriAtomEx.CueInfo cueInfo_;
			CriAtomExAcb acb_ = CriAtom.GetAcb(_atomSource.cueSheet);
			acb_.GetCueInfo(cueName_,out cueInfo_);
			// Cue length arrives in milliseconds; 2500 becomes 2.5 seconds.
			float length_ = (float)cueInfo_.length/1000.0f;
			return length_;
		}

		public void volume(float volume_)
		{
			_volume = volume_;
			if (_atomSource != null)
			{
				_atomSource.volume = volume_;
			}
		}

		public void pause(bool pause_)
		{
			_pauseFlag = pause_;
			if (_atomSource != null)
			{
				_atomSource.Pause(_pauseFlag);
			}
		}

		public void pause(bool pause_, string cueName_)
		{
			if (pause_)
			{
				_cueList[cueName_].Pause();
			}
			else
			{
				_cueList[cueName_].Resume(CriAtomEx.ResumeMode.PausedPlayback);
			}
		}


		public bool isPause()
		{
			return _pauseFlag;
		}

		public bool isPause(string cueName_)
		{
			return _cueList[cueName_].IsPaused();
		}

		public float getVolume()
		{
			return _volume;
		}

		public string[] getCueName
		{
			get
			{
				// The name list is built once and then cached; if the sheet has no cues, it is
				// rebuilt on every read.
				if(_cueNameList.Length < 1
				   && _atomSource != null)
				{
					CriAtomExAcb acb_ = CriAtom.GetAcb(_atomSource.cueSheet);
					CriAtomEx.CueInfo[] cueList_ = acb_.GetCueInfoList();
					Array.Resize<string>(ref _cueNameList,cueList_.Length);
					for (int i = 0; i < cueList_.Length; ++i)
					{
						_cueNameList[i] = cueList_[i].name;
					}
				}
				return _cueNameList;
			}
		}

		public void setFadeInTime(float fadeInTime_)
		{
			// Converts seconds to milliseconds and caps at 2000: 0.5 gives 500, while 3 gives
			// 2000.
			_fadeInTime = fadeInTime_  * 1000.0f;
			if (_fadeInTime >= 2000.0f)
			{
				_fadeInTime = 2000.0f;
			}
		}

		public void setFadeOutTime(float fadeOutTime_)
		{
			_fadeOutTime = fadeOutTime_  * 1000.0f;
			if (_fadeOutTime >= 2000.0f)
			{
				_fadeOutTime = 2000.0f;
			}
		}

		public void setLoopFlag(bool loopFlag_)
		{
			_loopFlag = loopFlag_;
		}

		public CriAtomExPlayer.Status getPlayerState()
		{
			return _atomSource.player.GetStatus();
		}

		public CriAtomExPlayback.Status getCueState(string cueName_)
		{
			return _cueList[cueName_].GetStatus();
		}

		public void setPlayEndFunc(string cueName_,System.Action act_)
		{
			StartCoroutine(playEndFunc(cueName_,act_));
		}

		IEnumerator playEndFunc(string cueName_,System.Action act_)
		{
			// Polls once per frame, so the action runs on the frame after the handle reports
			// Removed.
			while(getCueState(cueName_) != CriAtomExPlayback.Status.Removed)
			{
				yield return 0;
			}
			act_();
		}

		public long getPlayTime(string cueName_)
		{
			return _cueList[cueName_].GetTime();
		}

		//! CueSheetがあるかどうかを判定する
		public bool isCueFile()
		{
			// Reports true only once init has created the source.
			bool flag_ = true;

			if (_atomSource == null)
			{
				flag_ = false;
			}
			return flag_;
		}

		public CriAtomSource getAtom()
		{
			if (_atomSource != null)
			{
				// Applies loop and fade settings but not volume before handing the source out.
				_atomSource.loop           = _loopFlag;
				_atomSource.player.SetEnvelopeAttackTime(_fadeInTime);
				_atomSource.player.SetEnvelopeReleaseTime (_fadeOutTime) ;
			}
			return _atomSource;
		}
	}
}
