/*
 * Drives the story scene's message panel. It picks and wires the panel's UI objects, reveals
 * script text a character at a time, expands inline #<...> commands, and records each shown line
 * in a backlog. setTextClass must run first, since it creates _backLog and _charaAct and finds
 * every object the other methods use. SetEngin, setSoundClass and setScriptExecutionManagement
 * supply the collaborators that textEnd, ViewText and the TEXT task call. setCommandTask turns
 * each script command into a scriptTask built from a setup action, a per-frame check that returns
 * true when the command is done, and an end action. A press on the next button goes through
 * NextBottonFlag to textEnd, which clears per-line state and restores the default colour and size.
 */
using Common.RapData;
using Scenes.Common;
using System.Collections.Generic;
using UnityEngine;
namespace Common {
	namespace Adv {
		public class ScriptText : ScriptObject {
			/// <summary>
			/// Speaker set by DUMMY_ON; it is copied into the next backlog entry, and textEnd
			/// clears it so a later entry cannot pick up a stale speaker.
			/// </summary>
			private string _talkChara;
			private string _voiceName;
			/// <summary>
			/// Raw text of the current line, still containing #&lt;...&gt; markup; _length indexes
			/// it 1-based, so the character shown last is _text[_length - 1].
			/// </summary>
			private string _text;
			/// <summary>
			/// Speaker name as displayed after 《User》 substitution; stored as the view name of each
			/// backlog entry.
			/// </summary>
			private string _name;
			private string _selectName;

			/// <summary>
			/// Gets one entry per executed TEXT command, in order; it is created in setTextClass,
			/// so Release and the TEXT task need that call first.
			/// </summary>
			public List<BackLog> _backLog { get; private set; }

			/// <summary>
			/// Overwritten in setTextClass with the label's own font size; textEnd restores
			/// _textSize to it after every line.
			/// </summary>
			private int _defaultSize = 30;
			private int _length;
			private int _textSize;
			/// <summary>
			/// Text speed option from 0 to 3; at 3 the TEXT task shows each line at once instead of
			/// typing it out.
			/// </summary>
			private int _optionSpeed;
			/// <summary>
			/// While true, updateCommand keeps the dummy-head icon on its In animation, and the
			/// value goes into backlog entries.
			/// </summary>
			private bool _damyFlag;
			/// <summary>
			/// Set by ExitConfirmation once _length reaches the text length; setText and the TEXT
			/// task reset it.
			/// </summary>
			private bool _endFlag;
			/// <summary>
			/// True while the current line still has characters to reveal; ViewText clears it after
			/// the last one, which lets the TEXT task finish.
			/// </summary>
			private bool _viewFlag;
			private bool _animatorFlag;
			private bool _alphaFlag;
			/// <summary>
			/// Lets a next-button press end a line only once; TEXT and TEXT_NAME clear it for the
			/// new line.
			/// </summary>
			private bool _nextFlag;
			/// <summary>
			/// Set by DUMMY_ON and cleared right after the next TEXT command stores it, so a voice
			/// belongs to one backlog entry only.
			/// </summary>
			private bool _voiceFlag;
			/// <summary>
			/// Colour used by the next TEXT command; TEXT_COLOR changes it until textEnd puts
			/// _defaultColor back.
			/// </summary>
			private Color _textColor;
			private Color _defaultColor;
			/// <summary>
			/// Time gathered since the last revealed character; the TEXT task compares it with this
			/// frame's delta times _delay.
			/// </summary>
			private float _waitingTime;
			private float _delay;
			private GameObject _nameObject;
			private GameObject _nameCtrl;
			private GameObject _nameFade;
			/// <summary>
			/// After setNextButton this holds the Ctrl_Btn parent, not the Btn_Next child that
			/// carries the UIButton.
			/// </summary>
			private GameObject _nextButton;
			/// <summary>
			/// LabelS_Message object whose UILabel shows the text; _gameObject is the message panel
			/// that encloses it.
			/// </summary>
			private GameObject _textBox;
			private GameObject _ctrl;
			private GameObject _damyIcon;
			private GameObject _main;
			private Animator _anime;
			private ScriptSound _sound;
			private ScriptEngin _engin;
			/// <summary>
			/// Actions run at every textEnd, in the order they were added, until End or Release
			/// drops the list.
			/// </summary>
			private List<System.Action> _charaAct;
			private ScriptExecutionManagement _sem;

			/// <summary>
			/// Record of one shown line for the backlog: text with inline commands already
			/// expanded, plus the dummy and voice flags, speaker, voice name and displayed name as
			/// they stood when the line started.
			/// </summary>
			public class BackLog {
				public BackLog(string text_, bool damy_, bool voice_, string talkChara_, string voiceName_, string ViewName_) {
					this._text = text_;
					this._damy = damy_;
					this._voice = voice_;
					this._talkChara = talkChara_;
					this._voiceName = voiceName_;
					this._viewName = ViewName_;
				}

				public string getText() {
					return this._text;
				}
				public string getTalkChara() {
					return this._talkChara;
				}
				public string getVoiceName() {
					return this._voiceName;
				}
				public string getViewName() {
					return this._viewName;
				}
				public bool getDamyFlag() {
					return this._damy;
				}
				public bool getVoiceFlag() {
					return this._voice;
				}

