using UnityEngine;
using System.Collections.Generic;
using Scenes.Common;
using System.IO;
#if UNITY_EDITOR
using UnityEditor;
#else

#endif

public class DebugVoice : MonoBehaviour {

	GUISkin skin;

	const int _kCharBase = 1000001;

	string[] _charList;
	string[] _charPairList;
	string[] _screenList;
	int _selChar = 0;
	int _selScreen = 0;
	int _selText = 0;
	int _selTextLimit = 0;
	int _selCharPair = 0;
	int _selPairIdx = 0;
	int _selPetternIdx = 0;
	int _selTextPair = 0;
	int _selTextPairLimit = 0;

	Dictionary<int, string> _nameList;
	Dictionary<int, string> _namePairList;
	Dictionary<string, string> _screenNameList;

	st _status;
	playStatus _playStatus;
	playType _playType;
	Vector2 _vec2;
	Vector2 _vecScreen;
	Vector2 _vecText;
	Vector2 _vecTextMain;

	List<CharData> _charData;
	List<PairData> _pairData;

	bool _voiceStart;
	bool _voicePlay;

	CueSheet _cue;
	string _playFile;

	playMode _playMode;
	playPairStep _playPairStep;


	void Start () {
		skin = Resources.Load<GUISkin>("Documents/InGame/offline/CustomSkin");
		_status = st.kRead;
		_nameList = new Dictionary<int, string>();
		_namePairList = new Dictionary<int, string>();
		_charData = new List<CharData>();
		_pairData = new List<PairData>();
		_voiceStart = false;
		DataManager.optionLoad();
		_playStatus = playStatus.kNone;
		_playType = playType.kNormal;
		_playMode = playMode.kSolo;
		_playPairStep = playPairStep.kNone;
	}


	void Update () {

		switch(_status){

			case st.kRead:
			{
				StringIchuManager.resourceLoad((()=>{
					_status = st.kInit; 
				}));
			}
			break;

			case st.kInit:
			{
				StringIchuManager.loadCategory(LSE.enCategory.ChrName);
				int base_ = _kCharBase;
				_screenNameList = new Dictionary<string, string>();
				using(var fs = new FileStream(_basePath + "/screenList.txt", FileMode.Open, FileAccess.Read)){
					using (StreamReader reader = new StreamReader(fs)){ 
						while(reader.EndOfStream == false){
							string line = reader.ReadLine();
							string[] ss = line.Split(',');
							_screenNameList.Add(ss[0] ,ss[1]);
						}
					}
				}
				string path = _basePath + "/voiceList.txt";
				using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read)) {

					using (StreamReader reader = new StreamReader(fs)) { 
						int dataNumber = 0;
						CharData cData = null;
						while(reader.EndOfStream == false){
							string line = reader.ReadLine();
							string[] ss = line.Split('|');
							int chrIdx = int.Parse(ss[0]);
							if(_nameList.ContainsKey(chrIdx) == false){
								_nameList.Add(chrIdx, StringIchuManager.getString((uint)(base_ + chrIdx * 1000)));
							}
							if(dataNumber != chrIdx){
								if(cData != null){
									_charData.Add(cData);
								}
								cData = new CharData();
								cData.id = chrIdx;
								cData.screen = _screenNameList;
							}
							cData.setVoiceData(ss[1],ss[2],ss[3],ss[4]);
							dataNumber = chrIdx;
						}
						_charData.Add(cData);
					}
				}
				_charList = new string[_nameList.Count];
				_nameList.Values.CopyTo(_charList,0);


				using (FileStream fs = new FileStream(_basePath + "/voicePairList.txt", FileMode.Open, FileAccess.Read)) {

					using (StreamReader reader = new StreamReader(fs)) { 
						int dataNumber = 0;
						int chrIdx2 = 0;
						PairData cData2 = null;
						while(reader.EndOfStream == false){
							string line = reader.ReadLine();
							string[] ss = line.Split('@');
							string[] ss2 = ss[0].Split('|');
							int chrIdx = int.Parse(ss2[0]);
							if(_namePairList.ContainsKey(chrIdx) == false){
								_namePairList.Add(chrIdx, StringIchuManager.getString((uint)(base_ + chrIdx * 1000)));
							}
							if(dataNumber != chrIdx){
								if(cData2 != null){
									_pairData.Add(cData2);
								}
								cData2 = new PairData();
							}
							chrIdx2 = int.Parse(ss2[1]);
							cData2.setPair(chrIdx2);
							cData2.setTalkPattern(chrIdx2,ss[1],ss[2],ss[3]);
							dataNumber = chrIdx;
						}
						_pairData.Add(cData2);
					}
				}
				_charPairList = new string[_namePairList.Count];
				_namePairList.Values.CopyTo(_charPairList,0);


				_status = st.kUpdate;
			}
			break;

