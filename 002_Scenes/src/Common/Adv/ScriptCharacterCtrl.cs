/*
 * Runs the character commands of a script: characters are registered by name in _chrList, commands
 * queue in _commandList through setChrCommand, and each update consumes the queue flag, then
 * either steps the tasks or counts down a pending wait, then updates every registered character.
 * setCommandTask turns one ChrFlags code and its boxed parameters into a scriptTask made of start,
 * update and end delegates plus make and remove flags. updateCommand steps the ChrTask list so
 * that one character's tasks run in list order while different characters proceed side by side.
 * Characters on screen live in _viewCharaList with a back, center or front depth, each bound to a
 * slot of the _charaObj pool whose index is kept in _chrObjeCtrl. Movement, scaling, fading and
 * animation polling are per-frame helpers that step toward a target, snap once within one step,
 * and speed up while the inherited _skipFlag is set.
 */
using System;
using System.Collections.Generic;
using PrideRia;
using UnityEngine;

namespace Common.Adv
{
	//char配置のコントロールコマンドを実行する
	public class ScriptCharacterCtrl : ScriptObject
	{

		//char配置のコントロールコマンドを実行するためのクラス
		public class ChrTask
		{
			/// <summary>
			/// Back-reference that start() uses to call setViewlist when _makeFlag is set; the
			/// constructor leaves it null, so setScriptCharacterCtrl must be called before the
			/// first update of a task that makes its object.
			/// </summary>
			public ScriptCharacterCtrl _scc;
			public string _chrName;
			/// <summary>
			/// One of the ChrFlags codes; inside ChrTask it appears only in the log text written by
			/// update().
			/// </summary>
			public short _command;
			public ScriptCharacter _charObject;
			
			/// <summary>
			/// _startAct runs once, on the first update(); _updateAct runs on every update() until
			/// it returns true; _endAct runs once, in the same update() that sees that true.
			/// update() always passes false as the delegate's argument.
			/// </summary>
			public Action _startAct = null;
			public Func<bool, bool> _updateAct = null;
			public Action _endAct = null;
			
			/// <summary>
			/// One-shot flags: _makeFlag makes start() bind a pooled slot, build and show the
			/// object before _startAct runs, and _removeFlag makes update() remove the object after
			/// _endAct; each is cleared after use, so it fires at most once.
			/// </summary>
			public bool _makeFlag = false;
			public bool _removeFlag = false;
			/// <summary>
			/// _startFlag is raised by the constructor and cleared by the first start(); _endFlag
			/// latches true when _updateAct reports completion, after which update() returns
			/// without doing anything.
			/// </summary>
			public bool _startFlag = false;
			public bool _endFlag = false;

			/// <summary>
			/// Holds an Animator passed in through setAnime; the finalizer drops it along with the
			/// other references.
			/// </summary>
			public Animator _anime;
			
			public ChrTask(string chrName_, short command_, ScriptCharacter charObject_,
			               Action startAct_, Func<bool, bool> updateAct_, Action endAct_,
			               bool makeFlag_, bool removeFlag_)
			{
				_chrName = chrName_;
				_command = command_;
				_charObject = charObject_;

				_startAct = startAct_;
				_updateAct = updateAct_;
				_endAct = endAct_;

				_makeFlag = makeFlag_;
				_removeFlag = removeFlag_;

				// Starting with _startFlag raised and _endFlag lowered is what lets the first
				// update() run _startAct and then poll _updateAct; _scc is not set by the
				// constructor.
				_startFlag = true;
				_endFlag = false;
			}

			/// <summary>
			/// The finalizer only drops references and runs whenever the garbage collector
			/// finalizes the task, so no cleanup can depend on it happening at a particular point
			/// in the script.
			/// </summary>
			~ChrTask()
			{
				_scc = null;
				_chrName = null;
				_charObject = null;
				
				_startAct = null;
				_updateAct = null;
				_endAct = null;

				_anime = null;
			}

			/// <summary>
			/// Can be called every frame: after the first call both flags are false and it does
			/// nothing. The object is bound, built and shown before _startAct, so a start action
			/// already sees the created object.
			/// </summary>
			public void start()
			{
				if (_makeFlag)
				{
					// setViewlist hands the character its pooled GameObject and a depth, so it has
					// to run before makeObject; when the view list is full or already holds the
					// name nothing is bound, and makeObject still runs.
					_scc.setViewlist(_charObject);
					_charObject.makeObject();
					_makeFlag = false;
					_charObject.View();
				}
				if (_startFlag)
				{
					if (_startAct != null)
					{
						_startAct();
					}
					_startFlag = false;
				}
			}

			/// <summary>
			/// Called per frame by updateCommand. A task whose update delegate returns true at once
			/// runs start, update and end all in one call; for example a delegate that only sets a
			/// position and returns true finishes in the frame it started.
			/// </summary>
			public void update()
			{
				
				if (!_endFlag)
				{
					start();
					if (_updateAct != null)
					{
						_endFlag = _updateAct(false);
					}
					else
					{
						// Without an update delegate _endFlag stays false, so this message is
						// written on every frame the task is run.
						Sys.Log(_chrName + "_" + _command + "__updateAct == null");
					}
					if (_endFlag)
					{
						if (_endAct != null)
						{
							_endAct();
						}
						else
						{
							Sys.Log(_chrName + "_" + _command + "__updateAct == null");
						}
						// Removal waits until after _endAct so an end action can still read the
						// object, for example its final position.
						if (_removeFlag)
						{
							_charObject.removeObject();
							_removeFlag = false;
						}
					}
				}
			}

			public void setScriptCharacterCtrl(ScriptCharacterCtrl scc_)
			{
				_scc = scc_;
			}

			public void setAnime(Animator anime_)
			{
				_anime = anime_;
			}
		}

		//char配置のコントロールコマンド

		private const float _scalingSpeed = 0.013f;

		/// <summary>
		/// Tasks stepped by updateCommand; when every one has ended the list is cleared and the
		/// field set to null, which is the state allCommandEnd checks for.
		/// </summary>
		private List<ScriptCharacterCtrl.ChrTask> _chrtask;

		/// <summary>
		/// Characters currently on screen; setViewlist adds only while fewer than six are present.
		/// After CharaDepthChenger runs with exactly three entries the list is in back, center,
		/// front order.
		/// </summary>
		private List<ScriptCharacter> _viewCharaList;

		/// <summary>
		/// Pool of character GameObjects; setViewlist reads indices 0 to 5, so the pool must hold
		/// at least six entries before any character is shown.
		/// </summary>
		private List<GameObject> _charaObj;

		/// <summary>
		/// Maps a character name to the pool index it occupies; setViewlist treats indices not
		/// present as values as free, and the end actions of VIEW, FADE_OUT and MOVE_OUT remove the
		/// name to release the slot.
		/// </summary>
		private Dictionary<string, int> _chrObjeCtrl;

		//char配置からスクリプトに入っている名前とScriptCharacterを取り出して参照するのに使用
		private Dictionary<string, ScriptCharacter> _chrList;


		//キャラの表示制御フラグ
		public enum DepthNum
		{
			/// <summary>
			/// Values are kFront = 0, kCenter = 1, kBack = 2. setCommandTask passes
			/// (short)DepthNum.kCenter, that is 1, to CharaDepthChenger, whose case 1 moves the
			/// named character to ScriptCharacter.DepthNum.kFront.
			/// </summary>
			kFront,
			kCenter,
			kBack
		}

		//char配置のコマンド番号（ScriptEngin.readDataの0x0101～0x011f）
		public static class ChrFlags
		{
			/// <summary>
			/// Codes switched on by setCommandTask; NONE and any code without a case get the
			/// default delegates, whose update returns true at once and whose end action leaves
			/// _commandEndCount unchanged.
			/// </summary>
			public const short NONE = 0;
			public const short DISPLAY = 0x0101;
			public const short VIEW = 0x0102;
			public const short ACTIVE = 0x0103;
			public const short SCALING = 0x0104;
			public const short FUKI = 0x0105;
			public const short FUKI_CLEAR = 0x0106;
			public const short VIEW_CTRL = 0x0107;
			public const short VIEW_CTRL_SHAKE = 0x0108;
			public const short VIEW_OFF = 0x0109;
			public const short FADE_IN = 0x010a;
			public const short FADE_OUT = 0x010b;
			public const short MOVE = 0x010c;
			public const short MOVE_IN = 0x010d;
			public const short MOVE_OUT = 0x010e;
			public const short DEPTH = 0x010f;
			public const short VIEW_FACE = 0x0110;
			public const short WAIT = 0x0111;
			public const short MEPATI = 0x0114;
			public const short MEPATI_OFF = 0x0115;
			public const short EFFECT = 0x0116;
			public const short EFFECT_STOP = 0x0117;
			public const short EFFECT_VIEW = 0x0118;
			public const short EFFECT_VIEW_STOP = 0x0119;
			public const short UP = 0x011a;
			public const short LOWER = 0x011b;
			public const short BACK = 0x011c;
			public const short VIEW_CTRL_PERMANENT = 0x011d;
			public const short STOP_VIEW_CTRL_PERMANENT = 0x011e;
			public const short STOP_EFFECT_VIEW = 0x011f;
			// readDataが送らないコマンド
			public const short ACTION = 0x0120;
			public const short ACTION_STOP = 0x0121;
		}

		/// <summary>
		/// While true, the VIEW_CTRL and VIEW_CTRL_SHAKE updates switch the control to ChrAct_Off
		/// and report completion instead of waiting for the animation.
		/// </summary>
		private bool _stopAnimeFlag;