				string _text;
				bool _damy;
				bool _voice;
				string _talkChara;
				string _voiceName;
				string _viewName;
			}

			/// <summary>
			/// テキスト管理クラスセット
			/// </summary>
			public void setTextClass() {
				// Must exist before the first TEXT command, which appends to it.
				this._backLog = new List<BackLog>();

				// Main carries the Adv component whose _teamName replaces the user token when no
				// distinction data is selected.
				this._main = GameObject.Find("Main");

				// このクラスのゲームオブジェクト名を設定
				setObjectName("text");
				// Script読み込みタスクの中でメッセージボックスのSetActiveしているのでHierarchyでは殺しておき
				// コードではTrueにして制御する
				this._selectName = "Adv_MessagePanel";

				// The panel sits under either the Adv or the AdvCheck root, whichever is present.
				GameObject Adv;
				if(GameObject.Find("Adv") != null) {			
					Adv = GameObject.Find("Adv/UI Root/UICamera/AnchorBottom");
				}
				else {
					Adv = GameObject.Find("AdvCheck/UI Root/UICamera/AnchorBottom");
				}

				// Only one panel variant is kept. With the pro flag it is Adv_MessagePanel_Pro,
				// whose text panel is MessagePanel1; otherwise it is Adv_MessagePanel with
				// MessagePanel. The other variant is destroyed.
				if (StoryRapData._proFlag) {
					// _selectName still holds the plain panel name here, so this removes the
					// non-pro panel before the name is switched.
					GameObject.Destroy(Adv.transform.FindChild(_selectName).gameObject);
					_selectName = "Adv_MessagePanel_Pro";

					this._ctrl = Adv.transform.FindChild(_selectName).gameObject;
					this._gameObject = this._ctrl.transform.FindChild("Ctrl_Panel/MessagePanel1").gameObject;
					this._nameCtrl = this._ctrl.transform.FindChild("Ctrl_Panel/Ctrl_NamePlanel").gameObject;
					this._nameFade = this._ctrl.transform.FindChild("Ctrl_Panel/Ctrl_NamePlanel/LabelS_Name").gameObject;
				}
				else {
					//アイドルアニメーションの場合はMessage_Panelは非表示にしておく
					GameObject.Destroy(Adv.transform.FindChild("Adv_MessagePanel_Pro").gameObject);
					this._ctrl = Adv.transform.FindChild(_selectName).gameObject;
					this._gameObject = this._ctrl.transform.FindChild("Ctrl_Panel/MessagePanel").gameObject;
					this._nameCtrl = this._ctrl.transform.FindChild("Ctrl_Panel/Ctrl_NamePlanel").gameObject;
					this._nameFade = this._ctrl.transform.FindChild("Ctrl_Panel/Ctrl_NamePlanel/LabelS_Name").gameObject;
				}
				//ここでTrueにしておく
				this._ctrl.SetActive(true);
	
				//テキスト表示場所を取得
				this._textBox = this._gameObject.transform.FindChild("LabelS_Message").gameObject;
				// The label is switched on here and off again at the end of this method, after its
				// colour and size have been read.
				this._textBox.SetActive(true);
				//ダミーキャラのアイコンを取得
				//カメラについてる

				this._damyIcon = GameObject.Find("UI Root/UICamera/AnchorRightTop/Adv_DummyHead/Ctrl_Icon");

				// Reading state for an empty line; _delay keeps 1.5 if the speed option is outside
				// 0 to 3.
				this._length = 0;
				this._endFlag = false;
				this._waitingTime = 0.0f;
				this._delay = 1.5f;

				//nameを表示場所を取得
				this._nameObject = this._ctrl.transform.FindChild("Ctrl_Panel/Ctrl_NamePlanel/LabelS_Name").gameObject;

				//ネクストボタンをセット
				setNextButton();
				// setNextButton needs _ctrl and setName needs _nameObject, so both calls have to
				// come after those lookups.
				setName(string.Empty);
				this._animatorFlag = false;
				this._skipFlag = false;
				this._autoFlag = false;
				this._nextFlag = false;

				//キャラ毎の処理開始
				this._charaAct = new List<System.Action>();

				//テキスト速度の項目を取得する
				this._optionSpeed = DataManager.optionData.textSpeed;
				//遅い      0
				//普通      1
				//はやい    2
				//一瞬で　　3
				switch (this._optionSpeed) {
					// _delay counts frames between characters: speed 0 waits about 5, 1 about 3
					// and 2 about 1.5. Speed 3 gets 10, but the TEXT task never types at that
					// speed and shows the line at once instead.
					case 0:
						this._delay = 5.0f;
					break;
					case 1:
						this._delay = 3.0f;
					break;
					case 2:
						this._delay = 1.5f;
					break;
					case 3:
						this._delay = 10.0f;
						break;
				}

				//機能を登録
				UILabel label = (UILabel)this._textBox.GetComponent(typeof(UILabel));
				//色を取得しておく
				this._defaultColor = label.color;
				// The label's starting colour and size become the defaults that textEnd restores
				// after each line.
				this._textColor = this._defaultColor;
				//フォントサイズを取得しておく
				this._defaultSize = label.fontSize;
				this._textSize = this._defaultSize;

				this._textBox.SetActive(false);
			}

