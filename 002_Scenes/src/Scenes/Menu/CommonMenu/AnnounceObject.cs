/*
 * Drives a scrolling announcement banner. `setting` loads a string map; `autoPlay` cycles through
 * its values, while `manualPlay` shows one keyed string. The `mainProcess` coroutine plays the
 * panel animation and waits until the label has scrolled past the left edge. Each pass then calls
 * the end action and, in auto mode, moves to the next string. `stop` only queues a teardown and
 * clears the loop flag; `mainProcess` runs that teardown, so `StopAsyncWait` returns only while
 * `mainProcess` is running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Scenes.Common;

namespace Scenes.Menu.CommonMenu
{
	public class AnnounceObject : MenuGameObject
	{
		#region Constant
		/// <summary>
		/// Delay before the first pass, counted with `TimeManager.deltaTime`.
		/// </summary>
		private const float _kWaitTime= 2f;				// 待機時間（秒）
		#endregion

		#region Accessor
		public bool isActive
		{
			get;
			set;
		}

		/// <summary>
		/// 状態チェック用外部アクセス関数：アナウンス再生
		/// </summary>
		/// <value><c>true</c> if is anm; otherwise, <c>false</c>.</value>
		public bool isAnm
		{
			get;
			set;
		}
		#endregion

		#region Field
		private bool						_loop;
		private bool						_loopSkip;
		private bool						_autoPlay;
		private Action						_endAction;
		private Action						_terminateAction;
		private Dictionary<string, string>	_stringDic;
		private List<string>				_valsList;
		private int							_index;
		private int							count;
		#endregion

		#region Function
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AnnounceObject(string findPath_, string labelPath_, List<string> anmNames_)	:	base(findPath_, labelPath_, anmNames_)
		{
			_index = 0;
			_stringDic = null;
			_endAction = null;
			_autoPlay = false;
			_loop = false;
			_loopSkip = false;
			this.isActive = false;
			_valsList = null;
			this.isAnm = false;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~AnnounceObject()
		{
			_index = 0;
			if(_stringDic != null)
			{
				_stringDic.Clear();
			}
			_stringDic = null;
			if(_valsList != null)
			{
				_valsList.Clear();
			}
			_valsList = null;
			_endAction = null;
			_autoPlay = false;
			_loop = false;
			_loopSkip = false;
			this.isActive = false;
			this.isAnm = false;
		}

		/// <summary>
		/// 文字列リストの追加処理
		/// </summary>
		public void setting(Dictionary<string, string> strDic_)
		{
			if(_stringDic != null)
			{
				_stringDic.Clear();
				_stringDic = null;
				_valsList.Clear();
				_valsList = null;
			}

			_endAction = null;
			_autoPlay = false;
			this.isAnm = false;
			_stringDic = strDic_;
			// Values are copied into a list so `autoPlay` can step through them by index, in the
			// dictionary's enumeration order.
			_valsList = new List<string>(_stringDic.Values);
		}

		/// <summary>
		/// 自動再生開始
		/// </summary>
		public void autoPlay()
		{
			this.animator.Play(MenuCmnConst.kHomeAnnouncePanelOff);
			_index = 0;
			this.isAnm = true;
			this.label.text = _valsList[_index];
			_autoPlay = true;
		}

		/// <summary>
		/// 手動ループ再生開始
		/// </summary>
		public void manualPlay(string key_, Action endAction)
		{
			this.animator.Play(MenuCmnConst.kHomeAnnouncePanelOff);
			_index = 0;
			this.isAnm = true;
			// An absent key throws `KeyNotFoundException`.
			this.label.text = _stringDic[key_];
			_endAction = endAction;
			_autoPlay = false;
			// Ends the next scroll wait in `mainProcess` at its first check, which then plays the
			// off animation and calls `endAction`.
			_loopSkip = true;
		}

		/// <summary>
		/// 再生終了
		/// </summary>
		public void stop()
		{
			// The teardown is not run here; `mainProcess` runs it when it sees `_loop` false,
			// either during the start delay or after the loop.
			_terminateAction = () =>
			{
				this.animator.Play(MenuCmnConst.kHomeAnnouncePanelOff);
				_endAction = null;

				if(_stringDic != null)
				{
					_stringDic.Clear();
					_stringDic = null;
				}

				if(_valsList != null)
				{
					_valsList.Clear();
					_valsList = null;
				}

				this.isActive = false;
				return;
			};

			_loop = false;
			this.isAnm = false;
		}

		/// <summary>
		/// 全テキスト削除の非同期呼び出し関数
		/// </summary>
		/// <param name="callback_">Callback.</param>
		public IEnumerator StopAsyncWait(Action callback_)
		{
			stop();

			// Polls once per frame until `mainProcess` has run and cleared the teardown.
			while(_terminateAction != null)
			{
				yield return 0;
			}

			if(callback_ != null)
			{
				callback_();
				callback_ = null;
			}
		}

		/// <summary>
		/// アニメーションコルーチン処理
		/// </summary>
		public IEnumerator mainProcess()
		{
			_loop = true;

			#region 一定秒待機処理
			float timeWait = 0f;
			while(timeWait < _kWaitTime && _loop)
			{
				timeWait += TimeManager.deltaTime();
				yield return 0;
			}

			// A stop during the start delay tears down at once, before any panel animation is
			// played.
			if(!_loop)
			{
				_terminateAction();
				_terminateAction = null;
				yield break;
			}
			#endregion

			#region ループアクション
			while(_loop)
			{
				//　アニメーションの再生
				if(isAnm)
				{
					this.animator.Play(MenuCmnConst.kHomeAnnouncePanelOn);	// アニメーション再生[Home.Anim.HomeAnnounceAnim]
					int length = this.label.text.Length;
					// Text width is estimated as character count times font size. For example, 20
					// characters at size 24 give 480, so the pass ends once the label's x is below
					// -480.
					int limit = length * this.label.fontSize;
					bool wait = true;

					while(wait && _loop)
					{
						if((int)this.labelObj.transform.localPosition.x + limit < 0 || _loopSkip)
						{
							wait = false;
							this.animator.Play(MenuCmnConst.kHomeAnnouncePanelOff);
							break;
						}
						yield return 0;
					}

					// Reset so a skip affects only one pass.
					_loopSkip = false;

					if(_autoPlay)
					{
						if(_endAction != null)
						{
							_endAction();
						}

						// Wraps around: with 3 strings the index goes 0, 1, 2, 0.
						_index++;
						if(_index >= _valsList.Count)
						{
							_index = 0;
						}

						this.label.text = _valsList[_index];
					}
					else
					{
						if(_endAction != null)
						{
							_endAction();
						}
					}
				}

				// While `isAnm` is false, the loop only idles one frame per iteration.
				yield return 0;
			}
			#endregion

			yield return 0;

			// Teardown queued by `stop` runs here after the loop exits.
			if(_terminateAction != null)
			{
				_terminateAction();
				_terminateAction = null;
			}
		}
		#endregion
	}
}
