/*
 * Shows one large character portrait in an NGUI hierarchy. setCharacter places the prefab under
 * the character anchor, starts loading the body texture and the face atlas asynchronously, and
 * seeds a cycle that switches between two face sprites. setCommandTask maps numeric command codes
 * to a scriptTask made of a start action and a per-frame check. These actions show or hide the
 * portrait, fade it in or out, change the face, and start or stop the face cycle. View pushes the
 * current texture, face sprite and depths to the child components; the tasks, the fades and the
 * face cycle all call it. End checks pass through only when _talkBackFlag reaches 3, and Move
 * advances that flag one stage each time movement stops.
 */
using System;
using System.Collections.Generic;
using PrideRia;
using Scenes.Common;
using UnityEngine;

namespace Common.Adv
{
	public class ScriptLargeChara : ScriptObject
	{
		public enum DepthNum
		{
			kFront,
			kCenter,
			kBack
		}

		private const int DEPTH_FRONT = -7;
		private Texture _image;
		private Animator _anime;
		private List<DepthNum> _depth;
		private Dictionary<string, string> _textureList;
		private GameObject _ctrl;
		private GameObject _body;
		private GameObject _face;
		private GameObject _scale_b;
		private GameObject _effectF;
		private GameObject _effectB;
		private bool _viewFlag;
		private bool _effectFlag;
		private bool _faceFlag;
		private bool _drawingSurface;
		private bool _animatorFlag;
		private bool _scalingFlag;
		/// <summary>
		/// Holds 1, 2 or 3; only 3 lets the overridden CommandEndCheck through.
		/// </summary>
		private int _talkBackFlag;
		private bool _mepatiFlag;
		private bool _effectFadFlag;
		private UIAtlas _atlas;
		private string _characterName;
		private string _fileName;
		private string _effectKind;
		private string _faceName;
		private int _faceNum;
		private int _imageWidth;
		private int _animatorState;
		private int _imageHeight;
		private int _mepaticnt;
		private int _mepatinum;
		private int _mepatiPattern;
		private int _animWait;
		private int _effectType;
		private short _iconX;
		private short _iconY;
		private float _magnification;
		private RandomNumber rn;

		public ScriptLargeChara()
		{
		}

		public void setCharacter(string objectName_, string fileName_, GameObject character_, Action act_)
		{
			_objectName = objectName_;
			_fileName = fileName_;
			GameObject anchorTop = GameObject.Find("UI Root_Chr/UICamera/AnchorTop");
			// NGUITools.AddChild instantiates the prefab as a child of the anchor, so the anchor
			// object must exist.
			GameObject gameObject = NGUITools.AddChild(anchorTop, character_);
			gameObject.name = _objectName;
			setGameObject(gameObject);
			try
			{
				// _image is filled in later by the callback, so View may assign a null texture
				// until the load completes. A failure either in the call or inside the callback
				// invokes act_.
				ResourceManager.loadAsync(_fileName, delegate(AssetBundle ab)
				{
					try
					{
						_image = ab.LoadAsset(_fileName, typeof(Texture2D)) as Texture2D;
					}
					catch
					{
						act_();
					}
				});
			}
			catch
			{
				act_();
			}
			_imageHeight = 1024;
			_imageWidth = 1024;
			_depth = new List<DepthNum>();
			_depth.Add(DepthNum.kFront);
			// For example, "Chr030_05" becomes "Chr031_05"; a name without that substring is kept
			// unchanged.
			_faceName = _fileName.Replace("Chr030", "Chr031");
			try
			{
				ResourceManager.loadAsync(_fileName, delegate(AssetBundle ab)
				{
					try
					{
						// The loaded prefab is instantiated once and AddChild makes a second copy
						// under the anchor. The first copy is destroyed, and the atlas comes from
						// the second.
						GameObject gameObject2 = UnityEngine.Object.Instantiate(ab.LoadAsset(_faceName, typeof(GameObject)) as GameObject);
						GameObject gameObject3 = NGUITools.AddChild(GameObject.Find("UI Root_Chr/UICamera/AnchorTop"), gameObject2);
						UnityEngine.Object.Destroy(gameObject2);
						_atlas = gameObject3.GetComponent<UIAtlas>();
					}
					catch
					{
						act_();
					}
				});
			}
			catch
			{
				act_();
			}
			_moveSpeed = 1f;
			_faceNum = 1;
			_moveFlag = false;
			_viewFlag = true;
			_accelerationDeceleration = 0;
			_magnification = 1f;
			rn = new RandomNumber();
			// This picks a starting pattern, and mepatiList turns it into the first cycle length.
			_mepatiPattern = (int)rn.getRand() % 10;
			_mepatinum = mepatiList(_mepatiPattern);
			// Starting at 3 lets end checks pass at once until a talk-back stage lowers the flag.
			_talkBackFlag = 3;
			_ctrl = GameObject.Find(_objectName + "/Ctrl_Chr");
			_scale_b = GameObject.Find("UI Root_Chr/UICamera/AnchorTop/" + _objectName);
			_animWait = 3;
		}