			/// <summary>
			/// NextBotton制御機能のセット
			/// </summary>
			public void setNextButton() {
				// ゲームオブジェクトを取得する
				this._nextButton = this._ctrl.transform.FindChild("Ctrl_Pos/Ctrl_Btn/Btn_Next").gameObject;

				// コンポーネントをつける
				this._nextButton.AddComponent(typeof(UIButton));

				// 機能を登録
				UIButton button = (UIButton)this._nextButton.GetComponent(typeof(UIButton));
				// All three button states use white, so hovering, pressing or disabling does not
				// tint the button.
				button.hover = new Color(1, 1, 1);
				button.disabledColor = new Color(1, 1, 1);
				button.pressed = new Color(1, 1, 1);

				// A click runs NextBottonFlag, which calls textEnd at most once per line.
				EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.NextBottonFlag));

				// ボタンの親オブジェクトを取得する
				this._nextButton = this._ctrl.transform.FindChild("Ctrl_Pos/Ctrl_Btn").gameObject;
				// 非表示にしておく
				this._nextButton.SetActive(false);
			}

			/// <summary>
			/// NextButtonを取りに来た
			/// </summary>
			public GameObject getNextButton() {
				return this._nextButton;
			}

			/// <summary>
			/// テキスト表示直後に処理を実行させたい物をセットする
			/// </summary>
			public void setCharaAct(System.Action act_) {
				// Actions are kept, not consumed: each one runs at every later textEnd.
				this._charaAct.Add(act_);
			}

			/// <summary>
			/// 表示テキストをセットする
			/// </summary>
			public void setText(string text_) {
				// Resets the label and reading state for a new line. Unlike the TEXT command, it
				// neither sets _viewFlag nor adds a backlog entry.
				UILabel label = (UILabel)this._textBox.GetComponent(typeof(UILabel));
				label.text = string.Empty;

				//テキストをセット
				this._text = text_;
				//文字数をリセット
				this._length = 0;
				//テキスト終了フラグをオフ
				this._endFlag = false;
				//待ち時間（経過時間）をリセット
				this._waitingTime = 0.0f;
			}

			/// <summary>
			/// Sound制御クラス取得
			/// </summary>
			public void setSoundClass(ScriptSound sound_) {
				this._sound = sound_;
			}

			/// <summary>
			/// テキストボックスを取りに来た
			/// </summary>
			public GameObject getTextBox() {
				// Returns the message panel object, not the label inside it.
				return this._gameObject;
			}

			/// <summary>
			/// 名前をセットする
			/// </summary>
			public string setName(string name_) {

				UILabel label = (UILabel)this._nameObject.GetComponent(typeof(UILabel));
				// 《User》 becomes the producer name when _selectDistinctionData is non-zero (a
				// fixed name in debug starts), and the team name from Main's Adv otherwise. The
				// #<userName> text command makes the same choice.
				if( name_.Contains("《User》") ) {
					string rep = string.Empty;
					if ( StoryRapData._selectDistinctionData != 0 ) {
						if( AppManager.isDebugStart ) {
							rep = "アイチュウP";
						}
						else {
							rep = DataManager.userData.producer_name;
						}

					}
					else {
						rep = this._main.GetComponent<Adv>()._teamName;

					}
					label.text = name_.Replace("《User》", rep );
				}
				else {
					label.text = name_;
				}
			
				// Returns the substituted text so callers can store the name as it is displayed.
				return label.text;
			}

			/// <summary>
			/// テキストの色を変える
			/// </summary>
			private void SetColor() {
				UILabel label = (UILabel)this._textBox.GetComponent(typeof(UILabel));
				label.color = this._textColor;
			}

			/// <summary>
			/// エンジンクラス取得
			/// </summary>
			public void SetEngin(ScriptEngin engin_) {
				this._engin = engin_;
			}

			/// <summary>
			/// Builds one task per script command; each case fills in the setup action and
			/// per-frame check. Any other command gets a task that does nothing and whose check
			/// returns true at once.
			/// </summary>
			public override ScriptObject.scriptTask setCommandTask(string name_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null, object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null) {
				string name = name_;

				//動作フラグ
				bool endFlag = false;
				bool autoDelete = false;
				//セットされた数字で条件分け
				switch (command_) {
					//----単純な条件----
					//名前表示
					case (short)ScriptManager.Command.BODY.TEXT_NAME:
						{
							// Clears _nextFlag so the next button can end this line, then stores
							// the displayed form of the name for backlog entries.
							System.Action act = () => {
								this._nextFlag = false;
								this._name = (string)obj1_;
								this._name = setName(this._name);
							};
							return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => { return true; }, () => { }, endFlag, autoDelete);
						}
					//Alpha＝1制御
					case (short)ScriptManager.Command.BODY.SHOW_TEXT:
						{
							System.Action act = () => {
								setAlpha(1.0f);
							};
							return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => { return true; }, () => { }, endFlag, autoDelete);
						}

