/*
 * Drives the adventure background through script tasks. setBackGround reads a fixed-layout object
 * name, loads the matching background through CommonBg and binds its game object. setCommandTask
 * turns a numeric command into start, update and exit closures wrapped in a scriptTask, and each
 * closure set shares locals captured in that one call, so start must run before update reads them.
 * Fades step the front panel's alpha by a per-second rate times frame delta, slides step its clip
 * offset by a fixed amount per update, and animation commands poll an Animator until its first
 * layer's state finishes. The skip flag speeds up all three.
 */
using System;
using UnityEngine;
using Scenes.Common;
using Scenes.Bg;


namespace Common.Adv
{
	/// <summary>
	/// スクリプト背景クラス
	/// </summary>
	public class ScriptBackGround : ScriptObject
	{
		private int _offsetDirection;
		private int _offsetGoal;
		private float _offset;
		private string _animName;
		private bool _animaterFlag;
		private bool _alphaFlag;
		private bool _backAlphaFlag;
		private bool _offsetFlag;

		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// コンストラクタ
		///// </summary>
		public ScriptBackGround()
		{

		}


		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 背景を設定
		///// </summary>
		///// <param name="objectName_"></param>
		///// <param name="act_"></param>
		public void setBackGround(string objectName_, Action act_, int vari_ = 1)
		{
			// The name is read by fixed positions: characters 8 to 10 are the kind digits and 12
			// to 13 the season digits. It must therefore be at least 14 characters long or
			// Substring throws, and int.Parse also throws on non-digits, before the try below.
			int num = objectName_.IndexOf("_");

			//背景の種類
			string bgNumStr = objectName_.Substring(0, 7);

			//3桁の数字だけ
			string bgKindStr = objectName_.Substring(8, 3);

			//2桁の数字だけ
			string bgSeasonStr = objectName_.Substring(12, 2);
			int bgKindNum = int.Parse(bgKindStr);
			int bgSeasonNum = int.Parse(bgSeasonStr);
			// Example: kind "012" and season "03" parse to 12 and 3, and the format gives "12003";
			// loading is then keyed by "12003" with the group "Bg_012".
			string bgStr = string.Format("{0:0}{1:000}", bgKindNum, bgSeasonNum);
			// Any exception from loading is swallowed after act_ runs as the caller's fallback.
			// Execution still goes on to name the object and fetch the game object by the same
			// key.
			try
			{
				Scenes.Bg.CommonBg.load(bgStr, "Bg_" + bgKindStr, objectName_);
			}
			catch
			{
				act_();
			}

			setObjectName("bg");
			setGameObject(Scenes.Bg.CommonBg.bgGameObject(bgStr));
		}


