/*
 * Loads a stage background prefab into the scene and drives its live performance from a timed
 * script file. addStage starts a resource load whose callback places the background under a parent
 * found through StagePath, then resets the isInGame, isTutorial and isDebug flags and raises
 * isAdd. setAnimation decrypts and parses the script into time-sorted groups of FunctionData and
 * creates the AnimatorPerformanceEvent once. eventClassInit must run before readFunctionList,
 * which looks up methods on the type cached there. playAnimation consumes timeline entries as the
 * clock passes them; the property setters ignore values set before the event object exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Zalraria.lormedex;

namespace Scenes.Common
{
	public class StageAnimationManager
	{
		private const string _kStagePath = "Data/Img/Stage_Bg/{0}/Bg_{0}";
		private const string _kStagePathLight = "Data/Img/StageLight_Bg/{0}/Bg_Light{0}";

		/// <summary>
		/// One list of commands per distinct play time, indexed in ascending time order;
		/// readFunctionList passes this index to every command it invokes.
		/// </summary>
		private List<FunctionData>[] _functionList;
		private int _functionIdx;
		/// <summary>
		/// Sorted distinct play times; playAnimation removes the head each time the clock reaches
		/// it, so this list shrinks during playback while _functionList keeps its length.
		/// </summary>
		private List<float> _funcTimeLine = new List<float>();
		private string _stageName = string.Empty;
		/// <summary>
		/// Set only at the end of addStage's load callback and exposed as isAdd, so callers can
		/// poll until the background is in place.
		/// </summary>
		private bool _addWait;
		private StagePath _stagePath;

		private AnimatorPerformanceEvent _performanceEventClass;
		/// <summary>
		/// Type of _performanceEventClass, cached by eventClassInit; readFunctionList resolves
		/// script command names against it.
		/// </summary>
		private Type _performanceFunc;
		private bool _init = false;
		#region property
		public StageAnimationManager()
		{
			animationOff = false;
			isInGame = false;
		}

		public string stageName
		{
			get {
				return _stageName;
			}
		}

		public bool isAdd
		{
			get {
				return _addWait;
			}
		}

		public StagePath stagePath
		{
			get {
				// Built lazily from the stage name current at first access; a later addStage with
				// another name does not rebuild it.
				if (_stagePath == null) {
					_stagePath = new StagePath(_stageName);
				}
				return _stagePath;
			}
		}

		public string dancePath
		{
			set {
				if (_performanceEventClass != null) {
					// The value is appended to linkChrPath with no separator, unlike kissPath,
					// which inserts "/".
					_performanceEventClass.dancePath =  _stagePath.linkChrPath + value;
				}
			}
		}

		public string danceKey
		{
			set {
				if (_performanceEventClass != null) {
					_performanceEventClass.danceKey = value;
				}
			}
		}

		public string sdName
		{
			set {
				if (_performanceEventClass != null) {
					_performanceEventClass.sdName = value;
				}
			}
		}

		public int kissInstance
		{
			set {
				if (_performanceEventClass != null) {
					_performanceEventClass.kissInstance = value;
				}
			}
		}

		public string kissPath
		{
			set {
				if (_performanceEventClass != null) {
					_performanceEventClass.kissPath =  stagePath.link3DPath + "/" + value;
				}
			}
		}

		public InGame.StageAnimationKiss kissContolloer
		{
			set {
				if (_performanceEventClass != null) {
					_performanceEventClass.kissController = value;
				}
			}
		}

		public bool animationOff
		{
			get {
				return _animationOff;
			}
			set {
				// While the live setting option equals 1 the flag is forced to false, whatever is
				// assigned.
				_animationOff = value && DataManager.optionData.liveSetting != 1;
			}
		}

		private bool _animationOff;

		public bool useSimpleStage
		{
			set {
				if (_performanceEventClass != null) {
					_performanceEventClass.useSimpleStage = value;
				}
			}
		}

		public bool isInGame
		{
			get;
			set;
		}

		public bool isTutorial
		{
			get;
			set;
		}

		public bool isDebug
		{
			get;
			set;
		}

		#endregion
		#region method
		/// <summary>
		/// The isInGame and isDebug values are passed to loadStage and read again inside the
		/// callback, which then resets them, so set them before each call.
		/// </summary>
		public void addStage(string stageName_)
		{
			_stageName = stageName_;
			ResourceManager.loadStage(
				_stageName,
				() => {
					string path = string.Empty;
					string parentPath = string.Empty;
					string stageNumStr = string.Empty;
					string bGName = string.Empty;
					string assetName = string.Empty;
					string bundleName = string.Empty;
					string assetObjectName = string.Empty;
					string bundleObjectName = string.Empty;
					if (isInGame) {
						// The light variant is used only in game, outside debug and tutorial, when
						// live mode is small; it goes under the monitor anchor instead of the main
						// stage.
						if (!isDebug && InGame.InGame.getLiveModeSmall() && !isTutorial) {
							path = _kStagePathLight;
							parentPath = stagePath.anchorCenter;
							bundleName = ConstManager.kStageLightAssetBundleName;
							bundleObjectName = ConstManager.kStageLightAssetBundleObjectName;
						} else {
							path = _kStagePath;
							parentPath = stagePath.mainStageFullPath;
							bundleName = ConstManager.kStageAssetBundleName;
							bundleObjectName = ConstManager.kStageAssetBundleObjectName;
						}
						// Takes three characters from index 5: for a name such as "Stage012" this
						// gives "012", which fills {0} in the bundle and object name formats.
						// Names shorter than eight characters throw here.
						stageNumStr = _stageName.Substring(5, 3);
						assetName = string.Format(bundleName, stageNumStr);
						assetObjectName = string.Format(bundleObjectName, stageNumStr);

						UnityEngine.GameObject gameObject = null;
						gameObject = NGUITools.AddChild(UnityEngine.GameObject.Find(parentPath), ResourceManager.load2(assetName).LoadAsset(assetObjectName, typeof(UnityEngine.GameObject)) as UnityEngine.GameObject);
						gameObject.name = "Bg";
						foreach (UnityEngine.Renderer renderer in gameObject.GetComponentsInChildren<UnityEngine.Renderer>(true)) {
							// Each renderer's material is given the shader that Shader.Find
							// returns for the same name, so bundle materials use the runtime's
							// shader instance.
							renderer.material.shader = UnityEngine.Shader.Find(renderer.material.shader.name);
						}
					} else {
						// Outside the game only names containing "Scout" load anything; "Scout"
						// replaces the stage number in the bundle names and the object is renamed
						// "000Bg".
						if (_stageName.IndexOf("Scout") >= 0) {
							stageNumStr = "Scout";
							path = _kStagePath;
							parentPath = stagePath.mainStageFullPath;
							bGName = "000Bg";
							bundleName = string.Format(ConstManager.kStageAssetBundleName, stageNumStr);
							bundleObjectName = string.Format(ConstManager.kStageAssetBundleObjectName, stageNumStr);
							UnityEngine.GameObject gameObject = NGUITools.AddChild(UnityEngine.GameObject.Find(parentPath), ResourceManager.load2(bundleName).LoadAsset(bundleObjectName, typeof(UnityEngine.GameObject)) as UnityEngine.GameObject);
							if (bGName != string.Empty) {
								gameObject.name = bGName;
							}
						}
					}
					// Reset so the next addStage starts from default flags.
					isInGame = false;
					isTutorial = false;
					isDebug = false;
					_addWait = true;
				},
				isInGame,
				isDebug);
		}

		/// <summary>
		/// The decrypted file holds records of three CRLF-separated lines (time, command name,
		/// argument string), read until the first empty line or the end of the data.
		/// </summary>
		public void setAnimation(string path_)
		{
			List<string> useSeList = new List<string>();
			
			_funcTimeLine.Clear();
			_functionList = null;

			Dictionary<float, int> functionIdxList = new Dictionary<float, int>();
			List<List<FunctionData>> firstFunctionList = new List<List<FunctionData>>();
			
			int timelineCnt = -1;
			_functionIdx = -1;

			List<int> monitorUseIdx = new List<int>();

			using (FileStream fs = new FileStream(path_, FileMode.Open, FileAccess.Read)) {
				iChuCryptogram iChu = new iChuCryptogram();
				string data = iChu.decryptStr(fs);
				int l = 0;
				string[] strArray = data.Split(new string[] {"\r\n"}, StringSplitOptions.None);
				int strArrayCnt = strArray.Length;
				while (l < strArrayCnt) {
					string str = strArray[l];
					if (str == string.Empty) {
						break;
					}
					// A time that does not parse as an invariant-culture float throws and aborts
					// the whole load.
					float playTime = float.Parse(strArray[l++], System.Globalization.CultureInfo.InvariantCulture);

					FunctionData functionData = new FunctionData();
					functionData.name = strArray[l++];
					// With animations off only "dance" commands are kept; skipping the argument
					// line keeps the reader aligned on the next record.
					if (animationOff && functionData.name != "dance") {
						l++;
						continue;
					}
					// Example: times 2.0, 1.0, 2.0 give group 0 for 2.0 holding two commands and
					// group 1 for 1.0; after sorting, _functionList[0] is the 1.0 group.
					if (!functionIdxList.ContainsKey(playTime)) {
						_funcTimeLine.Add(playTime);
						functionIdxList.Add(playTime, ++timelineCnt);
						firstFunctionList.Add(new List<FunctionData>());
					}

					List<FunctionData> functionList = firstFunctionList[functionIdxList[playTime]];
					functionData.args = strArray[l++];
					functionList.Add(functionData);

					firstFunctionList[functionIdxList[playTime]] = functionList;

					// Names starting with "pt" are collected once each and handed to the event
					// object as userParticleList.
					if (functionData.name.IndexOf("pt") == 0 && !useSeList.Contains(functionData.name)) {
						useSeList.Add(functionData.name);
					}

					if (functionData.name == "monitor") {
						// The first '/'-separated field of a monitor argument is a monitor index;
						// distinct indices go to monitorUseList.
						int monitorIdx = int.Parse(functionData.args.Split('/')[0]);
						if (!monitorUseIdx.Contains(monitorIdx)) {
							monitorUseIdx.Add(monitorIdx);
						}
					}
				}
				// Sorting reorders times only; the dictionary maps each sorted time back to its
				// group, giving groups in ascending time order.
				_funcTimeLine.Sort();
				_functionList = new List<FunctionData>[firstFunctionList.Count];
				int tIdx = 0;
				for (int i = 0, iCnt = _funcTimeLine.Count; i < iCnt; i++) {
					tIdx = functionIdxList[_funcTimeLine[i]];
					_functionList[i] = firstFunctionList[tIdx];
				}
			}

			// Created on the first call only, with paths read from stagePath at that moment; later
			// calls reuse it and only replace monitorUseList.
			if (_performanceEventClass == null) {
				_performanceEventClass = new AnimatorPerformanceEvent();
				_performanceEventClass.audiencePath = stagePath.linkAudiencePath;
				_performanceEventClass.lightPath = stagePath.linkLightPath;
				_performanceEventClass.lazerPath = stagePath.linkLazerPath;
				_performanceEventClass.spotPath = stagePath.linkSpotPath;
				_performanceEventClass.botLightPath = stagePath.linkBotLightPath;
				_performanceEventClass.monitorPath = stagePath.linkMonitorPath;
				_performanceEventClass.cameraBgPath = stagePath.cameraBgPath;
				_performanceEventClass.stagePath = stagePath.mainStagePath;
				_performanceEventClass.effectPath = stagePath.effectPath;
				_performanceEventClass.particleMainPath = stagePath.mainRootPath;
				_performanceEventClass.userParticleList = useSeList;
				_performanceEventClass.uiRootMonitor = stagePath.uiRoot3DMonitor;
				_performanceEventClass.anchorCenter = stagePath.anchorCenter;
			}
			_performanceEventClass.monitorUseList = monitorUseIdx;
		}

		public void eventClassInit()
		{
			if (!_init) {
				_performanceEventClass.init();

				_performanceFunc = _performanceEventClass.GetType();

				_init = true;
			}
		}

		public void kissEnd()
		{
			_performanceEventClass.kissEnd();
		}

		public void kissThrow(int index_)
		{
			_performanceEventClass.kissThrow(index_);
		}

		
		public void kissInvisible()
		{
			_performanceEventClass.kissInvisible();
		}

		
		/// <summary>
		/// Removes at most one timeline entry per call and calls play once for it, so if the clock
		/// jumps past several entries the rest are consumed on following calls. monitringDisplay
		/// runs on every call.
		/// </summary>
		public void playAnimation(double nowTime_)
		{
			_performanceEventClass.monitringDisplay();
			if (_funcTimeLine.Count > 0) {
				float timelinePos = _funcTimeLine[0];

				if (nowTime_ >= timelinePos) {

					_funcTimeLine.RemoveAt(0);
					_performanceEventClass.play();
				}
			}
		}

		public void animationInit()
		{
			_performanceEventClass.animeationInit(animationOff);
		}

		public void initJackAnimation(string name_, string key_)
		{
			_performanceEventClass.initJackAnimation(name_, key_);
		}

		public void jackBreak()
		{
			_performanceEventClass.JackBreak();
		}

		public void jackSdDisable()
		{
			_performanceEventClass.jackSdDisable();
		}

		/// <summary>
		/// Requires setAnimation and eventClassInit first. For each group in time order, a public
		/// method named by the command is found by reflection and invoked with the argument string
		/// and the group index; names with no matching method are skipped.
		/// </summary>
		public void readFunctionList()
		{
			_performanceEventClass.initReadList();
			for (int i = 0, iCnt = _functionList.Length; i < iCnt; i++) {

				List<FunctionData> tmpFunctionList = _functionList[i];
				for (int j = 0; j < tmpFunctionList.Count; j++) {
					FunctionData tmpFunctionData = tmpFunctionList[j];
					MethodInfo m = _performanceFunc.GetMethod(tmpFunctionData.name);
					if (m == null) {
						continue;
					}
					m.Invoke(_performanceEventClass, new System.Object[2] {tmpFunctionData.args, i});
				}
			}
		}

		/// <summary>
		/// Yields false for each step readParticleFirst advances and true once it is finished, so a
		/// caller can poll until it sees true.
		/// </summary>
		public System.Collections.Generic.IEnumerator<bool> readParticle()
		{
			System.Collections.Generic.IEnumerator<bool> rator = _performanceEventClass.readParticleFirst();
			while (rator.MoveNext()) {
				yield return false;
			}
			yield return true;
		}
		#endregion
	}
}
