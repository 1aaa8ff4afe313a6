/*
 * Runs the screen-effect commands of an adventure script: quakes, full, flash and gradient masks,
 * slide fades, speed lines, weather particles, screen tone and large front/back effects. The
 * constructor finds every effect object by its hierarchy path and hides it. setCommandTask turns a
 * command number and up to seven boxed arguments into a scriptTask built from three closures: a
 * first action, an update that returns true when it is finished, and a last action. The update
 * closures poll alphaCtrl, Flash, ShakeCheck or AnimeCheck. _maskColor and the _effectF/_effectB
 * pair are shared between commands: LargeEffect chooses the pair, and Clear and Stop act on
 * whatever was chosen. End puts the animators into their Off states and passes every object to
 * DestroyCheck before base.End; Release then drops the references.
 */
using UnityEngine;
using Scenes.Common;

namespace Common
{
    namespace Adv
    {
		public class ScriptEffect : ScriptObject
		{
			//==================================================
			// Effectで使うEnum群
			//==================================================
			enum EnvironmentalEffects
			{
				/// <summary>
				/// These values are the Type argument of the three environmental commands: rain 0,
				/// snow 1, sakura 2. They are compared with obj1_ after it is cast to int.
				/// </summary>
				_kSnow = 1,
				_kRain = 0,
				_kDropSakura = 2,
			}
			/// <summary>
			/// Values 0 to 3 are compared with (short)obj1_ in CMD_LargeEffect. Only Flower and
			/// KiraKira map to objects; Donyori and Heart leave the previous _effectF/_effectB
			/// selection in place.
			/// </summary>
			enum LargeEffects
			{
				_kFlower = 0,
				_kKiraKira,
				_kDonyori,
				_kHeart,
			}
			/// <summary>
			/// Values 1 and 2 of obj1_ in CMD_ScreenTone choose the FinalCameraManager shader. With
			/// any other value no shader is chosen, but createTexture still runs.
			/// </summary>
			enum EffectType
			{
				_kSepia = 1,
				_kMOno = 2,
			}

			//==================================================
			// EFコマンド番号
			//==================================================
			const short CMD_ScreenVibration = 1537;
			const short CMD_ScreenFade = 1538;
			const short CMD_FlashMask = 1540;
			const short CMD_FlashMaskStop = 1541;
			const short CMD_SlidFell = 1542;
			const short CMD_SldeFellStop = 1543;
			const short CMD_KTFlashMask = 1544;
			const short CMD_KTFlash = 1545;
			const short CMD_IntensiveLine = 1546;
			const short CMD_IntensiveLineStop = 1547;
			const short CMD_FullMask = 1549;
			const short CMD_EnvironmentalEffects = 1550;
			const short CMD_EnvironmentalEffectsHide = 1551;
			const short CMD_ScreenTone = 1552;
			const short CMD_ScreenToneStop = 1553;
			const short CMD_EnvironmentalEffectsStop = 1554;
			const short CMD_LargeEffect = 1555;
			const short CMD_LargeEffectClear = 1556;
			const short CMD_LargeEffectStop = 1557;
			
			//==================================================
			// ダイレクト系
			//==================================================
			Animator _bgMove;
			/// <summary>
			/// Animator on the message panel. The constructor picks either the Pro panel or the
			/// normal panel, depending on StoryRapData._proFlag.
			/// </summary>
			Animator _windowMove;
			GameObject _mask;
			GameObject _intensiveLine;
			GameObject _slideMask;
			GameObject _fadeEffect1;
			GameObject _fadeEffect2;
			GameObject _AlphaObje;
			GameObject _rain;
			GameObject _snow;
			GameObject _sakura;
			GameObject _graMask;
			GameObject[] _shake;
			Animator _anime;
			bool _animatorFlag;
			bool _flashFlag;
			bool _outFlag;
			/// <summary>
			/// Colour shared by every mask command. Flash rebuilds the sprite colour from its RGB
			/// on each call and resets to it at each bound, so it must keep its value for as long
			/// as a flash runs.
			/// </summary>
			Color _maskColor;
			int _flashCount;
			int _animWait;
			bool _shakeFlag;
			float _shakeCount;
			/// <summary>
			/// Multiplier for the alpha rate while skipping, used in alphaCtrl and Flash. For
			/// example, a rate of 2.8 per second becomes 16.8 per second.
			/// </summary>
			float _skipMagnification;

			//==================================================
			// streamシーン用
			//==================================================
			GameObject _effectF;
			/// <summary>
			/// Front/back pair chosen by CMD_LargeEffect. setEffect, clearEffect and stopEffect act
			/// on this pair; clearEffect sets it back to null.
			/// </summary>
			GameObject _effectB;
			GameObject _efFlowerFL;
			GameObject _efFlowerBL;
			GameObject _efKirakiraFL;
			GameObject _efKirakiraBL;
			