		//タスク設定クラス
		public override ScriptObject.scriptTask setCommandTask(string name_, short command_, object obj1_ = null,
				object obj2_ = null, object obj3_ = null, object obj4_ = null, object obj5_ = null,
				object obj6_ = null, object obj7_ = null)
		{
			// With these defaults an unknown command is a task that does nothing and finishes on
			// its first update. Each case below replaces the closures, and multitask and skiptask
			// stay false for every command.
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
				// Plays state "Ctrl_Anim0N_On" on child "Ctrl_Anim0N", N being the boxed int in
				// obj1_; for obj1_ = 2 that is child "Ctrl_Anim02" and state "Ctrl_Anim02_On". The
				// widget is invalidated first, and the task ends once AnimeCheck sees the state
				// finish.
				case 513:
					{
						//アニメーション開始
						Animator anime = new Animator();
						// anime is a placeholder that start replaces; update and exit capture the
						// same local.
						start = new Action(() =>
						{
							_gameObject.transform.FindChild("Ctrl_Anim0" + ((int)obj1_).ToString()).GetComponent<UIWidget>().Invalidate(true);
							string animName = "Ctrl_Anim0" + ((int)obj1_).ToString() + "_On";
							anime = _gameObject.transform.FindChild("Ctrl_Anim0" + ((int)obj1_).ToString()).GetComponent<Animator>();
							anime.Play(animName);
						});
						update = new Func<bool, bool>((bool flag) =>
						{
							return AnimeCheck(anime);
						});
						exit = new Action(() =>
						{
							anime = null;
						});
						break;
					}
				// Same flow as the previous case, but it plays the _Off state and skips the widget
				// invalidation.
				case 514:
					{
						//アニメーション終了
						Animator anime = new Animator();
						start = new Action(() =>
						{
							string animName = "Ctrl_Anim0" + ((int)obj1_).ToString() + "_Off";
							anime = _gameObject.transform.FindChild("Ctrl_Anim0" + ((int)obj1_).ToString()).GetComponent<Animator>();
							anime.Play(animName);
						});
						update = new Func<bool, bool>((bool flag) =>
						{
							return AnimeCheck(anime);
						});
						exit = new Action(() =>
						{
							anime = null;
						});
						break;
					}
				// Draws background obj1_ at full alpha, makes the front panel opaque and rebinds
				// this object to that background's game object; it finishes on the first update.
				case 769:
					//通常
					start = new Action(() =>
					{
						string bgStr = string.Empty;
						bgStr = ((int)obj1_).ToString();

						Scenes.Bg.CommonBg.draw(bgStr, 1.0f);
						Scenes.Bg.CommonBg.bgFrontUIPanel.alpha = 1.0f;
						setGameObject(Scenes.Bg.CommonBg.bgGameObject(bgStr));
					});
					//通常
					update = new Func<bool, bool>((bool falg) =>
					{
						bool flag = true;
						return flag;
					});
					//
					exit = new Action(() =>
					{
					});
					break;
				// Hides the background by zeroing the alpha of both the front and back panels.
				case 770:
					//背景を消す
					start = new Action(() =>
					{
						Scenes.Bg.CommonBg.bgFrontUIPanel.alpha = 0.0f;
						Scenes.Bg.CommonBg.bgBackUIPanel.alpha = 0.0f;
					});
					update = new Func<bool, bool>((bool flag) =>
					{
						return true;
					});
					exit = new Action(() =>
					{
					});
					break;
				// Brings background obj1_ in over obj2_ milliseconds in the style chosen by obj3_.
				// Style 0 fades the front panel in from 0.01; styles 1 to 4 start it 800 off
				// vertically or 1200 off horizontally and slide it toward 0. Any other value sets
				// neither flag, so the task ends on its first update.
				case 771:
					{
						//背景イン
						bool alphaFlag = false;
						bool offsetFlag = false;
						int offsetDirection = 0;
						float alpha = 0.0f;
						float offset = 0.0f;
						int offsetGoal = 0;
						UIPanel panel = new UIPanel();
						start = new Action(() =>
						{
							string bgStr = string.Empty;
							float time;
							bgStr = ((int)obj1_).ToString();
							offsetDirection = (int)obj3_;
							Scenes.Bg.CommonBg.draw(bgStr, 1.0f);
							Scenes.Bg.CommonBg.bgBackUIPanel.alpha = 1.0f;
							panel = Scenes.Bg.CommonBg.bgFrontUIPanel;
							// Example: obj2_ = 500 gives time 0.5 s. A fade then rises 1.4 / 0.5 =
							// 2.8 alpha per second, and a vertical slide moves 800 / 0.5 / 60 ≈
							// 26.7 per update call, sized for 60 calls a second because Offset
							// does not use delta time.
							time = (int)obj2_ / 1000.0f;
							switch (offsetDirection)
							{
								case 0:
									alpha = 1.4f / time;
									// Starting at 0.01 means Alpha cannot judge the fade finished
									// at exactly 0 before it has moved.
									Scenes.Bg.CommonBg.bgFrontUIPanel.alpha = 0.01f;
									alphaFlag = true;
									break;
								case 1:
									Scenes.Bg.CommonBg.bgFrontUIPanel.clipOffset = new Vector2(0.0f, -800.0f);
									offset = 800.0f / time;
									offset /= 60.0f;
									offsetGoal = 0;
									offsetFlag = true;
									break;
								case 2:
									Scenes.Bg.CommonBg.bgFrontUIPanel.clipOffset = new Vector2(0.0f, 800.0f);
									offset = -800.0f / time;
									offset /= 60.0f;
									offsetGoal = 0;
									offsetFlag = true;
									break;
								case 3:
									Scenes.Bg.CommonBg.bgFrontUIPanel.clipOffset = new Vector2(-1200.0f, 0.0f);
									offset = 1200.0f / time;
									offset /= 60.0f;
									offsetGoal = 0;
									offsetFlag = true;
									break;
								case 4:
									Scenes.Bg.CommonBg.bgFrontUIPanel.clipOffset = new Vector2(1200.0f, 0.0f);
									offset = -1200.0f / time;
									offset /= 60.0f;
									offsetGoal = 0;
									offsetFlag = true;
									break;
							}
						});
						update = new Func<bool, bool>((bool flag) =>
						{
							// Both motions are stepped on every update, and the task ends only
							// when neither flag is still set.
							if (alphaFlag && Alpha(alpha, panel))
							{
								alphaFlag = false;
							}
							if (offsetFlag && Offset(offset, offsetGoal, panel, offsetDirection))
							{
								offsetFlag = false;
							}
							if (!alphaFlag && !offsetFlag)
							{
								return true;
							}
							return false;
						});
						exit = new Action(() =>
						{
							panel = null;
						});
						break;
					}
				// Takes the front panel out over obj2_ milliseconds after making the back panel
				// opaque. Direction 0 fades it from 1 toward 0, and directions 1 to 4 start it at
				// the origin and slide it toward 800, -800, 1200 or -1200, the same way as the
				// in-slide of the same number.
				case 772:
					{
						//背景アウト
						bool alphaFlag = false;
						bool offsetFlag = false;
						int offsetDirection = 0;
						float alpha = 0.0f;
						float offset = 0.0f;
						int offsetGoal = 0;
						UIPanel panel = new UIPanel();
						start = new Action(() =>
						{
							string bgStr = string.Empty;
							float time;
							bgStr = ((int)obj1_).ToString();
							// For direction 0 this rate is replaced below by the per-second value;
							// the slide cases do not read alpha.
							alpha = -1.4f / (int)obj2_;
							offsetDirection = (int)obj3_;
							Scenes.Bg.CommonBg.bgBackUIPanel.alpha = 1.0f;
							panel = Scenes.Bg.CommonBg.bgFrontUIPanel;
							time = (int)obj2_ / 1000.0f;
							// offsetDirection comes from obj3_ as in background-in; 0 fades and
							// 1 to 4 slide.
							switch (offsetDirection)
							{
								case 0:
									alpha = -1.4f / time;
									Scenes.Bg.CommonBg.bgFrontUIPanel.alpha = 1.0f;
									alphaFlag = true;
									break;
								case 2:
									Scenes.Bg.CommonBg.bgFrontUIPanel.clipOffset = new Vector2(0.0f, 0.0f);
									offset = -800.0f / time;
									offset /= 60.0f;
									offsetGoal = -800;
									offsetFlag = true;
									break;
								case 1:
									Scenes.Bg.CommonBg.bgFrontUIPanel.clipOffset = new Vector2(0.0f, 0.0f);
									offset = 800.0f / time;
									offset /= 60.0f;
									offsetGoal = 800;
									offsetFlag = true;
									break;
								case 4:
									Scenes.Bg.CommonBg.bgFrontUIPanel.clipOffset = new Vector2(0.0f, 0.0f);
									offset = -1200.0f / time;
									offset /= 60.0f;
									offsetGoal = -1200;
									offsetFlag = true;
									break;
								case 3:
									Scenes.Bg.CommonBg.bgFrontUIPanel.clipOffset = new Vector2(0.0f, 0.0f);
									offset = 1200.0f / time;
									offset /= 60.0f;
									offsetGoal = 1200;
									offsetFlag = true;
									break;
							}
						});
						// Same stepping as background in. Offset resets the clip offset to (0,0)
						// once the goal is reached, so a slide-out ends with the panel back at the
						// origin.
						update = new Func<bool, bool>((bool flag) =>
						{
							if (alphaFlag && Alpha(alpha, panel))
							{
								alphaFlag = false;
							}
							if (offsetFlag && Offset(offset, offsetGoal, panel, offsetDirection))
							{
								offsetFlag = false;
							}
							if (!alphaFlag && !offsetFlag)
							{
								return true;
							}
							return false;
						});
						exit = new Action(() =>
						{
							panel = null;
						});
						break;
					}
				// Draws background obj1_ and fades the front panel in from 0.01 with the back
				// panel hidden. It rises 1.4 / seconds alpha per second, so obj2_ = 1000 gives 1.4
				// per second.
				case 773:
					{
						//フェードイン
						float alpha = 0.0f;
						UIPanel panel = new UIPanel();
						start = new Action(() =>
						{
							string bgStr = string.Empty;
							bgStr = ((int)obj1_).ToString();
							float time = (int)obj2_ / 1000.0f;
							alpha = 1.4f / time;
							Scenes.Bg.CommonBg.draw(bgStr, 1.0f);
							Scenes.Bg.CommonBg.bgFrontUIPanel.alpha = 0.01f;
							Scenes.Bg.CommonBg.bgBackUIPanel.alpha = 0.0f;
							panel = Scenes.Bg.CommonBg.bgFrontUIPanel;
						});
						update = new Func<bool, bool>((bool flag) =>
						{
							return Alpha(alpha, panel);
						});
						exit = new Action(() =>
						{
							panel = null;
						});
						break;
					}
				// Fades the current front panel out at -1.4 / seconds alpha per second after
				// hiding the back panel; nothing new is drawn.
				case 774:
					{
						//フェードアウト
						float alpha = 0.0f;
						UIPanel panel = new UIPanel();
						start = new Action(() =>
						{
							string bgStr = string.Empty;
							bgStr = ((int)obj1_).ToString();
							float time = (int)obj2_ / 1000.0f;
							alpha = -1.4f / time;
							Scenes.Bg.CommonBg.bgBackUIPanel.alpha = 0.0f;
							panel = Scenes.Bg.CommonBg.bgFrontUIPanel;
						});
						update = new Func<bool, bool>((bool flag) =>
						{
							return Alpha(alpha, panel);
						});
						exit = new Action(() =>
						{
							panel = null;
						});
						break;
					}
				// Passes three boxed floats to bgColor. Unboxing a boxed int or double here throws
				// InvalidCastException.
				case 775:
					//背景色
					start = new Action(() =>
					{
						Scenes.Bg.CommonBg.bgColor((float)obj1_, (float)obj2_, (float)obj3_);
					});
					update = new Func<bool, bool>((bool flag) =>
					{
						return true;
					});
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
		///// アルファ変更
		///// </summary>
		///// <param name="alpha_">変化量</param>
		///// <param name="panel_">パネル</param>
		private bool Alpha(float alpha_, UIPanel panel_)
		{
			// Adds alpha_ times the frame delta to the panel's alpha, six times as much while
			// skipping; at 2.8 per second and a 0.016 s delta that is about 0.045 per call. The
			// step is applied only when deltaTime differs from _beforTime, the last applied delta,
			// so a second call with the same delta adds nothing. Done means the alpha reads
			// exactly 1 or 0, and _beforTime is then reset to -1 so the next fade's first call
			// steps.
			float alpha = alpha_;

			//早送りなら変化量を増やす
			if (_skipFlag)
			{
				alpha *= 6.0f;
			}

			UIPanel panel = panel_;
			if (_beforTime != Scenes.Common.TimeManager.deltaTime())
			{
				panel.alpha += alpha * Scenes.Common.TimeManager.deltaTime();
				_beforTime = Scenes.Common.TimeManager.deltaTime();
			}

			if (panel.alpha == 1.0f || panel.alpha == 0.0f)
			{
				_beforTime = -1.0f;
				return true;
			}
			return false;
		}

		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// アニメーター
		///// </summary>
		private bool AnimeCheck(Animator anime_)
		{
			// Reports whether the current state of layer 0 has reached normalizedTime 1, one full
			// play. Every call sets the speed, 2 while skipping and 1 otherwise.
			bool Flag = false;


			AnimatorStateInfo animeInfo;

			animeInfo = anime_.GetCurrentAnimatorStateInfo(0);

			//スキップ
			if (_skipFlag)
			{
				anime_.speed = 2.0f;
			}
			else
			{
				anime_.speed = 1.0f;
			}


			//アニメ終了確認
			if (animeInfo.normalizedTime >= 1.0f)
			{
				Flag = true;
			}
			else
			{
				Flag = false;
			}

			return Flag;
		}


