/*
 * Debug harness for the in-game rhythm screen: it lets a tester pick a character count, cue, score
 * file, dance file and stage, then plays them with tap icons moving along circular lanes. Start
 * lists the score and dance assets and restores the last selections. OnGUI draws the pickers, and
 * its Execute button saves them and creates a StageAnimationManager. On a later frame, once that
 * manager reports it is added, OnGUI runs init, which decrypts the score and builds lane geometry,
 * icons, grade objects, effects and characters. Update then starts the cue and, every frame,
 * spawns, moves, auto-judges and retires icons. All timing goes through getTotalSeconds, which is
 * the stopwatch _sw plus the chosen start offset _seek.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Xml;
using PrideRia;
using Zalraria.lormedex;
using Scenes.Common;

namespace Scenes.InGame
{
public class InGamePerformance : MonoBehaviour
{
	/// <summary>
	/// Scene name passed to SceneControlManager when a tap lands on any box collider other than the
	/// pause button.
	/// </summary>
	private const string _kSecenName = "InGame";
	/// <summary>
	/// The decrypted score stream must begin with these ASCII bytes followed by "data". Otherwise
	/// init stops before it builds anything.
	/// </summary>
	private const string _kFileHeaderOutput = "ICHUSCORE";
	/// <summary>
	/// Prefix for grade sprite names; init appends the integer value of each Judge member.
	/// </summary>
	private const string _kSpriteNameGrade = "InGame_Grade_";
	private const string _kAnimationGradeIn = "InGame_Grade_In";
	private const string _kAnimationGradeOut = "InGame_Grade_Out";
	private const string _kAnimationGradeOff = "InGame_Grade_Off";
	/// <summary>
	/// SE cue sheet loaded just before playback; _kOneShotSE is the cue played for every judged
	/// tap.
	/// </summary>
	private const string _kSECueSheetName = "Sound002_01_003_001";
	private const string _kOneShotSE = "1";
	private const string _kSEClear = "clear";
	private const string _kSEMiss = "miss";
	/// <summary>
	/// Resource name of the SD character prefab. Each copy is renamed to _kSDCharNameCopy, and that
	/// name is given to the stage manager as sdName.
	/// </summary>
	private const string _kSDCharName = "ChrSd";
	private const string _kSDCharNameCopy = "SdChr";
	private const string _kTapIconFile = "TapIcon";
	/// <summary>
	/// Suffix of dance files for even character counts; _kDanceKeyOdd is used for odd counts. The
	/// suffix decides which list a dance file lands in and is appended back when the file is
	/// loaded.
	/// </summary>
	private const string _kDanceKeyEven = "E";
	private const string _kDanceKeyOdd = "O";
	private const string _kRootName = "InGamePerformance3rd";
	private const string _kUICameraPath = _kRootName + "/UI Root/UICamera";
	private const string _kTapArea = "InGame_Tap/InGame_TapArea/TapArea";
	private const string _kCircleLine = "CircleLine";
	private const string _kGrade = "InGame_TapGrade/Ctrl_Grade";
	private const string _kGradeChild = "Grade";
	private const string _kTapIcon = "InGame_Tap/InGame_TapIcon";
	private const string _kTrail = "Trail";
	private const string _k3DCameraPath = _kRootName + "/UI Root_3D/Camera_3D";
	private const string _k3DRootPath = _kRootName + "/UI Root_3D";
	private const string _kComboPath = "InGame_Combo/Ctrl_Combo";
	private const string _kComboNumPath = "Num_Combo";
	private const string _kCameraSSPath = _kRootName + "/UI Root_3D/Camera_SSchr/View";
	private const string _kViewPosition = "Link_Chr";
	private const string _kCutinPath = _kRootName + "/UI Root_Cutin/UICamera/AnchorCenter/Cutin_Chr01";
	private const string _kCutinChrPath = _kRootName + "/UI Root_Cutin/UICamera/AnchorCenter/Cutin_Chr01/Ctrl_Chr/Img_Chr";
	private const string _kCutinFacePath = _kRootName + "/UI Root_Cutin/UICamera/AnchorCenter/Cutin_Chr01/Ctrl_Chr/Img_Face";
	private const string _kEffectPath = _kRootName + "/UI Root_3D/Camera_Eff/Link_TapEff";
	private const string _kCameraBgPath = _kRootName + "/UI Root_3D/Camera_Bg";
	private const string _kAudiencePath = _kRootName + "/UI Root_3D/Camera_Bg/Link_Aud_";
	private const string _kLightPath = _kRootName + "/UI Root_3D/Camera_Bg/Link_FixL_";
	private const string _kLazerPath = _kRootName + "/UI Root_3D/Camera_Bg/Link_Laz_";
	private const string _kSpotPath = _kRootName + "/UI Root_3D/Camera_Bg/Link_SpotL_T";
	private const string _kCenterPath = _kRootName + "/UI Root/UICamera/AnchorCenter";
	private const string _kTopPath = _kRootName + "/UI Root/UICamera/AnchorTop";
	private const string _kScoreGaugePath = _kRootName + "/UI Root/UICamera/AnchorTop/InGame_ScoreGauge";
	private const string _kHpGaugePath = _kRootName + "/UI Root/UICamera/AnchorTop/InGame_HpGauge";
	private const string _kCtrlGaugePath = _kRootName + "/UI Root/UICamera/AnchorTop/InGame_ScoreGauge/Ctrl_Gauge";
	private const string _kNumScorePath = _kRootName + "/UI Root/UICamera/AnchorTop/InGame_ScoreGauge/Ctrl_Gauge/Num_Score";
	private const string _kPaperPath = _kRootName + "/UI Root_3D/Camera_3D/PT_Test01";
	private const string _kSSPath = "Camera_SS/View";
	private const string _kToughnessPath = _kRootName + "/UI Root/UICamera/AnchorTop/InGame_HpGauge/Ctrl_Pos/Ctrl_Gauge";
	private const string _kChrPath = _kRootName + "/UI Root_3D/Camera_Bg/Link_Chr";
	private const string _kChrSdChildPath = "Ctrl_Move/Ctrl_Action/Sprit";
	private const string _kCutinBasePath = _kRootName + "/UI Root_Cutin/UICamera/AnchorCenter/Cutin_Chr01/Base";
	/// <summary>
	/// Seconds the stopwatch waits after the cue reports Playing, when _seek is 0, before the music
	/// is unpaused and the clock starts.
	/// </summary>
	private const float _kBaseTime = 2.0f;
	/// <summary>
	/// Start angle in degrees for the inner lanes. The outer lanes use 115 on the left and the
	/// literal 65 on the right, which is 180 - 115, so the right outer lane mirrors the left one.
	/// </summary>
	private const float _kStartInDegree = 90f;
	private const float _kStartOutDegree = 115f;
	private const float _kEffectScaleStart = 1.320219f;
	/// <summary>
	/// Seconds a grade display stays up before its out animation plays, and again before it is
	/// removed.
	/// </summary>
	private const float _kEffectTime = 0.167f;
	private const float _kEffectScaleRange = 3.0f;
	/// <summary>
	/// Size of _imageAry; init fills it with sprites named Chr01 through Chr06.
	/// </summary>
	private const int _kMaxCharacter = 6;
	private const float _kBaseRate = 0.00312989f;
	private string[] _listScore = new string[] { };
	private string[] _listDance = new string[] { };
	private string[] _listCue = new string[] { };
	/// <summary>
	/// Choices for the character-count grid. The selected index plus one equals the count, and init
	/// parses the entry back into _charCount.
	/// </summary>
	private string[] _listChar = new string[]{"1","2","3","4","5","6"};
	/// <summary>
	/// Key 0 holds dance names for even counts (E suffix) and key 1 holds those for odd counts (O
	/// suffix). Both init and OnGUI pick the key as (_selc + 1) % 2.
	/// </summary>
	private Dictionary<int, string[]> _listDanceDic;
	private List<string> _listStage;
	/// <summary>
	/// Binary file holding the start time and the selection indices between runs. Start reads it
	/// and Execute writes it, in the same field order.
	/// </summary>
	private string _savePath = string.Empty;
	private string _directory = string.Empty;
	private string _scoreFile = string.Empty;
	private string _cueName = string.Empty;
	private int _charCount = 5;
	private int _maxScoreCount = 44000;
	private int _maxToughness = 30;
	/// <summary>
	/// When true, init first copies the bundled score, tap icon and dance resources into persistent
	/// data and then reads those copies back.
	/// </summary>
	private bool _offline = true;
	private string _offScoreFile = string.Empty;
	private string _offDanceFile = string.Empty;
	private string _offCueName = string.Empty;
	private GameObject _obj;
	/// <summary>
	/// Start-time text from the GUI field. It is stored as a decimal in the save file and parsed
	/// into _seek once init finishes.
	/// </summary>
	private string text = string.Empty;
	private UnityEngine.GUISkin skin;
	private int _cf;
	private bool _debugroot = false;
	private bool _re = false;
	private bool _fps = false;
	private AudioClip _ac;
	private bool _gui = false;
	private float _seek = 0f;
	private Rect _recButton = new Rect(10, 50, 80, 25);
	/// <summary>
	/// Playback clock. It stays stopped during the pre-play wait and while paused, and
	/// getTotalSeconds adds _seek to it.
	/// </summary>
	private Stopwatch _sw = new Stopwatch();
	/// <summary>
	/// The selection indices: _selg picks the cue, _seld the dance file, _sels the score file,
	/// _selc the character count and _selt the stage. _seltg is the auto-touch toggle.
	/// </summary>
	private int _selg;
	private int _seld;
	private int _sels;
	private int _selc;
	private int _selt;
	private bool _seltg;
	private Vector2 _vec2;
	private Vector2 _vec2d;
	private Vector2 _vec2s;
	private Vector2 _vec2t;
	/// <summary>
	/// Horizontal spacing between GUI columns; _cx is the left margin of the first column.
	/// </summary>
	private int _xp = 190;
	private int _cx = 10;
	private bool _first;
	private string _nowStage = string.Empty;
	/// <summary>
	/// Set by Execute. OnGUI then waits for the stage manager to report it is added, runs init once
	/// and clears the flag.
	/// </summary>
	private bool _read = false;
	private bool _next = false;
	/// <summary>
	/// Judge windows given as fractions. init rescales each one with calcDiffCalc to (_stime / 2) *
	/// fraction; for example, _stime 1.6 turns the perfect window 0.07 into 0.056.
	/// </summary>
	private float _jugdeRange = 0.5f;
	private float _jugdeRangeBad = 0.450f;
	private float _jugdeRangeGood = 0.320f;
	private float _jugdeRangeGreat = 0.200f;
	private float _jugdeRangePerfect = 0.070f;
	private int _kTextureSize = 512;
	private float _startTime;
	private float _totalTime;
	/// <summary>
	/// Travel time in seconds from a lane's start point to its target, read from the score header.
	/// Every note is spawned this much earlier than its hit time.
	/// </summary>
	private float _stime = 0;
	private float _allDelay;
	/// <summary>
	/// init sets this to 1.2 * _stime, so with _stime 2 an icon that has travelled 2.4 s without a
	/// hit counts as a miss.
	/// </summary>
	private float _deleteTime = 0;
	private int _maxScore;
	/// <summary>
	/// Decremented for every icon sprite created, so each new sprite gets a lower depth value than
	/// all earlier ones.
	/// </summary>
	private int _kIconDepth = -1;
	/// <summary>
	/// Local x scale of a throwaway child of the center anchor. Assigning transform.parent keeps
	/// world scale, so this is the inverse of the anchor's scale, and convPoint turns
	/// collider-local values into world positions by dividing by it.
	/// </summary>
	private float _kRivision;
	private CueSheet _cuesheet;
	private bool _play = false;
	private string _playName = string.Empty;
	private CueSheet _cuesheetSe;
	private float _volMinus = 0.02f;
	private bool _volStop = false;
	private List<float> _funcTimeLine;
	private Dictionary<float, List<FunctionData>> _functionList;
	private string _danceFileName;
	private AnimatorPerformanceEvent _performanceEventClass;
	private Type _performanceFunc;
	private GameObject _3DCamera;
	private GameObject _uiCombo;
	private string _charPositionKey = string.Empty;
	private bool _pause;
	private float _playTime;
	private float _playTimeSpace = 2.0f;
	private bool _fadeEnd;
	private int _fadeStatus;
	/// <summary>
	/// Arc geometry per lane: circle center, radius, start point, start angle, angular speed and
	/// target collider.
	/// </summary>
	private Dictionary<InGameConst.Position, LineData> _linePosition;
	/// <summary>
	/// Sorted spawn times. Update takes only the front entry, and only once getTotalSeconds reaches
	/// it.
	/// </summary>
	private List<float> _progressList;
	/// <summary>
	/// Spawn time to the lane and type of every note spawning at that moment.
	/// </summary>
	private Dictionary<float, List<ObjectData>> _progressObject;
	/// <summary>
	/// Icons currently on screen per lane, in spawn order. Index 0 is the oldest, and both
	/// auto-touch and InputJudge act on it first.
	/// </summary>
	private Dictionary<InGameConst.Position, List<MoveData>> _moveList;
	private Dictionary<InGameConst.Position, List<JugdeData>> _judgeList;
	private Dictionary<InGameConst.Judge, string> _judgeSpriteName;
	private Dictionary<InGameConst.Position, GameObject> _judgeOriginal;
	/// <summary>
	/// Spawn time to the prebuilt, inactive icons that Update activates when that time arrives.
	/// </summary>
	private Dictionary<float, List<MoveData>> _moveDatatList;
	/// <summary>
	/// Pool of inactive grade objects, one created per icon. setGradeObject always takes the first
	/// entry.
	/// </summary>
	private List<GameObject> _judgeObjectList;
	/// <summary>
	/// Touch effect for each icon, keyed by the icon's instance id.
	/// </summary>
	private Dictionary<int, EffectData> _effectObjectList;
	/// <summary>
	/// Effects currently showing; Update hides and removes each one once its progressTime reaches
	/// its limit.
	/// </summary>
	private List<EffectData> _effectList;
	private EffectSaveData[] _imageAry = new EffectSaveData[]{};
	private GameObject _goTapIcon;
	private GameObject _anchorParent;
	private Dictionary<InGameConst.Position, FlgData> _flgList;
	private string _stageName = string.Empty;
	/// <summary>
	/// Created by the Execute button. init and Update both call into it, so init must not run
	/// before it exists and reports isAdd.
	/// </summary>
	private StageAnimationManager _saManager;
	/// <summary>
	/// Per lane, the wait-type icon that auto-touch last judged, or null. While it is set,
	/// auto-touch aims at the lane's second icon.
	/// </summary>
	private Dictionary<InGameConst.Position, MoveData> _testDic;

	public float m_updateInterval = 1f;
	private float m_accumulated;
	private float m_timeUntilNextInterval;
	private int m_numFrames;
	private GameObject texta;

	void Start()
	{
		// GUI skin for the selection grids, assigned inside OnGUI before the grids are drawn.
		skin = Resources.Load<UnityEngine.GUISkin>("Documents/InGame/offline/CustomSkin");

		// Resolved against the process working directory, so the file lists come from the
		// project's Assets folder on disk rather than from loaded resources.
		string w = Directory.GetCurrentDirectory() + "/Assets/iChu/Resources/Documents/InGame/offline";

		string[] tFiles = Directory.GetFiles(w +"/score", "*.bytes");
		Array.Resize(ref _listScore, tFiles.Length);
		for(int i = 0;i < tFiles.Length;++i){
			var tList = Path.GetFileName(tFiles[i]);
			// Strips the 6-character ".bytes" extension, so "song01.bytes" is listed as "song01".
			_listScore[i] = tList.Substring(0,tList.Length - 6);
		}
		_listDanceDic = new Dictionary<int, string[]>();
		string[] tFilesDance = Directory.GetFiles(w + "/dance", "*.bytes");
		// Two passes: j = 0 collects names containing "E.bytes" and j = 1 those containing
		// "O.bytes". Each match has the suffix cut off, so "dance01E.bytes" becomes "dance01"
		// under key 0.
		for(int j = 0;j <= 1;++j){
			string a = _kDanceKeyEven;
			if(j == 1) a = _kDanceKeyOdd;
			string b = a + ".bytes";
			var tList = new List<string>();
			for(int i = 0;i < tFilesDance.Length;++i){
				var tList1 = Path.GetFileName(tFilesDance[i]);
				if(tList1.IndexOf(b) >= 0) tList.Add(tList1.Substring(0,tList1.Length - b.Length));
			}
			_listDanceDic.Add(j, tList.ToArray());
		}
		// Flat list of every dance file name with only the extension removed.
		Array.Resize(ref _listDance, tFilesDance.Length);
		for(int i = 0;i < tFilesDance.Length;++i){
			var tList = Path.GetFileName(tFilesDance[i]);
			_listDance[i] = tList.Substring(0,tList.Length - 6);
		}

		_savePath = Application.persistentDataPath + "/perf.save";
		if(File.Exists(_savePath)){
			FileStream fsc = null;
			BinaryReader br = null;
			try{
				fsc = new FileStream(_savePath, FileMode.Open,FileAccess.Read);
				br = new BinaryReader(fsc);
				// The start time is stored as a decimal and is kept as text so that the GUI field
				// can show it again.
				text = br.ReadDecimal().ToString();
				// The read order must match the write order in OnGUI: _selc, _selg, _sels, _seld,
				// _selt, _seltg. If the read fails part way, the fields keep whatever had been
				// read so far.
				_selc = br.ReadInt32();_selg = br.ReadInt32();_sels = br.ReadInt32();_seld = br.ReadInt32();_selt = br.ReadInt32();_seltg = br.ReadBoolean();
			}catch{
			}finally{
				if(br != null)br.Close();
				if(fsc != null)fsc.Close();
			}
		}
 
		//ステージ一覧
		_listStage = new List<string>();
		// Stage ids. _selt indexes this list and Execute loads "Stage" + id.
		_listStage.Add("010");
		_listStage.Add("011");
		_listStage.Add("012");
		_listStage.Add("020");
		_listStage.Add("021");
		_listStage.Add("022");
		_listStage.Add("030");
		_listStage.Add("031");
		_listStage.Add("032");
		_listStage.Add("040");
		_listStage.Add("041");
		_listStage.Add("042");
		_listStage.Add("050");
		_listStage.Add("051");
		_listStage.Add("052");
		_listStage.Add("060");
		_listStage.Add("061");
		_listStage.Add("062");

		_listStage.Add("070");

		// Restores normal speed because pausing sets timeScale to 0, and Reset reloads this scene.
		Time.timeScale = 1f;
		GameObject.Find(_kCutinPath).SetActive(false);
		_read = false;
	}
	
	/// <summary>
	/// One-shot setup run from OnGUI after Execute, once the stage manager is ready. The order
	/// matters: the score must decode first, lane geometry must be read while the circle lines are
	/// still active, and icons need the sprite table, the lanes and the pools.
	/// </summary>
	private void init(){
		//Common 設定読み込み
		DataManager.optionLoad();

		//セーブデータディレクトリ設定
		_directory = "score";

		// Character count is _selc + 1. For example, _selc 3 means 4 characters, (3 + 1) % 2 = 0
		// and the E key; _selc 2 means 3 characters and the O key.
		int tDanceKey = (_selc + 1) % 2;
		//キャラ用ダンスキー取得
		switch(tDanceKey){
			case 0:{
				_charPositionKey = _kDanceKeyEven;
				break;
			}
			case 1:{
				_charPositionKey = _kDanceKeyOdd;
				break;
			}
		}

		// The indices come straight from the GUI grids; _listCue was filled from the debug cue
		// sheet in OnGUI.
		_scoreFile = _listScore[_sels];
		_danceFileName = _listDanceDic[tDanceKey][_seld];
		_cueName = _listCue[_selg];
		_charCount = Int32.Parse(_listChar[_selc]);

		string nDirectory = Application.persistentDataPath + "/" + _directory;
		string nPath = nDirectory + "/" + _kTapIconFile + ".png";
		string nFileName = nDirectory + "/" + _scoreFile;
		string nDanceFileName = Application.persistentDataPath + "/dance";
		
		if(Directory.Exists(nDirectory) == false){
			Directory.CreateDirectory(nDirectory);
		}
		if(Directory.Exists(nDanceFileName) == false){
			Directory.CreateDirectory(nDanceFileName);
		}

		// Overwrites the persistent copies with the bundled resources. TextAsset resources are
		// named without their ".bytes" extension.
		if(_offline){
			FileStream fs = null;
			BinaryWriter bw = null;
			//スコアファイル書き出し
			var tas = UnityEngine.Resources.Load<TextAsset>("Documents/InGame/offline/score/" + _scoreFile);
			fs = new FileStream(nFileName, FileMode.Create,FileAccess.Write);
			bw = new BinaryWriter(fs);
			bw.Write(tas.bytes);
			bw.Flush();
			bw.Close();
			fs.Close();
			//TapIconファイル書き出し
			tas = UnityEngine.Resources.Load<TextAsset>("Documents/InGame/offline/TapIcon");
			fs = new FileStream(nPath, FileMode.Create,FileAccess.Write);
			bw = new BinaryWriter(fs);
			bw.Write(tas.bytes);
			bw.Flush();
			bw.Close();
			fs.Close();
			//ダンスデータ書き出し
			tas = UnityEngine.Resources.Load<TextAsset>("Documents/InGame/offline/dance/"+_danceFileName + _charPositionKey);
			fs = new FileStream(nDanceFileName + "/"+_danceFileName + _charPositionKey+".ia", FileMode.Create,FileAccess.Write);
			bw = new BinaryWriter(fs);
			bw.Write(tas.bytes);
			bw.Flush();
			bw.Close();
			fs.Close();

			if(bw != null)bw.Close();
			if(fs != null)fs.Close();
		}

		//データ読み込み
		FileStream tFs = null;
		BinaryReader tBr = null;
		StreamReader sr = null;
		MemoryStream stream = null;
		tFs = new FileStream(nFileName, FileMode.Open,FileAccess.Read);
		tBr = new BinaryReader(tFs);
		Boolean tLoadOk = false;
		//スコア生成
		iChuCryptogram iCrypt = new iChuCryptogram();
		//データ読み込み
		stream = new MemoryStream(iCrypt.decryptBin(tFs));
		tBr = new BinaryReader(stream);
		//暗号化ファイル判定
		if(ByteToStr(tBr.ReadBytes(_kFileHeaderOutput.Length)) == _kFileHeaderOutput && ByteToStr(tBr.ReadBytes("data".Length)) == "data") {
			_stime = tBr.ReadSingle();
			_allDelay = tBr.ReadSingle();
			_maxScore = tBr.ReadInt32();
			tLoadOk = true;
		}
		if(!tLoadOk){
			return;
		}


		//アンカー取得
		_anchorParent = GameObject.Find(_kCenterPath);
		// Temporary child used only to measure the anchor scale for convPoint; it is destroyed
		// straight after.
		GameObject tObj = new GameObject();
		tObj.transform.parent = _anchorParent.transform;
		_kRivision = tObj.transform.localScale.x;
		UnityEngine.Object.Destroy(tObj);

	//ライン用計算
		_linePosition = new Dictionary<InGameConst.Position, LineData>(); {
		for(int j = 0;j < 4;++j){
			InGameConst.Position nIndex = (InGameConst.Position) j;
			string nTarget = string.Empty;
			string nCircle = string.Empty;
			float nC = 0;
			float nDegree = 0;
			switch(nIndex){
				case InGameConst.Position.kLeftIn:{
					nTarget   = "02";
					nCircle   = "02";
					// Math.Atan only returns angles between -90 and 90 degrees, and the left
					// targets lie left of the circle center, so 180 is added to reach the real
					// angle.
					nC = 180;
					nDegree = _kStartInDegree;
					break;
				}
				case InGameConst.Position.kLeftOut:{
					nTarget   = "01";
					nCircle   = "01";
					nC = 180;
					nDegree = _kStartOutDegree;
					break;
				}
				case InGameConst.Position.kRightIn:{
					nTarget   = "03";
					nCircle   = "02";
					nDegree = _kStartInDegree;
					break;
				}
				case InGameConst.Position.kRightOut:{
					nTarget   = "04";
					nCircle   = "01";
					nDegree = 65;
					break;
				}
			}
			LineData lineData = new LineData();
			
			GameObject nTargetObj = GameObject.Find(_kCenterPath + "/" + _kTapArea + nTarget);
			GameObject nCircleObj = GameObject.Find(_kCenterPath + "/" + _kCircleLine + nCircle);
			
			// Circle center offset and radius in collider-local units; they are scaled with
			// convPoint only when world positions are built.
			Vector2 tt = nCircleObj.transform.GetComponent<CircleCollider2D>().offset;
			float tr = nCircleObj.GetComponent<CircleCollider2D>().radius;
			
			// Start point on the circle at nDegree. For example, radius 100 at 90 degrees gives
			// (0, 100).
			float nX = (float) ((double) tr * Math.Cos((Math.PI / 180) * nDegree));
			float nY = (float) ((double) tr * Math.Sin((Math.PI / 180) * nDegree));
			

			lineData.radius = tr;
			lineData.start = new Vector3(convPoint(nX + tt.x),convPoint(nY + tt.y),0);
			Vector3 nTargetPos = nTargetObj.transform.position;
			float nA = (float) (Math.Atan(((nTargetPos.y - convPoint(tt.y)) / (nTargetPos.x - convPoint(tt.x)))) * (180 / Math.PI)) + nC;
			lineData.degree = nDegree;
			// Angular speed in degrees per second that carries an icon from its start angle to the
			// target angle in exactly _stime seconds. For example, going from 90 to 150 with
			// _stime 2 gives 30 degrees per second.
			lineData.degreePlus = (nA - nDegree) / _stime;
			lineData.circleVec = new Vector3(convPoint(tt.x),convPoint(tt.y),0);
			lineData.end = nTargetObj.transform.position.normalized;
			// Update snaps a waiting icon onto this collider's position once the icon has
			// travelled the full travel time.
			lineData.collider = nTargetObj.GetComponent<BoxCollider2D>();
			_linePosition.Add(nIndex,lineData);
		}
 		}
		//楽曲解析
		_progressList = new List<float>();
		_progressObject = new Dictionary<float, List<ObjectData>>();

		InGameConst.Position[] tPosition = new InGameConst.Position[] {InGameConst.Position.kLeftIn,InGameConst.Position.kLeftOut,InGameConst.Position.kRightIn,InGameConst.Position.kRightOut};
		_moveList = new Dictionary<InGameConst.Position, List<MoveData>>();
		_judgeList = new Dictionary<InGameConst.Position, List<JugdeData>>();
		_flgList = new Dictionary<InGameConst.Position, FlgData>();
		for(int i1 = 0;i1 < tPosition.Length;++i1){
			InGameConst.Position nTarget = tPosition[i1];
			_moveList.Add(nTarget, new List<MoveData>());
			_judgeList.Add(nTarget, new List<JugdeData>());
			_flgList.Add(nTarget, new FlgData());
		}
		// Reads every remaining note record and fills _progressList and _progressObject.
		SetScore(ref tBr);
		Array.Resize(ref _imageAry, _kMaxCharacter);
		//キャラアイコンデータ
		TextAsset xmlLoad = (TextAsset) TextAsset.Instantiate(Resources.Load("Documents/InGame/xml/TapIconXmlPef",typeof(TextAsset)));
		XmlDocument tXml = new XmlDocument();
		tXml.LoadXml(xmlLoad.text);
		FileStream tFs2 = new FileStream(nPath, FileMode.Open,FileAccess.Read);
		BinaryReader tBr2 = new BinaryReader(tFs2);
		byte[] tBuf = tBr2.ReadBytes((int) tBr2.BaseStream.Length);
		tBr2.Close();
		// LoadImage replaces the 512x512 placeholder with the PNG's own size.
		Texture2D texture = new Texture2D(_kTextureSize,_kTextureSize);
		texture.LoadImage(tBuf);
		XmlNodeList sprites = tXml.GetElementsByTagName("img");
		Dictionary<string, Sprite> tSpriteList = new Dictionary<string, Sprite>();
		for (int i = 0; i < sprites.Count; i++) {
			XmlNode spriteNode = sprites.Item(i);
			string n = spriteNode["name"].InnerText;
			int l = int.Parse(spriteNode["left"].InnerText);
			int t = int.Parse(spriteNode["top"].InnerText);
			int w = int.Parse(spriteNode["width"].InnerText);
			int h = int.Parse(spriteNode["height"].InnerText);
			float ww = w/2f;
			float hh = h/2f;
			tSpriteList.Add(n,Sprite.Create(texture,new Rect(l,t,w,h),new Vector2(ww,hh)));
		}
		// Builds six entries from Chr01 to Chr06. element1 is fixed at 1, so every entry uses
		// Frame01, Frame11 and element 1.
		for(int n = 1;n <= _imageAry.Length;++n){
			int id = n - 1;
			_imageAry[id] = new EffectSaveData();
			_imageAry[id].character = tSpriteList["Chr" + n.ToString("00")];
			string tp1 = string.Empty;
			string tp2 = string.Empty;
			int element1 = 1;
			switch (element1)
			{
				case 3: tp1 = "03"; tp2 = "13"; break;
				case 2: tp1 = "02"; tp2 = "12"; break;
				case 1: tp1 = "01"; tp2 = "11"; break;
			}
			_imageAry[id].frame = tSpriteList["Frame" + tp1];
			_imageAry[id].characterSynchro = tSpriteList["Frame" + tp2];
			_imageAry[id].element = element1;
		}
		if(tBr != null)tBr.Close();
		if(sr != null)sr.Close();
		if(tFs != null)tFs.Close();

		_goTapIcon = GameObject.Find(_kCenterPath + "/" + _kTapIcon);
		_3DCamera = GameObject.Find(_k3DCameraPath);
		// Miss threshold: 20% beyond the travel time.
		_deleteTime = _stime + 0.2f * _stime;
		_judgeOriginal = new Dictionary<InGameConst.Position, GameObject>();
		for(int i = 0;i < 4;++i){
			string tInt = ((i % 4) + 1).ToString("00");
			InGameConst.Position nKey = (InGameConst.Position) (i % 4);
			// Grade anchors named like Ctrl_Grade01_Pos to Ctrl_Grade04_Pos, mapped to lanes 0 to
			// 3.
			_judgeOriginal.Add(nKey, GameObject.Find(_kCenterPath + "/" + _kGrade + tInt + "_Pos"));
		}

		_judgeSpriteName = new Dictionary<InGameConst.Judge, string>();
		for(int i = 0;i < Enum.GetNames(typeof(InGameConst.Judge)).Length;++i){
			_judgeSpriteName.Add((InGameConst.Judge) i, _kSpriteNameGrade + i.ToString());
		}
		float[] tCalcF = {
			_jugdeRange
			,_jugdeRangeBad
			,_jugdeRangeGood
			,_jugdeRangeGreat
			,_jugdeRangePerfect
		};
		// Rescales all five windows in place; the switch writes each result back to the field it
		// came from.
		for(int i = 0;i < tCalcF.Length;++i){
			float tX = calcDiffCalc(tCalcF[i]);
			switch(i){
				case 0:{
					_jugdeRange 		= tX;
					break;
				}
				case 1:{
					_jugdeRangeBad 	= tX;
					break;
				}
				case 2:{
					_jugdeRangeGood 	= tX;
					break;
				}
				case 3:{
					_jugdeRangeGreat 	= tX;
					break;
				}
				case 4:{
					_jugdeRangePerfect= tX;
					break;
				}
			}
		}
		
		//コンボ用
		_uiCombo = GameObject.Find(_kCenterPath + "/" + _kComboPath);

		for(int i = 1;i <= 2;++i){
			// The circle lines are hidden only after their colliders were read for lane geometry.
			GameObject.Find(_kCircleLine + i.ToString("00")).SetActive(false);
		}
		// The template is inactive, so every clone made from it starts inactive until Update
		// activates it at its spawn time.
		_goTapIcon.SetActive(false);

		Dictionary<int, int> tKeyCharList = new Dictionary<int, int>(); {
			tKeyCharList.Add(1, 0);
			tKeyCharList.Add(2, 0);
			tKeyCharList.Add(3, 0);
		}
		Dictionary<int, string> tCharList = new Dictionary<int, string>();
		// Picks stage slots centered among six. E with 4 characters uses slots 02 to 05; O with 1
		// character falls to the else branch and uses 03. E only ever sees even counts because the
		// key follows parity.
		switch(_charPositionKey){
			case _kDanceKeyEven:{
				if(_charCount == 6){
					tCharList.Add(1, "01");
					tCharList.Add(2, "02");
					tCharList.Add(3, "03");
					tCharList.Add(4, "04");
					tCharList.Add(5, "05");
					tCharList.Add(6, "06");
				}else if(_charCount == 4){
					tCharList.Add(1, "02");
					tCharList.Add(2, "03");
					tCharList.Add(3, "04");
					tCharList.Add(4, "05");
				}else if(_charCount == 2){
					tCharList.Add(1, "03");
					tCharList.Add(2, "04");
				}
				break;
			}
			case _kDanceKeyOdd:{
				if(_charCount == 5){
					tCharList.Add(1, "01");
					tCharList.Add(2, "02");
					tCharList.Add(3, "03");
					tCharList.Add(4, "04");
					tCharList.Add(5, "05");
				}else if(_charCount == 3){
					tCharList.Add(1, "02");
					tCharList.Add(2, "03");
					tCharList.Add(3, "04");
				}else{
					tCharList.Add(1, "03");
				}
				break;
			}
		}


		//SS
		Material _mat = Resources.Load<Material>("Data/ChrSd/Sources/Materials/SdChr");
		for(int i = 1;i <= _charCount;++i){
			// Each character gets its own material copy so that its texture doesn't change the
			// shared material.
			Material _tMaterial = new Material(_mat);
			_tMaterial.mainTexture = Resources.Load<Texture>("Data/ChrSd/Tex/SDChr_" + Util.concatChrId(i, 1));
			GameObject tMotionSd = (GameObject) GameObject.Instantiate(Resources.Load("Data/ChrSd/" + _kSDCharName));
			tMotionSd.name = _kSDCharNameCopy;
			GameObject nParent = GameObject.Find(_saManager.stagePath.linkChrPath + _charPositionKey + tCharList[i]);
			tMotionSd.transform.parent = nParent.transform;
			tMotionSd.transform.localPosition = new Vector3(0,0,0);
			tMotionSd.transform.localScale = new Vector3(1,1,1);
			tMotionSd.transform.FindChild("Ctrl_Move/Ctrl_Action/Pose1").gameObject.GetComponent<MeshRenderer>().material = _tMaterial;
			tMotionSd.transform.FindChild("Ctrl_Move/Ctrl_Action/Pose2").gameObject.GetComponent<MeshRenderer>().material = _tMaterial;
			tMotionSd.transform.FindChild("Ctrl_Move/Ctrl_Action/Pose3").gameObject.GetComponent<MeshRenderer>().material = _tMaterial;
			tMotionSd.transform.FindChild("Ctrl_Move/Ctrl_Action/Pose4").gameObject.GetComponent<MeshRenderer>().material = _tMaterial;
			
			// Duplicates the whole slot, SD character included, under the 3D link and names the
			// copy after the source slot's instance id.
			GameObject nMonitorClone = UnityEngine.Object.Instantiate(nParent) as GameObject;
			nMonitorClone.transform.parent = GameObject.Find(_saManager.stagePath.link3DPath).transform;
			nMonitorClone.transform.localPosition = new Vector3(nParent.transform.localPosition.x,nParent.transform.localPosition.y + 10000000 , nParent.transform.localPosition.y);//yはチェンジの境目になる
			nMonitorClone.transform.localScale = new Vector3(1,1,1);
			nMonitorClone.name = nParent.GetInstanceID().ToString();
		}
		_performanceEventClass = new AnimatorPerformanceEvent();
		// Hands over the dance file written or found above; the remaining properties use the same
		// parity key and the copies' name.
		_saManager.setAnimation(nDanceFileName + "/" + _danceFileName + _charPositionKey + ".ia");
		_saManager.dancePath = _charPositionKey;
		_saManager.danceKey = _charPositionKey;
		_saManager.sdName = _kSDCharNameCopy;
		_saManager.kissPath = string.Empty;
		_saManager.eventClassInit();
		//ゲームクラス
		_moveDatatList = new Dictionary<float, List<MoveData>>();
		_judgeObjectList = new List<GameObject>();

		//タップアイコン配置

		GameObject nRoot = GameObject.Find(_kRootName);
		//エフェクト
		List<GameObject> nTargetList = new List<GameObject>();
		_effectObjectList = new Dictionary<int, EffectData>();
		_effectList = new List<EffectData>();

		for(int i = 0;i < tPosition.Length;++i){
			nTargetList.Add(GameObject.Find(_kEffectPath + (i + 1).ToString("00")));
		}
		//キャラ配置
		foreach(KeyValuePair<float, List<ObjectData>> obj in _progressObject){

			// n stays 0, so every icon uses the first _imageAry entry.
			int n = 0;
			int iMax = obj.Value.Count;
			for(int i = 0;i < iMax;++i){
				//生成
				GameObject nTemplate = GameObject.Instantiate(_goTapIcon) as GameObject;
				nTemplate.transform.parent = nRoot.transform;

				var nKey = obj.Key;
				// A note is synchro when more than one note shares its spawn time; it then uses
				// the synchro frame sprite.
				bool nSynchro = (_progressObject[nKey].Count <= 1) ? false : true;	
				var nValue = obj.Value[i];
				
				MoveData nMoveData = new MoveData();
				GameObject baseObj = nTemplate;

				GameObject child_frame = baseObj.transform.FindChild("Frame").gameObject;
				GameObject child_chr = baseObj.transform.FindChild("Chr").gameObject;
				baseObj.transform.localScale = new Vector3(convPoint(1),convPoint(1),convPoint(1));

				UI2DSprite sprite_icon = child_frame.GetComponent<UI2DSprite>();
				sprite_icon.depth = _kIconDepth--;
				Sprite sprite_image = _imageAry[n].frame;
				bool nSynchroFalg = false;
				if(nSynchro){
					sprite_image = _imageAry[n].characterSynchro;
					// Synchro icons on the right lanes (2 and 3) also get their frame rotated.
					if(nValue.position == 2 || nValue.position == 3){
						nSynchroFalg = true;
					}
				}
				sprite_icon.sprite2D = sprite_image;
				if(nSynchroFalg){
					sprite_icon.transform.localRotation = new Quaternion(0,0,180,0);
				}

				UI2DSprite sprite_chr = child_chr.GetComponent<UI2DSprite>();
				sprite_chr.depth = _kIconDepth--;
				sprite_chr.sprite2D = _imageAry[n].character;
	
				nTemplate.transform.parent = _anchorParent.transform;
				// Every icon starts at its lane's arc start point with z forced to 0.
				nTemplate.transform.position = _linePosition[(InGameConst.Position) nValue.position].start;
				nTemplate.transform.position = new Vector3(nTemplate.transform.position.x,nTemplate.transform.position.y,0f);
				nMoveData.obj = nTemplate;
				nMoveData.position = nValue.position;
				nMoveData.type = nValue.type;
				nMoveData.degree = _linePosition[(InGameConst.Position) nValue.position].degree;
				nMoveData.synchro = nSynchro;
				if(!_moveDatatList.ContainsKey(nKey)){
					_moveDatatList.Add(nKey, new List<MoveData>());
				}
				List<MoveData> tList = _moveDatatList[nKey];
				tList.Add(nMoveData);
				_moveDatatList[nKey] = tList;

				EffectData nEffectData = new EffectData();
				string nEid = string.Empty;
				switch(_imageAry[n].element){
					case 3:{
						nEid= "B";
						break;
					}
					case 2:{
						nEid = "Y";
						break;
					}
					case 1:{
						nEid = "R";
						break;
					}
				}

				string nEffectPath = "InGame_TouchEf01" + nEid;
				GameObject nEffect = (GameObject) GameObject.Instantiate(Resources.Load("Data/Effect/InGame/" + nEffectPath));
				// The effect is parented to the lane's Link_TapEff anchor (01 to 04), chosen by
				// the icon's lane index.
				GameObject _tTarget = nTargetList[nMoveData.position];
				nEffect.transform.parent = _tTarget.transform;
				nEffect.transform.localPosition = new Vector3(1,1,1);
				nEffect.transform.localScale = new Vector3(1,1,1);
				nEffect.SetActive(false);
				nEffectData.obj = nEffect;
				// InputJudge finds this effect again through the judged icon's instance id.
				_effectObjectList.Add(nMoveData.obj.GetInstanceID(),nEffectData);
				

				// One grade object is pooled per icon, cloned from the lane-0 anchor;
				// setGradeObject moves it to the right lane when it is used.
				nTemplate = GameObject.Instantiate(_judgeOriginal[InGameConst.Position.kLeftIn]) as GameObject;
				nTemplate.transform.parent = nRoot.transform;
				nTemplate.SetActive(false);
				_judgeObjectList.Add(nTemplate);

			}
		}
		//カットイン
		int CutinVarSum = 3;
		Texture[] cutinTex  = new Texture[]{};
		UIAtlas[] CutinTexAtlas      = new UIAtlas[]{};
		Array.Resize(ref cutinTex, CutinVarSum);
		Array.Resize(ref CutinTexAtlas, CutinVarSum);
		Dictionary<int,int> tCutinList = new Dictionary<int, int>();
		for(int i = 1;i <= CutinVarSum;++i) {
			cutinTex[i - 1]        = Resources.Load<Texture>("Data/Chr/Chr020_00" + i.ToString() + "_001");
			CutinTexAtlas[i - 1]   = Resources.Load<UIAtlas>("Data/Chr/Chr021_00" + i.ToString() + "_001");
			tCutinList.Add(i, i);
		}

		Dictionary<ConstManager.SkillCategory, Texture> selectCutin = new Dictionary<ConstManager.SkillCategory, Texture>();
		string nBase = "Data/UI/InGame/Cutin/Tex";
		selectCutin.Add(ConstManager.SkillCategory.kScoreUp, Resources.Load<Texture>(nBase + "/Cutin01"));
		selectCutin.Add(ConstManager.SkillCategory.kRange, Resources.Load<Texture>(nBase + "/Cutin01_02Green"));
		selectCutin.Add(ConstManager.SkillCategory.kToughness, Resources.Load<Texture>(nBase + "/Cutin01_03Blue"));
		var nCutinChrPath = _saManager.stagePath.linkMonitorPath + "/Monitor_Cutin_Chr01";
		GameObject.Find(nCutinChrPath).SetActive(false);
		// The monitor animation name is built from the cue name, so a cue name that doesn't parse
		// as an integer throws here.
		GameObject.Find(_saManager.stagePath.linkMonitorPath + "/Monitor_Chr01").GetComponent<Animator>().Play("Monitor_Chr01_" + Util.padInt2Str(Int32.Parse(_cueName),2));
			// No lane starts with a remembered wait icon.
			_testDic = new Dictionary<InGameConst.Position, MoveData>();
			_testDic.Add(InGameConst.Position.kLeftIn, null);
			_testDic.Add(InGameConst.Position.kLeftOut, null);
			_testDic.Add(InGameConst.Position.kRightIn, null);
			_testDic.Add(InGameConst.Position.kRightOut, null);
	}

	void OnGUI()
	{
		// After Execute, this branch waits frame by frame until the stage manager reports isAdd.
		// It then runs init once, switches to play mode and takes the start offset from the text.
		if(_read){
			if(_saManager.isAdd == false)return;
			init();
			UnityEngine.Debug.Log("ok");
			_gui = true;
			if(text != string.Empty)_seek = float.Parse(text);
			_read = false;
			return;
		}
		if (SoundManager.instance == null)return;
		if (GameObject.Find("Common") == null) return;

		GameObject.Find("Common").GetComponent<AllocMem>().show = false;
		
		if (!_first)
		{
			_first = true;
		}
		// The cue list is loaded once from the "ingame_debug" sheet; this same sheet object is
		// later played in Update.
		if (_listCue.Length < 1){
			_cuesheet = SoundManager.addCueList("ingame_debug", false, null, 0);
			_listCue = _cuesheet.getCueName;
			List<int> tList = new List<int>();
			//配列を調整
			String[] tmp2 = new string[_listCue.Length];
			int c = 0;
			for (int i = 0; i < _listCue.Length; i++)
			{
				tmp2[c++] = _listCue[i];
			}
			_listCue = tmp2;
		}
		// In play mode only Reset is shown, and it reloads the whole scene.
		if (_gui)
		{
			if (GUI.Button(_recButton, "リセット"))
			{
				Application.LoadLevel((_kRootName));
			}
		}
		else
		{
			if (GUI.Button(_recButton, "実行"))
			{
				// Execute does nothing while the cue, dance or score list is empty, since init
				// indexes all three.
				if(_listCue.Length == 0 || _listDanceDic[(_selc + 1) % 2].Length == 0 || _listScore.Length == 0)return;
				UnityEngine.Object.Destroy(_obj);

				FileStream tFs = null;
				BinaryWriter bw = null;
				// Written in the same order Start reads back; an empty start time is saved as 0.
				tFs = new FileStream(_savePath, FileMode.Create,FileAccess.Write);
				bw = new BinaryWriter(tFs);
				bw.Write(Decimal.Parse(text == string.Empty ? "0" : text));
				bw.Write(_selc);bw.Write(_selg);bw.Write(_sels);bw.Write(_seld);bw.Write(_selt);bw.Write(_seltg);
				bw.Flush();
				if(bw != null)bw.Close();
				if(tFs != null)tFs.Close();
				// init is deferred: it runs from a later OnGUI call once the stage manager is
				// ready.
				_read = true;
				
				_stageName = "Stage" + _listStage[_selt];
				_saManager = new StageAnimationManager();
				_saManager.isInGame = true;
				_saManager.isDebug = true;
				_saManager.addStage(_stageName);
			}else{
			// The field allows digits and dots, up to 6 characters. An entry like "1.2.3" passes
			// the regex but fails decimal parsing, so the previous text is restored.
			Regex regex = new Regex(@"^[0-9\.]+$");
			string oldText = text;
			GUI.Label (new Rect(10, 80, 70, 20), "開始時間：");
			Rect r = new Rect (75,80,100,20);
			text = GUI.TextField (r, text, 6);
			if (text != string.Empty){
				var vc = new decimal(0);
				if (!regex.IsMatch(text)){
					text = oldText;
				}else if (!decimal.TryParse(text, out vc)){
					text = oldText;
				}
			}

			GUI.skin = skin;
			//キャラ数 選択
			int nX = _cx + _xp * 0;
			int nY = 120;
			int nOffset = 20;
			GUI.Label(new Rect(nX, nY, 140, 20), "キャラ数");
			_selc = GUI.SelectionGrid(new Rect(nX, nY + nOffset, 140, _listChar.Length * 15), _selc, _listChar, 1);

			//楽曲選択
			nX = _cx + _xp * 1;
			// Clamps a stale or restored index back to 0 when its list has shrunk.
			if(_listCue.Length <= _selg)_selg = 0;
			GUI.Label(new Rect(nX, nY, 140, 20), "楽曲");
			_vec2 = GUI.BeginScrollView(new Rect(nX, nY + nOffset, 155, 200), _vec2, new Rect(0, 0, 0, _listCue.Length * 15));
			_selg = GUI.SelectionGrid(new Rect(0, 0, 140, _listCue.Length * 15), _selg, _listCue, 1);
			GUI.EndScrollView();

			//楽譜選択
			nX = _cx + _xp * 2;
			if(_listScore.Length <= _sels)_sels = 0;
			GUI.Label(new Rect(nX, nY, 140, 20), "楽曲ファイル");
			_vec2s = GUI.BeginScrollView(new Rect(nX, nY + nOffset, 155, 200), _vec2s, new Rect(0, 0, 0, _listScore.Length * 15));
			_sels = GUI.SelectionGrid(new Rect(0, 0, 140, _listScore.Length * 15), _sels, _listScore, 1);
			GUI.EndScrollView();

			//イベントファイル選択
			nX = _cx + _xp * 3;
			// The dance list depends on the current count's parity. Switching between odd and even
			// counts swaps the list and can reset _seld.
			string[] danceList = _listDanceDic[(_selc + 1) % 2];
			if(danceList.Length <= _seld)_seld = 0;
			GUI.Label(new Rect(nX, nY, 140, 20), "イベントファイル");
			_vec2d = GUI.BeginScrollView(new Rect(nX, nY + nOffset, 155, 200), _vec2d, new Rect(0, 0, 0, danceList.Length * 15));
			_seld = GUI.SelectionGrid(new Rect(0, 0, 140, danceList.Length * 15), _seld, danceList, 1);
			GUI.EndScrollView();

			//ステージ選択
			nX = _cx + _xp * 0;
			// The stage picker sits below the character grid: three rows of 15 pixels plus one row
			// per count.
			nY = nY + (_listChar.Length + 3) * 15;
			string[] stageList = _listStage.ToArray();
			GUI.Label(new Rect(nX, nY, 140, 20), "ステージ選択");
			_vec2t = GUI.BeginScrollView(new Rect(nX, nY + nOffset, 155, 200), _vec2t, new Rect(0, 0, 0, stageList.Length * 15));
			_selt = GUI.SelectionGrid(new Rect(0, 0, 140, stageList.Length * 15), _selt, stageList, 1);
			GUI.EndScrollView();
			
			_seltg = GUI.Toggle(new Rect(200, 80, 100, 20), _seltg, "auto touch");

		}

		}
	}
	/// <summary>
	/// Runs only after init. First it waits for the cue to start, then every frame it retires
	/// misses, spawns due icons, handles input or auto-touch, moves icons and fades grades and
	/// effects.
	/// </summary>
	void Update(){
		if(!_gui)return;
		if (_totalTime >= _startTime)
		{
			// Pre-play phase. While the player is stopped, it loads the SE sheet, drops notes
			// before the start offset, starts the stage animation and starts the cue at _seek
			// paused. Once the cue reports Playing, it unpauses the cue and starts the clock.
			if(!_play){
				if (SoundManager.instance != null){
					if(_cuesheet.getPlayerState() == CriAtomExPlayer.Status.Stop){
						_cuesheetSe = SoundManager.addCueList(_kSECueSheetName, true,DataManager.seDataPath(_kSECueSheetName), 0);
					if (_cuesheet == null)return;
						if(_seek != 0){
						while (_progressList.Count > 0)
						{
							// Spawn times at or before the offset are dropped. With _seek 30,
							// times 29.5 and 30 are dropped and 31.2 is kept.
							var key = _progressList[0];
							if (key <= _seek)
							{
								_progressList.RemoveAt(0);
							}
							else
							{
								break;
							}
						}
					}
						_saManager.readFunctionList();
						_saManager.animationInit();
						_playName = _cueName;
						_cuesheet.seekPlay(_playName,_seek);
						_cuesheet.pause(true);
						_playTime = (float) _cuesheet.cueLength(_playName);
					}else if(_cuesheet.getPlayerState() == CriAtomExPlayer.Status.Playing){
						// With no start offset, the stopwatch first times a 2-second wait and is
						// then reset, so the playback clock still starts from 0.
						if(_seek == 0){
							if(!_sw.IsRunning){
								_sw.Start();
								return;
							}
							if(_sw.Elapsed.TotalSeconds >= _kBaseTime){
								_sw.Stop();
								_sw.Reset();
							}else{
								return;
							}
						}
						_cuesheet.pause(false);
						_play = true;
						// Starts from zero, so getTotalSeconds begins at exactly _seek.
						_sw.Start();
					}
				}
			}else{
				// Any non-wait icon that has travelled _deleteTime is a miss: a grade is shown and
				// the icon is hidden and removed. An end icon also takes the lane's head icon with
				// it. Removals are collected first and applied after the scan.
				try{
					//削除
					foreach (KeyValuePair<InGameConst.Position, List<MoveData>> target in _moveList){
						var list = new List<MoveData>();
						for (int i = 0; i < target.Value.Count; i++){
							MoveData data = target.Value[i];
							GameObject tTargetTemplate = data.obj;
							var position = (InGameConst.Position) data.position;
							if ((data.progressTime) >= _deleteTime && data.type != InGameConst.Type.kWait){
								setGradeObject(position, InGameConst.Judge.kMiss);
								FlgData tFlg = _flgList[position];
								tFlg.over = false;
								if(data.type == InGameConst.Type.kEnd){
									target.Value[0].obj.SetActive(false);
									list.Add(target.Value[0]);
									if(!tFlg.beginPush)judgeCount(InGameConst.Judge.kMiss);
								}
								_flgList[position] = tFlg;
								tTargetTemplate.SetActive(false);
								list.Add(data);
								judgeCount(InGameConst.Judge.kMiss);
							}
						}
						for (int i = 0; i < list.Count; i++){
							_moveList[target.Key].Remove(list[i]);
						}
					}
				}catch(Exception e){
					log("delete" + e.StackTrace);
				}

			// Only the front spawn time is handled per frame, so two times that pass in the same
			// frame spawn one frame apart.
			float nP = 0;
				try{
					//生成
					if (_progressList.Count > 0)
					{
						nP = _progressList[0];
						if (getTotalSeconds() >= nP)
						{
							_progressList.RemoveAt(0);
							for (int i = 0; i < _moveDatatList[nP].Count; i++)
							{
								MoveData tMData = _moveDatatList[nP][i];
								//判定なし
								if(tMData.type == InGameConst.Type.kEnd){
									if(!_flgList[(InGameConst.Position) tMData.position].createEnd || _moveList[(InGameConst.Position) tMData.position].Count < 1){
										FlgData tFlg = _flgList[(InGameConst.Position) tMData.position];
										tFlg.createEnd = true;
										_flgList[(InGameConst.Position) tMData.position] = tFlg;
										continue;
									}
								}
								var l = _moveList[(InGameConst.Position) tMData.position];
								tMData.obj.SetActive(true);
								// Spawn time; an icon's angle and progress are measured from it.
								tMData. times = nP;
								if(tMData.type == InGameConst.Type.kEnd){
									GameObject tMTarget = _moveList[(InGameConst.Position) tMData.position][0].obj;
									var tChild = tMTarget.transform.FindChild("Frame").gameObject;
									var tMyChild = tMData.obj.transform.FindChild("Frame").gameObject;
									var tMyChar = tMData.obj.transform.FindChild("Chr").gameObject;
									UI2DSprite tSpChild = tMyChild.GetComponent<UI2DSprite>();
									UI2DSprite tSpChar = tMyChar.GetComponent<UI2DSprite>();
									// The end icon draws above the lane's head icon: frame at the
									// head's depth + 2, character at + 3.
									tSpChild.depth = tChild.GetComponent<UI2DSprite>().depth + 2;
									tSpChar.depth = tSpChild.depth + 1;
								}
								l.Add(tMData);
								_moveList[(InGameConst.Position) tMData.position] = l;
								if(tMData.type == InGameConst.Type.kWait){
									FlgData tFlgD = _flgList[(InGameConst.Position) tMData.position];
									tFlgD.createEnd = true;
									_flgList[(InGameConst.Position) tMData.position] = tFlgD;
								}
							}
						}
					}
				}catch(Exception e){
					log("create:" + e.Message + ", time -> " + nP.ToString());
					log("create:" + e.StackTrace);
				}
				//インプット
					if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
				{
					try{
					// A mouse click counts as one touch; for real touches, only those in the Began
					// phase are handled.
					int nCount = Input.touchCount <= 0 ? 1 : Input.touchCount;
					for (int i = 0; i < nCount; i++)
					{
						if (Input.touchCount > 0 && Input.GetTouch(i).phase != TouchPhase.Began) continue;
						Vector3 nTapPos = Input.touchCount <= 0 ? Input.mousePosition : (Vector3)Input.GetTouch (i).position;
						Vector3 wp = Camera.main.ScreenToWorldPoint(nTapPos);
						
						var nType = Physics2D.OverlapPoint(wp);
						if (nType != null)
						{
							var name = nType.GetType().Name;
							if (name == "CircleCollider2D")
							{
								var nC = (CircleCollider2D)nType;
								if (nC){
								}
							}
							else if (name == "BoxCollider2D")
							{
								var nB = (BoxCollider2D)nType;
								if (nB != null)
								{
									
									// The pause button toggles pause. A hit on any other box
									// collider ends the scene.
									if (nB.gameObject.name == "Btn_Pause2D"){
										if(!_pause){
											inGamePause();
										}else{
											inGameReStart();
										}
										
										return;
									}
									SceneControlManager.endSceneIs(_kSecenName).gotoNextScene();
									return;
								}
							}
						}
					}
					}catch(Exception e){
						log("Input :" + e.Message);
						log("Input :" + e.StackTrace);
					}
				}

				// While paused the stopwatch is stopped, so nothing after this point runs or
				// advances.
				if(_pause){
					return;
				}

				// Auto touch judges each lane's head icon once it has travelled the full travel
				// time. After a wait icon is judged, it stays remembered and the lane's second
				// icon (its end) is judged next. A lane whose only icon is the remembered wait is
				// skipped.
				if(_seltg){
					var end_flg = false;

					foreach (KeyValuePair<InGameConst.Position, List<MoveData>> target in _moveList){
						if(target.Value.Count > 0){
							MoveData tDat = target.Value[0];
							bool tEnd = false;
							if(_testDic[target.Key] != null){
								if(target.Value.Count > 1){
									tDat = target.Value[1];
									tEnd = true;
								}else{
									continue;
								}
							}
							if(tDat.progressTime >= _stime){
								InputJudge((InGameConst.Position) target.Key, tEnd,ref end_flg);
								if(tDat.type == InGameConst.Type.kWait){
									_testDic[target.Key] = tDat;
								}else{
									_testDic[target.Key] = null;
								}
							}
						}
					}
				}

				//移動
				foreach (KeyValuePair<InGameConst.Position, List<MoveData>> target in _moveList){
					for (int i = 0; i < target.Value.Count; i++){
						MoveData data = target.Value[i];
						GameObject tTargetTemplate = data.obj;
						var position = (InGameConst.Position) data.position;
						var lp = _linePosition[position];
						// A wait icon that has arrived is held on its target. Every other icon
						// follows its arc at angle = start + speed * time since spawn; for
						// example, 90 + 30 * 1 s = 120 degrees.
						if ((data.progressTime) >= _stime && data.type == InGameConst.Type.kWait){
							//次が判定
							tTargetTemplate.transform.position = new Vector3(lp.collider.transform.position.x, lp.collider.transform.position.y, tTargetTemplate.transform.position.z);
							data.waitOver = true;
						}else{
							float x = 0;
							float y = 0;

							calcCircleXY(ref x, ref y, lp.radius, (float) data.degree + ((float) lp.degreePlus * ((getTotalSeconds() - (float) data.times))));
							tTargetTemplate.transform.position = new Vector3(lp.circleVec.x + convPoint(x),lp.circleVec.y + convPoint(y),tTargetTemplate.transform.position.z);
						}
						// Progress is updated after positioning, so the miss and auto-touch checks
						// use the previous frame's value.
						data.progressTime = getTotalSeconds() - (float) data.times;
						target.Value[i] = data;
					}
				}
				//グレード消去
				try{
				foreach(KeyValuePair<InGameConst.Position, List<JugdeData>> obj in _judgeList){
					List<int> nDeleteId = new List<int>();
					for(int i = 0;i < obj.Value.Count;++i){
						JugdeData tJData = obj.Value[i];
						// When its timer passes _kEffectTime, an open grade plays its out
						// animation and restarts the timer. The next time it passes, the grade is
						// marked closed.
						if(tJData.progressTime > 0 && tJData.progressTime >= _kEffectTime){
							if(tJData.isOpen){
								tJData.obj.GetComponent<Animator>().Play(_kAnimationGradeOut);
								tJData.isOpen = false;
								tJData.watchReset();
							}else{
								tJData.isClosed = true;
							}
						}
						tJData.watchStart();
						_judgeList[obj.Key][i] = tJData;
						if(tJData.isClosed){
                            tJData.obj.SetActive(false);
							nDeleteId.Add(i);
						}
					}
					// Removes from the highest index down so the remaining indices stay valid.
					nDeleteId.Sort();
					nDeleteId.Reverse();
					for(int i = 0;i < nDeleteId.Count;++i){
						_judgeList[obj.Key].RemoveAt(nDeleteId[i]);
					}
				}
				}catch(Exception){
				}

				// The stage animation uses the same clock as the icons.
				_saManager.playAnimation(getTotalSeconds());
				//エフェクト
				if(_effectList.Count > 0){
					List<int> _tDelList = new List<int>();
					for(int i = 0;i < _effectList.Count;++i){
						EffectData e1 = _effectList[i];
						if(e1.progressTime >= e1.limit){
							e1.obj.SetActive(false);
							_tDelList.Add(i);
						}else{
							_effectList[i]= e1;
						}
					}
					// The collected indices are in ascending order; reversing them removes from
					// the end first.
					_tDelList.Reverse();
					for(int i = 0;i < _tDelList.Count;++i){
						_effectList.RemoveAt(_tDelList[i]);
					}
				}
			}
		}
		// Accumulates from the first frame in play mode, including during the pre-play wait.
		_totalTime += Time.deltaTime;
	}

	void OnDestroy() {
		_cuesheet = null;
		_cuesheetSe = null;
		_sw.Stop();
	}
	private void gameOver(){
	}

	/// <summary>
	/// Stops the clock and the cue and freezes time. The cue is stopped rather than paused because
	/// restarting seeks it to the clock position.
	/// </summary>
	private void inGamePause(){
		_sw.Stop();
		_cuesheet.stop(_playName);
		_cuesheetSe.pause(true);
		Time.timeScale = 0;
		_pause = true;
	}

	private void inGameReStart(){
		_pause = false;
		Time.timeScale = 1;
		// Resumes the music at the frozen clock time so audio and icons stay aligned.
		_cuesheet.seekPlay(_playName, getTotalSeconds());
		_sw.Start();
		_cuesheetSe.pause(false);
	}

	private string ByteToStr(byte[] chars_)
	{
		// ASCII decoding for comparing the score header bytes.
		return Encoding.GetEncoding("us-ascii").GetString(chars_);
	}

	/// <summary>
	/// Reads records of (lane int, type int, hit time float) until reading past the end throws,
	/// which ends the loop. The SortedDictionary hands them to SetProgress in ascending time order.
	/// </summary>
	private void SetScore(ref BinaryReader br_){
		var nList = new SortedDictionary<float, List<ObjectData>>();
		try{
			while(true){
				var nIndex = (InGameConst.Position) br_.ReadInt32();
				var nType = (InGameConst.Type) br_.ReadInt32();
				var tX = br_.ReadSingle();
				SetList(ref nList, tX, nIndex, nType);
			}
		}catch{
		}
		foreach(KeyValuePair<float, List<ObjectData>> obj in nList){
			for(int i = 0;i < obj.Value.Count;++i){
				SetProgress(obj.Key, (InGameConst.Position) obj.Value[i].position, obj.Value[i].type);
			}
		}
		_progressList.Sort();
	}
	private void SetList(ref SortedDictionary<float, List<ObjectData>> list_, float x_, InGameConst.Position ep_, InGameConst.Type type_)
	{
		// Converts a hit time into a spawn time. For example, hit time 10.0 with delay 0.5 and
		// travel time 2 gives a spawn at 8.5; notes with equal results share one key.
		x_ = x_ + _allDelay - _stime;
		if(!list_.ContainsKey(x_)){
			list_.Add(x_, new List<ObjectData>());
		}
		var tList = list_[x_];
		var tD = new ObjectData();
		tD.position = (int) ep_;
		tD.type  = type_;
		tList.Add(tD);
		list_[x_] = tList;
	}

	/// <summary>
	/// Registers each spawn time once and appends the note to that time's group; the group size
	/// later decides synchro.
	/// </summary>
	private void SetProgress(float fx_, InGameConst.Position position_,InGameConst.Type type_){
		if (!_progressList.Contains(fx_))
		{
			_progressList.Add(fx_);
		}
		var tData = new ObjectData();
		tData.type = type_;
		tData.position = (int) position_;
		var tList = new List<ObjectData>();
		if (!_progressObject.ContainsKey(fx_))
		{
			_progressObject.Add(fx_, tList);
		}
		tList = _progressObject[fx_];
		tList.Add(tData);
		_progressObject[fx_] = tList;
	}

	private float convPoint(float i_){
		return i_ / _kRivision;
	}

	private void calcCircleXY(ref float x_, ref float y_, float radius_, float degree_){
		// Polar to Cartesian in degrees, relative to the circle center. Radius 100 at 180 degrees
		// gives about (-100, 0).
		x_ = (float) (radius_ * Math.Cos((Math.PI / 180) * degree_));
		y_ = (float) (radius_ * Math.Sin((Math.PI / 180) * degree_));
	}

	private UISprite getGradeChild(GameObject obj_){
		return obj_.transform.FindChild(_kGradeChild).gameObject.GetComponent<UISprite>();
	}

	/// <summary>
	/// Takes the first pooled grade object and puts it on the lane's grade anchor. All earlier
	/// grades on that lane are marked closed, so only the newest one stays visible.
	/// </summary>
	private void setGradeObject(InGameConst.Position index_,InGameConst.Judge indexJudge_){
		JugdeData tData = new JugdeData();
		GameObject obj = _judgeObjectList[0];
		_judgeObjectList.RemoveAt(0);
		obj.SetActive(true);
		obj.transform.position = _judgeOriginal[index_].transform.position;
		obj.transform.parent = _anchorParent.transform;
		tData.isOpen = true;
		tData.obj = obj;
		if(_judgeList[index_].Count > 0){
			for(int i = 0;i < _judgeList[index_].Count;++i){
                _judgeList[index_][i].isClosed = true;
			}
		}
		_judgeList[index_].Add(tData);
	}
	//判定半径計算
	private float calcDiffCalc(float f_){
		// Scales a window fraction by half the travel time; with _stime 2 the fraction is
		// unchanged.
		return (_stime / 2) * f_;
	}

	private void initCombo(){
	
	}

	private void judgeCount(InGameConst.Judge index_){
	}

	//シークバーのタイム
	private float getTotalSeconds(){
		// Stopwatch time plus the chosen start offset; this is the one clock for spawning,
		// movement and stage animation.
		var tT = (float) _sw.Elapsed.TotalSeconds;
		return tT + _seek;
	}

	private void log(string str){
		Sys.Log("DebugLog: " + str); 
	}

	/// <summary>
	/// Used by auto touch, and always grades Perfect. With end_ set, it first removes the lane's
	/// held wait icon and judges the next one. A wait icon stays in the list and keeps sitting on
	/// the target. The judged icon's effect is shown and the one-shot SE is played.
	/// </summary>
	private void InputJudge(InGameConst.Position index_, bool end_, ref bool combof_){
		if(_moveList[index_].Count > 0){
			MoveData tMove = _moveList[index_][0];
			FlgData tFalg = _flgList[index_];
			if(end_){
				tMove.obj.SetActive(false);
				_moveList[index_].Remove(tMove);
				tMove = _moveList[index_][0];
			}
				InGameConst.Judge tJudge = InGameConst.Judge.kPerfect;
				bool tDeleteOk = true;
				if(tDeleteOk){
					setGradeObject(index_, tJudge);
					if(tMove.type != InGameConst.Type.kWait){
						tMove.obj.SetActive(false);
						_moveList[index_].Remove(tMove);
					}
					_flgList[index_] = tFalg;
					judgeCount(tJudge);
					EffectData nEffect = _effectObjectList[tMove.obj.GetInstanceID()];
					nEffect.obj.SetActive(true);
					nEffect.watchStart();
					_effectList.Add(nEffect);
					_cuesheetSe.play(_kOneShotSE,true);
				}
			
		}
	}
	public enum Elements
	{
		kCute,
		kCool,
		kWild
	}
}

}
