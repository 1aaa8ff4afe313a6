/*
 * Runs the pause window as a two-stage dialog: a pause box and, if the player asks to quit, a
 * confirmation box. The owner sets title and diffcult, calls setString and init, then calls
 * execOpenWindow every frame until it returns true. execOpenWindow opens the box for the current
 * step once and then waits in kWait. A button action closes the box and sets _next, and
 * CloseAction copies _next into _step, so the next call either opens the confirmation or the
 * sequence is over. exit tells the owner whether play should stop.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Common;
using Common.Network.Request;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Scroll;
using Common.RapData;
using Scenes.Common;
using Scenes.Title;
using Scenes.Menu;

namespace Scenes.InGame
{
	public partial class InGameMain
	{
        private partial class InGameInheritance
        {

			public class InGameWindowPause
			{
				private const string _kWindowKey = "WindowPause";
				private bool _sequeEnd = false;

				private enum step
				{
					kNone,
					kOpen,
					kConfirm,

					kWait,

					kFinish,
				}

                /// <summary>
                /// ゲームのタイトル名
                /// </summary>
                public string title { get; set; }
                /// <summary>
                /// ゲームの難易度名
                /// </summary>
                public string diffcult { get; set; }

				//ゲームを終了するかどうか
				public bool exit { get; private set; }

				private step _step = step.kNone;
				private step _next = step.kNone;

				private Dictionary<int, Action> _dicOpenFirst;
				private Dictionary<int, Action> _dicOpenConfirm;
		
                private string _messageOpen;
                private string _messageConfirm;
                private string _titleOpen;
                private string _titleConfirm;

                //文字列
                public void setString()
                {
                    // Must run after title and diffcult are set, because the pause message
                    // substitutes both into the localized text, and before the window is opened.
                    _messageOpen = Util.replaceMulti(StringIchuManager.getString(LSE.enStr.InGame_Ingame_Pause_Window), new string[]{title, diffcult});
                    _messageConfirm = StringIchuManager.getString(LSE.enStr.InGame_Ingame_Really_Window);
                    _titleOpen = StringIchuManager.getString(LSE.enStr.InGame_Ingame_Pause_WindowTitle);
                    _titleConfirm = StringIchuManager.getString(LSE.enStr.InGame_Ingame_Really_WindowTitle);
                }

                /// <summary>
                /// Button actions are keyed by button ids 16 and 8. On the pause box, 16 leads to
                /// the confirmation and 8 finishes the sequence. On the confirmation, 16 finishes
                /// without exiting and 8 finishes with exit set to true.
                /// </summary>
                public InGameWindowPause()
				{
                    //まだゲームをやめない
					_dicOpenFirst = new Dictionary<int, Action>();
					_dicOpenFirst.Add(16, () =>
					{
						Close();
						_next = step.kConfirm;
					});
					_dicOpenFirst.Add(8, () =>
					{
                        Close();
                        _next = step.kFinish;
					});

                    //本当にやめる？
                    _dicOpenConfirm = new Dictionary<int, Action>();
                    _dicOpenConfirm.Add(16, () =>
                    {
                        Close();
                        _next = step.kFinish;
                    });
                    _dicOpenConfirm.Add(8, () =>
                    {
                        Close();
                        _next = step.kFinish;
                        exit = true;
                    });
				}
				
				/// <summary>
				/// Resets the state so the window can be shown again; without this a second pause
				/// would start in kWait and keep the previous exit value.
				/// </summary>
				public void init()
				{
					 _step = step.kOpen;
                     _sequeEnd = false;
                     exit = false;
				}


				public bool execOpenWindow()
				{
					switch(_step)
					{
						case step.kOpen:
							WindowManager.boxOpenId12(_kWindowKey, 
                                                      _titleOpen, 
                                                      _messageOpen, 
                                                      WindowManager.scrollType.kScroll01,
                                                      _dicOpenFirst,
                                                      CloseAction);
							WindowManager.animatorUnscaledTimeEnable(_kWindowKey, true);

							break;
                        case step.kConfirm:
                            WindowManager.boxOpenId12(_kWindowKey, 
                                                      _titleConfirm, 
                                                      _messageConfirm, 
                                                      WindowManager.scrollType.kScroll01,
                                                      _dicOpenConfirm,
                                                      CloseAction);
                            WindowManager.animatorUnscaledTimeEnable(_kWindowKey, true);

                            break;
						case step.kWait:
							break;
					}
					// Every call leaves _step at kWait, so each box is opened only once; only
					// CloseAction moves _step on to another step.
					_step = step.kWait;
					return _sequeEnd;
				}

				private void Close()
				{
					WindowManager.close(_kWindowKey);
				}

				/// <summary>
				/// Runs when the box closes after a button action, so _next already holds the step
				/// that the button chose.
				/// </summary>
				private void CloseAction()
				{
					if (_next == step.kFinish) _sequeEnd = true;
					_step = _next;
				}

			}
        }
    }
}
