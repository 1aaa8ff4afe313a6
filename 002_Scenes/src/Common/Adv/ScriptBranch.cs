/*
 * Shows two or three clickable choice panels for the adventure script and hands the picked jump
 * value back to the script engine. The command's start fills the label and address arrays and
 * calls ViewChoise, which clones a hidden template for each choice and plays its In animation.
 * update waits for a click to replace the "?" destination, then RemoveChoise plays the Out
 * animation. Once that animation ends, AnimeCheck calls branchAction with the chosen address and
 * destroys the clones. Timing is followed through the single _anime field, so it tracks the panel
 * handled last.
 */
using UnityEngine;
using System;
using Scenes.Common;
using Scenes.Menu;

namespace Common.Adv
{
	/// <summary>
	/// スクリプト選択系クラス
	/// </summary>
	public class ScriptBranch : ScriptObject
	{
		/// <summary>
		/// Jump value of the clicked choice, set by its click handler and passed to branchAction.
		/// </summary>
		private int _branchNumber;
		private bool _animatorFlag;
		/// <summary>
		/// Jump values per choice; entry 0 also suffixes every clone's name, so label "Yes" with
		/// first address 40 gives "Yes40".
		/// </summary>
		private int[] _branchAddress;
		/// <summary>
		/// Animator of the most recently handled panel; AnimeCheck polls only this one.
		/// </summary>
		private Animator _anime;
		private ScriptEngin _scriptEngin;
		/// <summary>
		/// Parent of the template; End destroys it together with everything under it.
		/// </summary>
		private GameObject _ctrl;
		//コントロールパネルのパッパレント

