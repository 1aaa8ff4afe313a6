/*
 * Coordinates the script objects of one scene: it keeps them in a dictionary keyed by object name,
 * queues character commands and turns each queued batch into scriptTask instances that it steps
 * every frame. setChrCommand queues a ChrCommand and raises the command flag. The next update
 * converts the whole queue through MoveCommand. While no wait time is pending, updateCommand runs
 * the tasks and resets the batch once all have ended. Flags for auto, skip, tap, next and setting,
 * as well as End and Release, are sent to every registered object. setScriptCharacterCtrl must be
 * called before any command or talk-back is handled, since those paths use the controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Adv
{
	public class ScriptExecutionManagement : ScriptObject
	{
		/// <summary>
		/// Null means no batch is running: the list is nulled when a batch ends and recreated on
		/// demand, and allCommandEnd relies on that.
		/// </summary>
		private List<scriptTask> _scriptTask;
		private ScriptCharacterCtrl _scc;
		/// <summary>
		/// Dictionary.Add throws an ArgumentException when a name is already registered.
		/// </summary>
		private Dictionary<string, ScriptObject> _scriptList;
		/// <summary>
		/// Commands stay here while their batch runs, because MoveCommand only reads them;
		/// updateCommand clears the list.
		/// </summary>
		private List<ChrCommand> _commandList;
		private int _commandCount;
		private int _commandEndCount;
		private bool _voiceEndFlag;
		private bool _textEndFlag;

		public bool TextEnd
		{
			get
			{
				return _textEndFlag;
			}
			set
			{
				_textEndFlag = value;
			}
		}

		public bool VoiceEnd
		{
			get
			{
				return _voiceEndFlag;
			}
			set
			{
				_voiceEndFlag = value;
			}
		}

		public ScriptExecutionManagement()
		{
			_scriptTask = new List<scriptTask>();
			_scriptList = new Dictionary<string, ScriptObject>();
			_commandList = new List<ChrCommand>();
			_scc = null;
			_commandCount = 0;
			_commandEndCount = 0;
			// VoiceEnd starts true, while TextEnd keeps its default of false.
			_voiceEndFlag = true;
		}

		public override void End()
		{
			base.End();
		}

		public override void Release()
		{
			_scriptTask = null;
			_scc = null;
			_scriptList = null;
			_commandList = null;
			base.Release();
		}

		public void setScriptCharacterCtrl(ScriptCharacterCtrl scc_)
		{
			_scc = scc_;
			// The controller is also registered in the dictionary, so it receives every broadcast
			// and is updated each frame like any other object.
			_scriptList.Add(scc_.getObjectName(), scc_);
		}

		public void setCharacter(string objectName_, string fileName_, GameObject character_, Action act_)
		{
			_scc.setCharacter(objectName_, fileName_, character_, act_);
		}

		public void setChrCommand(string objectName_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null, object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
		{
			_commandList.Add(new ChrCommand(objectName_, command_, obj1_, obj2_, obj3_, obj4_, obj5_, obj6_, obj7_));
			_commandFlag = true;
		}

		/// <summary>
		/// The arguments are not queued; this only re-raises the command flag when commands are
		/// already waiting.
		/// </summary>
		public override void setCommand(short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null, object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
		{
			if (_commandList.Count > 0)
			{
				_commandFlag = true;
			}
		}

		public void setScriptObject(ScriptObject sc_)
		{
			_scriptList.Add(sc_.getObjectName(), sc_);
		}

		public bool checkScriptObject(string name_)
		{
			return _scriptList.ContainsKey(name_);
		}

		public void setAutoFlag(bool flag_)
		{
			foreach (string key in _scriptList.Keys)
			{
				_scriptList[key].setAutoFlag(flag_);
			}
		}

		public void setSkipFlag(bool flag_)
		{
			foreach (string key in _scriptList.Keys)
			{
				_scriptList[key].setSkipFlag(flag_);
			}
		}

		public override void update()
		{
			if (_commandFlag)
			{
				// The whole queue is converted in one call, after which the flag drops until a new
				// command raises it.
				if (_commandList.Count > 0)
				{
					MoveCommand(0);
					_commandFlag = false;
				}
			}
			// While _waitTime is non-negative it counts down by frame time and task updates are held
			// until it goes below zero.
			if (_waitTime >= 0f)
			{
				// Time is subtracted only when this frame's delta differs from the last one
				// applied; setting _beforTime to -1 makes the next delta count.
				if (_beforTime != Scenes.Common.TimeManager.deltaTime())
				{
					_waitTime -= Scenes.Common.TimeManager.deltaTime();
					_beforTime = Scenes.Common.TimeManager.deltaTime();
				}
				if (_waitTime < 0f && _commandCheck)
				{
					CommandEndCheck();
					_beforTime = -1f;
					_commandCheck = false;
				}
			}
			else
			{
				updateCommand();
			}
			foreach (string key in _scriptList.Keys)
			{
				_scriptList[key].update();
			}
			// A tap lasts a single frame.
			_isTap = false;
		}

		public bool allCommandEnd()
		{
			bool flag = false;
			// True only after updateCommand has finished a batch and cleared the queue, or before
			// any batch starts.
			if (_scriptTask == null && _commandList.Count == 0)
			{
				flag = true;
			}
			return flag;
		}

		public bool talkBackCheck()
		{
			bool result = false;
			// A pending talk-back task is moved into the current batch, and a new list is created
			// if no batch is running.
			if (_scc.talkBackCheck())
			{
				if (_scriptTask == null)
				{
					_scriptTask = new List<scriptTask>();
				}
				_scriptTask.Add(_scc.getTalkBack());
				_scc.clearTalkBack();
				_commandCount++;
				result = true;
			}
			return result;
		}

		public void setIsTap(bool isTap_)
		{
			foreach (string key in _scriptList.Keys)
			{
				_scriptList[key].isTap(isTap_);
			}
			// A tap also counts as "next", but only once the text has finished.
			if (_textEndFlag)
			{
				setIsNext(isTap_);
			}
		}

		public List<ScriptText.BackLog> getBackLog()
		{
			// Throws if no object is registered as "text" or if that object is not a ScriptText.
			ScriptText scriptText = (ScriptText)_scriptList["text"];
			return scriptText._backLog;
		}

		public ScriptObject getScriptObject(string key_)
		{
			return _scriptList[key_];
		}

		public void scriptEnd()
		{
			foreach (string key in _scriptList.Keys)
			{
				_scriptList[key].End();
			}
		}

		public void scriptRelease()
		{
			foreach (string key in _scriptList.Keys)
			{
				_scriptList[key].Release();
			}
		}

		public void setIsSetting(bool isSetting_)
		{
			foreach (string key in _scriptList.Keys)
			{
				_scriptList[key].isSetting(isSetting_);
			}
		}

		public void setIsNext(bool isNext_)
		{
			foreach (string key in _scriptList.Keys)
			{
				_scriptList[key].isNext(isNext_);
			}
		}

		public void setProAlpha(float alpha_)
		{
			foreach (string key in _scriptList.Keys)
			{
				// Any key that contains "pro" matches, for example "pro1" or "xpro".
				if (key.IndexOf("pro") != -1)
				{
					_scriptList[key].setAlpha(alpha_);
				}
			}
		}

		protected override void MoveCommand(short command_)
		{
			if (_scriptTask == null)
			{
				_scriptTask = new List<scriptTask>();
			}
			// command_ is ignored. Each queued command is sent first to the registered object of
			// that name, otherwise to the controller if it knows the name; if neither matches, no
			// task is added but the count still rises.
			for (int i = 0; i < _commandList.Count; i++)
			{
				short command = _commandList[i].getCommand();
				string chrName = _commandList[i].getChrName();
				if (_scriptList.ContainsKey(chrName))
				{
					_scriptTask.Add(_scriptList[chrName].setCommandTask(chrName, command, _commandList[i].getObj1(), _commandList[i].getObj2(), _commandList[i].getObj3(), _commandList[i].getObj4(), _commandList[i].getObj5(), _commandList[i].getObj6(), _commandList[i].getObj7()));
				}
				else if (_scc.isCharaObject(chrName))
				{
					_scriptTask.Add(_scc.setCommandTask(chrName, command, _commandList[i].getObj1(), _commandList[i].getObj2(), _commandList[i].getObj3(), _commandList[i].getObj4(), _commandList[i].getObj5(), _commandList[i].getObj6(), _commandList[i].getObj7()));
				}
				_commandCount++;
			}
		}

		protected override void updateCommand()
		{
			if (_scriptTask == null)
			{
				return;
			}
			bool flag = false;
			int num = 0;
			for (int i = 0; i < _scriptTask.Count; i++)
			{
				bool flag2 = true;
				// A task runs only when no earlier task for the same object is unfinished. So with
				// tasks A1, B1, A2, task A2 waits for A1 to end while B1 runs alongside A1.
				for (int num2 = i - 1; num2 >= 0; num2--)
				{
					if (_scriptTask[num2]._objectName == _scriptTask[i]._objectName && !_scriptTask[num2]._endFlag)
					{
						flag2 = false;
					}
				}
				if (!flag2)
				{
					continue;
				}
				_scriptTask[i].setScriptCharacterCtrl(_scc);
				_scriptTask[i].update();
				if (_scriptTask[i]._endFlag)
				{
					num++;
				}
			}
			setIsTap(false);
			// Tasks skipped this call are not counted as ended, so the batch stays open until
			// every task has both run and ended.
			if (_scriptTask.Count != num)
			{
				return;
			}
			// The stored callback fires once per finished batch and is then cleared.
			if (_act != null)
			{
				_act();
				_act = null;
			}
			setIsNext(false);
			_commandCount = 0;
			_commandEndCount = 0;
			// The batch is reset: the task list becomes null, the queue is emptied and TextEnd is
			// lowered for the next line.
			_scriptTask.Clear();
			_scriptTask = null;
			_commandList.Clear();
			_textEndFlag = false;
		}
	}
}
