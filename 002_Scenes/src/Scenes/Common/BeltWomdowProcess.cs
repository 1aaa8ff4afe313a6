/*
 * Shows a multi-line message in a belt dialog one set of lines at a time and then closes the
 * dialog. The caller constructs it with the message animator, label and text, then runs process as
 * a coroutine. process first waits for the dialog's Window_Base_In animation to finish. It then
 * advances through the sets when kBeltDrawSecond passes or the screen is tapped, and ends with
 * DialogBox_Off and dialog_.Close(). isActive stays true for that whole span.
 */
namespace Scenes.Common {
    using UnityEngine;
    using PrideRia;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    #region Class

    ///////////////////////////////////////////////////////////////////////////////
    // クラス名 : BeltWomdowProcess
    // 概要     : 帯モーダル処理クラス
    ///////////////////////////////////////////////////////////////////////////////
    public class BeltWomdowProcess {

		#region Variable 

		private UILabel _label = null;

		private Animator _anm = null;

		private int _scrollType = -1;

		private string _anmName = null;

		private string _mess = null;

		#endregion

		#region Coroutine

		/// <summary>
		/// モーダル処理
		/// </summary>
		public IEnumerator process(PrideRia.AdvancedDialogBase dialog_) {
			isActive = true;
			//表示アニメまで待つ
			while(!dialog_.DialogAnimator.GetCurrentAnimatorStateInfo(0).IsName("Window_Base_In")) {
				yield return 0;
			}
			//表示アニメが終わるまで待つ
			while(dialog_.DialogAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
				yield return 0;
			}
			//テキスト表示
			_anm.Play("DialogBox_On");
			// With _scrollType 1 each line is one set; otherwise two lines make one set, rounded
			// up. For 5 lines that gives 5 or 3 advances.
			_label.text = _mess;
			//行数取得
			string[] msg = _label.text.Split(new char[] { '\n' });
			//取得した行数が一行な場合分け
			int count = (_scrollType != 1) ? (msg.Length / 2 + msg.Length % 2) :msg.Length;
			int i = 0;
			float addTime = 0.0f;
			bool loop = true;
			//全て表示しきるまでのループ
			while(loop) {
				addTime += TimeManager.deltaTime();
				//待機時間が経過した場合
				if(addTime >= ConstManager.kBeltDrawSecond) {
					yield return 0;
					// Example: _scrollType 2 with i 0 plays DialogBox_Scroll2_Set02_In; D2 pads
					// the number to two digits.
					_anm.Play(string.Format("DialogBox_Scroll{0}_Set{1:D2}_In", _scrollType, i+2));
					// Marks an In animation as running, so the next tap first completes it instead
					// of advancing.
					isInAnm	= true;
					addTime = 0.0f;
					i++;
					if(i >= count) {
						loop =false;
					}
				}
				//画面をタップされた場合
				else if(InputAssist.IsTouchReleaseScreen()) {
					//途中で行送りされた場合
					if(isInAnm) {
						//途中経過をスキップする(掛け羅度等で不完全なアニメをスキップ)
						if(_anm.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
							// A tap during an unfinished In animation jumps to that set's finished
							// _On state.
							_anm.Play(string.Format("DialogBox_Scroll{0}_Set{1:D2}_On", _scrollType, i+1));
							addTime = 0.0f;
							isInAnm = false;
						}
						//途中経過でないならセットする
						else {
							_anm.Play(string.Format("DialogBox_Scroll{0}_Set{1:D2}_In", _scrollType, i+2));
							isInAnm	= true;
							addTime = 0.0f;
							i++;
							if(i >= count) {
								// The advance that brings i to count ends the loop, so
								// DialogBox_Off follows one frame after that final In animation
								// starts.
								loop = false;
							}
						}
					}
					//それ以外の場合は進む
					else {
						_anm.Play(string.Format("DialogBox_Scroll{0}_Set{1:D2}_In", _scrollType, i+2));
						isInAnm	= true;
						addTime = 0.0f;
						i++;
						if(i >= count) {
							loop =false;
						}
					}
				}
				yield return 0;
			}
			_anm.Play("DialogBox_Off");
			dialog_.Close();
			isActive = false;
			yield return 0;
		}

		#endregion

		#region Function

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BeltWomdowProcess(Animator anm_, UILabel label_, string mess_, int scrollType_) {
			_label = label_;
			_anm = anm_;
			isActive = false;
			isInAnm = false;
			// Stored one higher than passed, so scrollType_ 0 produces Scroll1 names and the
			// one-line-per-set count.
			_scrollType = scrollType_+1;
			_mess = mess_;
		}

		#endregion

		#region Accessor

		/// <summary>
		/// 進行中に次が押された際のフラグ
		/// </summary>
		public bool isInAnm { 
			get;
			set;
		}

		/// <summary>
		/// 処理中かどうかのフラグ
		/// </summary>
		public bool isActive {
			get;
			set;
		}

		#endregion

	}

    #endregion

}