		/// <summary>
		/// Queued ChrCommand entries; a non-empty list is what makes setCommand raise _commandFlag
		/// and what keeps allCommandEnd false, and updateCommand clears it once all tasks have
		/// ended.
		/// </summary>
		private List<ChrCommand> _commandList;
		/// <summary>
		/// _commandEndCount is raised by each end action built in setCommandTask and setTalkBack;
		/// updateCommand resets both counters to 0 when all tasks have ended.
		/// </summary>
		private int _commandCount;
		private int _commandEndCount;

		//トークと連動している
		private scriptTask _talkBack;

		public ScriptCharacterCtrl()
		{
			// _chrtask starts as an empty list rather than null, so the first updateCommand finds
			// 0 tasks and 0 ended, treats that as all finished, runs _act and sets _chrtask to
			// null.
			_chrtask = new List<ChrTask>();
			_chrList = new Dictionary<string, ScriptCharacter>();
			_commandList = new List<ChrCommand>();
			_commandCount = 0;
			_commandEndCount = 0;

			_viewCharaList = new List<ScriptCharacter>();
			_charaObj = new List<GameObject>();
			_chrObjeCtrl = new Dictionary<string, int>();
            _talkBack = null;
		}

		public void setCharacter(string objectName_, string fileName_, GameObject character_, Action act_)
		{
			// Dictionary.Add throws ArgumentException for a name already registered, so each name
			// can be set once until End clears _chrList.
			_chrList.Add(objectName_, new ScriptCharacter());
			_chrList[objectName_].setCharacter(objectName_, fileName_, character_, act_);
		}

		public void setChrCommand(string objectName_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null,
								   object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
		{
			// Appends one command and raises _commandFlag so the next update notices it; the
			// parameters stay boxed as given.
			_commandList.Add(new ChrCommand(objectName_, command_, obj1_, obj2_, obj3_, obj4_, obj5_, obj6_, obj7_));
			_commandFlag = true;
		}

		public override void setCommand(short command_, object obj1_, object obj2_, object obj3_,
										object obj4_, object obj5_, object obj6_, object obj7_)
		{
			// All arguments are ignored; this only re-raises _commandFlag, and only when commands
			// are already queued.
			if (_commandList.Count > 0)
			{
				_commandFlag = true;
			}
		}


		public bool isCharaObject(string name_)
		{
			// Returns false for an unknown name and also after Release has set _chrList to null.
			return _chrList != null && _chrList.ContainsKey(name_);
		}



		public override void update()
		{
			//コマンドは1回read
			if (_commandFlag)
			{
				// The flag is cleared only when something is queued; with an empty queue it stays
				// raised and is checked again on the next frame.
				if (_commandList.Count > 0)
				{
					MoveCommand(0);
					_commandFlag = false;
				}
			}

			// A negative _waitTime means no wait is pending, so the tasks are stepped; otherwise
			// this frame only spends time on the wait.
			if (_waitTime < 0)
			{
				updateCommand();
			}
			else
			{
				// deltaTime is subtracted only when it differs from the value stored last time, so
				// several calls that see the same deltaTime subtract it once. Example: _waitTime
				// 0.5 with deltaTime values 0.2, 0.16, 0.17 goes 0.3, 0.14, -0.03.
				if (_beforTime != Scenes.Common.TimeManager.deltaTime())
				{
					_waitTime -= Scenes.Common.TimeManager.deltaTime();
					_beforTime = Scenes.Common.TimeManager.deltaTime();
				}
				
				// When the wait runs out, CommandEndCheck runs once, and _beforTime is reset to -1
				// so the comparison does not match a stale deltaTime on the next wait.
				if (_waitTime < 0 && _commandCheck)
				{
					CommandEndCheck();
					_beforTime = -1;
					_commandCheck = false;
				}
			}

			// Characters are updated every frame regardless of wait or task state; enumerating
			// Keys throws if _chrList changes during the loop, so a character's update must not
			// add or remove characters.
			foreach (string name in _chrList.Keys)
			{
				_chrList[name].update();
			}
			// _isTap is cleared at the end of every frame, so a tap seen by this frame's tasks is
			// not seen again unless it is set again.
			_isTap = false;
		}

		public override void End()
		{
			// Entries of _chrtask, _viewCharaList and _commandList are set to null rather than
			// removed, so the lists keep their counts; pool objects go through DestroyCheck, both
			// maps are emptied, and base.End runs last.
			if (_chrtask != null)
			{
				for (int i = 0; i < _chrtask.Count; i++)
				{
					_chrtask[i] = null;
				}
			}
			for (int i = 0; i < _viewCharaList.Count; i++)
			{
				_viewCharaList[i] = null;
			}

			for (int i = 0; i < _charaObj.Count; i++)
			{
				DestroyCheck(_charaObj[i]);
			}
			_chrObjeCtrl.Clear();

			_chrList.Clear();

			for (int i = 0; i < _commandList.Count; i++)
			{
				_commandList[i] = null;
			}
			base.End();
		}

		public override void Release()
		{
			// Drops each collection this class holds and _talkBack before base.Release; afterwards
			// isCharaObject still answers false, while methods that touch _viewCharaList,
			// _charaObj or _commandList throw NullReferenceException.
			if (_chrtask != null)
			{
				_chrtask.Clear();
			}
			_chrtask = null;
			_viewCharaList.Clear();
			_viewCharaList = null;
			for (int i = 0; i < _charaObj.Count; i++)
			{
				_charaObj[i] = null;
			}
			_charaObj.Clear();
			_charaObj = null;
			_chrObjeCtrl = null;
			if (_chrtask != null)
			{
				_chrList.Clear();
			}
			_chrList = null;
			_commandList.Clear();
			_commandList = null;
			_talkBack = null;
			base.Release();
		}

        public void setViewCharaList(List<ScriptCharacter> viewCharaList_)
        {
            // Replaces the list by reference, so this controller and the caller share one list
            // until CharaDepthChenger swaps the field for a reordered copy.
            _viewCharaList = viewCharaList_;
        }

		public void setCharaObj(List<GameObject> charaObj_)
		{
			// The pool is shared by reference with the caller, and setViewlist expects it to hold
			// at least six entries.
			_charaObj = charaObj_;
		}

		public void setChrObjeCtrl(Dictionary<string, int> chrObjeCtrl_)
		{
			// Shared by reference, so slot bookkeeping done here is visible to whoever passed the
			// dictionary in.
			_chrObjeCtrl = chrObjeCtrl_;
		}

		public bool setViewlist(ScriptObject sObje_)
		{
			// Returns true only when the character is added: its name must not already be on
			// screen and fewer than six characters may be shown. The chosen pool slot is given to
			// the character, recorded in _chrObjeCtrl, and a depth is set from the new count.
			bool _ret = false;
			
			bool _addFlag = false;
			// The scan does not stop at a match; any entry with the same name blocks the add.
			for (int i = 0; i < _viewCharaList.Count; i++)
			{
				if (_viewCharaList[i].getObjectName() == sObje_.getObjectName())
				{
					_addFlag = true;
				}
			}
			
			if (_viewCharaList.Count < 6 && !_addFlag)
			{
				//objectが読み込まれているか確認(先に消えちゃわないように)
				bool flag = false;
				int n = 0;
				// First choice is the lowest index whose pooled object is still named "ChrObj";
				// only when none has that name is the lowest index not yet recorded in
				// _chrObjeCtrl used.
				for (int i = 0; i < 6; i++)
				{
					if (_charaObj[i].name == "ChrObj")
					{
						n = i;
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					for (int i = 0; i < 6; i++)
					{
						if (!_chrObjeCtrl.ContainsValue(i))
						{
							n = i;	
							flag = true;
							break;
						}
					}
				}

				sObje_.setGameObject(_charaObj[n]);
				_viewCharaList.Add((ScriptCharacter)sObje_.getMyself());
				// Dictionary.Add throws ArgumentException if the name is still mapped to a slot,
				// so code that takes a character off the view list must also drop its mapping, as
				// the VIEW, FADE_OUT and MOVE_OUT end actions do.
				_chrObjeCtrl.Add(sObje_.getObjectName(), n);
				_ret = true;
				
				// Depth follows arrival order: the first character on screen gets kBack, the
				// second kCenter, the third kFront; a fourth or later reaches the default branch
				// and is given no depth here.
				switch(_viewCharaList.Count)
				{
				case 1:
					_viewCharaList[_viewCharaList.Count - 1].setCharaDepth(ScriptCharacter.DepthNum.kBack);
					break;
				case 2:
					_viewCharaList[_viewCharaList.Count - 1].setCharaDepth(ScriptCharacter.DepthNum.kCenter);
					break;
				case 3:
					_viewCharaList[_viewCharaList.Count - 1].setCharaDepth(ScriptCharacter.DepthNum.kFront);
					break;
				default:
					Sys.Assert(false, "_viewCharListOver");
					break;
				}
			}
			return _ret;
		}

		//_viewCharaListからキャラの名前を元に削除する
		public void RemoveViewList(string characterName_)
		{
			// Removes at most one entry, the last one with the given name, and does nothing when
			// the name is absent; the slot mapping in _chrObjeCtrl is left for the caller to
			// remove.
			int num = -1;
			for (int i = 0; i < _viewCharaList.Count; i++)
			{
				if (_viewCharaList[i].getObjectName() == characterName_)
				{
					num = i;
				}
			}
			if (num != -1)
			{
				_viewCharaList.RemoveAt(num);
			}
		}

		private void CharaDepthChenger(string objectName_, short depth_)
		{
			// depth_ 3, 2 and 1 select the three branches; any other value changes no depth but
			// still reaches the three-entry reorder at the end. Outcomes depend on list order,
			// because the flags record whether an earlier entry was already seen at a depth.
			switch(depth_)
			{
				//前面
				case 3:
					// Case 3 sends the named character to kBack and moves the others forward:
					// kBack becomes kCenter, the first kCenter met before any kFront becomes
					// kFront, and a second kFront drops to kCenter. Example: [A back, B center, C
					// front] with A named gives A back, B front, C center.
					bool _flag3 = false;
					for (int i = 0; i < _viewCharaList.Count; i++)
					{
						if (_viewCharaList[i].getObjectName() == objectName_)
						{
							//3以外にする
							_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kBack);
						}
						else
						{
							switch(_viewCharaList[i].getCharaDepth())
							{
								case ScriptCharacter.DepthNum.kFront:
									if (!_flag3)
									{
										_flag3 = true;
									}
									else
									{
										_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kCenter);
									}
									break;
								case ScriptCharacter.DepthNum.kCenter:
									if (!_flag3)
									{
										_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kFront);
										
										_flag3 = true;
									}
									break;
								case ScriptCharacter.DepthNum.kBack:
									_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kCenter);
									break;
							}
						}
					}
					break;

