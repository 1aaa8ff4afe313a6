/*
 * Prepares and runs the in-game scene. subActive optionally measures sound latency first. It then
 * obtains a stage animation manager and card textures in a way that depends on
 * InGameRapData.classType, and hands both to a new InGameMain. From then on, InGameMain receives
 * the scene's update, pause, terminate and destroy calls. For kDefault, the loading is started
 * earlier through InGameFirstRead and loadMemberTexture, and subActive only waits on shared flags
 * before taking the results. kTutorial and kTimingAdjust build their own stage, and kTutorial also
 * loads its own texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrideRia;
using UnityEngine;

namespace Scenes.InGame {
	public class InGame : Scenes.Common.IchuFramework {
		/// <summary>
		/// Parallel texture and atlas arrays, one slot per card. texutreIndex maps a card id to the
		/// slot that GetTextureFromAssetBundle filled for it.
		/// </summary>
		public class TextureClass {
			public TextureClass(int num_)
			{
				texture = new Texture[num_];
				atlas = new UIAtlas[num_];
				texutreIndex = new Dictionary<int, int>();
			}

			public Texture[] texture { get; set; }

			public UIAtlas[] atlas { get; set; }

			public Dictionary<int, int> texutreIndex { get; set; }
		};

		private InGameMain _main;

		private TextureClass _textureClass;

		public InGame()
		{
		}

		protected override void subAwake()
		{
		}

		protected override void subStart()
		{
		}

		protected override IEnumerator subActive()
		{
			Scenes.Common.TachEffectCtrlManager.effectViewFlag = false;
			Scenes.Common.StageAnimationManager saManager = null;
			// Latency measurement finishes before any loading starts. The enumerator is advanced
			// once per frame until exhausted, then finalized.
			if (isAdjustAuto()) {
				Scenes.Common.SoundManager.instance.latencyInitialize();
				IEnumerator<bool> ratorLatency = Scenes.Common.SoundManager.instance.latencyIsProccesingEnd();
				while (ratorLatency.MoveNext()) {
					yield return 0;
				}

				Scenes.Common.SoundManager.instance.latencyFinalize();
			}

			Scenes.Event.Event.EventJackSealManager.dispose();
			switch (global::Common.RapData.InGameRapData.classType) {
				case InGameMain.ClassType.kDefault:
					// Both flags are set elsewhere: isTextureLoadEnd by loadMemberTexture, and
					// isAdd by the manager that InGameFirstRead.loadInGameStage stored. Nulling
					// the shared fields after copying leaves this scene as the only holder.
					while (global::Common.RapData.InGameRapData.isTextureLoadEnd == false || global::Common.RapData.InGameRapData.saManager.isAdd == false) {
						yield return 0;
					}

					_textureClass = global::Common.RapData.InGameRapData.textureClass;
					global::Common.RapData.InGameRapData.textureClass = null;
					saManager = global::Common.RapData.InGameRapData.saManager;
					global::Common.RapData.InGameRapData.saManager = null;
					break;

				case InGameMain.ClassType.kTimingAdjust:
					// Uses stage id 10 with the "_L" suffix. getLiveModeSmall is always true for
					// kTimingAdjust, so this matches the small-mode stage naming in
					// loadInGameStage.
					string stageName = "Stage" + Scenes.Common.Util.padInt2Str(10, 3) + "_L";
					saManager = new Scenes.Common.StageAnimationManager();
					saManager.isInGame = true;
					saManager.addStage(stageName);
					saManager.animationOff = true;
					while (saManager.isAdd == false) {
						yield return 0;
					}

					break;

				case InGameMain.ClassType.kTutorial:
					stageName = "Stage" + Scenes.Common.Util.padInt2Str(global::Common.RapData.InGameRapData.stageId, 3);
					saManager = new Scenes.Common.StageAnimationManager();
					saManager.isInGame = true;
					saManager.isTutorial = true;
					saManager.addStage(stageName);
					saManager.animationOff = true;
					while (saManager.isAdd == false) {
						yield return 0;
					}

					// The tutorial needs one card, so one slot is created and filled at index 0.
					_textureClass = new TextureClass(1);
					IEnumerator rator = GetTextureFromAssetBundle(_textureClass, 0, 55, 1, 1);
					while (rator.MoveNext()) {
						yield return 0;
					}

					break;
			}

			// framework, textureClass and gameObject are assigned before init. The next delegate
			// is attached only after init.
			fadeCut = true;
			_main = new InGameMain(saManager, global::Common.RapData.InGameRapData.eventType, global::Common.RapData.InGameRapData.classType);
			_main.framework = this;
			_main.textureClass = _textureClass;
			_main.gameObject = this.gameObject;
			_main.init();
			_main.next = new InGameMain.moveNext(next);
			Scenes.Event.EventTimeManager.release();
		}

		protected override void subDestroy()
		{
			if (_main != null) {
				_main.destroy();
			}
		}

		protected override void subUpdate()
		{
			// Assumes subActive has already created _main.
			_main.update();
		}

		private void next(string name_)
		{
			// moveNext defaults its argument to "", and that empty value is turned into null for
			// moveNextScene.
			moveNextScene((name_ != string.Empty) ? name_ : null);
		}

		protected override IEnumerator subTerminate()
		{
			if (_main != null) {
				IEnumerator rator = _main.subTerminate();
				while (rator.MoveNext()) {
					yield return 0;
				}
			}
		}

		private void OnApplicationPause(bool pauseStatus_)
		{
			if (_main != null) {
				_main.onApplicationPause(pauseStatus_);
			}
		}

		public static IEnumerator GetTextureFromAssetBundle(TextureClass data_, int idx_, int cardId_, int charId_, int variation_)
		{
			// A card id already recorded returns at once. A repeated card therefore leaves its own
			// slot (idx_) empty, and lookups must go through texutreIndex.
			if (data_.texutreIndex.ContainsKey(cardId_)) {
				yield break;
			}

			string chrid = Scenes.Common.Util.concatChrId(charId_, variation_);
			string fileName = Scenes.Common.ConstManager.kChr020Name + chrid;
			string atlasName = Scenes.Common.ConstManager.kChr021Name + chrid;
			bool end = false;
			// Both loads request the same bundle, fileName. The first takes the texture asset
			// named fileName. The second takes the GameObject named atlasName and its UIAtlas.
			// Each callback sets end, and the coroutine polls it once per frame.
			Scenes.Common.ResourceManager.loadAsync(fileName, (ab) => {
				data_.texture[idx_] = (Texture2D)ab.LoadAsset(fileName, typeof(Texture2D));
				end = true;
			});

			while (end == false) {
				yield return 0;
			}

			end = false;
			Scenes.Common.ResourceManager.loadAsync(fileName, (ab) => {
				data_.atlas[idx_] = ((GameObject)ab.LoadAsset(atlasName, typeof(GameObject))).GetComponent<UIAtlas>();
				end = true;
			});

			while (end == false) {
				yield return 0;
			}

			// The card is recorded only after both the texture and the atlas are stored.
			data_.texutreIndex.Add(cardId_, idx_);
		}

		public static bool getLiveModeSmall()
		{
			return (Scenes.Common.DataManager.optionData.liveSetting == 2 || global::Common.RapData.InGameRapData.classType == InGameMain.ClassType.kTimingAdjust);
		}

		public static bool getLiveModeUnderMedium()
		{
			return Scenes.Common.DataManager.optionData.liveSetting != 1;
		}

		public static bool isSDAnimationEnabled()
		{
			return Scenes.Common.DataManager.optionData.liveDanceAnimSetting == 0;
		}

		public static bool isAdjustAuto()
		{
			return Scenes.Common.DataManager.optionData.inGameAdjustAutoSetting == 1;
		}

		public static void ingameVoice()
		{
			global::Common.RapData.InGameRapData.voiceEnd = false;
			// voiceEnd is cleared before playback and set in the completion callback, so other
			// code can poll it to wait for the leader voice.
			Scenes.Common.Util.playLeaderVoice(global::Common.RapData.InGameRapData.outside.unitData.leader_card_no, Scenes.Common.Util.voiceType.kInGameStart, () => {
				global::Common.RapData.InGameRapData.voiceEnd = true;
			});
		}

		private void PressWindowAction(bool pressed_, bool p_)
		{
			_main.PressWindowAction(pressed_, p_);
		}

		public static IEnumerator loadMemberTexture()
		{
			// Slot i follows list order: the unit members first, then the friend card last.
			List<global::Common.Data.Client.CardStatus> memberList = Scenes.Common.DataManager.unitMemberList(global::Common.RapData.InGameRapData.outside.unitData);
			memberList.Add(global::Common.RapData.InGameRapData.outside.cardStatusFriend);
			global::Common.RapData.InGameRapData.textureClass = new TextureClass(memberList.Count);
			for (int i = 0; i < memberList.Count; i++) {
				IEnumerator rator = GetTextureFromAssetBundle(global::Common.RapData.InGameRapData.textureClass, i, memberList[i].card_id, memberList[i].chara_id, memberList[i].card_variation_id);
				while (rator.MoveNext()) {
					yield return 0;
				}
			}

			global::Common.RapData.InGameRapData.isTextureLoadEnd = true;
		}
	}
}