		public void setMoveSpeed(int moveSpeed_)
		{
			_moveSpeed = moveSpeed_;
		}

		public override void setMoveFlag(bool moveFlag_, string moveTarget_ = " ")
		{
			_moveFlag = moveFlag_;
			// The default " " keeps the current target.
			if (moveTarget_ != " ")
			{
				_objePos = KeyPosChange(moveTarget_, 1f);
			}
		}

		public override void setPos(float posX_ = 0f, float posY_ = 0f)
		{
			Vector3 localPosition = new Vector3(posX_, posY_);
			_gameObject.transform.localPosition = localPosition;
			_objePos = new Rect(_gameObject.transform.localPosition.x, _gameObject.transform.localPosition.y, 1f, 1f);
		}

		public override void setAlpha(float alpha_)
		{
			// GameObject.Find does not return inactive objects, so the portrait is activated
			// before the lookup.
			if (_ctrl == null)
			{
				_gameObject.SetActive(true);
				_ctrl = GameObject.Find(_objectName + "/Ctrl_Chr");
			}
			UIPanel uIPanel = _ctrl.GetComponent(typeof(UIPanel)) as UIPanel;
			uIPanel.alpha = alpha_;
		}

		public DepthNum getCharaDepth()
		{
			// The current depth is the last entry; the list exists only after setCharacter.
			return _depth[_depth.Count - 1];
		}

		public string getFaceName()
		{
			return _faceName;
		}

		public int getFaceNum()
		{
			return _faceNum;
		}

		public UIAtlas getAtlas()
		{
			return _atlas;
		}

		public Texture getTexture()
		{
			return _image;
		}

		public override object getMyself()
		{
			return this;
		}

		public override void End()
		{
			DestroyCheck(_ctrl);
			DestroyCheck(_body);
			DestroyCheck(_face);
			DestroyCheck(_scale_b);
			DestroyCheck(_effectB);
			DestroyCheck(_effectF);
			base.End();
		}

		public override void Release()
		{
			_image = null;
			_anime = null;
			_ctrl = null;
			_body = null;
			_face = null;
			_scale_b = null;
			_effectB = null;
			_effectF = null;
			_atlas = null;
			_characterName = null;
			base.Release();
		}

		public override scriptTask setCommandTask(string name_, short command_, object obj1_ = null, object obj2_ = null, object obj3_ = null, object obj4_ = null, object obj5_ = null, object obj6_ = null, object obj7_ = null)
		{
			short command2 = command_;
			string name2 = name_;
			// By default the per-frame check returns true at once, so an unmatched code yields a
			// task whose check finishes on the first call.
			Action act = delegate
			{
			};
			Func<bool, bool> act2 = delegate
			{
				return true;
			};
			Action act3 = delegate
			{
			};
			bool actAuto = false;
			bool actSkip = false;
			switch (command2)
			{
			case 3329:
				act = delegate
				{
					_gameObject.SetActive((bool)obj1_);
					setAlpha(0f);
				};
				act2 = delegate
				{
					View();
					return true;
				};
				act3 = delegate
				{
				};
				break;
			case 3330:
				act = delegate
				{
					_gameObject.SetActive((bool)obj1_);
					setAlpha(1f);
				};
				act2 = delegate
				{
					View();
					return true;
				};
				act3 = delegate
				{
				};
				break;
			case 3331:
			{
				float alpha = 0f;
				act = delegate
				{
					_gameObject.SetActive(true);
					setAlpha(0f);
					// obj1_ must hold a boxed int. For example, 500 gives num 0.5 and a rate of 2,
					// so alpha rises by 2 × deltaTime per step.
					float num = (int)obj1_ / 1000f;
					alpha = 1f / num;
				};
				act2 = delegate
				{
					return alphaCtrl(_ctrl, alpha);
				};
				act3 = delegate
				{
				};
				break;
			}
			case 3332:
			{
				float alpha = 0f;
				act = delegate
				{
					setAlpha(1f);
					float num2 = (int)obj1_ / 1000f;
					// The negative rate makes alphaCtrl lower the alpha instead.
					alpha = -1f / num2;
					// Marks the fade as running, as the producer fade-out does.
					_fadeFlag = true;
				};
				act2 = delegate
				{
					return alphaCtrl(_ctrl, alpha);
				};
				act3 = delegate
				{
				};
				break;
			}
			case 3333:
				act = delegate
				{
					// obj1_ must hold a boxed short; a boxed int fails this unboxing cast.
					_faceNum = (short)obj1_;
				};
				act2 = delegate
				{
					View();
					return true;
				};
				act3 = delegate
				{
				};
				break;
			case 3334:
				act = delegate
				{
					_mepatiFlag = true;
				};
				act2 = delegate
				{
					View();
					return true;
				};
				act3 = delegate
				{
				};
				break;
			case 3335:
				act = delegate
				{
					_mepatiFlag = false;
				};
				act2 = delegate
				{
					View();
					return true;
				};
				act3 = delegate
				{
				};
				break;
			}
			return new scriptTask(name2, command2, null, act, act2, act3, actAuto, actSkip);
		}