				//中面
				case 2:
					// Case 2 puts the named character in kCenter and hands its former depth to any
					// other kCenter character, but only when that depth was kBack or kFront.
					// Example: A front, B center becomes A center, B front; if A was already
					// center nothing else changes.
					ScriptCharacter.DepthNum depthNum = ScriptCharacter.DepthNum.kCenter;
					
					for (int i = 0; i < _viewCharaList.Count; i++)
					{
						//指定objectのdepthをcenterに
						if(_viewCharaList[i].getObjectName() == objectName_)
						{
							depthNum = _viewCharaList[i].getCharaDepth();
							_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kCenter);
						}
					}
					//上記の指定objectの元のdepthを、他のcenterのobjectに渡す
					for (int i = 0; i < _viewCharaList.Count; i++)
					{
						if (_viewCharaList[i].getObjectName() != objectName_ &&
							_viewCharaList[i].getCharaDepth() == ScriptCharacter.DepthNum.kCenter)
						{
							if (depthNum == ScriptCharacter.DepthNum.kBack)
							{
								_viewCharaList[i].setCharaDepth(depthNum);
							}
							else if (depthNum == ScriptCharacter.DepthNum.kFront)
							{
								_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kFront);
							}
						}
					}
					break;

					//背面
				case 1:
					// Case 1 mirrors case 3: the named character goes to kFront, kFront becomes
					// kCenter, the first kBack is kept and later ones become kCenter, and a
					// kCenter met before any kBack drops to kBack when more than two are shown.
					// Example: [A back, B center, C front] with B named gives A back, B front, C
					// center.
					bool _flag1 = false;
					for (int i = 0; i < _viewCharaList.Count; i++)
					{
						if (_viewCharaList[i].getObjectName() == objectName_)
						{
							_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kFront);
						}
						else
						{
							switch(_viewCharaList[i].getCharaDepth())
							{
								case ScriptCharacter.DepthNum.kBack:
									if (!_flag1)
									{
										_flag1 = true;
									}
									else
									{
										_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kCenter);
									}
									break;
								case ScriptCharacter.DepthNum.kCenter:
									if (!_flag1 && _viewCharaList.Count > 2)
									{
										_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kBack);
									}
									break;
								case ScriptCharacter.DepthNum.kFront:
									_viewCharaList[i].setCharaDepth(ScriptCharacter.DepthNum.kCenter);
									break;
							}
						}
					}
					break;
			}
			
			// Only with exactly three entries is the list rebuilt as back, center, front at
			// indices 0, 1, 2; an index no depth writes keeps the entry copied from the old order,
			// and with one or two entries insertion order stays.
			if (_viewCharaList.Count == 3)
			{
				
				List<ScriptCharacter> _tmpViewCharaList = new List<ScriptCharacter>(_viewCharaList);;
				for (int i = 0; i < _viewCharaList.Count; i++)
				{
					if (_viewCharaList[i].getCharaDepth() == ScriptCharacter.DepthNum.kBack)
					{
						_tmpViewCharaList[0] = _viewCharaList[i];
					}
					else if (_viewCharaList[i].getCharaDepth() == ScriptCharacter.DepthNum.kCenter)
					{
						_tmpViewCharaList[1] = _viewCharaList[i];
					}
					else if (_viewCharaList[i].getCharaDepth() == ScriptCharacter.DepthNum.kFront)
					{
						_tmpViewCharaList[2] = _viewCharaList[i];
					}
				}
				// The field now refers to a new list, so a list handed in through setViewCharaList
				// no longer sees later changes.
				_viewCharaList = _tmpViewCharaList;
			}
			
			
		}

		public bool scalingUpdate(GameObject scale_b_, float magnification_, float scalingSpeed_ = _scalingSpeed)
		{
			bool _ret = false;
			// Completion needs localScale.x to equal the target exactly; otherwise one
			// ScalingCheck step is taken and false returned, so the snap and the true result come
			// on consecutive calls. Example: x 1.0 toward 1.09 at 0.013 passes about 1.013, 1.026
			// … 1.078, snaps to 1.09 on the seventh call and returns true on the eighth.
			if (scale_b_.transform.localScale.x == magnification_)
			{
				_ret = true;
			}
			else
			{
				ScalingCheck(scale_b_, magnification_, scalingSpeed_);
			}
			return _ret;
		}

		public Animator FukiOpen(GameObject fuki_, string fukiName_)
		{
			// The object is activated before its Animator is played; stripping the "Adv_" prefix
			// turns "Adv_Fuki03" into the state "Fuki03_In".
			fuki_.SetActive(true);
			string _fukiName = fukiName_.Replace("Adv_", string.Empty);
			fuki_.GetComponent<Animator>().Play(_fukiName + "_In");

			return fuki_.GetComponent<Animator>();
		}

		public bool AnimeCheck(Animator anime_, ref int animWait_, bool skipFlag_, bool isTap_, Func<bool, bool> func_ = null)
		{
			bool _ret = false;
            var _animInfo = anime_.GetCurrentAnimatorStateInfo(0);
			// Playback speed follows the inherited _skipFlag field: 2 while skipping, 1 otherwise.
			if (_skipFlag)
			{
				anime_.speed = 2;
			}
			else
            {
                anime_.speed = 1;
			}
			// Completion needs animWait_ already negative and layer 0's normalizedTime at 1 or
			// more; a given func_ receives true and its return value replaces the result, which
			// lets a caller restart an animation and keep polling.
			if (animWait_ < 0 && (_animInfo.normalizedTime >= 1.0f))
			{
				_ret = true;
				if (func_ != null)
				{
					_ret = func_(_ret);
				}
			}
			// animWait_ is counted down on every call and held at -1, so a starting value of 3
			// makes the fifth call the earliest that can finish: the calls see 3, 2, 1, 0 and then
			// -1.
			animWait_--;
			if (animWait_ < -1)
			{
				animWait_ = -1;
			}
			return _ret;
		}

		public bool Alpha(GameObject ctrl_, float alpha_, ref float beforTime_)
		{
			bool _ret = false;
			float _alpha_ = alpha_;
			if (_skipFlag)
			{
				_alpha_ *= 6;
			}
			// ctrl_ must carry a UIPanel. The rate is multiplied by deltaTime and added to the
			// panel alpha, six times faster while skipping; a deltaTime equal to the stored one is
			// not added again, and beforTime_ goes back to -1 once alpha is at or beyond 0 or 1.
			UIPanel _panel = ctrl_.GetComponent(typeof(UIPanel)) as UIPanel;
			if (beforTime_ != Scenes.Common.TimeManager.deltaTime())
			{
				_panel.alpha += (_alpha_) * Scenes.Common.TimeManager.deltaTime();
				beforTime_ = Scenes.Common.TimeManager.deltaTime();
			}
			if(_panel.alpha >=1 || _panel.alpha <= 0){
				beforTime_ = -1;
				_ret = true;
			}
			return _ret;
		}

		private void moveCheck(GameObject obje_, Rect objPos_,
							   ref float amountMovement_, ref float moveSpeed_, ref short accelerationDeceleration_, ref float totalAmountMovement_,
							   bool checkX_, bool checkY_)
		{
			// The speed for this call comes from the pattern helper and is stored back through
			// moveSpeed_, then added to amountMovement_; that sum therefore counts speeds used,
			// not distance covered, and can exceed the total after the final snap.
			moveSpeed_ = accelerationAndDecelerationPattern((int)accelerationDeceleration_, moveSpeed_, ref amountMovement_, ref totalAmountMovement_, ref accelerationDeceleration_);
			amountMovement_ += moveSpeed_;

			if (checkX_)
			{
				moveCheckX(obje_, objPos_, ref moveSpeed_);
			}
			if (checkY_)
			{
				moveCheckY(obje_, objPos_, ref moveSpeed_);
			}
		}
		private bool moveCheckX(GameObject obje_, Rect objPos_, ref float moveSpeed_)
		{
			bool _ret = false;
			// Snaps to the target once within one step, so it never overshoots. Example: x 150
			// toward 170 at speed 16 is outside (154, 186) and moves to 166; the next call sees
			// 166 inside and snaps to 170.
			if (obje_.transform.localPosition.x > (objPos_.x - moveSpeed_) && obje_.transform.localPosition.x < (objPos_.x + moveSpeed_))
			{
				Vector3 _pos = obje_.transform.localPosition;
				_pos.x = objPos_.x;
				obje_.transform.localPosition = _pos;
				_ret = true;
			}
			else if (obje_.transform.localPosition.x > objPos_.x)
			{
				Vector3 _pos = obje_.transform.localPosition;
				_pos.x -= moveSpeed_;
				obje_.transform.localPosition = _pos;
			}
			else if (obje_.transform.localPosition.x < objPos_.x)
			{
				Vector3 _pos = obje_.transform.localPosition;
				_pos.x += moveSpeed_;
				obje_.transform.localPosition = _pos;
			}
			return _ret;
		}

		private bool moveCheckY(GameObject obje_, Rect objPos_, ref float moveSpeed_)
		{
			bool _ret = false;
			// Same stepping and snapping as moveCheckX, applied to y.
			if (obje_.transform.localPosition.y > (objPos_.y - moveSpeed_) && obje_.transform.localPosition.y < (objPos_.y + moveSpeed_))
			{
				Vector3 _pos = obje_.transform.localPosition;
				_pos.y = objPos_.y;
				obje_.transform.localPosition = _pos;
				_ret = true;
			}
			else if (obje_.transform.localPosition.y > objPos_.y)
			{
				Vector3 _pos = obje_.transform.localPosition;
				_pos.y -= moveSpeed_;
				obje_.transform.localPosition = _pos;
			}
			else if (obje_.transform.localPosition.y < objPos_.y)
			{
				Vector3 _pos = obje_.transform.localPosition;
				_pos.y += moveSpeed_;
				obje_.transform.localPosition = _pos;
			}
			return _ret;
		}

		private float accelerationAndDecelerationPattern(int pattern_, float moveSpeed_,
														  ref float amountMovement_, ref float totalAmountMovement_, ref short accelerationDeceleration_)
		{
			float _ret = moveSpeed_;
			// Progress and total are made positive through their refs, so callers see absolute
			// values afterwards; SinChenger's result for them picks the adjustment. Pattern 0
			// keeps the speed; 1 adds three times that result above 0.1 and subtracts five times
			// it above 0.70 with a floor of 1; 2 adds four times it up to 0.5 and subtracts four
			// times it above, with the same floor.
			if (amountMovement_ < 0)
			{
				amountMovement_ *= -1;
			}
			if (totalAmountMovement_ < 0)
			{
				totalAmountMovement_ *= -1;
			}
			float _amountMovement = SinChenger(amountMovement_, totalAmountMovement_);
			switch(pattern_)
			{
				case 0:
					_ret = moveSpeed_;
					break;
				case 1:
					if (_amountMovement > 0.70f)
					{
						_ret -= _amountMovement * 5;
						if (_ret < 1 )
							_ret = 1;
					}
					else if (_amountMovement > 0.1f)
					{
						_ret += _amountMovement * 3;
					}
					else
					{
						_ret = moveSpeed_;
					}
					break;
				case 2:
					if (_amountMovement > 0.5f)
					{
						_ret -= _amountMovement * 4;
						if (_ret < 1 )
							_ret = 1;
					}
					else
					{
						_ret += _amountMovement * 4;
					}
					break;
				// Patterns 3 to 5 multiply the speed by 2, 4 or 8 once and switch the caller's
				// pattern to 0; because moveCheck stores the result back, the boosted speed is
				// kept, so 16 with pattern 4 becomes 64 and stays 64 while not skipping.
				case 3:
					_ret = moveSpeed_ * 2;
					accelerationDeceleration_ = 0;
					break;
				case 4:
					_ret = moveSpeed_ * 4;
					accelerationDeceleration_ = 0;
					break;
				case 5:
					_ret = moveSpeed_ * 8;
					accelerationDeceleration_ = 0;
					break;
			}

			if (_skipFlag)
			{
				_ret *= 6;
			}

			return _ret;
		}

		private Rect KeyPosChange(string key, float reversal)
		{
			// Keys set fixed points, "左外" at x = -1100 and "右外" at x = 1100 with y 0; "平", "上" and
			// "下" set only y (0, 70, -70) and leave x at 999, as an unknown key does for both.
			// reversal goes into the Rect width and the height is 1; the callers here read only x
			// and y.
			float _x = 999;
			float _y = 999;

			switch(key)
			{
				case "中央":
					{ _x = 0; _y = 0; }
					break;
				case "平":
					{ _y = 0; }
					break;
				case "上":
					{ _y = 70; }
					break;
				case "下":
					{ _y = -70; }
					break;
				case "左":
					{ _x = -170; _y = 0; }
					break;
				case "右":
					{ _x = 170; _y = 0; }
					break;
				case "左端":
					{ _x = -370; _y = 0; }
					break;
				case "右端":
					{ _x = 370; _y = 0; }
					break;
				case "左外":
					{ _x = -1100; _y = 0; }
					break;
				case "右外":
					{ _x = 1100; _y = 0; }
					break;
			}
			return new Rect(_x, _y, reversal, 1);
		}

		public bool allCommandEnd()
		{
			bool _ret = false;
			
			// True only when updateCommand has finished a batch and nulled _chrtask and no
			// commands remain queued; since the constructor creates an empty list, it is false
			// until the first updateCommand call.
			if (_chrtask == null && _commandList.Count == 0)
			{
				_ret = true;
			}
			
			return _ret;
		}
		
		public bool talkBackCheck()
		{
			bool _ret = false;
			// Reports whether _talkBack is set; getTalkBack and clearTalkBack read and drop it.
			if (_talkBack != null)
			{
				_ret = true;
			}
			return _ret;
		}

		public scriptTask getTalkBack()
		{
			return _talkBack;
		}
		public void clearTalkBack()
		{
			_talkBack = null;
		}

		
		public override scriptTask setCommandTask(string name_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null,
								   object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
		{
			short _command = command_;
			string _name = name_;
			// Each case builds closures over locals declared in that case, so every returned task
			// owns its counters, positions and speeds, shared by its own start, update and end
			// delegates. This lookup throws KeyNotFoundException for a name never passed to
			// setCharacter, and each parameter is unboxed with an exact cast, so an int boxed
			// where (short) is expected throws InvalidCastException.
			var _ScriptCharacter = _chrList[_name];
			

			// Defaults for commands that do not override them: nothing at start, finish on the
			// first update, nothing at end.
			Action _startAct = () => { };
			Func<bool, bool> _updateAct = (bool falg) => { return true; };
			Action _endAct = () => {};

			bool _makeFlag = false;
			bool _removeFlag = false;

			switch (_command)
			{
			//表示・非表示
			case ChrFlags.VIEW:
				// VIEW hides the character: it leaves the view list at start, its alpha is set to
				// 0 on the first update, the end action frees its pool slot, and _removeFlag is
				// set for the task.
				_startAct = () =>
				{
					RemoveViewList(_name);
				};
				_updateAct = (bool falg) =>
				{
					_ScriptCharacter.setAlpha(0);
					return true;
				};
				_endAct = () =>
				{
					_commandEndCount += 1;
					if (_chrObjeCtrl.ContainsKey(_name))
					{
						_chrObjeCtrl.Remove(_name);
					}
				};
				_removeFlag = true;
					break;
				//フラッシュ
				case ChrFlags.VIEW_OFF:
				{
					// Switches the control to ChrAct_Off at start and, with the default update,
					// finishes on the first update.
					_startAct = () =>
					{
						_ScriptCharacter.setCtrl("ChrAct_Off");
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.DISPLAY:
				{
					// obj1_ and obj2_ must be boxed ints. makeObject runs only when setViewlist
					// actually adds the character, and the position is applied by the first
					// update, which also finishes the task.
					int _posx = (int)obj1_;
					int _posy = (int)obj2_;

					_startAct = () =>
					{
						if (setViewlist(_ScriptCharacter))
						{
							_ScriptCharacter.makeObject();
						}
					};
					_updateAct = (bool falg) =>
					{
						_ScriptCharacter.setPos(_posx, _posy);
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.ACTIVE:
				{
					// obj1_ must be a boxed bool. The depth call at start passes 1, so the
					// character moves to the front; activation and full alpha are applied by the
					// first update, and _makeFlag is set for the task.
					bool _active = (bool)obj1_;

					_startAct = () =>
					{
						CharaDepthChenger(_name, (short)DepthNum.kCenter);
					};
					_updateAct = (bool falg) =>
					{
						_ScriptCharacter.activeCtrl(_active);
						_ScriptCharacter.setAlpha(1);
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					_makeFlag = true;
					break;
				}
				case ChrFlags.SCALING:
					{
						// obj1_ is the target scale times 1000 and serves as both target and step.
						// Example: 1500 gives target 1.5 and step 1.5, so from scale 1.0, which
						// lies inside (0, 3), the first update snaps to 1.5 and the second reports
						// completion.
						int _magnification = (int)obj1_;
						_updateAct = (bool falg) =>
						{
							return scalingUpdate(_ScriptCharacter.getScaleGameObject(),
													  ((float)_magnification / 1000.0f),
													  ((float)_magnification / 1000.0f));
						};
						_endAct = () =>
						{
							_commandEndCount += 1;
						};
						break;
					}
				//吹き出し
				case ChrFlags.FUKI:
				{
					// obj1_ is the icon number and obj3_/obj4_ the local position, all boxed
					// shorts; obj2_ is a boxed byte, and 0 there ends the task on its first update
					// without waiting for the animation.
					short _iconNum = (short)obj1_;
					short _iconX = (short)obj3_;
					short _iconY = (short)obj4_;

					byte _waitFlag = (byte)obj2_;
					int _animWait = 3;

					_startAct = () =>
					{
						// Any bubble currently shown for the character is hidden before the new
						// one is looked up or created.
						GameObject _fuki = _ScriptCharacter.getFukiObject();
						
						if (_fuki != null)
						{
							_fuki.SetActive(false);
						}
						
						// The icon number is formatted as two digits, so 7 gives "Adv_Fuki07" and
						// 12 gives "Adv_Fuki12".
						string _FukiName = string.Format("Adv_Fuki{0:00}", _iconNum);
						
						// The search name ends in "(Clone)(Clone)" because the prefab is
						// instantiated once here and again by NGUITools.AddChild, each copy adding
						// a "(Clone)" suffix; the temporary first copy is destroyed.
						// GameObject.Find returns null when no object has that path, which makes
						// the .transform access throw.
						if (GameObject.Find("UI Root_Chr/UICamera/AnchorCenter").transform.FindChild(name_ + "/Ctrl_Chr/Link_Fuki/" + _FukiName + @"(Clone)(Clone)") == null)
						{
							GameObject f = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(@"Data/UI/Adv/" + _FukiName));
							
							NGUITools.AddChild(GameObject.Find("UI Root_Chr/UICamera/AnchorCenter").transform.FindChild(name_ + "/Ctrl_Chr/Link_Fuki/").gameObject, f);
							UnityEngine.Object.Destroy(f);
							
						}
						
						_fuki = _ScriptCharacter.getFukiObject(_FukiName);
						
						// The bubble's grandparent is moved, not the bubble itself, and z becomes
						// 0 because the Vector3 is built from two values.
						_fuki.transform.parent.parent.localPosition = new Vector3(_iconX, _iconY);
						FukiOpen(_fuki, _FukiName);
						
						// The bubble's Animator is handed to the character with the animator flag
						// on; FUKI_CLEAR turns the flag off again.
						_ScriptCharacter.isAnimatorFlag(true);
						_ScriptCharacter.setAnimator(_ScriptCharacter.getFukiObject().GetComponent<Animator>());
					};
					_updateAct = (bool falg) =>
					{
						bool _ret = false;
						_ret = AnimeCheck(_ScriptCharacter.getFukiObject().GetComponent<Animator>(), ref _animWait, false, false);
						if (_waitFlag == 0)
						{
							_ret = true;
						}
						return _ret;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.WAIT:
				{
					// The wait is set on the character when the task is built, not when it starts,
					// with obj1_ milliseconds (a boxed int) turned into seconds, so 1500 gives
					// 1.5; the task itself finishes on its first update.
					_ScriptCharacter.setWait((int)obj1_ / 1000.0f);

					_startAct = () =>
					{
					};
					_updateAct = (bool falg) =>
					{
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.FUKI_CLEAR:
				{
					int _animWait = 5;

					_startAct = () =>
					{
						GameObject _fuki = _ScriptCharacter.getFukiObject();
						if (_fuki != null)
						{
							// The Out state comes from the parent's name, so
							// "Adv_Fuki03(Clone)(Clone)" becomes "Fuki03_Out"; with no bubble
							// found only the animator flag is turned off.
							string _FukiName = _fuki.transform.parent.name.Replace("Adv_", string.Empty).Replace(@"(Clone)(Clone)", string.Empty);
							_fuki.GetComponent<Animator>().Play(_FukiName + "_Out");
						}
						_ScriptCharacter.isAnimatorFlag(false);
					};
					// Finishes on the first call whatever the animation state; the AnimeCheck call
					// only sets the playback speed and counts _animWait down.
					_updateAct = (bool falg) =>
					{
						bool _ret = false;
						if (_ScriptCharacter.getFukiObject() != null)
						{
							AnimeCheck(_ScriptCharacter.getFukiObject().GetComponent<Animator>(), ref _animWait, false, false);
						}
						_ret = true;
						return _ret;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				//フラッシュ2のアニメ
				case ChrFlags.VIEW_CTRL:
				{
					string _animeName = string.Empty;
					// obj1_ 0, 1 or 2 selects ChrAct_01 to ChrAct_03, and any other value leaves
					// the name empty; obj2_ is a boxed short giving the number of plays.
					switch( (short)obj1_)
					{
						case 0:
							_animeName = "ChrAct_01";
						break;
						case 1:
							_animeName = "ChrAct_02";
						break;
						case 2:
							_animeName = "ChrAct_03";
						break;
					}
					int _jumpCount = (short)obj2_;

					bool _jumpFlag = true;
					int _animWait = 5;
					bool _jumpContinuation = false;

					_startAct = () =>
					{
						_ScriptCharacter.setCtrl(_animeName);
						if (_jumpCount <= 0)
						{
							_jumpFlag = false;
						}
					};

					// Each completion alternates between ChrAct_Off and the animation,
					// decrementing _jumpCount on the switch to Off, and the task ends at the first
					// completion seen with _jumpCount at 0. Example: 2 plays animation, Off,
					// animation, Off, then ends; 0 or less ends on the first update with the
					// control set to ChrAct_Off.
					_updateAct = (bool falg) =>
					{
						bool _ret = false;

						// The animation is polled only while a control object exists, plays remain
						// requested and neither _stopAnimeFlag nor the inherited _settingFlag is
						// set; otherwise the control is switched off and the task ends at once.
						if (_ScriptCharacter.getCtrlObject() != null && _jumpFlag && !_stopAnimeFlag && !_settingFlag)
						{
							_ret = AnimeCheck(_ScriptCharacter.getCtrlObject().GetComponent<Animator>(), ref _animWait, false, false,
							(bool retFlag) =>
							{
								// Resetting _animWait to 3, after which AnimeCheck's own decrement
								// leaves 2, keeps the next completion at least four updates away.
								_animWait = 3;
								if (_jumpCount <= 0)
								{
									_ScriptCharacter.setCtrl("ChrAct_Off");
									retFlag = true;
								}
								else
								{
									if (!_jumpContinuation)
									{
										_ScriptCharacter.setCtrl("ChrAct_Off");
										_jumpCount--;
										_jumpContinuation = true;
									}
									else
									{
										_ScriptCharacter.setCtrl(_animeName);
										_jumpContinuation = false;
									}
									retFlag = false;
								}
								return retFlag;
							});
						}
						else
						{
							if (_ScriptCharacter.getCtrlObject() != null)
							{
								_ScriptCharacter.setCtrl("ChrAct_Off");
							}
							_ret = true;
						}
						
						return _ret;
					};
					
					_endAct = () =>
					{
						
						_commandEndCount += 1;
					};
					break;
				}
					
				case ChrFlags.VIEW_CTRL_PERMANENT:
				{
					// Same animation choice as VIEW_CTRL, but the loop runs in the character's
					// coroutine and has no count: the task finishes on its first update after
					// starting the coroutine, and toggling continues until
					// STOP_VIEW_CTRL_PERMANENT clears _jumpLoopFlag.
					string _animeName = string.Empty;
					switch( (short)obj1_)
					{
						case 0:
							_animeName = "ChrAct_01";
							break;
						case 1:
							_animeName = "ChrAct_02";
							break;
						case 2:
							_animeName = "ChrAct_03";
							break;
					}
					
					int _animWait = 5;
					bool _jumpContinuation = false;
					
					_startAct = () =>
					{
						// _jumpEndFlag false and _jumpLoopFlag true mark the loop as running;
						// STOP_VIEW_CTRL_PERMANENT waits for _jumpEndFlag to turn true.
						_ScriptCharacter.setCtrl(_animeName);
						_ScriptCharacter._jumpEndFlag = false;
						_ScriptCharacter._jumpLoopFlag = true;
					};
					
					_updateAct = (bool falg) =>
					{
						// The coroutine delegate toggles between the animation and ChrAct_Off at
						// each completion; it returns false once _jumpEndFlag has been set or the
						// control object is gone, and true otherwise.
						_ScriptCharacter.getScriptCoroutine().startCoroutine(delegate(bool f)
						{
							bool _ret = true;
							if (_ScriptCharacter.getCtrlObject() != null)
							{
								AnimeCheck(_ScriptCharacter.getCtrlObject().GetComponent<Animator>(), ref _animWait, false, false,
								                delegate(bool retFlag) {
									// Completions seen while the inherited _settingFlag is set are
									// ignored: no toggle and no reset of _animWait.
									if (!_settingFlag)
									{
										_animWait = 3;
										if (!_ScriptCharacter._jumpLoopFlag)
										{
											// Once _jumpLoopFlag is cleared, the next completion
											// switches the control off and sets _jumpEndFlag,
											// which lets the STOP task finish.
											_ScriptCharacter.setCtrl("ChrAct_Off");
											_ScriptCharacter._jumpEndFlag = true;
											retFlag = true;
										}
										else
										{
											if (!_jumpContinuation)
											{
												_ScriptCharacter.setCtrl("ChrAct_Off");
												
												_jumpContinuation = true;
											}
											else
											{
												_ScriptCharacter.setCtrl(_animeName);
												_jumpContinuation = false;
											}
											retFlag = false;
										}
									}
									else
									{
										retFlag = false;
									}
									return retFlag;
								});
								if (_ScriptCharacter._jumpEndFlag)
								{
									_ret = false;
								}
							}
							else
							{
								_ret = false;
							}
							return _ret;
						},
						ScriptCoroutine.CoroutineType.kLoop, 0f);
						return true;
					};
					
					_endAct = () =>
					{
						
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.STOP_VIEW_CTRL_PERMANENT:
				{
					_startAct = () =>
					{
						// Clears the loop flag at start, then waits update by update until the
						// coroutine sets _jumpEndFlag at its next completion.
						_ScriptCharacter._jumpLoopFlag = false;
					};
					_updateAct = (bool falg) =>
					{
						bool _ret = false;
						if (_ScriptCharacter._jumpEndFlag)
						{
							_ret = true;
						}
						return _ret;
					};
					
					_endAct = () =>
					{
						
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.VIEW_CTRL_SHAKE:
				{
					//パラメータ
					string _shakeAnimName = "ChrAct_0" + (((short)obj1_) + 4);
					// obj1_ is a boxed short offset by 4, so 0 gives "ChrAct_04" and 1 gives
					// "ChrAct_05"; obj2_ is the duration in milliseconds as a boxed int, kept as
					// seconds in both _shakeCount and _shakeMaster.
					int _shakeTime = (int)obj2_;
					
					int _animWait = 5;
					float _shakeCount = _shakeTime / 1000.0f;
					float _shakeMaster = _shakeCount;
					bool _shakAnimFlag = true;
					
					_startAct = () =>
					{
						_ScriptCharacter.setCtrl(_shakeAnimName);
					};
					_updateAct = (bool falg) =>
					{
						bool _ret = false;
						
						if (_ScriptCharacter.getCtrlObject() != null)
						{
						
							AnimatorStateInfo animInfo = _ScriptCharacter.getCtrlObject().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);

							//再生中
							if (animInfo.normalizedTime > 0 && animInfo.IsName(_shakeAnimName))
							{
								// The duration counts down only while the shake state itself
								// plays, so the ChrAct_Off gaps between repeats use no time.
								_shakeCount -= Scenes.Common.TimeManager.deltaTime();
							}

							//スキップならもしくは止めたいとき
							if ((_shakeCount < 0 && animInfo.normalizedTime >= ShakeMin(_shakeMaster) && _shakAnimFlag)
								|| (_skipFlag || _settingFlag || _stopAnimeFlag))
							{
								// Reached once the duration has run out and the shake phase has
								// reached ShakeMin(_shakeMaster) in normalizedTime, or at once
								// whenever skipping, _settingFlag or _stopAnimeFlag is set.
								Sys.Log("★★shakeCount:" + _shakeCount);
								Sys.Log("☆☆animInfo.normalizedTime:" + animInfo.normalizedTime);

								_ScriptCharacter.setCtrl("ChrAct_Off");
								_ret = true;

								return _ret;
							}

							//アニメーションリピート
							if (_animWait < 0 && !_shakAnimFlag)
							{
								// Between repeats, a finished shake phase switches to ChrAct_Off
								// with _animWait 1, and once the countdown goes negative the shake
								// restarts with _animWait 3; the countdown is held at -1 as in
								// AnimeCheck.
								scriptObjLog("_shakeAnimName : " + _shakeAnimName);
								_ScriptCharacter.setCtrl(_shakeAnimName);
								_animWait = 3;
								_shakAnimFlag = true;
							}
							else if (_animWait < 0 && animInfo.normalizedTime >= 1.0f && _shakAnimFlag)
							{
								scriptObjLog("ChrAct_Off : ChrAct_Off");
								_ScriptCharacter.setCtrl("ChrAct_Off");
								_shakAnimFlag = false;
								_animWait = 1;
							}
							_animWait--;
							if (_animWait < -1)
							{
								_animWait = -1;
							}
						}
						else
						{
							_ret = true;
						}
						return _ret;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.FADE_IN:
				{
					// obj1_ is the duration in milliseconds as a boxed int, and the rate is
					// DEFAULT_ALPHA per that many seconds, so 500 gives twice DEFAULT_ALPHA per
					// second. Start moves the character to the front, activates it and sets alpha
					// 0; _makeFlag is set for the task.
					float _time = (int)obj1_ / 1000.0f;
					float _alpha = DEFAULT_ALPHA / (float)_time;
					float _beforTime = 0;

					_startAct = () =>
					{
						CharaDepthChenger(_name, (short)DepthNum.kCenter);
						_ScriptCharacter.setActive(true);
						_ScriptCharacter.setAlpha(0f);
					};

					_updateAct = (bool falg) =>
					{
						return Alpha(_ScriptCharacter.getCtrlObject(), _alpha, ref _beforTime);
					};

					
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					_makeFlag = true;
					break;
				}
				case ChrFlags.FADE_OUT:
				{
					// Same timing as FADE_IN with a negative rate, starting from alpha 1; the
					// character leaves the view list at start, its slot mapping is removed by the
					// end action, and _removeFlag is set for the task.
					float _time = (int)obj1_ / 1000.0f;
					float _alpha = (-DEFAULT_ALPHA) / (float)_time;
					float _beforTime = 0;

					_startAct = () =>
					{
						_ScriptCharacter.setAlpha(1f);
						_ScriptCharacter.setActive(true);

						RemoveViewList(_name);
					};

					_updateAct = (bool falg) =>
					{
						return Alpha(_ScriptCharacter.getCtrlObject(), _alpha, ref _beforTime);
					};

					_endAct = () =>
					{
						if (_chrObjeCtrl.ContainsKey(_name))
						{
							_chrObjeCtrl.Remove(_name);
						}
						_commandEndCount += 1;
					};
					_removeFlag = true;

					break;
				}
				//移動
				case ChrFlags.MOVE:
				{
					// obj1_ and obj2_ are offsets from the current position as boxed ints, obj3_
					// the alpha mode as a byte and obj4_ the speed pattern as a short; the speed
					// starts at 16.
					int _targetX = (int)obj1_;
					int _targetY = (int)obj2_;
					Rect _objPos = new Rect();
					float _amountMovement = 0;
					float _moveSpeed = 16;
					short _accelerationDeceleration = (short)obj4_;
					
					float _totalAmountMovement = 0;
					// The alpha ratio is based on the horizontal distance, or on the vertical
					// distance when x = 0. A move with x = 0, y = 0 and a non-zero alpha mode
					// divides by zero.
					_totalAmountMovement = _targetX;
					if (_totalAmountMovement == 0)
						_totalAmountMovement = _targetY;
					if (_totalAmountMovement < 0)
						_totalAmountMovement *= -1;
					
					byte _moveAlpha = (byte)obj3_;
					float _alpha = 0;
					// Here _alpha only needs to be non-zero to enable the fade in the update,
					// which replaces it with amount moved over total: mode 1 fades in, mode 2
					// fades out.
					switch (_moveAlpha)
					{
						case 0:break;
						case 1:
							_alpha = DEFAULT_ALPHA / _totalAmountMovement;
						break;
						case 2:
							_alpha = -1 * DEFAULT_ALPHA / _totalAmountMovement;
						break;
					}

					_startAct = () =>
					{
						// The target is fixed at start rather than at creation, so movement done
						// by earlier tasks of the same character is included.
						_objPos = new Rect(_ScriptCharacter.getPosX() + _targetX,
							_ScriptCharacter.getPosY() + _targetY, 1, 1);
					};
					_updateAct = (bool falg) =>
					{
						bool _ret = false;
						bool _alphaFlag = false;

						if (_ScriptCharacter.getChrObject() != null)
						{
							// Completion requires an exact x and y match. This is reliable only
							// because moveCheckX and moveCheckY snap to the target.
							if (_ScriptCharacter.getChrObject().transform.localPosition.x == _objPos.x &&
								_ScriptCharacter.getChrObject().transform.localPosition.y == _objPos.y)
							{
								_ret = true;
							}
							else
							{
								moveCheck(_ScriptCharacter.getChrObject(), _objPos,
								               ref _amountMovement, ref _moveSpeed, ref _accelerationDeceleration, ref _totalAmountMovement,
								               true, true);
							}
						}
						else
						{
							_ret = true;
						}

						// Example: an x offset of 100 with pattern 0 and y already at its target
						// moves 16 per update, snaps on the seventh and reports the position
						// reached on the eighth; the summed speed is then 112, so mode 1 gives
						// alpha 1.12 and the task ends.
						if (_moveAlpha != 0 && _alpha != 0)
						{
							switch(_moveAlpha)
							{
								case 0:break;
								case 1:
									_alpha = _amountMovement / _totalAmountMovement;
									break;
								case 2:
									_alpha = 1 -( _amountMovement / _totalAmountMovement);
									break;
							}
							_ScriptCharacter.setAlpha(_alpha);
							if (_alpha >= 1 || _alpha <= 0)
							{
								_alphaFlag = true;
							}
						}
						else
						{
							_alphaFlag = true;
						}
						// The task ends only when the position and, with a fade, the alpha have
						// both reached their end.
						if (_ret)
						{
							if (_alphaFlag)
							{
								return true;
							}
						}
						return false;
					};
					_endAct = () =>
					{
						// The reached local position is handed to setPos, and the next MOVE reads
						// getPosX/getPosY at its start.
						_ScriptCharacter.setPos(_ScriptCharacter.getChrObject().transform.localPosition.x, _ScriptCharacter.getChrObject().transform.localPosition.y);
						_commandEndCount += 1;
					};
					break;
				}
				//移動in
				case ChrFlags.MOVE_IN:
				{
					// obj1_ is a byte side, 0 for "左外" and 1 for "右外"; obj2_ is the target x as a
					// boxed int, obj3_ the alpha mode and obj4_ the pattern.
					byte _LeftAndRight = (byte)obj1_;
					int _posx = (int)obj2_;

					Rect _objPos = new Rect();

					float _totalAmountMovement = 0;
					float _moveSpeed = 16;
					short _accelerationDeceleration = (short)obj4_;
					
					float _amountMovement = 0;
					
					byte _moveAlpha = (byte)obj3_;
					float _alpha = 0;

					_startAct = () =>
					{
						CharaDepthChenger(_name, (short)DepthNum.kCenter);
						_ScriptCharacter.getChrObject().SetActive(true);
						if (_LeftAndRight == 0)
						{
							_ScriptCharacter.setPos(KeyPosChange("左外", 1f).x, KeyPosChange("左外", 1f).y);
						}
						else if (_LeftAndRight == 1)
						{
							_ScriptCharacter.setPos(KeyPosChange("右外", 1f).x, KeyPosChange("右外", 1f).y);
						}
						_objPos = new Rect(_posx, _ScriptCharacter.getPosY(), 1, 1);
						// The total is the target x minus the object's x after placement and may
						// be negative; the pattern helper makes it positive on the first step.
						_totalAmountMovement = _objPos.x - _ScriptCharacter.getChrObject().transform.localPosition.x;
						switch(_moveAlpha)
						{
							case 0:break;
							case 1:
							_alpha = DEFAULT_ALPHA / _totalAmountMovement;
							break;
						}
					};
					
					
					_updateAct = (bool falg) =>
					{
						bool _ret = false;
						bool _alphaFlag = false;

						if (_ScriptCharacter.getChrObject() != null)
						{
							if (_ScriptCharacter.getChrObject().transform.localPosition.x == _objPos.x)
							{
								_ret = true;
							}
							else
							{
								moveCheck(_ScriptCharacter.getChrObject(), _objPos,
								               ref _amountMovement, ref _moveSpeed, ref _accelerationDeceleration, ref _totalAmountMovement,
								               true, false);
							}
						}
						else
						{
							_ret = true;
						}

						// Only mode 1 sets a ratio here, and the task then waits for alpha to
						// reach 1.
						if (_moveAlpha != 0)
						{
							switch(_moveAlpha)
							{
								case 0:break;
								case 1:
									_alpha = _amountMovement / _totalAmountMovement;
									break;
							}
							_ScriptCharacter.setAlpha(_alpha);
							if (_alpha >= 1)
							{
								_alphaFlag = true;
							}
						}
						else
						{
							_alphaFlag = true;
						}
						if (_ret)
						{
							if (_alphaFlag)
							{
								return true;
							}
						}
						return false;
					};
					_endAct = () =>
					{
						_ScriptCharacter.setPos(_ScriptCharacter.getChrObject().transform.localPosition.x, _ScriptCharacter.getChrObject().transform.localPosition.y);
						_commandEndCount += 1;
					};
					_makeFlag = true;
					break;
				}
				//移動out
				case ChrFlags.MOVE_OUT:
				{
					// Parameter order differs from MOVE_IN: obj2_ is the alpha mode and obj3_ the
					// pattern; only x is compared, toward the outside point on the chosen side.
					byte _LeftAndRight = (byte)obj1_;
					
					Rect _objPos = new Rect();
					
					float _totalAmountMovement = 0;
					float _moveSpeed = 16;
					short _accelerationDeceleration = (short)obj3_;
					
					float _amountMovement = 0;
					
					byte _moveAlpha = (byte)obj2_;
					float _alpha = 0;
					
					
					_startAct = () =>
					{
						if (_LeftAndRight == 0)
						{
							_objPos = new Rect(KeyPosChange("左外", 1f).x, KeyPosChange("左外", 1f).y, 1, 1);
						}
						else if (_LeftAndRight == 1)
						{
							_objPos = new Rect(KeyPosChange("右外", 1f).x, KeyPosChange("右外", 1f).y, 1, 1);
						}
						_totalAmountMovement = _objPos.x - _ScriptCharacter.getChrObject().transform.localPosition.x;
						
						switch(_moveAlpha)
						{
							case 0:break;
							case 1:
							_alpha = -1 * DEFAULT_ALPHA / _totalAmountMovement;
							break;
						}

						// The character leaves the view list at start while it is still moving
						// out; its slot mapping is removed only by the end action.
						RemoveViewList(_name);
					};
					_updateAct = (bool falg) =>
					{
						bool _ret = false;
						bool _alphaFlag = false;
						if (_ScriptCharacter.getChrObject() != null)
						{
							if (_ScriptCharacter.getChrObject().transform.localPosition.x == _objPos.x)
							{
								_ret = true;
							}
							else
							{
								moveCheck(_ScriptCharacter.getChrObject(), _objPos, ref _amountMovement, ref _moveSpeed, 
								               ref _accelerationDeceleration, ref _totalAmountMovement, true, false);
							}
						}
						else
						{
							_ret = true;
						}
						
						// The fade is driven by 1 minus the ratio, and the task waits for alpha to
						// reach 0.
						if (_alpha != 0)
						{
							switch(_moveAlpha)
							{
								case 0:break;
								case 1:
									_alpha = 1 - (_amountMovement / _totalAmountMovement);
									break;
							}
							_ScriptCharacter.setAlpha(_alpha);
							if (_alpha <= 0)
							{
								_alphaFlag = true;
							}
						}
						else
						{
							_alphaFlag = true;
						}
						if (_ret)
						{
							if (_alphaFlag)
							{
								return true;
							}
						}
						return false;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
						
						_ScriptCharacter.setPos(_ScriptCharacter.getChrObject().transform.localPosition.x, _ScriptCharacter.getChrObject().transform.localPosition.y);
						if (_chrObjeCtrl.ContainsKey(_name))
						{
							_chrObjeCtrl.Remove(_name);
						}
					};
					_removeFlag = true;
					break;
				}
				//表示順変更
				case ChrFlags.DEPTH:
				{
					short _depth = (short)obj1_;
					// The depth change is applied while the task is being built, not when it runs;
					// obj1_ is a boxed short 3, 2 or 1 selecting a CharaDepthChenger branch.
					CharaDepthChenger(_name, _depth);

					_startAct = () =>
					{
					};
					_updateAct = (bool falg) =>
					{
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.VIEW_FACE:
				{
					// obj1_ is unboxed as short and widened to int; the face is set at start and
					// View runs on the first update.
					int _FaceNum = (short)obj1_;

					_startAct = () =>
					{
						_ScriptCharacter.setFaceNum(_FaceNum);
					};
					_updateAct = (bool falg) =>
					{
						_ScriptCharacter.View();
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.MEPATI:
				{
					_startAct = () =>
					{
						// MEPATI and MEPATI_OFF differ only in the value passed to setMepati at
						// start, and both finish on the first update.
						_ScriptCharacter.setMepati(true);
					};
					_updateAct = (bool falg) =>
					{
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.MEPATI_OFF:
				{
					_startAct = () =>
					{
						_ScriptCharacter.setMepati(false);
					};
					_updateAct = (bool falg) =>
					{
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				//拡縮
				case ChrFlags.UP:
				{
					// Scales toward 1.09 at _scalingSpeed while moving y to -1 at speed 4 with
					// pattern 0, and both must finish; when _name does not match the character's
					// object name the task ends at once.
					float _magnification = 1.09f;
					Rect _objPos = new Rect();
					float _amountMovement = 0;
					float _moveSpeed = 4;
					short _accelerationDeceleration = 0;

					float _totalAmountMovement = 0;

					_startAct = () =>
					{
						if (_name == _ScriptCharacter.getChrObjectName())
						{
							CharaDepthChenger(_name, (short)DepthNum.kCenter);
							_ScriptCharacter.getScaleGameObject();

							_objPos = new Rect(_ScriptCharacter.getPosX(), -1, 1, 1);
							// The total is the signed y distance from the stored position to -1;
							// the pattern helper makes it positive on the first step.
							_totalAmountMovement = (_objPos.y - _ScriptCharacter.getPosY());
						}
					};
					_updateAct = (bool falg) =>
					{
						if (_name == _ScriptCharacter.getChrObjectName())
						{
							bool _ret = false;
							bool _alphaFlag = false;

							if (_ScriptCharacter.getChrObject() != null)
							{
								if (_ScriptCharacter.getChrObject().transform.localPosition.y == _objPos.y)
								{
									_ret = true;
								}
								else
								{
									moveCheck(_ScriptCharacter.getChrObject(), _objPos, ref _amountMovement, ref _moveSpeed, ref _accelerationDeceleration, ref _totalAmountMovement, false, true);
								}
							}
							else
							{
								_ret = true;
							}
							
							_alphaFlag = scalingUpdate(_ScriptCharacter.getScaleGameObject(), _magnification, _scalingSpeed);
							if (_ret)
							{
								if (_alphaFlag)
								{
									return true;
								}
							}
							return false;
						}
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.LOWER:
				{
					// Mirror of UP back to y 0 and scale 1, without the depth change.
					Rect _objPos = new Rect();
					float _amountMovement = 0;
					float _moveSpeed = 4;
					short _accelerationDeceleration = 0;

					float _totalAmountMovement = 0;
					
					_startAct = () =>
					{
						if (_name == _ScriptCharacter.getChrObjectName())
						{
							_ScriptCharacter.getScaleGameObject();

							_objPos = new Rect(_ScriptCharacter.getPosX(), 0, 1, 1);
							_totalAmountMovement = (_objPos.y - _ScriptCharacter.getPosY());
						}
					};
					_updateAct = (bool falg) =>
					{
						bool _ret = false;
						if (_name == _ScriptCharacter.getChrObjectName())
						{
							bool _alphaFlag = false;

							if (_ScriptCharacter.getChrObject() != null)
							{
								if (_ScriptCharacter.getChrObject().transform.localPosition.y == _objPos.y)
								{
									_ret = true;
								}
								else
								{
									moveCheck(_ScriptCharacter.getChrObject(), _objPos, ref _amountMovement, ref _moveSpeed, ref _accelerationDeceleration, ref _totalAmountMovement, false, true);
								}
							}
							else
							{
								_ret = true;
							}
							
							_alphaFlag = scalingUpdate(_ScriptCharacter.getScaleGameObject(), 1, _scalingSpeed);
							
							
							if (_ret)
							{
								if (_alphaFlag)
								{
									return true;
								}
							}
							return false;
						}
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
						
					};
					break;
				}
				//アクション
				case ChrFlags.ACTION:
				{
					//パラメータ
					string _PActName = "ChrAct_05";
					// obj1_ and obj2_ are boxed shorts: obj2_ 1 picks ChrAct_06, otherwise obj1_ 2
					// picks ChrAct_07, and anything else keeps ChrAct_05; the control is set at
					// start and the task finishes on the first update.
					if ((short)obj2_ == 1)
					{
						_PActName = "ChrAct_06";
					}
					else if ((short)obj1_ == 2)
					{
						_PActName = "ChrAct_07";
					}
					
					_startAct = () =>
					{
						_ScriptCharacter.setCtrl(_PActName);
					};
					_updateAct = (bool falg) =>
					{
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;

					};
					break;
				}
				//アクション解除
				case ChrFlags.ACTION_STOP:
				{
					string _PActName = "ChrAct_Off";
					
					_startAct = () =>
					{
						_ScriptCharacter.setCtrl(_PActName);
					};
					_updateAct = (bool falg) =>
					{
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;

					};
					break;
				}
				//エフェクト
				case ChrFlags.EFFECT:
				{
					short _EffIndex = (short)obj1_;
					short _EffPos = (short)obj2_;
					GameObject _EffObj = (GameObject)obj3_;
					GameObject _TagObj = (GameObject)obj4_;

					// The effect is configured when the task is built and played by Effect() on
					// the first update; obj1_/obj2_ are boxed shorts and obj3_/obj4_ GameObjects.
					_ScriptCharacter.setEffect(_EffIndex, _EffPos, _EffObj, _TagObj);

					_startAct = () =>
					{
					};
					_updateAct = (bool falg) =>
					{
						_ScriptCharacter.Effect();
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				//エフェクト解除
				case ChrFlags.EFFECT_STOP:
				{
					_startAct = () =>
					{
						_ScriptCharacter.clearEffect();
					};
					_updateAct = (bool falg) =>
					{
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				//エフェクト変更
				case ChrFlags.EFFECT_VIEW:
					{
						short _EffIndex = (short)obj1_;
						short _EffPos = (short)obj3_;
						GameObject _EffObj = (GameObject)obj4_;
						GameObject _TagObj = (GameObject)obj5_;

						// Same as EFFECT with shifted parameters: index in obj1_, position in
						// obj3_, objects in obj4_ and obj5_.
						_ScriptCharacter.setEffect(_EffIndex, _EffPos, _EffObj, _TagObj);

						_startAct = () =>
						{
						};
						_updateAct = (bool falg) =>
						{
							_ScriptCharacter.Effect();
							return true;
						};
						_endAct = () =>
						{
							_commandEndCount += 1;
						};
						break;
					}
				//エフェクト解除
				case ChrFlags.EFFECT_VIEW_STOP:
					{
						_startAct = () =>
						{
							// EFFECT_STOP and EFFECT_VIEW_STOP both call clearEffect, while
							// STOP_EFFECT_VIEW calls stopEffect.
							_ScriptCharacter.clearEffect();
						};
						_updateAct = (bool falg) =>
						{
							return true;
						};
						_endAct = () =>
						{
							_commandEndCount += 1;
						};
						break;
					}
				//chr後方位置へ移動
				case ChrFlags.BACK:
				{
					_startAct = () =>
					{
						// The depth call passes 1, taking CharaDepthChenger's case 1, and runs
						// only when _name matches the character's object name.
						if (_name == _ScriptCharacter.getChrObjectName())
						{
							CharaDepthChenger(_name, (short)DepthNum.kCenter);
						}
					};
					_updateAct = (bool falg) =>
					{
						
						return true;
					};
					_endAct = () =>
					{
						_commandEndCount += 1;
					};
					break;
				}
				case ChrFlags.STOP_EFFECT_VIEW:
				{
					_startAct = () =>
					{
						_ScriptCharacter.stopEffect();
					};
					_updateAct = (bool falg) =>
					{
						return true;
					};

					_endAct = () =>
					{
						_commandEndCount += 1;
					};

					break;
				}
				case ChrFlags.NONE:
            	default:
                	break;
            	}

            	// Every case returns through here with the same eight values, the command code
            	// passed along unchanged.
            	return new ScriptObject.scriptTask(_name, _command, _ScriptCharacter, _startAct, _updateAct, _endAct, _makeFlag, _removeFlag);
		}

		protected override void MoveCommand(short command_)
		{
		}

		protected override void updateCommand()
		{
			if (_chrtask != null)
			{
				bool _next = false;
				int _endCount = 0;
				// A task runs only when no earlier task in the list for the same name is
				// unfinished, so one character's tasks go in list order while different characters
				// proceed together. Example: [A move, B fade, A face] runs A move and B fade; A
				// face starts in the same pass in which A move ends, because earlier entries are
				// updated first.
				for(int i=0;i < _chrtask.Count;i++)
				{
					bool _flag = true;
					for (int j=i-1;j >= 0; j--)
					{
						if (_chrtask[j]._chrName == _chrtask[i]._chrName && _chrtask[j]._endFlag == false)
						{
							_flag = false;
						}
					}
					if (_flag)
					{
						_chrtask[i].update();
						// Tasks already ended are still visited; their update does nothing and
						// they count again, so _endCount equals the list size only when every task
						// has ended.
						if (_chrtask[i]._endFlag == true)
						{
							_endCount++;
						}	
					}
				}
				//すべてのコマンドが終了したかどうか
				if (_chrtask.Count == _endCount)
				{
					//全命令終了
					if (_act != null)
					{
						// _act runs once per batch and is cleared; then the counters reset,
						// _chrtask becomes null and the queued commands are cleared, which is what
						// allCommandEnd reports.
						_act();
						_act = null;
					}
					_commandCount = 0;
					_commandEndCount = 0;
					_chrtask.Clear();
					_chrtask = null;
					_commandList.Clear();
				}
			}
		}

		//拡縮のチェック
		private void ScalingCheck(GameObject scale_b_, float magnification_, float scalingSpeed_ = _scalingSpeed)
		{
			// Steps x and y by the speed, six times larger while skipping, and snaps to the target
			// within one step; the snap builds a two-value Vector3, which sets z to 0, while the
			// stepping branches keep z.
			float _scalingSpeed = scalingSpeed_;
			if (_skipFlag)
			{
				_scalingSpeed *= 6;
			}
			
			if (scale_b_.transform.localScale.x > (magnification_ - _scalingSpeed) && scale_b_.transform.localScale.x < (magnification_ + _scalingSpeed))
			{
				Vector3 vect = new Vector3(magnification_, magnification_);
				scale_b_.transform.localScale = vect;
			}
			else if (scale_b_.transform.localScale.x > magnification_)
			{
				Vector3 _scale = scale_b_.transform.localScale;
				_scale.x -= _scalingSpeed;
				_scale.y -= _scalingSpeed;
				scale_b_.transform.localScale = _scale;
			}
			else if (scale_b_.transform.localScale.x < magnification_)
			{
				Vector3 _scale = scale_b_.transform.localScale;
				_scale.x += _scalingSpeed;
				_scale.y += _scalingSpeed;
				scale_b_.transform.localScale = _scale;
			}
		}

		//talkback用のタスク
		private scriptTask setTalkBack(ScriptCharacter sc_)
		{
			// Builds a task like LOWER for the given character, returning to y 0 at speed 4 with
			// pattern 0 and to scale 1, ending at once when the name does not match the
			// character's object name; it carries command value 999, which is not one of the
			// ChrFlags codes.
			string name = sc_.getObjectName();
			ScriptCharacter sc = sc_;

			Action _startAct = () => { };
			Func<bool, bool> _updateAct = (bool falg) => { return true; };
			Action _endAct = () => { };

			bool _makeFlag = false;
			bool _removeFlag = false;
			
			float _objX = sc_.getObjPosX();
			float magnification = 1;
			float totalAmountMovement = 0;
			float moveSpeed = 4;
			short accelerationDeceleration = 0;
			float amountMovement = 0;
			Rect objPos = new Rect();

			_startAct = () =>
			{
				if (name == sc.getChrObjectName())
				{
					sc.getScaleGameObject();
					objPos = new Rect(sc.getPosX(), 0, 1, 1);
					totalAmountMovement = (objPos.y - sc_.getPosY());
				}
			};
			
			_updateAct = (bool flag) =>
			{
				bool _ret = false;

				if (name == sc.getChrObjectName())
				{
					if (sc.getChrObject() != null)
					{
						if (sc.getChrObject().transform.localPosition.y == objPos.y)
						{
							_ret = true;
						}
						else
						{
							moveCheck(sc.getChrObject(), objPos,
							          ref amountMovement, ref moveSpeed, ref accelerationDeceleration, ref totalAmountMovement,
							          false, true);
						}
					}
					else
					{
						_ret = true;
					}

					bool _alphaFlag = scalingUpdate(sc.getScaleGameObject(), magnification, _scalingSpeed);

					if (_ret)
					{
						if (_alphaFlag)
						{
							return true;
						}
					}

					return false;
				}
				return true;
			};

			_endAct = () =>
			{
				_commandEndCount += 1;
			};

			return new ScriptObject.scriptTask(sc.getObjectName(), 999, sc, _startAct, _updateAct, _endAct, _makeFlag, _removeFlag);;
		}
	}
}
