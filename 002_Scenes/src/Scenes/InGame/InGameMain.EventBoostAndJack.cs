/*
 * Declares helper interfaces for moving objects, icons and input inside the game scene base, and
 * two scene variants built on InGameInheritance. The boost variant, when the disc-boost flag is
 * set, adds two objects under the 3D camera anchor, keeps them hidden until the start effect
 * plays, and destroys them with that effect. The jack variant drives a per-frame step machine in
 * update that replaces the normal start sequence: monitor, character cut-in, message, belt window,
 * gauge, then dance animations. afterInit builds the jack SD characters, gauge and cut-in from
 * master data, and the two result methods turn the play's score into jack points and copy the
 * server response into ResultRapData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

using Scenes.Common;


namespace Scenes.InGame {
	/******************************************************************************/
	public partial class InGameMain {
		private partial class InGameInheritance {
			/// <summary>
			/// Contract for the owner of a play's moving objects: create binds it to the scene and
			/// an icon manager, init takes struct data plus a query of entries, and run is driven
			/// by a time value.
			/// </summary>
			protected interface IMoveObjectComprehension {
				Material material { get; set; }
				MoveObjectDataClass waitData { get; set; }
				bool isThreadEnd { get; }

				void create( InGameMain.InGameInheritance main_, IMoveObjectIconManage manage_ );
				void init( MoveObjectComprehension.MoveObjectStructClass data_, IEnumerable<MoveObjectDataClass> query_ );
				void run( double time_ );
				void delete( MoveObjectDataClass data_, bool only_ = false );
				MoveObjectDataClass getWithOutDelete( bool continued = false );
				void deleteForTypeWait();
				double getFirstTimes();
			}
			/// <summary>
			/// Contract for icon lookup, either by a data entry or by index; eventAct is a callback
			/// taking an int and image data.
			/// </summary>
			protected interface IMoveObjectIconManage {
				Action<int, MoveObjectIconManage.MoveObjectIconImageData> eventAct { get; set; }

				void create( InGameMain.InGameInheritance main_ );
				void init();
				void resetSame();
				MoveObjectIconManage.MoveObjectIconData get( MoveObjectDataClass data_ );
				MoveObjectIconManage.MoveObjectIconData get( int idx_ );
			}
			/// <summary>
			/// Contract for touch handling: update is polled, setResult records a judge for an
			/// entry, and auto feeds a touch phase for an index.
			/// </summary>
			protected interface IMoveObjectInput {
				void create( InGameMain.InGameInheritance main_ );
				void update();
				void setResult( MoveObjectDataClass data_, InGameConst.Judge ret_ );
				void continued();
				void resetFinger();
				void auto( int index_, TouchPhase phase_ );
			}
		}

		/// <summary>
		/// Scene variant that only adds the disc-boost visuals on top of the inherited start
		/// effect.
		/// </summary>
		private class InGameEventBoost : InGameInheritance , IInGameMain {
			/// <summary>
			/// Null until SetBoostObject runs and empty when the boost flag is off; the
			/// flag-guarded methods below iterate it, so SetBoostObject must run before them
			/// whenever the flag is set.
			/// </summary>
			private List<GameObject> _boostList;

			public InGameEventBoost() {
			}

			protected void SetBoostObject() {
				_boostList = new List<GameObject>();

				if( global::Common.RapData.InGameRapData.isDiscBoost ) {
					_boostList.Add( NGUITools.AddChild( _anchor3DCamera, Scenes.Common.ResourceManager.load<GameObject>( "Data/3D/InGame/InGame_KumaBoost" ) ) );
					_boostList.Add( NGUITools.AddChild( _anchor3DCamera, Scenes.Common.ResourceManager.load<GameObject>( "Data/Effect/InGame/InGame_Pt_KumaBoost" ) ) );
					// Both objects start hidden; PlayStartEffectAnimation shows them once the base
					// start effect begins.
					BoostListActive( false );
				}
			}

			/// <summary>
			/// The base effect is started first, then the boost objects are shown on top of it.
			/// </summary>
			protected override void PlayStartEffectAnimation() {
				base.PlayStartEffectAnimation();

				if( global::Common.RapData.InGameRapData.isDiscBoost ) {
					BoostListActive( true );
				}
			}

			/// <summary>
			/// Boost objects are destroyed before the base teardown runs, using the same flag that
			/// decided whether they were created.
			/// </summary>
			protected override void DestroyStartEffectAnimation() {
				if( global::Common.RapData.InGameRapData.isDiscBoost ) {
					for( int i = 0; i < _boostList.Count; ++i ) {
						NGUITools.DestroyImmediate( _boostList[i] );
					}
				}
				base.DestroyStartEffectAnimation();
			}

			private void BoostListActive( bool active_ ) {
				for( int i = 0; i < _boostList.Count; ++i ) {
					_boostList[i].SetActive( active_ );
				}
			}

			#region IInGameMain
			/// <summary>
			/// Explicit IInGameMain members forward to the inherited members of the same name so
			/// the scene can be driven through the interface.
			/// </summary>
			IEnumerator IInGameMain.subTerminate() {
				return this.subTerminate();
			}

			void IInGameMain.destroy() {
				this.destroy();
			}

			moveNext IInGameMain.nextScene {
				get {
					return this.nextScene;
				}
				set {
					this.nextScene = value;
				}
			}

			Common.IchuFramework IInGameMain.framework {
				get {
					return this.framework;
				}
				set {
					this.framework = value;
				}
			}

			InGame.TextureClass IInGameMain.textureClass {
				get {
					return this.textureClass;
				}
				set {
					this.textureClass = value;
				}
			}

			GameObject IInGameMain.gameObject {
				get {
					return this.gameObject;
				}
				set {
					this.gameObject = value;
				}
			}

			InGameMain IInGameMain.main {
				get {
					return this.main;
				}
				set {
					this.main = value;
				}
			}

			/// <summary>
			/// Only a setter is exposed through the interface.
			/// </summary>
			StageAnimationManager IInGameMain.saManager {
				set {
					this.saManager = value;
				}
			}
			#endregion
		}

		private partial class InGameEventJack : InGameInheritance, IInGameMain {
			/// <summary>
			/// Seconds of elapsed time that kJackStep waits; declared double but initialised from a
			/// float literal.
			/// </summary>
			protected const double _kJackWaitStartTime = 1.0f;
			/// <summary>
			/// The only slot used in _jackTexture, which afterInit creates with a single slot.
			/// </summary>
			protected const int _kJackTextureIndex = 0;
			/// <summary>
			/// Two-digit suffixes appended to _jackChrStringIdBase and parsed as uint string IDs;
			/// if the base were "5012", the first message would be ID 501201 and the failure text
			/// 501204.
			/// </summary>
			protected const string _kJackChrMessageFirst = "01";
			protected const string _kJackChrMessageSecond = "02";
			protected const string _kJackChrMessageSuccess = "03";
			protected const string _kJackChrMessageFailed = "04";
			protected const string _kJackStartAction02 = "StartAction_Act02";
			protected const string _kJackAction01 = "JackAction_Act01";
			protected const string _kJackAction02 = "JackAction_Act02";
			protected const string _kJackSdName = "JackSd";

			/// <summary>
			/// kFirst when no encounter existed at afterInit, otherwise kSecond; kNone branches in
			/// the overrides fall back to base behaviour.
			/// </summary>
			protected InGameConst.JackType _jackType;
			protected GameObject _jackPreMonitor;
			protected ObjectPlayAnimator _jackPreMonitorAnimator;
			protected GameObject _jackChr;
			protected ObjectPlayAnimator _jackChrAnimator;
			protected ObjectPlayAnimator _jackChrMessageAnimator;
			protected UILabel _jackChrMessageText;
			protected string _jackChrStringIdBase;
			protected string _jackBeltString;
			protected string _jackPositionKey;
			protected global::Common.Data.Server.EventJackInfoData _jackInfo;
			protected global::Common.Data.Server.EventJackBossInfoData _jackBossInfo;
			protected InGame.TextureClass _jackTexture;
			/// <summary>
			/// Texture-loading enumerator from SetEventBossMonitorData, stepped once per update
			/// until MoveNext returns false, then cleared.
			/// </summary>
			protected IEnumerator _jackRator;
			/// <summary>
			/// One Animator per jack SD character created in afterInit, in position order;
			/// kJackStart reads element 0, so the list must not be empty for a first encounter.
			/// </summary>
			protected List<Animator> _jackChrAnimatorList;
			protected CutinManager.CutinManagerJack _cutinJack;

			private JackAprilData _april;

			protected ObjectPlayAnimator _opCrusingPanel;
			protected GaugeManager _gaugeManager;

			public InGameEventJack() {
			}

			public override void init() {
				base.init();
			}

			/// <summary>
			/// Runs the base update, advances the texture loader one step, then the intro step
			/// machine. First encounters go kJackStep, kJackMonitorWait, kJackChrIn, kJackTalk,
			/// kJackWait, then kJackChrOut through the belt callback and kJackStart; second
			/// encounters enter at kJackSecondStepChange, then kJackSecondWait, then
			/// kJackMonitorWait.
			/// </summary>
			public override void update() {
				// r is always true, so each "== r" below only tests for true.
				bool r = true;

				base.update();

				// Because the loader only moves one step per frame, ChangeTexture reads whatever
				// the enumerator has filled in by that frame.
				if( _jackRator != null ) {
					if( !_jackRator.MoveNext() ) {
						_jackRator = null;
					}
				}
				switch( _step ) {
					case InGameConst.Step.kJackStep:
						{
							// After more than one second, the audience SE is stopped, the jack
							// texture applied and the pre-monitor animation started.
							if( GetTotalSeconds() > _kJackWaitStartTime ) {
								Common.ResidentCueManager.commonSeStop( _kSEStartAudience );
								ChangeTexture();
								_seAtom.Play( "9" );
								_jackPreMonitorAnimator.play( 0 );
								_step = InGameConst.Step.kJackMonitorWait;
							}
						}
						break;

					// Stays here for exactly one frame before waiting on the monitor character.
					case InGameConst.Step.kJackSecondStepChange:
						{
							_step = InGameConst.Step.kJackSecondWait;
						}
						break;

					case InGameConst.Step.kJackSecondWait:
						{
							// normalizedTime 1.5 means one and a half lengths of the current state
							// have elapsed on layer 0.
							if( isAnimatorEnd( _monitorAnimatorCharacter.anim, 1.5f ) ) {
								_step = InGameConst.Step.kJackMonitorWait;
							}
						}
						break;

					case InGameConst.Step.kJackMonitorWait:
						{
							bool flag = false;
							// A first encounter waits for the pre-monitor to reach 1.2 lengths; a
							// second encounter does not wait for it and brings the character in
							// immediately.
							if( _jackType == InGameConst.JackType.kFirst ) {
								flag = isAnimatorEnd( _jackPreMonitorAnimator.anim, 1.2f ) == r;
							} else {
								flag = r;
							}
							if( flag ) {
								_jackChrAnimator.play( 0 );
								_step = InGameConst.Step.kJackChrIn;
								if( _jackType == InGameConst.JackType.kFirst ) {
									_seAtom.player.SetEnvelopeReleaseTime( 0f );
								}
							}
						}
						break;

					case InGameConst.Step.kJackChrIn:
						{
							bool flag = false;
							if( _jackType == InGameConst.JackType.kFirst ) {
								// The first encounter relies on the wrapper's isEnd, while the
								// second waits for both the jack character and the monitor
								// character to reach one full length.
								flag = _jackChrAnimator.isEnd;
							} else {
								flag = (isAnimatorEnd( _jackChrAnimator.anim ) && isAnimatorEnd( _monitorAnimatorCharacter.anim ));
							}
							if( flag ) {
								_jackChrMessageAnimator.play( 0 );
								_step = InGameConst.Step.kJackTalk;
							}
						}
						break;

					case InGameConst.Step.kJackTalk:
						{
							// The message is held for five lengths before the belt window opens.
							// The step is set to kJackWait right after, so the window is opened
							// only once; the callback later sets kJackChrOut and plays animation 1
							// on each cut-in object.
							if( isAnimatorEnd( _jackChrMessageAnimator.anim, 5f ) ) {
								WindowManager.beltMOpen( "jackBelt", _jackBeltString, delegate {
									_step = InGameConst.Step.kJackChrOut;
									_jackChrAnimator.play( 1 );
									_jackChrMessageAnimator.play( 1 );
									if( _jackType == InGameConst.JackType.kFirst ) {
										_jackPreMonitorAnimator.play( 1 );
									}
								} );
								// kJackWait has no case, so update idles here until the belt
								// callback changes the step.
								_step = InGameConst.Step.kJackWait;
							}
						}
						break;

					case InGameConst.Step.kJackChrOut:
						{
							bool flag = false;
							if( _jackType == InGameConst.JackType.kFirst ) {
								// A first encounter also waits for the pre-monitor, since its
								// callback started animation 1 there too.
								flag = _jackChrMessageAnimator.isEnd && _jackChrAnimator.isEnd && (_jackPreMonitorAnimator.isEnd == r);
							} else {
								flag = (_jackChrMessageAnimator.isEnd && _jackChrAnimator.isEnd == r);
							}
							if( flag ) {
								// Only a first encounter tears down the cut-in: the character, the
								// message root two parents above its animator, and the
								// pre-monitor's parent. RecaptureJack then switches both character
								// groups to their jack actions.
								if( _jackType == InGameConst.JackType.kFirst ) {
									UnityEngine.Object.Destroy( _jackChrAnimator.obj );
									UnityEngine.Object.Destroy( _jackChrMessageAnimator.obj.transform.parent.parent.gameObject );
									if( _jackType == InGameConst.JackType.kFirst ) {
										UnityEngine.Object.Destroy( _jackPreMonitorAnimator.obj.transform.parent.gameObject );
										RecaptureJack( _jackChrAnimatorList, _startEffectCharAnimation );

										_seAtom.Play( _kSEJackDanceChange );
									}
								}
								// The jack gauge animation starts for both encounter types.
								_gaugeManager.jackGaugeAnimator.play( 0 );
								_step = InGameConst.Step.kJackStart;

							}
						}
						break;

					case InGameConst.Step.kJackStart:
						bool ret = false;
						if( _jackType == InGameConst.JackType.kFirst ) {
							// A first encounter also waits for the first jack SD animator to
							// finish its action before play starts.
							ret = (isAnimatorEnd( _jackChrAnimatorList[0] ) && (isAnimatorEnd( _gaugeManager.jackGaugeAnimator.anim ) == r));
						} else {
							ret = (isAnimatorEnd( _gaugeManager.jackGaugeAnimator.anim ) == r);
						}
						if( ret ) {
							// Disabling the gauge Animator stops it updating, so the gauge keeps
							// its current pose.
							_gaugeManager.jackGaugeAnimator.anim.enabled = false;
							// The base method is called directly because this class's override
							// would send _step back to kJackStep.
							base.SetStartAnimation( _jackChrAnimatorList );
							if( _jackType == InGameConst.JackType.kFirst ) {
								for( int i = 0, n = _startEffectCharAnimation.Count; i < n; ++i ) {
									CharPositionChange( _startEffectCharAnimation[i], false );
								}
								_seAtom.player.SetEnvelopeReleaseTime( 0f );
							}
							SetDanceAnimation( _startEffectCharAnimation );
							// The base method is called directly because this class's override
							// would replace the list with the jack SD list.
							base.EnabledAnimationList( _startEffectCharAnimation, true );
							_saManager.jackSdDisable();
						}
						break;

					case InGameConst.Step.kPlay:
						// During play the jack gauge is updated every frame.
						_gaugeManager.update();
						break;
				}
			}

			/// <summary>
			/// True once layer 0's current state reaches times_ lengths; with the default 1.0 that
			/// is one full play of the clip.
			/// </summary>
			private bool isAnimatorEnd( Animator anim_, float times_ = 1.0f ) {
				return anim_.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= times_;
			}

			/// <summary>
			/// _keep.i is a shared field used as the loop counter. Animators in act02_ restart
			/// JackAction_Act02 from time 0, and each one in act01_ has its position changed with
			/// true and restarts JackAction_Act01.
			/// </summary>
			private void RecaptureJack( List<Animator> act01_, List<Animator> act02_ ) {
				for( _keep.i = 0; _keep.i < act02_.Count; ++_keep.i ) {
					act02_[_keep.i].Play( _kJackAction02, 0, 0f );
				}
				for( _keep.i = 0; _keep.i < act01_.Count; ++_keep.i ) {
					CharPositionChange( act01_[_keep.i], true );
					act01_[_keep.i].Play( _kJackAction01, 0, 0f );
				}
			}

			/// <summary>
			/// Copies slot 0 of _jackTexture onto the cut-in body texture, the face sprite (first
			/// sprite of the atlas) and the monitor character, so the loader must have filled that
			/// slot first.
			/// </summary>
			private void ChangeTexture() {
				UITexture t = _jackChr.getChildComp<UITexture>( "Ctrl_Chr/Img_Chr" );
				t.mainTexture = _jackTexture.texture[_kJackTextureIndex];
				UISprite f = _jackChr.getChildComp<UISprite>( "Ctrl_Chr/Img_Face" );
				f.atlas = _jackTexture.atlas[_kJackTextureIndex];
				f.spriteName = _jackTexture.atlas[_kJackTextureIndex].spriteList[_kJackTextureIndex].name;
				SetMonitorChrTexture( _jackTexture.texture[_kJackTextureIndex], _jackTexture.atlas[_kJackTextureIndex] );
			}

			/// <summary>
			/// Adds the pre-monitor under the stage's monitor link and the jack character under the
			/// center cut-in anchor; afterInit uses both objects.
			/// </summary>
			protected override void SetPrepare() {
				base.SetPrepare();
				_jackPreMonitor = NGUITools.AddChild( GameObject.Find( _saManager.stagePath.linkMonitorPath ), (GameObject)Scenes.Common.ResourceManager.load( "Data/UI/InGame/Monitor/Monitor_Jack" ) );
				_jackPreMonitorAnimator = new ObjectPlayAnimator( _jackPreMonitor.getChildComp<Animator>( "Ctrl_Monitor" ) );
				_jackChr = NGUITools.AddChild( _anchorCutinCenter, (GameObject)Scenes.Common.ResourceManager.load( "Data/UI/InGame/CutIn/Cutin_JackChr" ) );
			}

			protected override void afterInit() {
				// SetSDCharMaterial forwards to _april, so it is created before base.afterInit
				// runs.
				_april = new JackAprilData( this );

				base.afterInit();

				_jackBossInfo = null;
				_jackRator = null;
				// An existing encounter means someone already met this jack, so the play counts as
				// the second type.
				_jackType = null == global::Common.RapData.InGameRapData.jackEncounter ? InGameConst.JackType.kFirst : InGameConst.JackType.kSecond;

				Common.StringIchuManager.loadCategory( LSE.enCategory.Jack );
				Common.StringIchuManager.loadCategory( LSE.enCategory.Event );

				// The event ID is formatted as a string key, with a null ID treated as 0.
				string eventId = Util.padUShort2Str( global::Common.RapData.InGameRapData.eventId ?? 0, 1 );
				SetEventBossData( eventId );

				_jackTexture = new InGame.TextureClass( 1 );
				// Only starts the texture enumerator; update advances it later.
				SetEventBossMonitorData();

				_jackPreMonitorAnimator = new ObjectPlayAnimator( _jackPreMonitor.getChildComp<Animator>( "Ctrl_Monitor" ) );
				_jackChrAnimator = new ObjectPlayAnimator( _jackChr.GetComponent<Animator>() );
				GameObject c = NGUITools.AddChild( _anchorCenter, (GameObject)Scenes.Common.ResourceManager.load( "Data/UI/InGame/CutIn/Cutin_JackMessage" ) );
				_jackChrMessageAnimator = new ObjectPlayAnimator( c.getChildComp<Animator>( "Ctrl_Message_Pos/Ctrl_Message" ) );
				_jackChrMessageText = _jackChrMessageAnimator.obj.getChildComp<UILabel>( "Massage_Panel/Label_JackMessage" );

				string beltString = Common.StringIchuManager.getString( LSE.enStr.Event_Event_Jack_BeltWindow01 );

				if( _jackType == InGameConst.JackType.kSecond ) {
					beltString = Common.StringIchuManager.getString( LSE.enStr.Event_Event_Jack_BeltWindow02 );
				}

				_jackBeltString = beltString;

				// One SD per jack card ID, less one unless the position key is "E"; with five card
				// IDs and any other key, four SDs are built.
				int sdCount = _jackInfo.jack_card_id.Count;

				_jackPositionKey = GetPositionKeyEvenOdd();

				sdCount -= ((_jackPositionKey == "E") ? 0 : 1);

				// Position names are keyed from 1 to sdCount, hence the lookup with cnt = i + 1.
				Dictionary<int, string> _posList = GetSdPosition( _jackPositionKey, sdCount );
				_jackChrAnimatorList = new List<Animator>();

				Material comMat = Resources.Load<Material>( "Data/ChrSd/Sources/Materials/SdChr" );
				// ジャックSD共通
				GameObject charPrefab = (GameObject)Resources.Load( "Data/ChrSd/ChrSd" );
				int cnt = 0;
				for( int i = 0; i < sdCount; ++i ) {
					cnt = i + 1;
					// Each SD is parented at linkChrPath + position key + the position name for
					// its slot.
					GameObject c1 = NGUITools.AddChild( GameObject.Find( _saManager.stagePath.linkChrPath + _jackPositionKey + _posList[cnt] ), charPrefab );
					c1.name = _kJackSdName;
					// Each SD gets its own copy of the shared material so it can carry its own
					// texture; the same copy is put on the four pose renderers numbered 1 to 4.
					var mat = new Material( comMat );
					string tName = GetSdTextureName( i );
					mat.mainTexture = Scenes.Common.ResourceManager.load2( tName ).LoadAsset( tName, typeof( Texture ) ) as Texture;
					for( int g = 1; g <= 4; ++g ) {
						c1.getChildComp<MeshRenderer>( "Ctrl_Move/Ctrl_Action/Pose" + Util.padInt2Str( g ) ).material = mat;
					}
					Animator anim = c1.getChildComp<Animator>( "Ctrl_Move/Ctrl_Action" );
					_jackChrAnimatorList.Add( anim );
					CharPositionChange( anim );
					anim.runtimeAnimatorController = _startEffectSdChrRuntimeAnimatorControllerStartAction;
				}
				_saManager.initJackAnimation( _kJackSdName, _jackPositionKey );

				_gaugeManager = new GaugeManager( this );
				// Score gauge count-ups now also feed the jack gauge through its set method.
				_scoreGauge.countUpPlus = _gaugeManager.set;

				_cutinJack = new CutinManager.CutinManagerJack( _cutin );

				_jackChrMessageText.text = Common.StringIchuManager.getString( uint.Parse( _jackChrStringIdBase + _kJackChrMessageFirst ) );

				// When event music is set, the play becomes the second type regardless of the
				// encounter check, the pre-monitor is destroyed, and the gauge is seeded with the
				// encounter's score, so jackEncounter must be non-null here.
				if( null != global::Common.RapData.EventRapData.eventMusic ) {
					_jackType = InGameConst.JackType.kSecond;
					_jackChrMessageText.text = Common.StringIchuManager.getString( uint.Parse( _jackChrStringIdBase + _kJackChrMessageSecond ) );
					UnityEngine.Object.Destroy( _jackPreMonitorAnimator.obj.transform.parent.gameObject );
					_gaugeManager.set( (int)( global::Common.RapData.InGameRapData.jackEncounter.score ), false );
				}

				_april.init();
			}

			/// <summary>
			/// For jack plays, the base start animation is replaced by entering the step machine; a
			/// second encounter applies the texture, plays the monitor and starts at
			/// kJackSecondStepChange. InGameCommon.restart runs in every case.
			/// </summary>
			protected override void SetStartAnimation( List<Animator> anim_ ) {
				if( InGameConst.JackType.kNone == _jackType ) {
					base.SetStartAnimation( anim_ );
				} else {
					_step = InGameConst.Step.kJackStep;

					if( _jackType == InGameConst.JackType.kSecond ) {
						ChangeTexture();
						base.PlayMonitorAnimation();
						_step = InGameConst.Step.kJackSecondStepChange;
					}
				}
				InGameCommon.restart();
			}

			/// <summary>
			/// For jack plays, the jack SD list is enabled instead of the list passed in.
			/// </summary>
			protected override void EnabledAnimationList( List<Animator> anim_, bool active_ = true ) {
				if( InGameConst.JackType.kNone == _jackType ) {
					base.EnabledAnimationList( anim_, active_ );
				} else {
					base.EnabledAnimationList( _jackChrAnimatorList, active_ );
				}
			}

			/// <summary>
			/// Caps this play's jack score at the boss score left after earlier encounters, then
			/// turns it into points. Example: boss_score 100000 and a prior encounter score of
			/// 50000 give a cap of 50000; a play score of 60000 is cut to 50000, cPer is 0.5, and
			/// 100000 / 1000 × 0.5 gives 50 points.
			/// </summary>
			protected override void SetEventResultValue() {
				uint bosaScore = (_jackBossInfo.boss_score - ( ( global::Common.RapData.InGameRapData.jackEncounter == null ) ? 0 : global::Common.RapData.InGameRapData.jackEncounter.score ) );
				_submitServer.result.event_jack_score = (uint)_scoreGauge.currentScore;
				if( _submitServer.result.event_jack_score > bosaScore ) {
					_submitServer.result.event_jack_score = bosaScore;
				}

				// 撃滅ジャックのポイント算出：　撃滅ジャックのはぎ取りしたスコア（/基礎スコア）から。基礎スコアの1000で1倍。
				// もし100パーセント以上いってたら100にするための計算です。
				double cPer = ((_submitServer.result.event_jack_score ?? 0) > bosaScore ? bosaScore : (_submitServer.result.event_jack_score ?? 0)) / (double)_jackBossInfo.boss_score;
				uint jackPoint = (uint)Util.manualCeil( _jackBossInfo.boss_score / 1000d * cPer );

				// 結果に反映
				global::Common.RapData.ResultRapData.data.jack.jackGetPoint		= jackPoint;
				global::Common.RapData.ResultRapData.data.jack.jackCrushingPoint	= _gaugeManager.crushingPt;
				// 結果で送信すべきデータ部分ぽ
				_submitServer.result.event_point = jackPoint + _gaugeManager.crushingPt;
			}

			protected override void SetEventResultResponse() {
				// k is the type key used to index the server's event point dictionary.
				string k = Util.padByte2Str( (int)InGameConst.JackType.kSecond );
				string eventId = Util.padUShort2Str( global::Common.RapData.InGameRapData.eventId ?? 0, 1 );
				global::Common.RapData.ResultRapData.data.jack.jackStringSuccess = Common.StringIchuManager.getString( uint.Parse( _jackChrStringIdBase + _kJackChrMessageSuccess ) );
				global::Common.RapData.ResultRapData.data.jack.jackStringFailed = Common.StringIchuManager.getString( uint.Parse( _jackChrStringIdBase + _kJackChrMessageFailed ) );

                // When the response has no event point entries, no jack data is filled in; the
                // result is marked with eventType 0 and as coming from an event end.
                if ( _submitServer.responseResult.u_event_point.Count > 0 ) {
                    global::Common.RapData.ResultRapData.data.jack.jackTotalPoint = _submitServer.responseResult.u_event_point[k][eventId].event_point;
					global::Common.RapData.ResultRapData.data.jack.jackSumPoint = _submitServer.responseResult.get_event_point;
					// A consume type of 2 is what marks the play as having used a friend.
					global::Common.RapData.ResultRapData.data.jack.isConsumeFriend = ( _submitServer.responseResult.consume_type == 2 ) ? true : false;
					List<global::Common.Data.Server.EventPointRewardData> current = new List<global::Common.Data.Server.EventPointRewardData>();
					global::Common.Data.Server.EventPointRewardData next = null;
					GetEventReward( k, eventId, global::Common.RapData.ResultRapData.data.jack.jackTotalPoint, ref current, ref next );
					global::Common.RapData.ResultRapData.data.jack.jackGetRewardData = current;
					global::Common.RapData.ResultRapData.data.jack.jackNextRewardData = next;
					global::Common.RapData.ResultRapData.data.jack.jackBossTexture = _jackTexture.texture[_kJackTextureIndex];
					global::Common.RapData.ResultRapData.data.jack.jackBossAtlas = _jackTexture.atlas[_kJackTextureIndex];

					global::Common.RapData.ResultRapData.data.jack.jackIsBreak = _gaugeManager.isJackBreak;
					global::Common.RapData.ResultRapData.data.jack.jackBossInfo = _jackBossInfo;
					global::Common.RapData.ResultRapData.data.jack.jackEncounterHelp = (_submitServer.responseResult.event_jack_enter_no == 0) ? false : true;

					global::Common.Data.Server.EventJackInGameInfoData jackEncounter = null;
					global::Common.RapData.ResultRapData.data.jack.jackIsFirstContact = false;
					// 見つけたのが自分だった場合
					if( null == global::Common.RapData.InGameRapData.jackEncounter ) {
						jackEncounter = new global::Common.Data.Server.EventJackInGameInfoData();
						jackEncounter.difficulty = global::Common.RapData.InGameRapData.outside.musicDifficultyData.difficulty;
						jackEncounter.enter_player_id = DataManager.userData.player_id;
						jackEncounter.leader_card_id = DataManager.leaderCardInfo.card_id;
						jackEncounter.player_name = DataManager.userData.player_name;
						jackEncounter.score += ( _submitServer.result.event_jack_score != null ) ? ( (uint)_submitServer.result.event_jack_score ) : 0;
						jackEncounter.jack_enter_no = _submitServer.responseResult.event_jack_enter_no;
						global::Common.RapData.ResultRapData.data.jack.jackEncounterDate = ( global::Common.RapData.InGameRapData.jackFirstEncounterTime.AddMinutes( _jackBossInfo.remaining_time ) );

						global::Common.Data.Server.EventJackSeal newSeal;
						global::Common.Data.Server.EventJackSeal svSeal;
						if( !Util.isGetDictionaryKey( DataManager.userData.u_event_jack_seal, eventId, out newSeal ) ) {
							newSeal = new global::Common.Data.Server.EventJackSeal();
							newSeal.event_id = global::Common.RapData.InGameRapData.eventId ?? 0;
							newSeal.seal = 0;
							DataManager.userData.u_event_jack_seal.Add( eventId, newSeal );
						}
						if( Util.isGetDictionaryKey( _submitServer.responseResult.u_event_jack_seal, eventId, out svSeal ) ) {
							newSeal.seal = svSeal.seal;
						}
						global::Common.RapData.ResultRapData.data.jack.jackIsFirstContact = true;
					} else {
						// Otherwise the existing encounter object is reused and this play's score
						// is added to it in place.
						jackEncounter = global::Common.RapData.InGameRapData.jackEncounter;
						global::Common.RapData.ResultRapData.data.jack.jackEncounterDate = jackEncounter.escape_date;
						jackEncounter.score += ( _submitServer.result.event_jack_score != null ) ? ( (uint)_submitServer.result.event_jack_score ) : 0;
					}
					global::Common.RapData.ResultRapData.data.jack.jackEncounter = jackEncounter;
					global::Common.RapData.ResultRapData.data.jack.jackEventId = global::Common.RapData.InGameRapData.eventId ?? 0;

					global::Common.RapData.ResultRapData.data.jack.jackBreakRewardData = new List<global::Common.Data.Server.Common.ItemList>();
					global::Common.RapData.ResultRapData.data.jack.jackJoinRewardData = new List<global::Common.Data.Server.Common.ItemList>();
					// Break and join rewards are listed only when the jack was broken, each
					// ordered by seq; otherwise both lists stay empty.
					if( global::Common.RapData.ResultRapData.data.jack.jackIsBreak ) {
						var ret_break = _submitServer.responseResult.event_jack_defeat_reward_event_info.get_item_list.Values.OrderBy( (re) => re.seq );
						foreach( var e in ret_break ) {
							global::Common.RapData.ResultRapData.data.jack.jackBreakRewardData.Add( e );
						}
						var ret_join = _submitServer.responseResult.event_jack_join_reward_event_info.get_item_list.Values.OrderBy( (re) => re.seq );
						foreach( var e in ret_join ) {
							global::Common.RapData.ResultRapData.data.jack.jackJoinRewardData.Add( e );
						}
					}
				} else {
					global::Common.RapData.ResultRapData.data.eventType = 0;
					global::Common.RapData.ResultRapData.isFromEventEnd = true;
				}
			}

			/// <summary>
			/// A second encounter starts play with the jack SD animators instead of the list passed
			/// in.
			/// </summary>
			protected override void SetPlayStartAnimation( List<Animator> list_ ) {
				if( _jackType == InGameConst.JackType.kSecond ) {
					base.SetPlayStartAnimation( _jackChrAnimatorList );
				} else {
					base.SetPlayStartAnimation( list_ );
				}
			}

			/// <summary>
			/// Returns false for non-jack plays or when the jack texture or atlas has not loaded; a
			/// second encounter reapplies the texture before returning true.
			/// </summary>
			protected override bool BeforeFadeOut() {
				if( InGameConst.JackType.kNone == _jackType ) {
					return false;
				}
				if( _jackTexture.texture[_kJackTextureIndex] == null || _jackTexture.atlas[_kJackTextureIndex] == null ) {
					return false;
				}
				if( _jackType == InGameConst.JackType.kSecond ) {
					ChangeTexture();
				}
				return true;
			}

			/// <summary>
			/// A second encounter skips the monitor animation here because SetStartAnimation
			/// already played it.
			/// </summary>
			protected override void PlayMonitorAnimation() {
				if( _jackType != InGameConst.JackType.kSecond ) {
					base.PlayMonitorAnimation();
				}
			}

			protected override void GameSuccessUIOther() {
				_gaugeManager.uiOut();
			}

			/// <summary>
			/// The normal cut-in only plays once the jack cut-in has finished; until then the
			/// shared cut-in is kept from playing.
			/// </summary>
			protected override void PlayCutIn() {
				if( _cutinJack.isPlayEnd ) {
					base.PlayCutIn();
				} else {
					_cutin.play = false;
				}
			}

			/// <summary>
			/// Updates the gauge and cut-in each call; a true result is kept only once the break
			/// performance has ended.
			/// </summary>
			protected override bool EndLastSkillAfter( bool ret_ ) {
				_gaugeManager.update();
				PlayCutIn();
				if( ret_ ) {
					ret_ = _gaugeManager.isBreakPerformanceEnd;
				}
				return ret_;
			}

			// イベント共通
			protected virtual void SetEventBossData( string eventId_ ) {
				// The boss entry is looked up by event ID, then the padded difficulty, then the
				// padded boss ID, with a null boss ID treated as 0.
				_jackInfo = DataManager.basicInfoData.master.m_event_jack[eventId_];
				_jackBossInfo = DataManager.basicInfoData.master.m_event_jack_boss[eventId_][Util.padInt2Str( global::Common.RapData.InGameRapData.outside.musicDifficultyData.difficulty )][Util.padByte2Str( global::Common.RapData.InGameRapData.eventBossId ?? 0 )];
			}

			// イベント共通
			protected virtual void SetEventBossMonitorData() {
				global::Common.Data.Server.CardListData cld = DataManager.cardInfoM( _jackBossInfo.monitor_card_id );
				_jackRator = InGame.GetTextureFromAssetBundle( _jackTexture, 0, _jackBossInfo.monitor_card_id, cld.chara_id, cld.card_variation_id );
				StringBuilder sb = new StringBuilder();
				// The string ID base is "5" followed by the monitor card's character ID padded to
				// three digits.
				_jackChrStringIdBase = sb.Append( "5" ).Append( Util.padUShort2Str( cld.chara_id, 3 ) ).ToString();
			}

			protected virtual string GetSdTextureName( int i_ ) {
				// Texture names come from the jack card IDs, keyed by the padded SD index.
				return DataManager.cardIdToSdChrFileName( _jackInfo.jack_card_id[Util.padInt2Str( i_ )] );
			}

			/// <summary>
			/// SD materials are handed to _april instead of the base handling.
			/// </summary>
			protected override void SetSDCharMaterial( int idx_, Material material_ ) {
				_april.add( idx_, material_ );
			}

			#region IInGameMain
			/// <summary>
			/// Only subTerminate and destroy are forwarded explicitly for this class.
			/// </summary>
			IEnumerator IInGameMain.subTerminate() {
				return this.subTerminate();
			}

			void IInGameMain.destroy() {
				this.destroy();
			}
			#endregion
		}
	}
}