			/// <summary>
			/// Every lookup uses a full hierarchy path, and the next line calls a member on the
			/// result. GameObject.Find returns null for a missing or inactive object, so each of
			/// these objects must exist and be active when this runs. Each one is then hidden until
			/// a command shows it.
			/// </summary>
			public ScriptEffect()
			{
				//オブジェクト名はセットしておく。
				setObjectName("effect");

				//マスク
				_mask = GameObject.Find("UI Root/UICamera/AnchorCenter/Adv_Mask");
				_mask.SetActive(false);

				//フェードエフェクト(単体)の設定
				_fadeEffect1 = GameObject.Find("UI Root/UICamera/AnchorCenter/Adv_SlideMask/Ctrl_Mask/Ctrl_Effect/Effect_Link");
				// The prefab is added under Effect_Link only when no child named FadeEffect01
				// exists, so building this object again reuses the earlier instance instead of
				// stacking a second copy.
				if (_fadeEffect1.transform.FindChild("FadeEffect01") == null) {
					_fadeEffect1 = NGUITools.AddChild (_fadeEffect1, (GameObject)Resources.Load ("Data/UI/Adv/FadeEffect01"));
				} else {
					_fadeEffect1 = _fadeEffect1.transform.FindChild("FadeEffect01").gameObject;
				}
				
				_fadeEffect2 = GameObject.Find("UI Root/UICamera/AnchorCenter/Adv_SlideMask/Ctrl_Mask/Ctrl_Effect/Effect_Link");
				if (_fadeEffect2.transform.FindChild("FadeEffect02") == null) {
					_fadeEffect2 = NGUITools.AddChild (_fadeEffect2, (GameObject)Resources.Load ("Data/UI/Adv/FadeEffect02"));
				} else {
					_fadeEffect2 = _fadeEffect2.transform.FindChild("FadeEffect02").gameObject;
				}
				
				// Setting the names explicitly keeps the FindChild checks above matching on the
				// next construction.
				_fadeEffect1.name = "FadeEffect01";
				_fadeEffect1.SetActive(false);
				_fadeEffect2.name = "FadeEffect02";
				_fadeEffect2.SetActive(false);

				//SlideMask
				_slideMask = GameObject.Find("UI Root/UICamera/AnchorCenter/Adv_SlideMask");
				_slideMask.SetActive(false);

				//Adv_IntensiveLine
				_intensiveLine = GameObject.Find("UI Root/UICamera/AnchorCenter/Adv_IntensiveLine");
				_intensiveLine.SetActive(false);

				//グラデマスク
				_graMask = GameObject.Find("UI Root/UICamera/AnchorCenter/Adv_GradMask");
				_graMask.SetActive(false);

				//環境系
				_rain = GameObject.Find("Adv_Ef_Rain");
				_rain.SetActive(false);
				_snow = GameObject.Find("Adv_Ef_Snow");
				_snow.SetActive(false);
				_sakura = GameObject.Find("Adv_Ef_DropSakura");
				_sakura.SetActive(false);

				//BGとウインドウを動かす用
				_bgMove = GameObject.Find("CommonBg/UI Root/UICamera/AnchorCenter/Ctrl_BgMove").GetComponent<Animator>();
				// The Pro flag picks which message panel's Ctrl_Panel animator the quake commands
				// and End drive.
				if(Common.RapData.StoryRapData._proFlag)
				{
					_windowMove = GameObject.Find("UI Root/UICamera/AnchorBottom/Adv_MessagePanel_Pro/Ctrl_Panel").GetComponent<Animator>();
				}
				else
				{
					_windowMove = GameObject.Find("UI Root/UICamera/AnchorBottom/Adv_MessagePanel/Ctrl_Panel").GetComponent<Animator>();
				}

				//streamシーン用
				_efFlowerFL = GameObject.Find("View/Adv_Effect_FlowerF_L");
				_efFlowerFL.SetActive(false);
				
				_efFlowerBL = GameObject.Find("View/Adv_Effect_FlowerB_L");
				_efFlowerBL.SetActive(false);
				
				_efKirakiraFL = GameObject.Find("View/Adv_Effect_kirakiraF_L");
				_efKirakiraFL.SetActive(false);
				
				_efKirakiraBL = GameObject.Find("View/Adv_Effect_kirakiraB_L");
				_efKirakiraBL.SetActive(false);

 				// Color(r,g,b) sets alpha to 1, so the default mask colour is opaque white.
 				_maskColor = new Color(1,1,1);
				_shakeCount = 0;
				_shakeFlag = false;
				_outFlag = false;
				_skipMagnification = 6f;

			}
			
			//============================================================
			// 一連の処理が終了したあとに、エフェクトが残ってしまうのを防ぐため、
			// エフェクトに関わる処理を強制的に書きかえて、消滅させる
			//============================================================
			public override void End()
			{
				//playCommandで待ちがかかることが無いため、強制終了をする。
				_windowMove.Play("MessageMove_Off");
				// The animators are put into their Off states before their references are dropped,
				// so a quake still playing at this point is replaced by the Off state.
				_bgMove.Play("BgMove_Off");

				//アニメーターは強制終了をしないと終わらないので、ここで終了しておく。
				_bgMove = null;
				_windowMove = null;


				// Every effect object, whether shown or hidden, goes through DestroyCheck here.
				// The existing note requires base.End to stay last.
				DestroyCheck(_mask);
				DestroyCheck(_intensiveLine);
				DestroyCheck(_slideMask);
				DestroyCheck(_fadeEffect1);
				DestroyCheck(_fadeEffect2);
				DestroyCheck(_AlphaObje);
				DestroyCheck(_rain);
				DestroyCheck(_snow);
				DestroyCheck(_sakura);
				DestroyCheck(_graMask);
				DestroyCheck(_efFlowerFL);
				DestroyCheck(_efFlowerBL);
				DestroyCheck(_efKirakiraFL);
				DestroyCheck(_efKirakiraBL);

				//アニメーションオブジェクトがヌルチェック
				if(_shake != null)
				{
					// _shake may be null, and the loop runs only when it has been set.
					for (int i=0; i<_shake.Length; i++)
					{
						DestroyCheck(_shake[i]);
					}
				}

				_anime = null;

				//基本的にここより上には書いてはいけない。
				base.End();
			}
			