					//テキストと名前を消す
					case (short)ScriptManager.Command.BODY.DELETE_TEXT:
						{
							// Empties both labels and sets alpha 0 on the nearest UIWidget;
							// SHOW_TEXT sets it back to 1.
							System.Action act = () => {
								UILabel label = (UILabel)this._textBox.GetComponent(typeof(UILabel));
								label.text = string.Empty;
								label = (UILabel)this._nameObject.GetComponent(typeof(UILabel));
								label.text = string.Empty;
								setAlpha(0.0f);
							};
							return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => { return true; }, () => { }, endFlag, autoDelete);
						}

					case (short)ScriptManager.Command.BODY.DUMMY_ON:
						{
							System.Action act = () => {
								// obj1_ must be a boxed byte; 1 turns the dummy-head icon on and
								// anything else turns it off. The speaker and voice go into the
								// next TEXT command's backlog entry.
								if ((byte)obj1_ == 1) {
									this._damyFlag = true;
								}
								else {
									this._damyFlag = false;
								}
								this._voiceFlag = true;
								this._talkChara = (string)obj2_;
								this._voiceName = (string)obj3_;
							};
							return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => { return true; }, () => { }, endFlag, autoDelete);
						}
					//----単純な条件----

					//---文字表示---
					//文字制御
					case (short)ScriptManager.Command.BODY.TEXT:
						{
							//----機能関数の定義----
							System.Action act = () => {
								//ネクストボタン通過フラグをオフ
								this._nextFlag = false;
								//テキストボックスのゲームオブジェクトを引き出す
								this._textBox.SetActive(true);
								// Colour and size are applied once per line, so TEXT_COLOR and
								// TEXT_SIZE must come before the TEXT they should affect.
								UILabel label = (UILabel)this._textBox.GetComponent(typeof(UILabel));
								label.text = string.Empty;
								//テキストの色
								label.color = this._textColor;
								//テキストのサイズ
								label.fontSize = this._textSize;

								//テキストをセット
								this._text = (string)obj1_;
								//文字数をリセット
								this._length = 0;
								//テキスト終了フラグをオフ
								this._endFlag = false;
								//待ち時間（経過時間）をリセット
								this._waitingTime = 0.0f;
								//表示フラグをオン
								this._viewFlag = true;

								//backLog
								this._backLog.Add(new BackLog(textChange(this._text), this._damyFlag, this._voiceFlag, this._talkChara, this._voiceName, _name));
								// The voice from DUMMY_ON is now in the backlog entry, whose text
								// textChange expanded, so it is cleared to keep it off later
								// lines.
								this._voiceFlag = false;
								this._voiceName = string.Empty;
							};
							//----機能関数の定義----
							return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => {
								// Returns true once the whole line is visible, or at once when
								// skipping. Each call reveals the next character, or reveals the
								// rest in one go on a tap, skip or instant speed.
								bool endFlag_ = false;

								if (this._viewFlag) {
									if (!this._isTap &&		//テキストアニメーション待ち
										this._optionSpeed != 3 &&	//テキストアニメーション機能オフ
										!this._skipFlag) {			//スキップ機能オフ

										//テキストボックスを表示する
										this._textBox.SetActive(true);
										//経過時間を計り次の文字を出す
										this._waitingTime += TimeManager.deltaTime();
										// Because the threshold is this frame's delta times
										// _delay, about _delay frames pass per character. Example
										// at a steady 1/60 s: with _delay 3 the time reaches 0.05
										// around the third frame, and one character plus any
										// command output is appended.
										if (this._waitingTime >= (TimeManager.deltaTime() * this._delay)) {
											this._waitingTime = 0.0f;
											string stringText = this.ViewText();
											UILabel label = (UILabel)this._textBox.GetComponent(typeof(UILabel));
											label.text += stringText;
										}
									}
									else {
										// テキスト一気表示
										string stringText = string.Empty;
										// ViewText clears _viewFlag once it steps past the end, so
										// this loop collects every remaining character and command
										// output.
										while (this._viewFlag) {
											stringText += this.ViewText();
										}
										UILabel label = (UILabel)this._textBox.GetComponent(typeof(UILabel));
										label.text += stringText;
										// Clearing _isTap lets NextBottonFlag accept presses
										// again, since it ignores them while the flag is set.
										this._isTap = false;
									}

								}
								else {
									//終了条件で使用する事を想定している
									endFlag_ = true;
								}

								//スキップ状態なので強制的に終了させる。
								if (this._skipFlag) {
									// Skipping ends the task on this frame even if characters
									// remain unrevealed.
									endFlag_ = true;
								}
								//終了されれば次の処理へ
								return endFlag_;
							}, () => {
								//ScriptEngineから見てメッセージが表示されたかどうかの判定をしている
								this._sem.TextEnd = true;
							}, endFlag, autoDelete);
						}
					//---文字表示---

					//----条件あり----
					//フォントサイズ
					case (short)ScriptManager.Command.COMMAND.TEXT_SIZE:
						{
							System.Action act = () => {
								// obj1_ must be a boxed int; 0, 1 and 2 give sizes 30, 45 and 60,
								// and any other value keeps the current size.
								switch ((int)obj1_) {
									case 0:
										//小
										this._textSize = 30;
										break;
									case 1:
										//中
										this._textSize = 45;
										break;
									case 2:
										//大
										this._textSize = 60;
										break;
								}
							};
							return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => { return true; }, () => { }, endFlag, autoDelete);
						}
					//文字の色
					case (short)ScriptManager.Command.COMMAND.TEXT_COLOR:
						{
							System.Action act = () => {
								// obj1_ to obj4_ must each be a boxed float, read as red, green,
								// blue and alpha; the colour takes effect at the next TEXT
								// command.
								this._textColor = new Color((float)obj1_, (float)obj2_, (float)obj3_, (float)obj4_);
							};
							return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => { return true; }, () => { }, endFlag, autoDelete);
						}

					//浮き上がり
					case (short)ScriptManager.Command.COMMAND.TEXT_FADE_IN:
						{
							float alpha = 0;
							System.Action act = () => {
								// obj1_ is a duration in milliseconds, turned into an alpha change
								// per second: 500 gives time 0.5 and a rate of 2, so the fade
								// takes about half a second.
								float time = ((int)obj1_ / 1000.0f);
								alpha = 1 / time;
							};
							// Both closures capture alpha, which stays 0 until the setup action
							// has set it.
							return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => {
								// The task finishes only when the widget's alpha reads exactly 1
								// or 0.
								return this.alphaCtrl(this._ctrl, alpha);
							}, () => { }, endFlag, autoDelete);
						}

					//消し
					case (short)ScriptManager.Command.COMMAND.TEXT_FADE_OUT:
						{
							float alpha = 0;
							System.Action act = () => {
								float time = ((int)obj1_ / 1000.0f);
								// A negative rate mirrors TEXT_FADE_IN: 250 ms gives -4 per
								// second.
								alpha = (-1) / time;
							};
							return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => {
								return this.alphaCtrl(this._ctrl, alpha);
							}, () => { }, endFlag, autoDelete);
						}

					//移動制御
					case (short)ScriptManager.Command.BODY.MOVE_TEXT:
						{
							// Both closures share moveFlag and moveAlphaFlag, which belong to this
							// task; it ends only when both are false.
							bool moveFlag = false;
							bool moveAlphaFlag = false;
							{
								//----機能関数の定義----
								System.Action act = () => {
									//移動先の値
									this.setPos(0, +105 - 345);
									// setPos is called with (0, -240), written as 105 - 345, and
									// the target y is then set to 105; -240 is also the target of
									// MOVE_TEXT_BACK.
									this._objePos.y = 105;
									//移動量[1] 基本値 1 小さくすればするほど早くなる
									this._moveSpeed = 1.0f;
									//総移動量の最大値
									this._totalAmountMovement = this._objePos.y - this._gameObject.transform.localPosition.y;
									//初速度
									this._accelerationDeceleration = (short)obj2_;
									//移動量[2]
									this._amountMovement = 0.0f;

									// obj1_ must be a boxed byte alpha type and obj2_ a boxed
									// short. A zero type leaves alpha alone, so only the move has
									// to finish.
									this._moveAlpha = (byte)obj1_;
									if (this._moveAlpha != 0) {
										moveAlphaFlag = true;
									}
									//移動フラグをオンに
									moveFlag = true;
								};
								//----機能関数の定義----
								return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => {
									if (moveFlag) {
										if (this.moveCtrl()) {
											moveFlag = false;
										}
									}
									if (moveAlphaFlag) {
										// Alpha follows the fraction of the distance covered,
										// _amountMovement over _totalAmountMovement, so position
										// and fade end together.
										if (this.moveAlpha(this._amountMovement / this._totalAmountMovement, this._moveAlpha)) {
											moveAlphaFlag = false;
										}
									}

									//移動処理が完了すれば終了
									return (!moveFlag && !moveAlphaFlag);
								}, () => { }, endFlag, autoDelete);
							}
						}
					//移動
					case (short)ScriptManager.Command.BODY.MOVE_TEXT_BACK:
						{
							// Works like MOVE_TEXT, except that the target y is -240 and setPos is
							// not called first.
							bool moveFlag = false;
							bool moveAlphaFlag = false;
							{
								//----機能関数の定義----
								System.Action act = () => {
									//移動先の値
									this._objePos.y = -240;
									//移動量[1] 基本値 1 小さくすればするほど早くなる
									this._moveSpeed = 1.0f;
									//総移動量の最大値
									this._totalAmountMovement = this._objePos.y - this._gameObject.transform.localPosition.y;
									//初速度
									this._accelerationDeceleration = (short)obj2_;
									//移動量[2]
									this._amountMovement = 0.0f;

									this._moveAlpha = (byte)obj1_;
									if (this._moveAlpha != 0) {
										moveAlphaFlag = true;
									}
									//移動フラグをオンに
									moveFlag = true;
								};
								//----機能関数の定義----
								return new ScriptObject.scriptTask( name, command_, null, act, (bool flag) => {
									if (moveFlag) {
										if (this.moveCtrl()) {
											moveFlag = false;
										}
									}
									if (moveAlphaFlag) {
										if (this.moveAlpha(this._amountMovement / this._totalAmountMovement, this._moveAlpha)) {
											moveAlphaFlag = false;
										}
									}

									//移動処理が完了すれば終了
									return (!moveFlag && !moveAlphaFlag);
								}, () => { }, endFlag, autoDelete);
							}
						}
					//----条件あり----
				}
				//----機能関数の定義----
				System.Action act_ = () => { return; };
				//条件分けで使用する事を想定している
				//see> scriptTask.scriptTask()
				System.Func<bool, bool> func_ = (bool falg) => { return true; };
				//終了条件で使用する事を想定している
				//see> scriptTask.setEndTask_()
				System.Action end_ = () => { return; };
				//----機能関数の定義----

				return new ScriptObject.scriptTask( name, command_, null, act_, func_, end_, endFlag, autoDelete);
			}

			/// <summary>
			/// テキスト座標の移動の制御
			/// </summary>
			private bool moveCtrl() {
				// Returns true once the panel's local position equals the target exactly in x and
				// y; otherwise it calls MoveCheck for another step and returns false.
				bool flag = false;
				Vector3 vec = this._gameObject.transform.localPosition;
				if (vec.x == this._objePos.x) {
					if (this._gameObject.transform.localPosition.y == this._objePos.y) {
						flag = true;
						return flag;
					}
				}
				MoveCheck();
				return flag;
			}

			protected override void MoveCommand(short command_) {
			}

			/// <summary>
			/// テキストランプアイコンの更新
			/// </summary>
			protected override void updateCommand() {
				// Plays the In animation on every update while the flag is on and not skipping;
				// textEnd clears the flag and plays Out.
				if (this._damyFlag) {
					if (this._skipFlag == false) {
						this._damyIcon.GetComponent<Animator>().Play("DummyHead_Icon_In");
					}
				}
				//ネクストボタンアニメーション処理
				if (this._animatorFlag) {
					this.AnimeCheck();
				}
			}

			/// <summary>
			/// Ends the current line. The tidy-up runs only when the next button exists, but the
			/// engine's next-button flag is cleared either way.
			/// </summary>
			public void textEnd() {
				//ネクストボタンを押した時のアニメーションを行う
				if (this._nextButton != null) {
					//処理を読みかける場所を定義しておく
					//こっちのやり方だと文字送りしたときの場所わけができないし。。。
					this._nextButton.GetComponent<Animator>().Play("MassagePanel_BtnNext_Out");
					//ボタンを押せないようにしておく
					this._nextButton.transform.FindChild("Btn_Next").GetComponent<BoxCollider>().enabled = false;

					UILabel label = (UILabel)this._textBox.GetComponent(typeof(UILabel));

					//バックログを仕様した際に誤認できないように空にしておく
					this._talkChara = string.Empty;
					// Cleared so a later backlog entry cannot show this line's speaker, voice or
					// name.
					this._voiceName = string.Empty;
					this._name = string.Empty;
					//自動再生のカウント初期化
					this._autoCnt = 180;

					this._voiceFlag = false;
					//ボイスセリフ再生中は止める
					if (this._sound.voicePlay()) {
						this._sound.allVoiceStop();
					}

					if (this._damyFlag) {
						this._damyFlag = false;
						// If Out is already the current state, it is restarted from time 0 rather
						// than left where it stands.
						if (this._damyIcon.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("DummyHead_Icon_Out") == false) {
							this._damyIcon.GetComponent<Animator>().Play("DummyHead_Icon_Out");
						}
						else {
							this._damyIcon.GetComponent<Animator>().Play("DummyHead_Icon_Out", 0, 0.0f);
						}
					}
					// Every registered action runs, in the order added, on each textEnd; the list
					// is not cleared here.
					if (this._charaAct != null) {
						for (int i = 0; i < this._charaAct.Count; i++) {
							this._charaAct[i]();
						}
					}
					// Colour and size set by TEXT_COLOR and TEXT_SIZE therefore last for one line
					// only.
					this._textColor = this._defaultColor;
					this._textSize = this._defaultSize;
				}

				this._engin.setNextbuttonFlag(false);
			}

			/// <summary>
			/// ネクストボタンの取得
			/// </summary>
			public GameObject nextButton() {
				return this._nextButton;
			}

			/// <summary>
			/// アクティブ状態の制御
			/// </summary>
			public override void setActive(bool active_) {
				// Shows or hides the message panel and the name plate together; _ctrl itself is
				// left as it is.
				this._gameObject.SetActive(active_);
				this._nameCtrl.SetActive(active_);
			}

			/// <summary>
			/// 不透明度
			/// </summary>
			public override void setAlpha(float alpha_) {
				// GetComponentInParent checks _ctrl first and then its ancestors, so this sets the
				// alpha of the nearest UIWidget.
				UIWidget UI = (UIWidget)this._ctrl.GetComponentInParent(typeof(UIWidget));
				UI.alpha = alpha_;
			}

			//---フェードインアウト---
			private bool alphaCtrl(GameObject ctrl_, float alpha_) {
				bool flag = false;

				UIWidget UI = (UIWidget)ctrl_.GetComponent(typeof(UIWidget));
				// Moves alpha by rate times frame time: with rate 2 and 1/60 s frames it rises
				// about 0.033 per frame.
				UI.alpha += alpha_ * TimeManager.deltaTime();

				if (UI.alpha == 1.0f || UI.alpha == 0.0f) {
					flag = true;
				}
				return flag;
			}
			//---フェードインアウト---

			/// <summary>
			/// 終了処理
			/// </summary>
			public override void End() {
				//処理終了
				if (this._charaAct != null) {
					// Emptied and dropped so no later textEnd runs these actions.
					this._charaAct.Clear();
					this._charaAct = null;
				}
				//ゲームオブジェクト
				DestroyCheck(this._nameObject);
				DestroyCheck(this._nameCtrl);
				DestroyCheck(this._nameFade);
				DestroyCheck(this._nextButton);
				DestroyCheck(this._textBox);
				DestroyCheck(this._ctrl);
				DestroyCheck(this._damyIcon);
				base.End();
			}

			public override void Release() {
				//処理終了
				if (this._charaAct != null) {
					this._charaAct.Clear();
					this._charaAct = null;
				}

				// Entries are set to null but the list keeps its count; _backLog must not be null
				// here, so setTextClass has to have run.
				for (var tmpIndex = 0; tmpIndex < _backLog.Count; ++tmpIndex) {
					_backLog[tmpIndex] = null;
				}
				_talkChara = null;
				_voiceName = null;
				_text = null;
				_name = null;
				_selectName = null;
				_nameObject = null;
				_nameCtrl = null;
				_nameFade = null;
				_nextButton = null;
				_textBox = null;
				_ctrl = null;
				_damyIcon = null;
				_main = null;
				_anime = null;
				_sound = null;
				_engin = null;
				_charaAct = null;

				base.Release();
			}

			//移動に合わせたアルファ制御
			private bool moveAlpha(float alpha_, int type_) {
				// type_ sets how the move fraction maps to alpha: 0 and 1 use it as is, and 2 uses
				// 1 minus it. Example: halfway through a type 2 move the alpha is 0.5.
				UIWidget UI = (UIWidget)this._ctrl.GetComponentInParent(typeof(UIWidget));
				float alpha = alpha_;
				bool flag = false;
				int type = type_;
				switch (type) {
					//時間
					case 0:
					break;
					//浮き上がり
					case 1:
					alpha = alpha_;
					break;
					//消し
					case 2:
						alpha = 1.0f - alpha_;
					break;
				}
				UI.alpha = alpha;
				// A move that starts at its target gives 0 / 0, which ends the fade at once.
				if (UI.alpha >= 1.0f || UI.alpha <= 0.0f || float.IsNaN(UI.alpha)) {
					flag = true;
				}
				return flag;
			}

			/// <summary>
			/// テキストを1文字ずつ見せ、最後のテキストを見せたらフラグオフ
			/// </summary>
			/// <returns>_length</returns>
			public string ViewText() {
				// Advances _length by one and returns the character there, preceded by the output
				// of any commands it runs into. Past the end it returns an empty string, clears
				// _viewFlag and tells the engine the next button may show.
				string view = string.Empty;
				//文字をカウントアップする
				this._length++;
				if (_text.Length >= _length) {
					view = _text.Substring(_length - 1, 1);
				}
				else {
					//最後まで文字を送ったのでテキスト終了フラグをオンにする
					_engin.setNextbuttonFlag(true);
					_viewFlag = false;
					// With auto mode on and not skipping, the auto counter restarts at 180 once a
					// line is complete.
					if (!_skipFlag && _autoFlag) {
						_autoCnt = 180;
					}
				}

				//コマンドかどうか確認し処理する際は文字を指定個数ずらす
				string commandText = string.Empty;
				// A command is '#', one opening character that is skipped, the body, then '>'.
				// Example: for "A#<br>B", the second call sees '#', collects "br" and returns
				// "\nB", leaving _length on the 'B'.
				while (view == "#") {
					string comm = string.Empty;
					_length++;
					view = string.Empty;
					while (comm != ">") {
						view += comm;
						_length++;
						comm = _text.Substring(_length - 1, 1);
					}
					// changeFlag is false, so wait commands are carried out while typing.
					commandText += textCommand(view, false);
					_length++;
					// The loop repeats if the next character is another '#', so back-to-back
					// commands are all handled; at the end of the text, view becomes empty.
					view = (_text.Length >= _length) ? _text.Substring(_length - 1, 1) : string.Empty;
				}
				view = commandText + view;
				return view;
			}

			/// <summary>
			/// Expands the whole text at once for the backlog, using the same command form as
			/// ViewText. With changeFlag true only br and userName produce text, and wait is
			/// removed without effect. Example: "Hi#&lt;br&gt;you" becomes "Hi\nyou".
			/// </summary>
			private string textChange(string text_) {
				// 文字列に対してコマンドを置き換えるだけ
				string resultText = string.Empty;
				string commandText = string.Empty;
				int length = 0;
				// length is 1-based like _length, so the character at length is read from index
				// length - 1.
				length += 1;
				for (; text_.Length >= length; length += 1) {
					commandText = text_.Substring(length - 1, 1);

					string changeText = string.Empty;
					while (commandText == "#") {
						string comm = string.Empty;
						length += 1;
						commandText = string.Empty;
						while (comm != ">") {
							commandText += comm;
							length += 1;
							comm = text_.Substring(length - 1, 1);
						}
						changeText += textCommand(commandText, true);
						length += 1;
						commandText = (text_.Length >= length) ? text_.Substring(length - 1, 1) : string.Empty;
					}
					commandText = changeText + commandText;
					resultText += commandText;
				}

				return resultText;
			}

			/// <summary>
			/// テキスト内コマンドを解析し処理を行う関数
			/// </summary>
			/// <param name="command_">コマンド</param>
			/// <param name="changeFlag_">コマンド毎にtrue以外に処理を省くフラグ</param>
			/// <returns>書かれているテキスト</returns>
			private string textCommand(string command_, bool changeFlag_ = false) {
				// 返り値
				string text = string.Empty;

				// ","を探しその場所を放り込む
				int find = command_.IndexOf(",");
				// Commands without a comma are matched by name; an unknown name gives an empty
				// string, so its markup vanishes from the text.
				if (find < 0) {
					// ","が無ければ更に囲った物の中身を対応しているのかを判定
					var strCommand = command_;

					switch (strCommand) {
						case "br": {
								// 改行処理
								text = "\n";
								break;
							}
						case "userName": {
								if ( StoryRapData._selectDistinctionData != 0 ) {
									if(AppManager.isDebugStart) {
										text = "アイチュウP";						
									}
									else {
										text = DataManager.userData.producer_name;
									}
									
								}
								else {
									text = this._main.GetComponent<Adv>()._teamName;

								}
								break;
							}
					}
				}
				else {
					// Comma commands act only while typing, not when building backlog text, and
					// they never add text.
					if( !changeFlag_) {
						// ","があれば切ったところ以降を囲っているカッコを抜いて、もう一度探した場所から移行を囲っているカッコを抜く
						string one = command_.Substring(0, find);
						string two = command_.Substring(find + 1);

						// もう1つ","探す
						int find_two = two.IndexOf(",");

						// ","の数によって処理内容が変わる
						if (find_two < 0) {
							// 処理
							string command = one;
							switch (command) {
								case "wait": {
										// The wait time is in milliseconds: "wait,500" sets
										// _waitTime to 0.5.
										int time = int.Parse(two);
										_waitTime = (time / 1000.0f);
										_commandCheck = false;
										break;
									}
							}
						}
						else {
							// 処理
							string one_tmp = two.Substring(0, find_two);
							string two_tmp = two.Substring(find_two + 1);
							// もう一度","を探す
							int find_three = two_tmp.IndexOf(",");
							if (find_three < 0) {
								string command = one;
								switch (command) {
									case "shake": {
											// コマンド解析
											int one_command = int.Parse(one_tmp);
											int two_command = int.Parse(two_tmp);
											float one_deltaTime = two_command / 1000.0f;
											break;
										}
									case "shakeOFF": {
											// コマンド解析
											int one_command = int.Parse(one_tmp);
											int two_command = int.Parse(two_tmp);
											float one_deltaTime = two_command / 1000.0f;
											break;
										}
								}
							}
						}
					}
				}
				return text;
			}

			/// <summary>
			/// ネクストボタンのアニメーションチェック
			/// </summary>
			private void AnimeCheck() {
				//アニメーターをキャラが指定している場合
				if (_anime != null) {
					//アニメーターからアニメーションレイヤから今のステートを取得して
					//ノーマライズドで今のアニメーション状態をチェック
					AnimatorStateInfo animatorInfo = _anime.GetCurrentAnimatorStateInfo(0);
					// Once the current state is MassagePanel_BtnNext_In and normalizedTime exceeds
					// the state's length, the button is switched to MassagePanel_BtnNext_On and
					// polling stops.
					if (animatorInfo.normalizedTime > animatorInfo.length) {
						if (_anime.GetCurrentAnimatorStateInfo(0).IsName("MassagePanel_BtnNext_In")) {
							this._animatorFlag = false;
							_nextButton.GetComponent<Animator>().Play("MassagePanel_BtnNext_On");
						}
					}
				}
			}

			/// <summary>
			/// 文字の最後を過ぎたか
			/// </summary>
			public bool ExitConfirmation() {
				// _length counts raw characters, markup included, so this turns true when the
				// reveal position reaches the end of _text. The flag then stays set until the next
				// line resets it.
				if (this._text.Length <= this._length) {
					this._endFlag = true;
				}
				return _endFlag;
			}
			/// <summary>
			/// テキストサイズを変更
			/// </summary>
			private void SetSize(int size_) {
				UILabel label = (UILabel)this._textBox.GetComponent(typeof(UILabel));
				label.fontSize = size_;
			}
			/// <summary>
			/// Nextボタンが押された。
			/// </summary>
			public void NextBottonFlag() {
				// Ignored while a tap is pending or once this line has already been ended.
				if (_nextFlag == false && !_isTap ) {
					scriptObjLog("textEnd");
					textEnd();
					_nextFlag = true;
				}
			}
			/// <summary>
			/// Nextボタン押下フラグを返す
			/// </summary>
			public bool getNextButtonFlag() {
				return _nextFlag;
			}
			public void setAnimator(Animator anime_) {
				_anime = anime_;
				// Starts AnimeCheck polling from updateCommand.
				_animatorFlag = true;
			}

			public void setScriptExecutionManagement( ScriptExecutionManagement sem_ ) {
				// Must be set before any TEXT task ends, since that task's end action writes
				// TextEnd here.
				_sem = sem_;
			}
		}
	}
}