		/// <summary>
		/// 背景ブラーオフセット
		/// </summary>
		/// <param name="offset_">オフセット値</param>
		/// <param name="offsetGoal_">あるべき場所</param>
		/// <param name="panel_">パネル</param>
		/// <param name="offsetDirection_">方向</param>
		private bool Offset(float offset_, int offsetGoal_, UIPanel panel_, int offsetDirection_)
		{
			//早送りならオフセット値を加算

			if (_skipFlag)
			{
				// Moves the clip offset by one step of offset_, four times larger while skipping:
				// along y for directions 1 and 2, along x for 3 and 4, zeroing the other axis. It
				// stops once the position lies strictly within one step of offsetGoal_. Example:
				// direction 1 from -800 with step 26.7 reaches about 0 after 30 calls, inside
				// (-26.7, 26.7), so Flag is set.
				offset_ *= 4.0f;
			}

			bool Flag = false;
			switch (offsetDirection_)
			{
				case 1:
					//上
					if (!(panel_.clipOffset.y < offsetGoal_ + offset_ && panel_.clipOffset.y > offsetGoal_ - offset_))
					{
						panel_.clipOffset = new Vector2(0.0f, panel_.clipOffset.y + offset_);
					}
					else
					{
						Flag = true;
					}

					break;
				case 2:
					//下
					if (!(panel_.clipOffset.y > offsetGoal_ + offset_ && panel_.clipOffset.y < offsetGoal_ - offset_))
					{
						panel_.clipOffset = new Vector2(0.0f, panel_.clipOffset.y + offset_);
					}
					else
					{
						Flag = true;
					}
					break;
				case 3:
					//右
					if (!(panel_.clipOffset.x < offsetGoal_ + offset_ && panel_.clipOffset.x > offsetGoal_ - offset_))
					{
						panel_.clipOffset = new Vector2(panel_.clipOffset.x + offset_, 0.0f);
					}
					else
					{
						Flag = true;
					}
					break;
				case 4:
					//左
					if (!(panel_.clipOffset.x > offsetGoal_ + offset_ && panel_.clipOffset.x < offsetGoal_ - offset_))
					{
						panel_.clipOffset = new Vector2(panel_.clipOffset.x + offset_, 0.0f);
					}
					else
					{
						Flag = true;
					}
					break;
			}
			// On completion the clip offset is set to (0,0) whatever the goal was.
			if (Flag)
			{
				panel_.clipOffset = new Vector2(0.0f, 0.0f);
			}
			return Flag;

		}


		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 終了処理
		///// </summary>
		public override void End()
		{

		}
		///////////////////////////////////////////////////////////////////////////////
		///// <summary>
		///// 解放処理
		///// </summary>
		///// <returns></returns>
		~ScriptBackGround()
		{

		}
	}
}