			//============================================================
			//リリース処理
			//============================================================
			public override void Release()
			{
				//ゲームオブジェクトはヌルチェック
				_mask = null;
				// Only GameObject references are cleared here. _bgMove and _windowMove are cleared
				// in End instead.
				_intensiveLine = null;
				_slideMask = null;
				_fadeEffect1 = null;
				_fadeEffect2 = null;
				_AlphaObje = null;
				_rain = null;
				_snow = null;
				_sakura = null;
				_graMask = null;
				_shake = null;
				_efFlowerFL = null;
				_efFlowerBL = null;
				_efKirakiraFL = null;
				_efKirakiraBL = null;

				//基本的にここより上には書いてはいけない。
				base.Release();
			}
			
			public override void setAlpha(float alpha_)
			{
				// The cast assumes _gameObject has a UIWidget. If GetComponent returns null, the
				// next line throws.
				UIWidget widget = (UIWidget)this._gameObject.GetComponent(typeof(UIWidget));
				widget.alpha = alpha_;
			}
			
			//============================================================
			// 
			//============================================================
			public override ScriptObject.scriptTask setCommandTask(string name_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null, 
			                                                    object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
			{
				// Each case only replaces the default closures. The arguments obj1_ to obj7_ are
				// captured and cast only when the closures run, and each cast unboxes, so every
				// argument must be boxed as exactly the type it is cast to (short, int or float)
				// or the closure throws at that point. For a command number not handled here, the
				// first and last actions do nothing and the update returns true at once.
				short for_scen_command = command_;
				string for_scen_name = name_;

				System.Action firstTaskAction = () => { };
				System.Func<bool, bool> updateTaskAction = (falg) => true;
				System.Action lastTaskAction = () => { };
				// Both telop flags stay false for every command handled here.
				bool telopCatchSkip = false;
				bool telopLineSkip = false;
				
				string bgName = string.Empty;
				string winName = string.Empty;
				// Default quake factor for the message window. The first action sets it to 1 for
				// the small strength, and the update closure captures it, so ShakeCheck sees the
				// changed value.
				int magnification = 2;
				
				switch(for_scen_command)
				{
				//-----------------------------------------
				// 画面の振動 ： <EF Key="ScreenVibration" Type="0" Time="300" />
				// 縦方向と横方向
				// type 0 : BG
				// type 1 : message
				// type 2 : BG&message
				//-----------------------------------------
				case CMD_ScreenVibration:
				{
					// shakeCount_ counts the remaining seconds down, while shakeMaster_ keeps the
					// full duration for the ShakeMin threshold.
					float shakeCount_ = 0f;
					float shakeMaster_ = 0f;
					bool flgBGMove_ = false;
					bool flgMessageMove_ = false;
					
					firstTaskAction = () => 
					{
						switch ((short)obj1_) 
						{
						//背景
						case 0:
							flgBGMove_ = true;
							// The state name uses strength obj2_ plus one, in two digits: strength
							// 0 gives "BgMove_Quake01" and strength 2 gives "BgMove_Quake03".
							bgName = string.Format("BgMove_Quake{0:00}", (short)obj2_ + 1);
							_bgMove.Play(bgName);
							break;
						// メッセージウィンドウ
						case 1:
							flgMessageMove_ = true;
							winName = string.Format("MessageMove_Quake{0:00}", (short)obj2_ + 1);
							_windowMove.Play(winName);
							break;
						// 背景＆メッセージウィンドウ
						case 2:
							flgBGMove_ = true;
							flgMessageMove_ = true;
							bgName = string.Format("BgMove_Quake{0:00}", (short)obj2_ + 1);
							winName = string.Format("MessageMove_Quake{0:00}", (short)obj2_ + 1);
							_bgMove.Play(bgName);
							_windowMove.Play(winName);
							break;
						}
						
						// Only strength 2 changes anything, setting the window factor to 1. The
						// background check always passes 2.
						switch ((short)obj2_) 
						{
						// 大（0）
						case 0:
							break;
						// 中（1）
						case 1:
							break;
						// 小（2）
						case 2:
							magnification = 1;
							break;
						}
						// 秒から立ち絵と同じmSecに変更
						shakeCount_ = (int)obj3_ / 1000f;
						
						// obj3_ is in milliseconds: Time="300" gives 0.3 seconds for both the
						// countdown and the master value.
						shakeMaster_ = shakeCount_;
					};
					
					updateTaskAction = (falg) => 
					{
						// Both checks pass the same shakeCount_ by ref, so with type 2 the
						// countdown is reduced twice on each poll. The task ends only once every
						// shake that was started has passed its check.
						if(flgBGMove_ && ShakeCheck(_bgMove, bgName, shakeMaster_, 2, ref shakeCount_))
						{
							flgBGMove_ = false;
						}
						if(flgMessageMove_ && ShakeCheck(_windowMove, winName, shakeMaster_, magnification, ref shakeCount_))
						{
							flgMessageMove_ = false;
						}
						if(! flgBGMove_ && ! flgMessageMove_)
						{
							return true;
						}
						return false;
					};
				}
					break;
				//-----------------------------------------
				// 全体を暗くする ： <EF Key="ScreenFade" Time="500" />
				//-----------------------------------------
				case CMD_ScreenFade:
					// Only returns both animators to their Off states, and the default update
					// finishes at once.
					firstTaskAction = () =>
					{
						_windowMove.Play("MessageMove_Off");
						_bgMove.Play("BgMove_Off");
					};
					break;

				//-----------------------------------------
				// 全体にマスクをする
				//-----------------------------------------
				case CMD_FullMask:

					// The colour comes from three float arguments through Color(r,g,b), so the
					// mask is opaque. The update finishes at once and leaves the mask shown.
					firstTaskAction = () => 
					{
						// ゲームオブジェクトset
						_mask.SetActive(true);
						
						// 色格納
						_maskColor = new Color((float)obj1_, (float)obj2_, (float)obj3_);
						
						// 色set
						_mask.transform.FindChild("Ctrl_Mask/Mask").GetComponent<UISprite>().color = _maskColor;
					};
					break;
				
				//-----------------------------------------
				// 環境系エフェクト
				// Type 0 : 雨 / 1 : 雪 / 2 : 桜
				//-----------------------------------------
				case CMD_EnvironmentalEffects:
					
					firstTaskAction = () => 
					{
						switch((int)obj1_) 
						{
						case (int)EnvironmentalEffects._kRain:
							_rain.SetActive(true);
							// Show turns the object on and plays Adv_Pt_On. Hide only turns it
							// off, without playing Adv_Pt_Off. Stop plays Adv_Pt_Off but leaves
							// the object active.
							_rain.GetComponent<Animator>().Play("Adv_Pt_On");
							break;
						case (int)EnvironmentalEffects._kSnow:
							_snow.SetActive(true);
							_snow.GetComponent<Animator>().Play("Adv_Pt_On");
							break;
						case (int)EnvironmentalEffects._kDropSakura:
							_sakura.SetActive(true);
							_sakura.GetComponent<Animator>().Play("Adv_Pt_On");
							break;
						}
					};
					break;
				
				//-----------------------------------------
				// 環境系エフェクトを非表示にする
				//-----------------------------------------
				case CMD_EnvironmentalEffectsHide:
					
					firstTaskAction = () => 
					{
						switch((int)obj1_) 
						{
						case (int)EnvironmentalEffects._kRain:
							_rain.SetActive(false);
							break;
						case (int)EnvironmentalEffects._kSnow:
							_snow.SetActive(false);
							break;
						case (int)EnvironmentalEffects._kDropSakura:
							_sakura.SetActive(false);
							break;
						}
					};
					break;
					
				//-----------------------------------------
				// 環境系エフェクト終了
				//-----------------------------------------
				case CMD_EnvironmentalEffectsStop:
					
					firstTaskAction = () => 
					{
						switch((int)obj1_) 
						{
						case (int)EnvironmentalEffects._kRain:
							_rain.GetComponent<Animator>().Play("Adv_Pt_Off");
							break;
						case (int)EnvironmentalEffects._kSnow:
							_snow.GetComponent<Animator>().Play("Adv_Pt_Off");
							break;
						case (int)EnvironmentalEffects._kDropSakura:
							_sakura.GetComponent<Animator>().Play("Adv_Pt_Off");
							break;
						}
					};
					break;
					
				//-----------------------------------------
				// モノクローム・セピア色変換
				//-----------------------------------------
				case CMD_ScreenTone:	
					firstTaskAction = () => 
					{
						switch((int)obj1_) 
						{
						case (int)EffectType._kMOno:
							FinalCameraManager.Instans.selectShaderType(FinalCameraManager.EffectType._kMono);
							break;
						case (int)EffectType._kSepia:
							FinalCameraManager.Instans.selectShaderType(FinalCameraManager.EffectType._kSepia);
							break;
						}
						// The texture is created whatever value obj1_ has.
						FinalCameraManager.Instans.createTexture();	
					};
					updateTaskAction = (falg) =>
					{
						// The camera effect starts only when the update enables the component, and
						// the task then finishes on the first poll.
						FinalCameraManager.thisGameObject.GetComponent<FinalCameraManager>().enabled = true;
						return true;
					};
					break;
					
				//-----------------------------------------
				// 色変換の終了
				//-----------------------------------------
				case CMD_ScreenToneStop:
					updateTaskAction = (falg) =>
					{
						// The component is disabled before its render texture is cleared, and the
						// task ends on the first poll.
						FinalCameraManager.thisGameObject.GetComponent<FinalCameraManager>().enabled = false;
						FinalCameraManager.Instans.ClearRenderTexture();
						return true;
					};
					break;
					
				//-----------------------------------------
				// 全体に一回だけマスク ： <EF Key="FlashMask" RGB="255,0,255" Time="995" PlayType="1" />
				//-----------------------------------------

				case CMD_FlashMask:
				{
					// obj5_ chooses the path. A non-zero value is a gradient direction played by
					// an animator; zero fades the plain mask's alpha from 0 upward.
					Animator anime_ = new Animator();
					int animWait_ = 0;
					float alpha = DEFAULT_ALPHA;
					GameObject alphaObje = GameObject.Find("Ctrl_Mask/Mask");
					bool animeFlag_ = false;
					bool alphaFlag_ = false;
					float speed_ = 1f;
					
					firstTaskAction = () => 
					{
						// 色格納
						_maskColor = new Color((float)obj1_, (float)obj2_, (float)obj3_, 0f);
						// Because zero means the plain path, setAnimeNameDirection gets 1 to 3
						// here. For example, obj5_ = 2 plays "GradFade_Right_In".
						if((int)obj5_ != 0)
						{
							// グラデ
							_maskColor = new Color((float)obj1_, (float)obj2_, (float)obj3_, 1f);
							_graMask.SetActive(true);
							
							anime_ = _graMask.transform.FindChild("Ctrl_GradMask").GetComponent<Animator>();
							_graMask.transform.FindChild("Ctrl_GradMask/GradMask").GetComponent<UISprite>().color = _maskColor;
							
							animeFlag_ = true;
							// 指定時間/1000でアニメーション再生速度
							speed_ = (int)obj4_ / 1000f;
							anime_.speed = speed_;
							
							anime_.Play("GradFade" + setAnimeNameDirection((int)obj5_) + "_In");
						}
						else
						{
							// 通常
							// 暗転時間
							float darkenTerm_ = (int)obj4_ / 1000f;
							// The rate is 1.4 divided by the time in seconds. Time="500" gives 2.8
							// per second, so alpha goes from 0 to 1 in about 0.36 seconds at a
							// normal frame rate.
							alpha = 1.4f / darkenTerm_;
							
							alphaFlag_ = true;
							
							// ゲームオブジェクトset
							_mask.SetActive(true);
                            
							// 最初の色で初期化する
							_mask.transform.FindChild("Ctrl_Mask/Mask").GetComponent<UISprite>().color = _maskColor;
							alphaObje = _mask.transform.FindChild("Ctrl_Mask/Mask").gameObject;
						}
						
						// AnimeCheck can return true only after animWait_ has gone below zero.
						// Starting at 5, the earliest success is the seventh poll, so the first
						// polls do not read the state that was playing before.
						animWait_ = 5;
					};
					
					updateTaskAction = (falg) => 
					{
						if(animeFlag_ && AnimeCheck(anime_, ref animWait_, speed_))
						{
							animeFlag_ = false;
						}
						// alphaCtrl returns true once the sprite alpha reaches 1 or 0. Only one of
						// the two flags is set on each path.
						if(alphaFlag_ && alphaCtrl(alphaObje, alpha))
						{
							alphaFlag_ = false;
						}
						
						if(! animeFlag_ && ! alphaFlag_)
						{
							return true;
						}
						return false;
					};
				}
					break;

				//-----------------------------------------
				// 全体マスクを外す
				//-----------------------------------------
				case CMD_FlashMaskStop:
				{
					// Set only on the gradient path, so lastTaskAction hides the overlays only
					// after a gradient out. After the plain fade the mask stays active at alpha 0.
					bool outFlag = false;
					Animator anime_ = new Animator();
					int animWait_ = 0;
					float alpha = DEFAULT_ALPHA;
					GameObject alphaObje = GameObject.Find("Ctrl_Mask/Mask");
					bool animeFlag_ = false;
					bool alphaFlag_ = false;
					float speed_ = 1f;
					
					firstTaskAction = () => 
					{
						// 色格納
						_maskColor = new Color((float)obj1_, (float)obj2_, (float)obj3_, 1f);
						if((int)obj5_ != 0)
						{
							// グラデ
							outFlag = true;
							_graMask.SetActive(true);
							
							anime_ = _graMask.transform.FindChild("Ctrl_GradMask").GetComponent<Animator>();
							_graMask.transform.FindChild("Ctrl_GradMask/GradMask").GetComponent<UISprite>().color = _maskColor;
							
							animeFlag_ = true;
							// 指定時間/1000でアニメーション再生速度
							speed_ = (int)obj4_ / 1000f;
							anime_.speed = speed_;
							
							anime_.Play("GradFade" + setAnimeNameDirection((int)obj5_) + "_Out");
						}
						else
						{
							// 通常
							float darkenTerm_ = (int)obj4_ / 1000f;
							// A negative rate fades down from the opaque start. Time="700" gives
							// about -2 per second.
							alpha = -1.4f / darkenTerm_;
							
							alphaFlag_ = true;
							
							// ゲームオブジェクトset
							_mask.SetActive(true);
							
							_mask.transform.FindChild("Ctrl_Mask/Mask").GetComponent<UISprite>().color = _maskColor;
							alphaObje = _mask.transform.FindChild("Ctrl_Mask/Mask").gameObject;
						}
						
						animWait_ = 5;
					};
					
					updateTaskAction = (falg) => 
					{
						if(animeFlag_ && AnimeCheck(anime_, ref animWait_, speed_))
						{
							animeFlag_ = false;
						}
						if(alphaFlag_ && alphaCtrl(alphaObje, alpha))
						{
							alphaFlag_ = false;
						}
						
						if(! animeFlag_ && ! alphaFlag_)
						{
							return true;
						}
						return false;
					};

					lastTaskAction = () => 
					{
						if(outFlag)
						{
							hideObject();
						}
					};
				}
					break;

				//-----------------------------------------
				// 指定回数の点滅
				//-----------------------------------------
				case CMD_KTFlashMask:
				{
					// obj5_ is the number of flashes. A count of zero or less makes the update
					// finish at once without touching the mask.
					int flashCount = 0;
					
					GameObject alphaObje = GameObject.Find("Ctrl_Mask/Mask");
					
					float alpha = 0f;
					
					firstTaskAction = () => 
					{
						flashCount = (int)obj5_;
						
						if(flashCount > 0)
						{
							// 色格納
							_maskColor = new Color((float)obj1_, (float)obj2_, (float)obj3_, 1f);
							
							// フェードのα値
							
							alpha = -2.8f;
							
							// ゲームオブジェクトset
							_mask.SetActive(true);
							
							// 色set
							_mask.transform.FindChild("Ctrl_Mask/Mask").GetComponent<UISprite>().color = _maskColor;
							
							// α操作用にUISprite取得
							alphaObje = _mask.transform.FindChild("Ctrl_Mask/Mask").gameObject;
						}
					};
					
					updateTaskAction = (falg) => 
					{
						// Flash returns true only when alpha reaches a bound while the count is 1;
						// each earlier bound lowers the count and resets to opaque. A count of 3
						// therefore gives three fades.
						if(flashCount > 0 
						   && Flash(alphaObje, alpha, ref flashCount))
						{
							// 指定カウント終了したら終了
							return true;
						}
						else if(flashCount <= 0)
						{
							return true;
						}
						return false;
					};
				}
					break;
					
				// The task finishes on its first poll. The first action only resets a local
				// counter.
				case CMD_KTFlash:
				{
					int flashCount = 0;
					
					firstTaskAction = () => 
					{
						flashCount = 0;
					};
					updateTaskAction = (falg) => 
					{
						return true;
					};
					lastTaskAction = () => 
					{
					};
				}
				break;


				//-----------------------------------------
				// インテンシブライン
				//-----------------------------------------
				
				case CMD_IntensiveLine:
				{
					// anime_ is replaced in the first action before any poll. AnimeCheck uses its
					// default speed of 1, doubled while skipping.
					Animator anime_ = new Animator();
					int animWait_ = 0;
					
					firstTaskAction = () => 
					{
						_intensiveLine.SetActive(true);
						
						anime_ = _intensiveLine.transform.FindChild("Ctrl_IntensiveLine").GetComponent<Animator>();
						anime_.Play("IntensiveLine_In");
						
						animWait_ = 5;
					};
					updateTaskAction = (falg) => 
					{
						return AnimeCheck(anime_, ref animWait_);
					};
				}
					break;
					
				//-----------------------------------------
				// インテンシブライン終了
				//-----------------------------------------
				
				case CMD_IntensiveLineStop:
				{
					Animator anime_ = new Animator();
					int animWait_ = 0;
					
					firstTaskAction = () => 
					{
						// The object is made active so the Out state can play even if the line was
						// hidden, and it stays active afterwards.
						_intensiveLine.SetActive(true);
						
						anime_ = _intensiveLine.transform.FindChild("Ctrl_IntensiveLine").GetComponent<Animator>();
						anime_.Play("IntensiveLine_Out");
						
						animWait_ = 5;
					};
					updateTaskAction = (falg) => 
					{
						return AnimeCheck(anime_, ref animWait_);
					};
				}
					break;
					
				//-----------------------------------------
				// スライドマスク ： <EF Key="SlidFell" Type="0" Temps="1-0-120" RGB="255,255,255" />
				//-----------------------------------------
				case CMD_SlidFell:
				{
					// obj1_ is the move type: 0 for plain, 1 for the star belts of FadeEffect02, 2
					// for the speed lines of FadeEffect01. obj2_ is the direction, obj4_ is the
					// milliseconds that become the speed, and obj5_ to obj7_ are the colour.
					Animator anime_ = new Animator();
					int animWait_ = 0;
					float speed_ = 1f;
					
					firstTaskAction = () => 
					{
						_maskColor = new Color((float)obj5_, (float)obj6_, (float)obj7_);
						
						short moveType = (short)obj1_;
						_slideMask.SetActive(true);
						_fadeEffect1.SetActive(false);
						_fadeEffect2.SetActive(false);
						// The overlays are hidden first, so only the one chosen below shows next
						// to the slide mask.
						_mask.SetActive(false);
						
						if(moveType == 2)
						{
							_fadeEffect1.SetActive(true);
							// フェードの色
							for(int i=1; i <= 5; i++)
							{
								// Colours the children SpeedLine01 to SpeedLine05; the star-belt
								// branch does the same for StarBelt01 to StarBelt04.
								_fadeEffect1.transform.FindChild(string.Format("Ctrl_Effect/SpeedLine{0:00}", i)).GetComponent<UISprite>().color = _maskColor;
							}
						}
						else if(moveType == 1)
						{
							_fadeEffect2.SetActive(true);
							// フェードの色
							for(int i=1; i <= 4; i++)
							{
								_fadeEffect2.transform.FindChild(string.Format("Ctrl_Effect/StarBelt{0:00}", i)).GetComponent<UISprite>().color = _maskColor;
							}
						}
						
						anime_ = _slideMask.transform.FindChild("Ctrl_Mask").GetComponent<Animator>();
						
						// 指定時間/1000でアニメーション再生速度
						speed_ = (int)obj4_ / 1000f;
						anime_.speed = speed_;
						
						string efName_ = string.Empty;
						if(moveType != 0)
						{
							efName_ = "_EF";
						}
						
						// Move type 1 with direction 3 gives "SlideFade_EF_Bottom_In"; move type 0
						// with direction 0 gives "SlideFade_Top_In".
						anime_.Play("SlideFade" + efName_ + setAnimeNameDirection((int)obj2_) + "_In");
						_slideMask.transform.FindChild("Ctrl_Mask/SlidMask").GetComponent<UISprite>().color = _maskColor;
						
						animWait_ = 5;
					};
					updateTaskAction = (falg) => 
					{						
						return AnimeCheck(anime_, ref animWait_, speed_);
					};
				}
					break;
				//-----------------------------------------
				// スライドマスク終了 ： <EF Key="SldeFellStop" Type="0" Temps="1-0-120" RGB="255,255,255" />
				//-----------------------------------------
				case CMD_SldeFellStop:
				{
					bool outFlag = false;
					Animator anime_ = new Animator();
					int animWait_ = 0;
					float speed_ = 1f;
					
					firstTaskAction = () => 
					{
						_maskColor = new Color((float)obj5_, (float)obj6_, (float)obj7_);
						
						short moveType = (short)obj1_;
						_slideMask.SetActive(true);
						_fadeEffect1.SetActive(false);
						_fadeEffect2.SetActive(false);
						_mask.SetActive(false);
						
						// Always true once the first action has run, so this command always hides
						// the overlays when it ends.
						outFlag = true;
						
						if(moveType == 2)
						{
							_fadeEffect1.SetActive(true);
							// フェードの色
							for(int i=1; i <= 5; i++)
							{
								_fadeEffect1.transform.FindChild(string.Format("Ctrl_Effect/SpeedLine{0:00}", i)).GetComponent<UISprite>().color = _maskColor;
							}
						}
						else if(moveType == 1)
						{
							_fadeEffect2.SetActive(true);
							// フェードの色
							for(int i=1; i <= 4; i++)
							{
								_fadeEffect2.transform.FindChild(string.Format("Ctrl_Effect/StarBelt{0:00}", i)).GetComponent<UISprite>().color = _maskColor;
							}
						}
						
						anime_ = _slideMask.transform.FindChild("Ctrl_Mask").GetComponent<Animator>();
						
						// 指定時間/1000でアニメーション再生速度
						speed_ = (int)obj4_ / 1000f;
						anime_.speed = speed_;
						
						string efName_ = string.Empty;
						if(moveType != 0)
						{
							efName_ = "_EF";
						}
						
						anime_.Play("SlideFade" + efName_ +  setAnimeNameDirection((int)obj2_) + "_Out");
						_slideMask.transform.FindChild("Ctrl_Mask/SlidMask").GetComponent<UISprite>().color = _maskColor;
						
						animWait_ = 5;
					};
					updateTaskAction = (falg) => 
					{						
						return AnimeCheck(anime_, ref animWait_, speed_);
					};

					lastTaskAction = () => 
					{
						if(outFlag)
						{
							// 白くなる処理
							hideObject();
						}
					};
				}
				break;

				//-----------------------------------------
				// streamシーン用エフェクト
				// Type 0 : フラワー / 1 : キラキラ
				//-----------------------------------------
				case CMD_LargeEffect:
					
					firstTaskAction = () => 
					{
						// For Donyori, Heart or any other value, the previous pair stays selected,
						// and setEffect then acts on it.
						switch((short)obj1_)
						{
						case (short)LargeEffects._kFlower:
							_effectF = _efFlowerFL;
							_effectB = _efFlowerBL;
							break;
						case (short)LargeEffects._kKiraKira:
							_effectF = _efKirakiraFL;
							_effectB = _efKirakiraBL;
							break;
						case (short)LargeEffects._kDonyori:
							break;
						case (short)LargeEffects._kHeart:
							break;
						}
					};
					updateTaskAction = (falg) =>
					{
						// The pair is null until a Flower or KiraKira command chooses it, and
						// again after clearEffect. In that case nothing is shown, and the task
						// still ends.
						if(_effectF != null && _effectB != null)
						{
							// obj2_ is the priority: 0 is front, 1 is back, 2 is both.
							setEffect((short)obj2_);
						}
						return true;
					};
					break;

				case CMD_LargeEffectClear:
					firstTaskAction = () => 
					{
						// ループ終了
						clearEffect();
					};
					break;

				case CMD_LargeEffectStop:
					firstTaskAction = () => 
					{
						stopEffect();
					};
					break;
				}
				
				return new scriptTask(for_scen_name, for_scen_command, null, firstTaskAction, updateTaskAction, lastTaskAction, telopCatchSkip, telopLineSkip);
			}
			
			//============================================================
			// Skipされないものをここにはかく
			//============================================================
			protected override void MoveCommand(short command_)
			{
			}
			
			
			
			//============================================================
			// Updateされつづけるものをここに書く
			//============================================================
			protected override void updateCommand()
			{
			}
			
			//============================================================
			// α値を変化させ、0か1に達したらtrueを返す
			//============================================================
			bool alphaCtrl(GameObject ctrl_,float alpha_)
			{
				// The rate is in alpha per second. While skipping it is multiplied by 6: a rate of
				// 2.8 with a delta of 0.016 moves alpha by 0.0448 per frame, or 0.2688 while
				// skipping.
				float alpha = alpha_;
				bool flag = false;
				
				if(_skipFlag == true)
				{
					alpha *= (_skipMagnification);
				}
				
				UISprite widget = (UISprite)ctrl_.GetComponent(typeof(UISprite));
				
				// The step applies only when the delta differs from the one stored in _beforTime.
				// Two calls that see the same delta, as two calls in one frame do, move alpha only
				// once.
				if(_beforTime != TimeManager.deltaTime())
				{
					widget.alpha = widget.alpha +(alpha * TimeManager.deltaTime());
					_beforTime  = TimeManager.deltaTime();
				}
				
				Color col = widget.color;
				
				// A sprite whose alpha already sits at a bound finishes on its first call.
				if(col.a >= 1 || widget.color.a <= 0)
				{
					// 生成したオブジェは削除
					_fadeFlag = false;
					
					// Resetting to -1 makes sure the next fade's first call applies its step,
					// because a real delta is never -1.
					_beforTime = -1;
					flag = true;
				}

				return flag;

			}

			/// <summary>
			/// No _beforTime guard is used here, so every call moves alpha. At -2.8 per second and
			/// 0.016 per frame, alpha falls from 1 to 0 in about 23 frames.
			/// </summary>
			bool Flash(GameObject ctrl_,float alpha_,ref int flashCount)
			{
				UISprite widget = (UISprite)ctrl_.GetComponent(typeof(UISprite));
				
				bool flag = false;

				float alpha = alpha_;
				
				if(_skipFlag)
				{
					alpha = (alpha_ * (_skipMagnification));
				}
				
				// The RGB comes from _maskColor on every call, so only alpha carries over from the
				// sprite.
				widget.color = new Color(_maskColor.r,
				                         _maskColor.g,
				                         _maskColor.b,
				                         widget.color.a + (alpha * TimeManager.deltaTime()));

				Color col = widget.color;
				
				if(col.a >= 1 || widget.color.a <= 0)
				{
					if(flashCount == 1)
					{
						flag = true;
					}
					else
					{
						// Setting the colour back to _maskColor restores its alpha. KTFlashMask
						// stores it with alpha 1, so each new flash starts opaque.
						flashCount--;

						// リセット
						_mask.transform.FindChild("Ctrl_Mask/Mask").GetComponent<UISprite>().color = _maskColor;
					}
				}

				return flag;
			}

			//============================================================
			// 
			//============================================================
			bool ShakeCheck(Animator anime_, string animName_, float shakMaster_, int magnification_, ref float shakeCount_)
			{
				// The countdown is reduced by the frame delta on each call, and this runs before
				// the checks below.
				AnimatorStateInfo animInfo_ = anime_.GetCurrentAnimatorStateInfo(0);
				bool flag = false;
				
				// アニメーションチェック

				shakeCount_ -= TimeManager.deltaTime();
				
				// && binds tighter than ||, so the condition is (countdown below zero and
				// normalizedTime past ShakeMin) or skip or setting or tap. Any of the three flags
				// ends the shake at once.
				if(shakeCount_ < 0 && animInfo_.normalizedTime > ShakeMin(shakMaster_, magnification_) 
				   || _skipFlag || _settingFlag || _isTap)// Tap機能OFFの際に、他の機能と干渉の為
				{
					// ここが通過するという事はShakeが通過しようとしている
					if(animInfo_.IsName(animName_))
					{
						PrideRia.Sys.Log("☆☆animInfo.normalizedTime:" + animInfo_.normalizedTime.ToString());
						// On success, both the background and the window go to their Off states,
						// even when only one of them was shaking.
						anime_.playbackTime = anime_.GetCurrentAnimatorStateInfo(0).length;
						_windowMove.Play("MessageMove_Off");
						_bgMove.Play("BgMove_Off");
						_shakeFlag = false;

						flag = true;
						
						
					}
					
				}

				return flag;
			}
			
			bool AnimeCheck(Animator anime_, ref int animWait_, float speed_ = 1f)
			{
				AnimatorStateInfo animInfo_ = anime_.GetCurrentAnimatorStateInfo(0);
				
				bool flag = false;
				
				// スキップ時は速度を上げる
				if(_skipFlag)
				{
					// Speed is written on every call. While skipping it is doubled, so 0.5 becomes
					// 1.0; otherwise it goes back to the given speed.
					anime_.speed = speed_*2; // 倍にして再生
				}
				else
				{
					anime_.speed = speed_;
				}
				
				
				// normalizedTime of 1 or more means one full play of the current state. The wait
				// counter must also be below zero: starting at 5, the earliest success is the
				// seventh call.
				if(animInfo_.normalizedTime >= 1 && animWait_ < 0)
				{	
					flag = true;
				}
				
				animWait_--;
				
				return flag;
			}
			
			//============================================================
			//============================================================
			string setAnimeNameDirection(int type)
			{
				string name = string.Empty;
				
				// Maps 0 to 3 to "_Top", "_Left", "_Right" and "_Bottom". Any other value gives an
				// empty suffix: for example, 4 gives "SlideFade_In".
				switch(type)
				{
				case 0:
					name = "_Top";
					break;
					
				case 1:
					name = "_Left";
					break;
					
				case 2:
					name = "_Right";
					break;
					
				case 3:
					name = "_Bottom";
					break;

				}
				
				return name;
			}
			
			void hideObject()
			{
				// Hides the slide, flash and gradient overlays. The intensive line and the weather
				// effects are left untouched.
				_slideMask.SetActive(false);
				_fadeEffect1.SetActive(false);
				_mask.SetActive(false);
				_graMask.SetActive(false);
				
				// ここでエフェクトの再生が終わってしまう可能性があるので、あくまで外部で軽減する。
				_fadeEffect1.SetActive(false);
				_fadeEffect2.SetActive(false);
			}

			/// <summary> セットエフェクト </summary>
			/// <param name="priority_">0:前面 1:背面 2:両方</param>
			public void setEffect(short priority_)
			{
				// The chosen pair member must be non-null for the given priority. Values other
				// than 0, 1 and 2 do nothing.
				switch (priority_)
				{
				case 0:
					_effectF.SetActive(true);
					_effectF.GetComponent<Animator>().Play("Adv_Pt_On");
					break;
					
				case 1:
					_effectB.SetActive(true);
					_effectB.GetComponent<Animator>().Play("Adv_Pt_On");
					break;
					
				case 2:
					_effectF.SetActive(true);
					_effectB.SetActive(true);
					_effectF.GetComponent<Animator>().Play("Adv_Pt_On");
					_effectB.GetComponent<Animator>().Play("Adv_Pt_On");
					break;
				}
			}
			
			/// <summary> エフェクトを消去する </summary>
			public void clearEffect()
			{
				// Turns the pair off without playing Adv_Pt_Off and sets it to null. Until a
				// Flower or KiraKira command chooses a new pair, CMD_LargeEffect shows nothing.
				if(_effectF != null)
				{
					_effectF.SetActive(false);
					_effectF = null;
				}
				if(_effectB != null)
				{
					_effectB.SetActive(false);
					_effectB = null;
				}
			}
			
			/// <summary> 何かエフェクトの終了アニメーションを再生したくなったら。</summary>
			public void stopEffect()
			{
				// Plays the Off state but keeps the pair active and selected, so a later setEffect
				// can play Adv_Pt_On on the same objects.
				if(_effectF != null)
				{
					_effectF.GetComponent<Animator>().Play("Adv_Pt_Off");
				}
				if(_effectB != null)
				{
					_effectB.GetComponent<Animator>().Play("Adv_Pt_Off");
				}
				
			}

		}

	}

}
