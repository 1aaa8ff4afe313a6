/*
 * Sets up the tutorial version of the in-game scene and handles its server submit and its dialog
 * data. `afterInit` first loads the Tutorial and Etc string categories, because every later
 * `getString` call and the `InGameTutorialWindow` constructor read from them. It then writes fixed
 * card and base-point data into the shared `InGameRapData`, adds the tutorial prefabs under the
 * scene anchors, and builds the chart-driven managers in dependency order. After that it hides the
 * normal play UI, spawns the SD characters and loads the sounds. `InGameSubmitTutorialServer`
 * wraps one network request in a lazy enumerator that a caller polls through `execSubmit`.
 * `InGameTutorialWindow` prepares its per-dialog action tables and texts once, at construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes.InGame
{
	/// <summary>
	/// インゲーム.
	/// </summary>
	public partial class InGameMain
	{
		/// <summary>
		/// チュートリアル.
		/// </summary>
		private partial class InGameTutorial : InGameInheritance, IInGameMain
		{
			/// <summary>
			/// Afters the init.
			/// </summary>
			private void afterInit()
			{
				_stageName = _saManager.stageName;

				// These two categories must be loaded before the `getString` calls further down
				// and before `InGameTutorialWindow` is constructed, since all of them read strings
				// from these categories.
				Common.StringIchuManager.loadCategory(LSE.enCategory.Tutorial);
				Common.StringIchuManager.loadCategory(LSE.enCategory.Etc);

				// Replaces the shared `cardInfo` with a one-card list, so anything that later
				// reads `InGameRapData.cardInfo` sees only this fixed entry.
				List<Dictionary<InGameConst.cardInfoKey, int>> cardInfo = new List<Dictionary<InGameConst.cardInfoKey, int>>();
				Dictionary<InGameConst.cardInfoKey, int> card = new Dictionary<InGameConst.cardInfoKey, int>();
				card.Add(InGameConst.cardInfoKey.kCardType, 1);
				card.Add(InGameConst.cardInfoKey.kCardID, 999999);
				cardInfo.Add(card);
				global::Common.RapData.InGameRapData.cardInfo = cardInfo;

				_kissCharIndexList = new int[1];
				_kissCharIndexList[0] = 0;

				string TutorialPath = "Data/UI/Tutorial/";
				//くまさん
				GameObject kumaParent = _anchorCenter;
				GameObject TutorialKuma = NGUITools.AddChild(kumaParent, Resources.Load<GameObject>(TutorialPath + "Tutorial_kumaInGame"));
				// Each tutorial part is wrapped in an `ObjectAnimator` that starts with
				// `AnimationKey.kOff`. The SD advice panel built further down starts with `kOn`
				// instead.
				_tutorialAnimatorKuma = new ObjectAnimator(Common.Util.getChildComp<Animator>(TutorialKuma, "Ctrl_kuma"), Common.Util.AnimationKey.kOff);
				//くまさんコメント
				_tutorialKumaLabel = Common.Util.getChildComp<UILabel>(TutorialKuma, "Ctrl_kuma/Ctrl_Fukidasi/Fuki_Panel/Label_Description");
				_tutorialKumaLabel.text = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Kuma01);
				//次へボタン
				GameObject TutorialNextBtn = NGUITools.AddChild(kumaParent, Resources.Load<GameObject>(TutorialPath + "Tutorial_NextBtn"));
				_tutorialAnimatorBtnNext = new ObjectAnimator(Common.Util.getChildComp<Animator>(TutorialNextBtn, "Ctrl_Btn"), Common.Util.AnimationKey.kOff);

				// This array and `index` below are paired by position, so both must keep the same
				// length and order. For example, `clickStep[4]` (`k6th`) maps to `index[4]`
				// (`Kuma07`). Steps not listed here, such as `k8th`, get no text entry.
				eClickStep[] clickStep = new eClickStep[]
				{
					eClickStep.k2nd,
					eClickStep.k3rd,
					eClickStep.k4th,
					eClickStep.k5th,
					eClickStep.k6th,
					eClickStep.k7th,
					eClickStep.k9th,
					eClickStep.k10th,
					eClickStep.k12th,
					eClickStep.k14th,
					eClickStep.k16th,
					eClickStep.k17th,
				};

				LSE.enStr[] index = new LSE.enStr[]
				{
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma02,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma03,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma04,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma05,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma07,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma08,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma09,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma10,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma11,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma12,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma13,
					LSE.enStr.Tutorial_Tutorial_InGame_Kuma15,
				};

				_tutorialStepString = new Dictionary<eClickStep, LSE.enStr>();
				// The loop bound comes from `clickStep` alone, so a shorter `index` array would
				// throw. A duplicated step would also make `Add` throw.
				for (int i = 0; i < clickStep.Length; i++)
				{
					_tutorialStepString.Add(clickStep[i], index[i]);
				}

				//InGameタップチュートリアル
				GameObject TutorialInGameTap = NGUITools.AddChild(kumaParent, Resources.Load<GameObject>(TutorialPath + "Tutorial_InGameTap"));
				_tutorialAnimatorTouch = new ObjectAnimator(Common.Util.getChildComp<Animator>(TutorialInGameTap, "Ctrl_TouchArea"), Common.Util.AnimationKey.kOff);

				//InGameUIチュートリアル
				GameObject TutorialInGameUI = NGUITools.AddChild(_anchorTop, Resources.Load<GameObject>(TutorialPath + "Tutorial_InGameUI"));
				TutorialInGameUI.name = "Tutorial_InGameUI";
				_tutorialAnimatorScore = new ObjectAnimator(Common.Util.getChildComp<Animator>(TutorialInGameUI, "Ctrl_Score"), Common.Util.AnimationKey.kOff);
				_tutorialAnimatorHp = new ObjectAnimator(Common.Util.getChildComp<Animator>(TutorialInGameUI, "Ctrl_Hp"), Common.Util.AnimationKey.kOff);

				//タップサポートutorial
				GameObject TutorialTapGuide = NGUITools.AddChild(kumaParent, Resources.Load<GameObject>(TutorialPath + "Tutorial_TapSupport"));
				GameObject TutorialSdAdvice = NGUITools.AddChild(kumaParent, Resources.Load<GameObject>(TutorialPath + "Tutorial_Sd_Advice"));
				TutorialSdAdvice.name = "Tutorial_Sd_Advice";
				// Each key's number is its position in `tapKeys`: `kFirst`=0, `kFirstBit`=1,
				// `kSlow`=2, `kSlowBit`=3.
				_tutorialTapSupportInt = new Dictionary<eTapSupport, int>();
				eTapSupport[] tapKeys = new eTapSupport[]
				{
					eTapSupport.kFirst,
					eTapSupport.kFirstBit,
					eTapSupport.kSlow,
					eTapSupport.kSlowBit
				};
				for (int i = 0; i < tapKeys.Length; i++)
				{
					_tutorialTapSupportInt.Add(tapKeys[i], i);
				}
				_tutorialTapSupportList = new Dictionary<int, string>();
				// The entries go in as `kFirst`, `kFirstBit`, `kSlowBit`, `kSlow`, but they are
				// keyed by the numbers above. So `Support03` is stored under 3 (`kSlowBit`) and
				// `Support04` under 2 (`kSlow`).
				_tutorialTapSupportList.Add(_tutorialTapSupportInt[eTapSupport.kFirst], Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Support01));
				_tutorialTapSupportList.Add(_tutorialTapSupportInt[eTapSupport.kFirstBit], Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Support02));
				_tutorialTapSupportList.Add(_tutorialTapSupportInt[eTapSupport.kSlowBit], Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Support03));
				_tutorialTapSupportList.Add(_tutorialTapSupportInt[eTapSupport.kSlow], Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Support04));

				// One `ObjectTapSupport` is built per tap key. Its child names come from the
				// padded value of `i + 1`: first the `_Pos` parent, then the effect object under
				// that parent. Every one receives the same `_tutorialTapSupportList` by `ref`.
				_tutorialObjectTapSupport = new ObjectTapSupport[tapKeys.Length];
				for (int i = 0; i < tapKeys.Length; i++)
				{
					string add = Common.Util.padInt2Str(i + 1, 2);
					var parent = Common.Util.getChild(TutorialTapGuide, "Ctrl_Support" + add + "_Pos");
					var tapEffect = Common.Util.getChild(parent, "Ctrl_Support" + add);
					_tutorialObjectTapSupport[i] = new ObjectTapSupport(parent, tapEffect, ref _tutorialTapSupportList);
				}
				_tutorialAnimatorSdChr = new ObjectAnimator(Common.Util.getChildComp<Animator>(TutorialSdAdvice, "Ctrl_Advice_Pos/Ctrl_Panel"), Common.Util.AnimationKey.kOn);
				// The label is searched under the panel animator's own `GameObject`, so this line
				// must follow the line that creates `_tutorialAnimatorSdChr`.
				_tutorialSdChrLabel = Common.Util.getChildComp<UILabel>(_tutorialAnimatorSdChr.animator.gameObject, "TxtPanel/Label_Advice");

				//サンプル楽曲カットイン
				_tutorialAnimatorCutinChr = Common.Util.getChildComp<Animator>(_anchorCutinCenter, _kCutinSkillChr);
				// The cut-in character's `Animator` object is wrapped in an `ObjectHide` of type
				// `kPosition`, with `false` as its third argument.
				_tutorialAnimatorHide = new ObjectHide(_tutorialAnimatorCutinChr.gameObject, ObjectHide.HideType.kPosition, false);
				_tutorialAnimatorCutinString = new ObjectAnimator(Common.Util.getChildComp<Animator>(_anchorCenter, _kUICenterSklChr), Common.Util.AnimationKey.kOff);

				// スキル演出のサイズ
				Common.Util.getChildComp<UISprite>(_anchorCenter, "InGame_SklChr/Ctrl_Motion_Pos/Ctrl_Motion/SkillSize").spriteName = "InGame_Skill01SizeS";

				//カットイン
				Common.Util.getChildComp<UITexture>(_anchorCutinCenter, "Cutin_Chr01/Ctrl_Chr/Img_Chr").mainTexture = textureClass.texture[0];
				// The cut-in character takes the first texture and first atlas from
				// `textureClass`. It is then activated.
				Common.Util.getChildComp<UISprite>(_anchorCutinCenter, "Cutin_Chr01/Ctrl_Chr/Img_Face").atlas = textureClass.atlas[0];
				Common.Util.getChild(_anchorCutinCenter, _kCutinSkillChr).SetActive(true);

				//ローカル変数
				_keep = new KeepVariable();

				//譜面データ
				List<MoveObjectDataClass> scoreData = new List<MoveObjectDataClass>();

				// The tutorial chart is read into `scoreData` by `ref`. The list is consumed by
				// `InitScorePositionData` and then dropped.
				SetScoreDataTextAsset("Documents/InGame/Tutorial/tutorial", ref scoreData);

				// 変数初期化
				_charCount = 1;

				//グループスキル
				_gskm = new GroupSkillManager(0);
				// The group skill manager is created disabled. It is then linked back to this
				// scene before its last-ignition skill and cut-in logo are set.
				_gskm.enable = false;
				_gskm.parent = this;
				_gskm.setLastIgnitionSkill();
				_gskm.setCutinObject("UnitLogo02_" + Common.Util.padInt2Str(1, 3));

				//アイコンマネージャ
				_moveObjectIconManage = new MoveObjectIconManageTutorial();
				// `create` receives this scene first. `eventAct` is assigned before `init`, so the
				// handler is already in place when initialisation runs.
				_moveObjectIconManage.create(this);
				_moveObjectIconManage.eventAct = SetEventEffectAction;
				_moveObjectIconManage.init();

				//スコアポジションの初期化
				InitScorePositionData<MoveObjectComprehensionTutorial>(scoreData);
				// The generic argument makes `InitScorePositionData` build
				// `MoveObjectComprehensionTutorial` objects, which is what lets element 2 be cast
				// to that type here. The list must therefore hold at least three elements.
				_compre = (MoveObjectComprehensionTutorial)_moveObjectComprehension[2];

				//入力
				_moveObjectInput = new MoveObjectInputTutorial();
				_moveObjectInput.create(this);

				//譜面データ解放
				scoreData = null;


				//コンボマネージャ
				_comboData = new ComboManager(this);
				// The combo display draws into the `UIPanel` on this scene's own `GameObject`.
				_comboData.setPanel(gameObject.GetComponent<UIPanel>());
				_comboData.isJackBreak = false;

				//ループ演出
				SetLoopEffectObject();

				// Every score point object is disabled.
				for (var i = 0; i < _scorePointList.Length; ++i)
				{
					_scorePointList[i].disabled();
				}

				// ベースポイント設定　test
				Dictionary<int, int> basePoint = new Dictionary<int, int>();
				// Keys 1 to 3 all get 1500. The same dictionary is then handed to the score gauge
				// through the shared data.
				basePoint.Add(1, 1500);
				basePoint.Add(2, 1500);
				basePoint.Add(3, 1500);
				global::Common.RapData.InGameRapData.basePoint = basePoint;

				// The difficulty data exists only locally and sets just the four S/C/B/A base
				// values. It feeds the score gauge's maximum and its score positions.
				global::Common.Data.Server.Common.SpecialSongDifficultyData songData = new global::Common.Data.Server.Common.SpecialSongDifficultyData();
				songData.score_s_base_value = 4000;
				songData.score_c_base_value = 3000;
				songData.score_b_base_value = 2000;
				songData.score_a_base_value = 1000;

				//スコアゲージ
				_scoreGauge = new ScoreManager(this);
				// The `?? 0` means these fields are nullable. Here the maximum becomes 4000.
				_scoreGauge.max = songData.score_s_base_value ?? 0;
				_scoreGauge.basePoint = global::Common.RapData.InGameRapData.basePoint;
				_scoreGauge.musicElement = 1;
				_scoreGauge.gskm = _gskm;
				_scoreGauge.setSocrePosition(songData);
				_scoreGauge.init();

				//体力ゲージ
				_toughnessGauge = new ToughnessManager(this);
				// The toughness gauge is built before the skill manager because the skill manager
				// keeps a reference to it.
				_toughnessGauge.max = 10;
				_toughnessGauge.gskm = _gskm;
				_toughnessGauge.init();



				//スキルマネージャ
				_skm = new SkillManager();
				_skm.main = this;
				_skm.setPath();
				_skm.toughnessGauge = _toughnessGauge;
				// Card 55 here is the same id used below to look up the skill voice.
				_skm.set(0, 55, Common.ConstManager.rare.kN);
				_skm.init();

				// Click steps map to timing values. `k12th` copies the value `k10th` holds at this
				// point, 27, so changing the `k10th` number changes both.
				_tutorialTimeTableSpace = new Dictionary<eClickStep, float>();
				_tutorialTimeTableSpace.Add(eClickStep.k2nd, 0);
				_tutorialTimeTableSpace.Add(eClickStep.k6th, 6);
				_tutorialTimeTableSpace.Add(eClickStep.k9th, 10);
				_tutorialTimeTableSpace.Add(eClickStep.k10th, 27);
				_tutorialTimeTableSpace.Add(eClickStep.k12th, _tutorialTimeTableSpace[eClickStep.k10th]);
				_tutorialTimeTableSpace.Add(eClickStep.k14th, 33);
				_tutorialTimeTableSpace.Add(eClickStep.k16th, 47);

				// The pass table lists fewer steps than the space table: `k6th` and `k10th` appear
				// only in the space table.
				_tutorialTimeTablePass = new Dictionary<eClickStep, float>();
				_tutorialTimeTablePass.Add(eClickStep.k2nd, 3);
				_tutorialTimeTablePass.Add(eClickStep.k9th, 26);
				_tutorialTimeTablePass.Add(eClickStep.k12th, 31);
				_tutorialTimeTablePass.Add(eClickStep.k14th, 46);
				_tutorialTimeTablePass.Add(eClickStep.k16th, 50);

				// The window constructor resolves its dialog strings right away, so it depends on
				// the Tutorial category loaded at the start.
				_tutorialWindow = new InGameTutorialWindow();

				_seAtom = Common.SoundManager.addCueList(_kSECueSheetName, true, Common.DataManager.seDataPath(_kSECueSheetName), 0).getAtom();

				_skillScoreUpAnimationKey = 3;

				// 今回のインゲーム専用
				//スキップボタン画像に変更
				Common.Util.getChildComp<UISprite>(_anchorRightTop, "InGame_PauseBtn/Btn_Pause").spriteName = "InGame_SkipBtn";

				// 調整バー削除
				var useObjMonitor = GameObject.Find(_saManager.stagePath.linkMonitorPath);
				// The monitor's existing children are disabled, then a timing-adjust monitor
				// prefab is added in their place.
				ObjectChildDisable(useObjMonitor, null);
				var tmpGo = NGUITools.AddChild(useObjMonitor, Resources.Load<GameObject>("Data/UI/InGame/Monitor/Monitor_TimingAdjust"));
				Common.Util.getChildComp<PrideRia.LabelAttachString>(tmpGo, "Monitor_AdjustTitle/Ctrl_AdjustTitle/LabelS_AdjustTitle").enabled = false;
				// The attached-string component is disabled first, and then the title text is set
				// directly from the Etc category.
				Common.Util.getChildComp<UILabel>(tmpGo, "Monitor_AdjustTitle/Ctrl_AdjustTitle/LabelS_AdjustTitle").text = Common.StringIchuManager.getString(LSE.enStr.Etc_Etc_AdjustTitle02);

				ObjectChildDisable(_anchorSpriteStudio, null);
				ObjectChildDisable(Common.Util.getChild(GameObject.Find(_saManager.stagePath.mainRootPath), "Particle"), null);
				// Children of the top anchor are disabled with a name list passed in. The list
				// includes `Tutorial_InGameUI`, the name given to the tutorial UI object when it
				// was added.
				ObjectChildDisable(_anchorTop, new List<string>(new string[] { _kUITopPanel1, _kUITopScoreGauge, _kUITopHpGauge, "InGame_PoHp", "Tutorial_InGameUI" }));
				ObjectChildDisable(GameObject.Find(_saManager.stagePath.mainStagePath), new List<string>(new string[] { "Bg" }));
				// Unity's `Object.Destroy` removes the music info object at the end of the frame,
				// not immediately.
				UnityEngine.Object.Destroy(Common.Util.getChild(_anchorCenter, _kUICenterMusicInfo));

				//SDキャラ初期化
				// チュートリアルの場合は毎回アバターを取り替える
				Dictionary<int, string> modelNameDic = new Dictionary<int, string>();
				// Keys must run from 1 to `Count`, because the loop looks up `i + 1`. So `i`=0
				// uses key 1, which gives path suffix `O03`; `i`=1 gives `O02`; and `i`=2 gives
				// `O04`.
				modelNameDic.Add(2, "02");
				modelNameDic.Add(1, "03");
				modelNameDic.Add(3, "04");
				Material originalMat = Resources.Load<Material>("Data/ChrSd/Sources/Materials/SdChr");
				_tutorialSdAnimator = new List<Animator>();
				for (int i = 0; i < modelNameDic.Count; i++)
				{
					var copySd = NGUITools.AddChild(GameObject.Find(_saManager.stagePath.linkChrPath + "O" + modelNameDic[i + 1]), Resources.Load<GameObject>("Data/ChrSd/ChrSd"));
					copySd.name = _kSDCharNameCopy;
					// Each character gets its own copy of the base material with its own texture.
					// All four pose renderers of that character then share this one copy.
					Material mat = new Material(originalMat);
					mat.mainTexture = Common.ResourceManager.load2("SdChr_" + Common.Util.concatChrId(i + 1, 1)).LoadAsset("SdChr_" + Common.Util.concatChrId(i + 1, 1), typeof(Texture)) as Texture;
					Common.Util.getChildComp<MeshRenderer>(copySd, "Ctrl_Move/Ctrl_Action/Pose1").material = mat;
					Common.Util.getChildComp<MeshRenderer>(copySd, "Ctrl_Move/Ctrl_Action/Pose2").material = mat;
					Common.Util.getChildComp<MeshRenderer>(copySd, "Ctrl_Move/Ctrl_Action/Pose3").material = mat;
					Common.Util.getChildComp<MeshRenderer>(copySd, "Ctrl_Move/Ctrl_Action/Pose4").material = mat;
					_tutorialSdAnimator.Add(Common.Util.getChildComp<Animator>(copySd, "Ctrl_Move/Ctrl_Action"));
				}

				// Initial tutorial state: the scene starts at the fade-in step, the click counter
				// starts at `k1st`, and the fade flag is cleared.
				_tutorialStep = eTutorial.kFadeIn;

				_tutorialClickStep = eClickStep.k1st;

				_tutorialSubmit = new InGameSubmitTutorialServer();
				// `init` only creates the submit enumerator. No request is sent until the first
				// `execSubmit` call.
				_tutorialSubmit.init();

				_tutorialFade = false;

				// Element `[1]` of card 55's voice list is used. When it does not exist, the cue
				// sheet and cue name stay `null`, so any later use of them needs a `null` check.
				global::Common.Data.Client.PlayVoiceData voiceData = Common.DataManager.cardIdToInGameSkillVoice(55)[1];
				if (voiceData.exists)
				{
					_tutorialSkillCueSheet = Common.SoundManager.addCueList(voiceData.cueSheetName, false, voiceData.cueSheetFullPath, 0);
					_tutorialSkillCueName = voiceData.cueName;
				}
				else
				{
					_tutorialSkillCueSheet = null;
					_tutorialSkillCueName = null;
				}

				// The BGM cue sheet is added here, separate from the SE sheet loaded earlier.
				_tutorialCueSheet = Common.SoundManager.addCueList("Sound001_02_002_002", false, Common.DataManager.bgmDataPath("Sound001_02_002_002"), 0); // BGM用にロード
			}
			/// <summary>
			/// These explicit interface members forward to the scene's own members. `saManager` can
			/// only be set through the interface, not read.
			/// </summary>
			System.Collections.IEnumerator IInGameMain.subTerminate() { return subTerminate(); }

			void IInGameMain.destroy() { destroy(); }

			moveNext IInGameMain.nextScene { get { return nextScene; } set { nextScene = value; } }

			Common.IchuFramework IInGameMain.framework { get { return framework; } set { framework = value; } }

			InGame.TextureClass IInGameMain.textureClass { get { return textureClass; } set { textureClass = value; } }

			UnityEngine.GameObject IInGameMain.gameObject { get { return gameObject; } set { gameObject = value; } }

			InGameMain IInGameMain.main { get { return main; } set { main = value; } }

			Common.StageAnimationManager IInGameMain.saManager { set { saManager = value; } }

			private class InGameSubmitTutorialServer
			{
				public enum eType
				{
					kDefault,
				}

				/// <summary>
				/// `success` is set only by the network success callback.
				/// </summary>
				public bool success { get; private set; }

				private bool _seqEnd;
				private IEnumerator<response> _ratorSubmit;

				public InGameSubmitTutorialServer()
				{

				}

				public void init()
				{
					// A C# iterator runs nothing when it is created. Calling `init` again starts a
					// fresh request sequence and resets both flags.
					_ratorSubmit = SubmitInGameTutorial();
					_seqEnd = false;
					success = false;
				}

				public bool execSubmit()
				{
					// Once the enumerator has yielded its final result, `MoveNext` returns `false`
					// and `_seqEnd` keeps whatever value it already has.
					if (_ratorSubmit.MoveNext())
					{
						// _seqEnd is set when a step yields kSuccess; kWait and kFaild leave it as
						// it is, so after a failure only the error window's default branch ends it.
						_seqEnd |= (_ratorSubmit.Current == response.kSuccess);
					}

					// Callers poll this method repeatedly until it returns `true`. Each call
					// advances the request by at most one step.
					return _seqEnd;
				}

				/// <summary>
				/// チュートリアル進行の送信.
				/// </summary>
				/// <returns>The submit sequence.</returns>
				private IEnumerator<response> SubmitInGameTutorial()
				{
					// The connecting indicator is shown for the whole request and hidden only
					// after the network reports that it is inactive.
					Common.LoadingCtlManager.connectingDraw(true);

					// The result stays `kFaild` unless the success callback changes it.
					response res = response.kFaild;

					global::Common.Network.Request.tutorialRequest data = new global::Common.Network.Request.tutorialRequest(2);

					Common.NetworkManager.tutorialAccess(data, success_ =>
					{
						success = true;
						res = response.kSuccess;
						Common.NetworkManager.end();
					}, RequestErrorHandleAction, null);

					// Each `execSubmit` call passes through this loop once and yields `kWait`
					// while the network is active.
					while (Common.NetworkManager.isNetworkActive())
					{
						yield return response.kWait;
					}

					Common.LoadingCtlManager.connectingDraw(false);

					// The final yield reports either `kSuccess` or `kFaild`. After it, the
					// sequence is finished.
					yield return res;
				}

				protected void RequestErrorHandleAction(Common.ErrorObject e_)
				{
					Action endAct = null;

					// For error type 551, the window receives its end callback as the fifth
					// argument. The other error types pass `endAct` as the second argument.
					if(e_.errorType == 551) // マスタデータのリクエストエラー
					{
						Common.ErrorManager.openErrorWindow(
							e_,
							null,
							null,
							null,
							() =>
							{
								Common.NetworkManager.end();
							}
						);
					}
					else
					{

						// The error action code chooses what the window does when closed: end the
						// network, retry the request, or, for any other code, also mark the
						// sequence as finished.
						switch (Common.ErrorManager.errorAction(e_))
						{

							case 1:// WindowClose
							
								endAct = () =>
								{
									Common.NetworkManager.end();
								};
								break;
							case 2: // API再送
				
								endAct = () =>
								{
									Common.NetworkManager.retryIdentity();
								};
								break;
							default: // WindowClose
								

								endAct = () =>
								{
									_seqEnd = true;
									Common.NetworkManager.end();
								};
								break;
						}

						Common.ErrorManager.openErrorWindow(
							e_,
							endAct,
							null,
							null,
							null
						);
					}

				}

				/// <summary>
				/// These are the values the submit sequence yields to `execSubmit`. Only `kSuccess`
				/// marks it as ended there.
				/// </summary>
				private enum response
				{
					kFaild,
					kSuccess,
					kWait,
				}
			}

			private partial class InGameTutorialWindow
			{
				private const string _kWindowKey = "Tutorial_InGame";

				/// <summary>
				/// `_step` and `_next` track the dialog sequence. The open and confirm actions set
				/// `_next` before closing.
				/// </summary>
				private bool _sequeEnd;
				private eStep _step;
				private eStep _next;

				/// <summary>
				/// Each dialog has an action table keyed by an integer, which selects the action to
				/// run.
				/// </summary>
				private Dictionary<int, Action> _actionOpen;
				private Dictionary<int, Action> _actionConfirm;
				private Dictionary<int, Action> _actAdjustConfirm;
				private Dictionary<int, Action> _actAdjustAuto;
				private Dictionary<int, Action> _actAdjustNotice;

				private string _title;
				private string _messageSkip;
				private string _messageConfirm;
				private windowString _adjustConfirm;
				private windowString _adjustAuto;
				private windowString _adjustNotice;

				public bool skip { get; private set; }
				public bool isNextAdjust { get; private set; }

				public InGameTutorialWindow()
				{
					_actionOpen = new Dictionary<int, Action>();
					// In the first dialog, key 8 moves on to the confirm dialog and key 16 goes
					// straight to finish.
					_actionOpen.Add(8, () =>
					{
						_next = eStep.kConfirm;
						Close();
					});
					_actionOpen.Add(16, () =>
					{
						_next = eStep.kFinish;
						Close();
					});

					_actionConfirm = new Dictionary<int, Action>();
					// Key 8 in the confirm dialog is the only path shown that sets `skip`. Key 16
					// finishes without skipping.
					_actionConfirm.Add(8, () =>
					{
						skip = true;
						_next = eStep.kFinish;
						Close();
					});
					_actionConfirm.Add(16, () =>
					{
						_next = eStep.kFinish;
						Close();
					});

					// The timing-adjust dialogs register named handlers under keys 16 and 8; the
					// notice dialog uses key 4 only.
					_actAdjustConfirm = new Dictionary<int, Action>();
					_actAdjustConfirm.Add(16, ActAdjustConfirmNo);
					_actAdjustConfirm.Add(8, ActAdjustConfirmYes);

					_actAdjustAuto = new Dictionary<int, Action>();
					_actAdjustAuto.Add(16, ActAdjustAutoNo);
					_actAdjustAuto.Add(8, ActAdjustAutoYes);

					_actAdjustNotice = new Dictionary<int, Action>();
					_actAdjustNotice.Add(4, ActAdjustAutoNotice);

					// All window titles and bodies are resolved once here, so a later language or
					// category reload will not change them for this window.
					_title = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_WindowTitle_01);
					_messageSkip = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Window01);
					_messageConfirm = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Window02);

					_adjustConfirm = new windowString();
					_adjustConfirm.body = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Window03);
					_adjustConfirm.title = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_WindowTitle_02);

					_adjustAuto = new windowString();
					_adjustAuto.body = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Window04);
					_adjustAuto.title = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_WindowTitle_03);

					_adjustNotice = new windowString();
					_adjustNotice.body = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_Window05);
					_adjustNotice.title = Common.StringIchuManager.getString(LSE.enStr.Tutorial_Tutorial_InGame_WindowTitle_04);
				}
			}
		}
	}
}