		protected override void MoveCommand(short command_)
		{
		}

		protected override void updateCommand()
		{
			// While the cycle flag is set, the face cycle advances once per update.
			if (_mepatiFlag)
			{
				mepati();
			}
		}

		private void View()
		{
			if (_body == null)
			{
				_body = GameObject.Find(_objectName + "/Ctrl_Chr/Img_Chr");
			}
			if (_body != null)
			{
				UITexture uITexture = _body.GetComponent(typeof(UITexture)) as UITexture;
				uITexture.mainTexture = _image;
				uITexture.shader = (Shader)Resources.Load("Documents/Adv/FaceBase_1st");
				uITexture.depth = -11;
			}
			if (_face == null)
			{
				_face = GameObject.Find(_objectName + "/Ctrl_Chr/Img_Chr_Face");
			}
			if (_face != null)
			{
				UISprite uISprite = _face.GetComponent(typeof(UISprite)) as UISprite;
				_atlas.spriteMaterial.shader = (Shader)Resources.Load("Documents/Adv/FaceCut_1st");
				uISprite.depth = -12;
				uISprite.atlas = _atlas;
				// For example, faceNum 2 gives "<faceName>_02", and faceNum 10 gives
				// "<faceName>_010".
				uISprite.spriteName = _faceName + "_0" + _faceNum;
			}
			// Once both parts have been found, _viewFlag is cleared; mepati uses this to skip its
			// second redraw.
			if (_body != null && _face != null)
			{
				_viewFlag = false;
			}
			if (_ctrl != null)
			{
				UIPanel uIPanel = _ctrl.GetComponent(typeof(UIPanel)) as UIPanel;
				uIPanel.depth = -2;
			}
		}

		protected override void Move()
		{
			base.Move();
			// After base movement, a stop at stage 1 moves to stage 2 and calls the base check
			// directly, past the gate. A stop at stage 2 moves to 3 and calls the gated override,
			// which then passes.
			if (!_moveFlag && _talkBackFlag == 1)
			{
				_talkBackFlag = 2;
				base.CommandEndCheck();
			}
			else if (!_moveFlag && _talkBackFlag == 2)
			{
				_talkBackFlag = 3;
				CommandEndCheck();
			}
		}

		protected override void CommandEndCheck()
		{
			if (_talkBackFlag == 3)
			{
				base.CommandEndCheck();
			}
		}

		private int mepatiList(int pattern_)
		{
			int result = 0;
			// _mepatiPattern grows without bound in mepati, so it wraps here; for example, 12
			// becomes 2 and gives 99. A negative pattern matches no case and returns 0.
			if (pattern_ > 9)
			{
				pattern_ %= 10;
			}
			switch (pattern_)
			{
			case 0:
				result = 125;
				break;
			case 1:
				result = 232;
				break;
			case 2:
				result = 99;
				break;
			case 3:
				result = 168;
				break;
			case 4:
				result = 243;
				break;
			case 5:
				result = 132;
				break;
			case 6:
				result = 47;
				break;
			case 7:
				result = 170;
				break;
			case 8:
				result = 226;
				break;
			case 9:
				result = 350;
				break;
			}
			return result;
		}