			case st.kUpdate:
			{
				if(_playMode == playMode.kSolo){

					if(_playType == playType.kNormal){
						if(_playStatus == playStatus.kPlay && _cue.getPlayerState() == CriAtomExPlayer.Status.PlayEnd){
							_voicePlay = false;
							_playStatus = playStatus.kNone;
							SoundManager.removeCueList(_playFile);
						}
						if(_voiceStart == true && _voicePlay == false){
							_voicePlay = true;
							CharData.voiceData vData = _charData[_selChar].getVoiceData(_selScreen,_selText);

							_playFile = vData.file;
							_cue = SoundManager.addCueList(vData.file, false, DataManager.voiceDataPath(vData.file), 0);
							_cue.play(vData.cue, true);
							_playStatus = playStatus.kPlay;
							_voiceStart = false;
						}
					}else{

						if(_playStatus == playStatus.kPlay && _cue.getPlayerState() == CriAtomExPlayer.Status.PlayEnd){
							SoundManager.removeCueList(_playFile);
							_voiceStart = true;
							_voicePlay = false;
							if((++_selText >= _selTextLimit) == true){
								_voicePlay = false;
								_voiceStart = false;
								_selText = 0;
							}
							_playStatus = playStatus.kNone;
						}
						if(_voiceStart == true && _voicePlay == false){
							_voicePlay = true;
							CharData.voiceData vData = _charData[_selChar].getVoiceData(_selScreen,_selText);
							
							_playFile = vData.file;
							_cue = SoundManager.addCueList(vData.file, false, DataManager.voiceDataPath(vData.file), 0);
							_cue.play(vData.cue, true);
							_playStatus = playStatus.kPlay;
							_voiceStart = false;
						}

					}
				}else{
					if(_playType == playType.kNormal){
						if(_playStatus == playStatus.kPlay && _cue.getPlayerState() == CriAtomExPlayer.Status.PlayEnd){
							_voicePlay = false;
							_playStatus = playStatus.kNone;
							SoundManager.removeCueList(_playFile);
							if(_playPairStep == playPairStep.kNone){
								_playPairStep = playPairStep.kSub;
								_voiceStart = true;
							}else if(_playPairStep == playPairStep.kSub){
								_playPairStep = playPairStep.kNone;
							}
						}
						if(_voiceStart == true && _voicePlay == false){
							_voicePlay = true;
							PairData.voiceData vData = new PairData.voiceData();
							if(_playPairStep == playPairStep.kNone){
								PairData.pairData pdata = _pairData[_selCharPair].pairListData[_selPairIdx][_selPetternIdx][_selTextPair];
								vData = pdata.sub;
							}else if(_playPairStep == playPairStep.kSub){
								PairData.pairData pdata = _pairData[_selCharPair].pairListData[_selPairIdx][_selPetternIdx][_selTextPair];
								vData = pdata.main;
							}
							
							_playFile = vData.file;
							_cue = SoundManager.addCueList(vData.file, false, DataManager.voiceDataPath(vData.file), 0);
							_cue.play(vData.cue, true);
							_playStatus = playStatus.kPlay;
							_voiceStart = false;
						}
					}else{

						if(_playStatus == playStatus.kPlay && _cue.getPlayerState() == CriAtomExPlayer.Status.PlayEnd){
							_voiceStart = true;
							_voicePlay = false;
							SoundManager.removeCueList(_playFile);
							if(_playPairStep == playPairStep.kNone){
								_playPairStep = playPairStep.kSub;
								_voiceStart = true;
							}else if(_playPairStep == playPairStep.kSub){
								_playPairStep = playPairStep.kNone;
								if((++_selTextPair >= _selTextPairLimit) == true){
									_voicePlay = false;
									_voiceStart = false;
									_selTextPair = 0;
									_playStatus = playStatus.kNone;
								}
							}
						}
						if(_voiceStart == true && _voicePlay == false){
							_voicePlay = true;
							PairData.voiceData vData = new PairData.voiceData();
							if(_playPairStep == playPairStep.kNone){
								PairData.pairData pdata = _pairData[_selCharPair].pairListData[_selPairIdx][_selPetternIdx][_selTextPair];
								vData = pdata.sub;
							}else if(_playPairStep == playPairStep.kSub){
								vData = _pairData[_selCharPair].pairListData[_selPairIdx][_selPetternIdx][_selTextPair].main;
							}
							_playFile = vData.file;
							_cue = SoundManager.addCueList(vData.file, false, DataManager.voiceDataPath(vData.file), 0);
							_cue.play(vData.cue, true);
							_playStatus = playStatus.kPlay;
							_voiceStart = false;
						}
					}
				}
			}
			break;

		}

	}

	void OnGUI(){
		if(_status != st.kUpdate){return;}
		GUI.skin = skin;
		if(_playMode == playMode.kSolo){


			_vec2 = GUI.BeginScrollView(new Rect (0, 0, 200, 150), _vec2, new Rect (0, 0, 0, _charList.Length*15));
			_selChar = GUI.SelectionGrid(new Rect (0, 0, 200, _charList.Length*15), _selChar, _charList, 1);
			GUI.EndScrollView ();

			if(_selScreen >= _charData[_selChar].screenList.Length){
				_selScreen = 0;
			}


			_vecScreen = GUI.BeginScrollView(new Rect (250, 0, 250, 150), _vecScreen, new Rect (250, 0, 0, _charData[_selChar].screenList.Length*15));
			_selScreen = GUI.SelectionGrid(new Rect (250, 0, 250, _charData[_selChar].screenList.Length*15), _selScreen, _charData[_selChar].screenList, 1);
			GUI.EndScrollView ();

			
			string[] aryText = _charData[_selChar].getTextList(_selScreen);
			if(_selText >= aryText.Length){
				_selText = 0;
			}
			_vecText = GUI.BeginScrollView(new Rect (0, 170, 550, 150), _vecText, new Rect (0, 170, 0, aryText.Length*15));
			_selText = GUI.SelectionGrid(new Rect (0, 170, 550, aryText.Length*15), _selText, aryText, 1);
			GUI.EndScrollView ();

			GUI.skin = null;

			if(_voicePlay == false){
				if(GUI.Button (new Rect (0, 340, 100, 40), "再生")){
					_playType = playType.kNormal;
					_voiceStart = true;
				}
				if(GUI.Button (new Rect (150, 340, 100, 40), "自動再生")){
					_playType = playType.kAll;
					_selText = 0;
					_selTextLimit = aryText.Length;
					_voiceStart = true;
				}
				if(GUI.Button (new Rect (300, 340, 100, 40), "ペアへ切り替え")){
					_playMode = playMode.kPair;
					_selPetternIdx = 0;
				}
			}

		}else{

			_vec2 = GUI.BeginScrollView(new Rect (0, 0, 200, 150), _vec2, new Rect (0, 0, 0, _charPairList.Length*15));
			_selCharPair = GUI.SelectionGrid(new Rect (0, 0, 200, _charPairList.Length*15), _selCharPair, _charPairList, 1);
			GUI.EndScrollView ();

			if(_selPairIdx >= _pairData[_selCharPair].list.Length){
				_selPairIdx = 0;
			}
			_vecScreen = GUI.BeginScrollView(new Rect (250, 0, 250, 150), _vecScreen, new Rect (250, 0, 0, _pairData[_selCharPair].list.Length*15));
			_selPairIdx = GUI.SelectionGrid(new Rect (250, 0, 250, _pairData[_selCharPair].list.Length*15), _selPairIdx, _pairData[_selCharPair].list, 1);
			GUI.EndScrollView ();

			GUI.skin = null;

			if(GUI.Button (new Rect (0, 160, 100, 40), "パターン1")){
				_selPetternIdx = 0;
			}
			if(GUI.Button (new Rect (120, 160, 100, 40), "パターン2")){
				_selPetternIdx = 1;
			}
			if(GUI.Button (new Rect (240, 160, 100, 40), "パターン3")){
				_selPetternIdx = 2;
			}

			GUI.skin = skin;

			if(_selPairIdx >= _pairData[_selCharPair].list.Length){
				_selPairIdx = 0;
			}
			List<PairData.pairData> pList = _pairData[_selCharPair].pairListData[_selPairIdx][_selPetternIdx];
			if(_selTextPair >= pList.Count){
				_selTextPair = 0;
			}
			string[] aryName0 = new string[pList.Count];
			string[] aryName1 = new string[pList.Count];
			for(int i = 0, j = pList.Count; i < j; i++){
				aryName0[i] = pList[i].sub.text;
				aryName1[i] = pList[i].main.text;
			}

					
			_vecText = GUI.BeginScrollView(new Rect (0, 220, 550, 150), _vecText, new Rect (0, 220, 0, aryName0.Length*15));
			_selTextPair = GUI.SelectionGrid(new Rect (0, 220, 550, aryName0.Length*15), _selTextPair, aryName0, 1);
			GUI.EndScrollView ();
			
			_vecTextMain = GUI.BeginScrollView(new Rect (0, 300, 550, 150), _vecTextMain, new Rect (0, 300, 0, aryName1.Length*15));
			_selTextPair = GUI.SelectionGrid(new Rect (0, 300, 550, aryName1.Length*15), _selTextPair, aryName1, 1);
			GUI.EndScrollView ();

			GUI.skin = null;

			if(_voicePlay == false){
				if(GUI.Button (new Rect (0, 370, 100, 40), "再生")){
					_playType = playType.kNormal;
					_voiceStart = true;
				}
				if(GUI.Button (new Rect (150, 370, 100, 40), "自動再生")){
					_playType = playType.kAll;
					_selTextPair = 0;
					_selTextPairLimit = aryName0.Length;

					_voiceStart = true;
				}
				if(GUI.Button (new Rect (300, 370, 100, 40), "ソロへ切り替え")){
					_playMode = playMode.kSolo;
					_selChar = 0;
				}
			}

		}
	}

	string _basePath = Directory.GetCurrentDirectory() + "/Assets/iChu/Data/00_SandBox/torbevex/data/";


	enum st{
		kRead,
		kInit,
		kUpdate,
		kWait,
	}

	enum playStatus{
		kNone,
		kPlay,
	}

	enum playType{
		kNormal,
		kAll
	}

	enum playMode{
		kSolo,
		kPair
	}

	enum playPairStep{
		kNone,
		kSub,
		kMain,
	}


	class CharData{

		public CharData(){
			data = new Dictionary<string, List<voiceData>>();
		}

		public int id{get;set;}
		public Dictionary<string,string> screen{get;set;}
		public Dictionary<string, List<voiceData>> data{get;private set;}
		public string[] screenList{get;set;}
		string[] screenKeyList{get;set;}

		public void setVoiceData(string screenKey_,string txt_,string fileName_,string cueId_){
			voiceData vData = new voiceData();
			vData.text = txt_;
			vData.file = fileName_;
			vData.cue = cueId_;
			if(data.ContainsKey(screenKey_) == false){
				data.Add(screenKey_, new List<voiceData>());
				screenList = new string[data.Count];
				screenKeyList = new string[data.Count];
				string[] keys = new string[data.Count];
				data.Keys.CopyTo(keys,0);
				for(int i = 0, j = keys.Length; i < j; i++){
					screenList[i] = screen[keys[i]];
					screenKeyList[i] = keys[i];
				}
			}
			data[screenKey_].Add(vData);
		}

		public string[] getTextList(int idx_){
			string[] resList = new string[data[screenKeyList[idx_]].Count];
			for(int i = 0,j = resList.Length; i < j; i++){
				resList[i] = data[screenKeyList[idx_]][i].text;
			}
			return resList;
		}

		public voiceData getVoiceData(int keyIdx_, int texIdx_){
			return data[screenKeyList[keyIdx_]][texIdx_];
		}



		public struct voiceData{
			public string text;
			public string file;
			public string cue;
		}

	}

	class PairData{
		public PairData(){
			_stringList = new List<string>();
			pairListData = new List<List<List<pairData>>>();
			_listExist = new List<int>();
		}
		public string[] list{get;private set;}

		List<int> _listExist;
		List<string> _stringList;
		public List<List<List<pairData>>> pairListData{get;private set;}

		public void setPair(int id){
			if(_listExist.Contains(id) == false){
				_stringList.Add(StringIchuManager.getString((uint)(_kCharBase + id *1000)));
				_listExist.Add(id);
				pairListData.Add(new List<List<pairData>>());
				for(int i = 0; i < 3; i++){
					pairListData[pairListData.Count-1].Add(new List<pairData>());
				}
				list = new string[_stringList.Count];
				_stringList.CopyTo(list,0);
			}
		}
		public void setTalkPattern(int pairId_, string data1_, string data2_, string data3_){
			string[] ss = new string[3]{data1_,data2_,data3_};
			for(int i = 0, j = ss.Length; i < j; i++){
				string[] sss = ss[i].Split('|');
				pairData pdata = new pairData();
				pdata.sub.text = sss[0];
				pdata.sub.file = sss[1];
				pdata.sub.cue = sss[2];
				pdata.main.text = sss[3];
				pdata.main.file = sss[4];
				pdata.main.cue = sss[5];
				pairListData[_listExist.IndexOf(pairId_)][i].Add(pdata);
			}
		}

		public struct pairData{
			public voiceData sub;
			public voiceData main;
		}

		public struct voiceData{
			public string text;
			public string file;
			public string cue;
		}
	}






#if UNITY_EDITOR
	[MenuItem ("Scenes/ToDebugVoice")]
	static void load () {
		EditorApplication.OpenScene ("Assets/iChu/SandBox/Scenes/DebugVoice.unity");
	}
#endif
}
