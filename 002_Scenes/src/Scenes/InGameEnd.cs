/*
 * Holds the three end-of-live sprite animations (full combo, live clear, perfect) together with a
 * stopwatch that times the ending. Set path and childPath before init, which finds each animation
 * object under them and wraps it in a SpriteStduioManager in EndAnimation order. An EndAnimation
 * value therefore indexes _manger directly, and active plays one animation and remembers it for
 * current and isPlayEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Scenes.Common;

namespace Scenes
{
	namespace InGame
	{
		public class InGameEnd
		{
			/// <summary>
			/// Set only when the live-clear animation is played, and never reset in this class.
			/// </summary>
			bool							_next;						// 次の演出へ移行できるか
			string							_fullCombo					= "InGame_fullcombo";
			string							_liveClear					= "InGame_LiveClear";
			string							_liveMiss					= "InGame_LiveMiss";
			string							_perfect					= "InGame_perfect";
			List<GameObject>				_objList;
			public enum EndAnimation {
				kFullCombo,
				kLiveClear,
				kPerfect
			}
			EndAnimation					_currentAnimation;
			bool							_isPlayEnd;
			bool							_isPlayRun;
			List<SpriteStduioManager>		_manger;
			public GameObject				parent{ get; set; }
			string							_path						= string.Empty;
			string							_childPath					= string.Empty;
			Stopwatch						_sw							= new Stopwatch();
			float							_effectTime					= 3.3f;

			public string path
			{
				set{ _path = value; }
			}

			public string childPath
			{
				set{ _childPath = value; }
			}

			public bool isRun{
				get{ return _sw.IsRunning; }
			}
			
			public bool next
			{
				get{ return _next; }
			}

			public float effectTime
			{
				get{ return _effectTime; }
			}

			public EndAnimation current
			{
				get{ return _currentAnimation; }
			}

			public bool isPlayEnd
			{
				// Valid only after init; it reads the manager of the last animation passed to
				// active, or kFullCombo if active has not been called.
				get{ return _manger[ (int)_currentAnimation ].isPlayEnd; }
			}

			public void init()
			{
				_objList		= new List<GameObject>();
				string[] strArray	= new string[]
				{
					_fullCombo,
					_liveClear,
					_perfect
				};
				// A local found by _path, separate from the parent property; active uses the
				// property, so that must be set on its own.
				GameObject parent		= GameObject.Find( _path );
				_manger			= new List<SpriteStduioManager>();
				// The array order matches EndAnimation, so index i here is the enum value that
				// active and isPlayEnd use.
				for( int i = 0; i < strArray.Length; i++ )
				{
					_objList.Add( parent.transform.FindChild( _childPath + "/" + strArray[ i ] ).gameObject );

					// 初期化
					SpriteStduioManager smanager		= new SpriteStduioManager( _objList[ i ] );
					_manger.Add( smanager );
				}
			}

			// タイマー起動
			public void run()
			{
				_sw.Start();
			}

			// タイマー停止
			public void reset()
			{
				_sw.Reset();
			}

			// 差分時間を取得する
			public float getTime()
			{
				return (float)_sw.Elapsed.TotalSeconds;
			}

			// 演出再生
			public void active( EndAnimation index_,  bool active_ )
			{
				if( index_ == EndAnimation.kLiveClear )
				{
					_next			= true;
				}
				parent.SetActive( true );
				_manger[ (int)index_ ].play( false );
				_currentAnimation	= index_;
			}
		}
	}
}