		private GameObject[] _branch;
		/// <summary>
		/// Holds "?" while waiting. A click replaces it with the chosen label, which update takes
		/// as the signal to remove the choices.
		/// </summary>
		private string _branchDestination { get; set; }
		private bool _branchFlag { get; set; }
		/// <summary>
		/// False during the In animation and true during Out; it tells AnimeCheck whether to enable
		/// clicks or finish the branch.
		/// </summary>
		private bool _removeFlag { get; set; }
		private string[] _branchList { get; set; }
		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// コンストラクタ
		///// </summary>
		public ScriptBranch()
		{
			//初期化

			//親を指定
			_gameObject = GameObject.Find("Adv_Choies");

			// GameObject.Find returns only active objects, so the template must be active when
			// this runs. It is hidden afterwards so that only the clones show.
			_ctrl = _gameObject.transform.parent.gameObject;

			_skipFlag = false;
			_autoFlag = false;
			_branchFlag = false;



			setObjectName("branch");

			_gameObject.SetActive(false);
		}
		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 選択肢指定数
		///// </summary>
		///// <param name="keyCount_"></param>
		public void setBranch(int keyCount_)
		{
			// Sizes only the label list; ViewChoise also needs _branchAddress and _branch, which
			// the command start sets.
			_branchList = new string[keyCount_];
		}

		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// NGUIの変数マジックナンバりすぎ
		///// </summary>
		public override void setAlpha(float alpha_)
		{

			// Applies the alpha to the template's widget and then to each clone's widget; slots
			// not yet filled are null and skipped.
			UIWidget widget = _gameObject.GetComponent(typeof(UIWidget)) as UIWidget;
			widget.alpha = alpha_;

			//子を使わなそうだがチームの統一性？
			if (_branch != null)
			{
				for (int i = 0; i < _branch.Length; i++)
				{
					if (_branch[i] != null)
					{
						widget = _branch[i].GetComponent(typeof(UIWidget)) as UIWidget;
						widget.alpha = alpha_;
					}
				}
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 選択肢表示
		///// </summary>
		public void ViewChoise()
		{
			//飛び先を「？」にする
			//入力待ち

			if (_branchDestination == "?" && _branchList != null)
			{
				// Runs only while the destination is "?" and labels exist, so once a choice is
				// picked it does nothing.
				GameObject choies;
				GameObject parent;
				MenuButtonClickAction action;
				UILabel label;
				for (int i = 0; i < _branchList.Length; i++)
				{
					parent = _gameObject.transform.parent.gameObject;
					choies = NGUITools.AddChild(parent, _gameObject);
					choies.SetActive(true);
					choies.name = _branchList[i] + _branchAddress[0].ToString();
					// Choices are spaced 100 apart from a base of -(20 × count - 1): two choices
					// sit at y -39 and 61, three at -59, 41 and 141.
					choies.transform.localPosition = new Vector3(0, -(20 * _branchList.Length - 1) + 100 * i);
					choies.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);


					//ボックスコライダーをオフ
					parent = GameObject.Find("UI Root/UICamera/AnchorCenter/" + _branchList[i] + _branchAddress[0].ToString() + "/Ctrl_Panel/Panel");
					// Clicks stay off until AnimeCheck sees the In animation end. These path
					// lookups resolve only when the clones sit directly under UI
					// Root/UICamera/AnchorCenter.
					parent.GetComponent<BoxCollider>().enabled = false;

					//アニメーターをイン
					parent = GameObject.Find("UI Root/UICamera/AnchorCenter/" + _branchList[i] + _branchAddress[0].ToString() + "/Ctrl_Panel");
					parent.GetComponent<Animator>().Play("ChoiesPanel_In");
					_anime = parent.GetComponent<Animator>();
					_animatorFlag = true;
					_removeFlag = false;

					_branch[i] = choies;

					parent = GameObject.Find("UI Root/UICamera/AnchorCenter/" + _branchList[i] + _branchAddress[0].ToString() + "/Ctrl_Panel/Panel");
					parent.AddComponent<MenuButtonClickAction>();
					action = parent.GetComponent<MenuButtonClickAction>();
					// Copied per iteration so each click handler keeps its own label and address
					// instead of reading i after the loop.
					string name = _branchList[i];
					int addres = _branchAddress[i];
					action.clickAction(new Action(() =>
					{
						_branchDestination = name;
						_branchNumber = addres;
					}));

					parent = GameObject.Find("UI Root/UICamera/AnchorCenter/" + _branchList[i] + _branchAddress[0].ToString() + "/Ctrl_Panel/Panel/Label_Message");
					label = parent.GetComponent(typeof(UILabel)) as UILabel;
					// The shown text is the bare label. Afterwards the stored label gains the
					// address-0 suffix, so RemoveChoise and AnimeCheck build clone paths without
					// adding it again.
					label.text = _branchList[i];

					//記録してある配列の名前にIDをつける
					_branchList[i] += _branchAddress[0].ToString();
				}
				// Marks the choices as shown; update ignores a destination change until this is
				// set.
				_branchFlag = true;
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 選択肢を消す
		///// </summary>
		public void RemoveChoise()
		{
			// Plays Out on every clone, re-enabling its animator first. It also flips the flags so
			// the next finished animation in AnimeCheck completes the branch instead of enabling
			// clicks.
			for (int i = 0; i < _branchList.Length; i++)
			{
				//アニメーターをアウト
				GameObject parent = GameObject.Find("UI Root/UICamera/AnchorCenter/" + _branchList[i] + "/Ctrl_Panel");
				parent.GetComponent<Animator>().enabled = true;
				parent.GetComponent<Animator>().Play("ChoiesPanel_Out");
				_anime = parent.GetComponent<Animator>();
				_animatorFlag = true;
				_removeFlag = true;
				_branchFlag = false;
			}
		}



		//タスク設定クラス
		public override ScriptObject.scriptTask setCommandTask(string name_, short command_, object obj1_ = null,
				object obj2_ = null, object obj3_ = null, object obj4_ = null, object obj5_ = null,
				object obj6_ = null, object obj7_ = null)
		{
			short command = command_;
			string name = name_;
			Action start = new Action(() =>
			{
			});
			Func<bool, bool> update = new Func<bool, bool>((bool falg) =>
			{
				return true;
			});
			Action exit = new Action(() =>
			{
			});
			bool multitask = false;
			bool skiptask = false;

			//通常is
			switch (command)
			{

				// Two choices: obj1_ and obj2_ hold the first label and address, obj3_ and obj4_
				// the second, and obj5_ the ScriptEngin. The task ends only when AnimeCheck
				// returns true after the Out animation.
				case 2305:
					//2択
					start = new Action(() =>
					{
						_branchList = new string[2];
						_branchAddress = new int[2];
						_branchList[0] = (string)obj1_;
						_branchList[1] = (string)obj3_;
						_branchAddress[0] = (int)obj2_;
						_branchAddress[1] = (int)obj4_;
						_scriptEngin = (ScriptEngin)obj5_;
						_branchDestination = "?";
						_branch = new GameObject[2];

						ViewChoise();
					});
					//通常
					update = new Func<bool, bool>((bool flag) =>
					{
						// update returns false while the In animation runs and while no choice is
						// clicked. The update that calls RemoveChoise also returns false, so the
						// Out animation is polled from the next one.
						bool Flag = false;
						if (_branchFlag && _branchDestination != "?")
						{
							RemoveChoise();
							return Flag;
						}
						//アニメーションがなくなったら
						if (_animatorFlag)
						{
							Flag = AnimeCheck();
						}
						return Flag;
					});
					//通常
					exit = new Action(() =>
					{
					});
					break;
				//3択
				case 2306:
					// Three choices: labels in obj1_, obj3_ and obj5_, addresses in obj2_, obj4_
					// and obj6_, and the ScriptEngin in obj7_. update works as in the two-choice
					// case.
					start = new Action(() =>
					{
						_branchList = new string[3];
						_branchAddress = new int[3];
						_branchList[0] = (string)obj1_;
						_branchList[1] = (string)obj3_;
						_branchList[2] = (string)obj5_;
						_branchAddress[0] = (int)obj2_;
						_branchAddress[1] = (int)obj4_;
						_branchAddress[2] = (int)obj6_;
						_scriptEngin = (ScriptEngin)obj7_;
						_branchDestination = "?";
						_branch = new GameObject[3];

						ViewChoise();
					});
					//通常
					update = new Func<bool, bool>((bool flag) =>
					{
						bool Flag = false;
						if (_branchFlag && _branchDestination != "?")
						{
							RemoveChoise();
							return Flag;
						}
						//アニメーションがなくなったら
						if (_animatorFlag)
						{
							Flag = AnimeCheck();
						}

						return Flag;
					});
					//通常
					exit = new Action(() =>
					{
					});
					break;

			}
			return new ScriptObject.scriptTask(name, command, null, start, update, exit, multitask, skiptask);
		}


		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 移動のみのコマンド
		///// </summary>
		///// <param name="command_"></param>
		protected override void MoveCommand(short command_)
		{
		}


		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 継続して実行するタイプのコマンド
		///// </summary>
		protected override void updateCommand()
		{
		}
		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// アニメーター
		///// </summary>
		private bool AnimeCheck()
		{
			// When the tracked state reaches normalizedTime 1 after Out, this sends the chosen
			// address to the engine, destroys the clones and returns true. After In, it enables
			// every clone's collider and returns false, so update keeps waiting for a click. In
			// both cases it drops _anime.
			AnimatorStateInfo animeInfo = _anime.GetCurrentAnimatorStateInfo(0);
			bool Flag = false;
			//スキップ
			if (_skipFlag)
			{
				_anime.speed = 2.0f;
			}
			else
			{
				_anime.speed = 1.0f;
			}


			//アニメ終了確認
			if (animeInfo.normalizedTime >= 1.0f)
			{
				if (_removeFlag)
				{
					//文字送り
					_scriptEngin.branchAction(_branchNumber);

					if (_branch != null)
					{
						for (int i = _branch.Length - 1; i >= 0; i--)
						{
							if (_branch[i] != null)
							{
								UnityEngine.Object.Destroy(_branch[i]);
							}
						}
					}

					_animatorFlag = false;

					Flag = true;
				}
				else
				{
					for (int i = 0; i < _branchList.Length; i++)
					{
						//ボックスコライダーをオン
						GameObject parent = GameObject.Find("UI Root/UICamera/AnchorCenter/" + _branchList[i] + "/Ctrl_Panel/Panel");
						parent.GetComponent<BoxCollider>().enabled = true;
						_animatorFlag = false;
					}
				}
				_anime = null;
			}
			return Flag;
		}

		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 終了処理
		///// </summary>
		public override void End()
		{
			// Destroys the clones, then the template's parent, which takes the template with it.
			if (_branch != null)
			{
				for (int i = _branch.Length - 1; i >= 0; i--)
				{
					if (_branch[i] != null)
					{
						UnityEngine.Object.Destroy(_branch[i]);
					}
				}
			}
			if (_ctrl != null)
			{
				UnityEngine.Object.Destroy(_ctrl);
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 解放処理
		///// </summary>
		/// <returns></returns>
		public override void Release()
		{

			// Only drops references here, leaving the scene objects to End, then calls the base
			// Release.
			if (_branch != null)
			{
				for (int i = _branch.Length - 1; i >= 0; i--)
				{
					if (_branch[i] != null)
					{
						_branch[i] = null;
					}
				}
			}
			_scriptEngin = null;
			if (_ctrl != null)
			{
				_ctrl = null;
			}
			if (_anime != null)
			{
				_anime = null;
			}
			base.Release();
		}

	}
}