		private void mepati()
		{
			// With _mepatinum 99, counts 1 to 98 show face 1, counts 99 to 118 show face 2, and at
			// count 119 the counter resets and the next pattern's length is loaded.
			_mepaticnt++;
			_viewFlag = true;
			if (_mepaticnt < _mepatinum)
			{
				_faceNum = 1;
				View();
			}
			else if (_mepaticnt < _mepatinum + 20)
			{
				_faceNum = 2;
				View();
			}
			else
			{
				_mepaticnt = 0;
				_mepatiPattern++;
				_mepatinum = mepatiList(_mepatiPattern);
			}
			if (_viewFlag)
			{
				View();
			}
		}

		private void AnimeCheck()
		{
			AnimatorStateInfo currentAnimatorStateInfo = _anime.GetCurrentAnimatorStateInfo(0);
			// Playback runs at double speed while skipping.
			if (_skipFlag)
			{
				_anime.speed = 2f;
			}
			else
			{
				_anime.speed = 1f;
			}
			// _animWait starts at 3 and is checked before it is decremented, so the first four
			// calls can never finish the animation.
			if (_animWait < 0 && currentAnimatorStateInfo.normalizedTime >= 1f)
			{
				_animatorFlag = false;
				CommandEndCheck();
			}
			_animWait--;
		}

		private void Effect()
		{
			Vector3 localPosition = default(Vector3);
			Vector3 localPosition2 = _gameObject.transform.localPosition;
			// The effects follow the portrait's x and y, with z set to 0.
			localPosition = new Vector3(localPosition2.x, _gameObject.transform.localPosition.y);
			if (_effectF != null)
			{
				_effectF.transform.localPosition = localPosition;
			}
			if (_effectB != null)
			{
				_effectB.transform.localPosition = localPosition;
			}
		}

		private void FadeManager()
		{
			if (_ctrl == null)
			{
				_ctrl = GameObject.Find(_objectName + "/Ctrl_Chr");
			}
		}

		private void SetTalkPosition()
		{
			_scalingFlag = true;
			_magnification = 1f;
			// Stage 2 means the next stop moves to stage 3 and runs the gated end check.
			_talkBackFlag = 2;
			_objePos = new Rect(_objePos.x, 0f, 1f, 1f);
			_accelerationDeceleration = 0;
			_amountMovement = 0f;
			// The move keeps the current target x, sets y to 0 and moves at speed 4; the total
			// distance is measured from the current x.
			_totalAmountMovement = _objePos.x - _gameObject.transform.localPosition.x;
			_moveSpeed = 4;
			_moveFlag = true;
		}

		private bool alphaCtrl(GameObject ctrl_, float alpha_)
		{
			bool result = false;
			float num = alpha_;
			if (_skipFlag)
			{
				// While skipping, the fade runs six times faster.
				num *= 6f;
			}
			UIPanel uIPanel = ctrl_.GetComponent(typeof(UIPanel)) as UIPanel;
			// The same delta gating as in ScriptExecutionManagement.update keeps one delta from
			// being applied twice in a row.
			if (_beforTime != TimeManager.deltaTime())
			{
				uIPanel.alpha += num * TimeManager.deltaTime();
				_beforTime = TimeManager.deltaTime();
			}
			// The fade finishes only when alpha reads exactly 1 or 0; resetting _beforTime lets
			// the next fade apply its first delta.
			if (uIPanel.alpha == 1f || uIPanel.alpha == 0f)
			{
				_beforTime = -1f;
				result = true;
			}
			View();
			return result;
		}

		private Rect KeyPosChange(string key, float reversal)
		{
			// 999 stays in any coordinate the key does not set, so an unmatched key returns (999,
			// 999).
			float num = 999f;
			float num2 = 999f;
			switch (key)
			{
			case "中央":
				num = 0f;
				num2 = 0f;
				break;
			case "平":
				num2 = 0f;
				break;
			case "上":
				num2 = 70f;
				break;
			case "下":
				num2 = -70f;
				break;
			case "左":
				num = -170f;
				num2 = 0f;
				break;
			case "右":
				num = 170f;
				num2 = 0f;
				break;
			case "左端":
				num = -370f;
				num2 = 0f;
				break;
			case "右端":
				num = 370f;
				num2 = 0f;
				break;
			case "左外":
				num = -800f;
				num2 = 0f;
				break;
			case "右外":
				num = 800f;
				num2 = 0f;
				break;
			case "表示":
				// This key keeps the current x, sets y to -1 and starts a move that scales the
				// portrait by 1.09.
				num = _gameObject.transform.localPosition.x;
				num2 = -1f;
				_moveFlag = true;
				_scalingFlag = true;
				_magnification = 1.09f;
				break;
			}
			// reversal is stored as the rectangle's width.
			return new Rect(num, num2, reversal, 1f);
		}
	}
}
