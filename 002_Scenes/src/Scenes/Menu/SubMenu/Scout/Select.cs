/*
 * Builds the scout selection screen and its button behavior. MakeSelect shows one list view, fills
 * numbered slots with a per-type part for each scout entry of the chosen group in sort order, and
 * wires a single-count and a multi-count button per entry through the nested ScoutBtn helper,
 * which draws numbers as per-digit sprites and routes clicks to root.ScoutAct. uiIn and uiOut play
 * panel animations on entry and exit, and mainProcess runs a one-time tutorial step. State is
 * shared through the enclosing Scout: root, _selectVeiw, _typeSelect and _kConsumptionMax.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Scenes.Common;
using Scenes.Menu.CommonMenu;
using Scenes.Menu;
using Scenes.Menu.SubMenu.Scout;
using PrideRia;

namespace Scenes.Menu.SubMenu.Scout
{
	public partial class Scout
	{

		private sealed partial class Select : IScout
		{
			/// <summary>ボタン設定用の内部クラス</summary>
			private partial class ScoutBtn
			{
				/// <summary>コンストラクタ</summary>
				/// <param name="btn_">対象のボタン</param>
				/// <param name="ctrlTimes_">回数指定の可否</param>
				/// <param name="ctrlConsumption_">消費指定の可否</param>
				public ScoutBtn(GameObject btn_, bool ctrlTimes_, bool ctrlConsumption_)
				{
					timesDic = new Dictionary<int, UISprite>();
					consumptionDic = new Dictionary<int, UISprite>();
					clickAct = Common.Util.getComponentToObject<MenuButtonClickEventDelegate>(btn_);
					widgetColor = Common.Util.getComponentToObject<WidgetColorContainerMaster>(btn_);
					btn_.GetComponent<UIWidget>().enabled = true;
					//回数部分
					if (ctrlTimes_)
					{
						foreach (Transform t in btn_.transform.FindChild("Ctrl_CountNum"))
						{
							// Each child name is parsed from its fifth character on as a digit
							// key; SettingSprite reads keys 1..Count, so keys must be contiguous
							// from 1, and a repeated key makes Add throw.
							timesDic.Add(int.Parse(t.name.Substring(4)), t.GetComponent<UISprite>());
						}
					} else
					{
						// With a fixed digit count there is a single sprite under key 1.
						timesDic.Add(1, btn_.transform.FindChild("CountNum").GetComponent<UISprite>());
					}
					//消費部分
					if (ctrlConsumption_)
					{
						foreach (Transform t in btn_.transform.FindChild("Ctrl_ItemNum"))
						{
							consumptionDic.Add(int.Parse(t.name.Substring(4)), t.GetComponent<UISprite>());
						}
					} else
					{
						consumptionDic.Add(1, btn_.transform.FindChild("ItemNum").GetComponent<UISprite>());
					}
				//色によってテキストスプライトの名前を変える
				if (timesDic[1].spriteName.Contains("Scout_TextNumG")) {
					spriteTypeName = "Scout_TextNumG";
				} else if (timesDic[1].spriteName.Contains("Scout_TextNumY")) {
					spriteTypeName = "Scout_TextNumY";
				} else {
					spriteTypeName = "Scout_TextNum";
				}
				}

				/// <summary>表示内容設定</summary>
				public void SettingView(int times_, int consumption_, bool color_ = false)
				{
					SettingSprite(timesDic, times_);
					SettingSprite(consumptionDic, consumption_);
					widgetColor.ApplyColorIndex = color_ ? 1 : 0;
				}

				/// <summary>ボタンイベントの登録</summary>
				public void SetAct(System.Action act_, System.Action glayAct_ = null)
				{
					// Old handlers are cleared so repeated calls replace the click action instead
					// of stacking it.
					clickAct.onClick.Clear();
					System.Action tmp = null;
					if (glayAct_ == null)
					{
						tmp = act_;
					} else
					{
						// The gray action is chosen once, from the color index at registration
						// time, so SettingView or SetActive must set the color before SetAct for
						// it to apply.
						tmp = (widgetColor.ApplyColorIndex == 1)? glayAct_ : act_;
					}
					EventDelegate.Add(clickAct.onClick, () => tmp());
				}

				/// <summary>活性時のイベントの登録</summary>
				public void SetActive(bool Active_, bool onColor = false)
				{
					clickAct.gameObject.SetActive(Active_);
					widgetColor.ApplyColorIndex = onColor ? 1 : 0;
				}

				/// <summary>スプライト名設定</summary>
				/// <param name="tmp_">スプライトリスト</param>
				/// <param name="times_">対象の値</param>
				private void SettingSprite(Dictionary<int, UISprite> tmp_, int times_)
				{
					// Key 1 is the lowest digit: each pass writes the remainder and divides. With
					// _kConsumptionMax at 10 and three sprites, 50 gives 0, 5, 0 for keys 1..3;
					// digits beyond the sprite count are dropped.
					for (int radix = 1; radix <= tmp_.Count; radix++)
					{
						if (!tmp_[radix].gameObject.activeInHierarchy)
						{
							tmp_[radix].gameObject.SetActive(true);
						}
						tmp_[radix].spriteName = spriteTypeName + (times_ % _kConsumptionMax).ToString();
						times_ /= _kConsumptionMax;
					}
					// Leading zeros are hidden from the highest key down, stopping at key 1, so 50
					// shows "50" and 0 still shows one digit.
					for (int radix = tmp_.Count; radix > 1 && tmp_[radix].spriteName == spriteTypeName+"0"; --radix)
					{
						tmp_[radix].gameObject.SetActive(false);
					}
				}
			}

			/// <summary>
			/// 種類ごとのスカウト一覧を出し、各スカウトの1回・10回ボタンを設定する。spring_ は一覧のスクロール位置
			/// </summary>
			private System.Collections.IEnumerator MakeSelect(SelectView view_, int spring_ = 0)
			{
				// 選んだ種類の一覧だけを出す
				for (int i = 0; i < _kSelectViewMax; ++i)
				{
					if (i == (int)view_)
					{
						// Only the selected group's view plays In; every other view plays Out.
						root.PlayAnimation(_selectVeiw[i], "In", new string[] { "In", "On" });
					} else
					{
						root.PlayAnimation(_selectVeiw[i], "Out", new string[] { "Out", "Off", "MoveOut" });
					}
				}

				GameObject view = _selectVeiw[(int)view_].gameObj;
				GameObject link = Common.Util.getChild(view, "Ctrl_ScrollView/ScrollView/Ctrl_Link");
				int slot = 0;
				// Entries whose group_id equals the view index are placed in sort_no order, one
				// slot per entry.
				foreach (global::Common.Data.Client.ScoutData data_ in root._scout.Where(d_ => d_.group_id == (byte)view_).OrderBy(d_ => d_.sort_no))
				{
					// A per-iteration copy is kept so each button's closure captures its own
					// entry.
					global::Common.Data.Client.ScoutData data = data_;
					// 枠は並び順に Link_Obj_01 から。部品は種類ごと（チュートリアルはノーマルの部品）
					GameObject linkObj = Common.Util.getChild(link, "Link_Obj_" + (++slot).ToString("00"));
					// Tutorial entries reuse the normal part; the part name drops the enum name's
					// first two characters, so _kNormal becomes Obj_Normal.
					ScoutType type = (ScoutType)data.scout_type == ScoutType._kTutorial ? ScoutType._kNormal : (ScoutType)data.scout_type;
					string partName = "Obj_" + type.ToString().Substring(2);
					// Existing children are removed so rebuilding the list does not stack parts in
					// a slot.
					foreach (Transform t in linkObj.transform)
					{
						GameObject.Destroy(t.gameObject);
					}
					GameObject obj = NGUITools.AddChild(linkObj, Common.Util.getChild(view, "Parts/" + partName));
					obj.name = partName;

					// 消費するもの
					ScoutConsumptionType consumptionType;
					int unit = data.consume;
					switch ((ScoutType)data.scout_type)
					{
						case ScoutType._kNormal:
						case ScoutType._kTutorial:
							consumptionType = ScoutConsumptionType.kPoint;
							break;
						case ScoutType._kBadge:
							consumptionType = ScoutConsumptionType.kBadge;
							break;
						case ScoutType._kPremium:
							// Premium entries with a ticket cost charge tickets at that cost;
							// otherwise they charge disc at consume.
							consumptionType = data.ticket_consume != null ? ScoutConsumptionType.kTicket : ScoutConsumptionType.kDisc;
							unit = data.ticket_consume ?? data.consume;
							break;
						default:
							consumptionType = ScoutConsumptionType.kDisc;
							break;
					}

					// 1回と10回
					for (int n = 1; n <= 2; n++)
					{
						byte count = (byte)(n == 1 ? 1 : _kConsumptionMax);
						// Button 2 uses a variable-digit count display, while the consumption
						// display is variable on both buttons.
						ScoutBtn btn = new ScoutBtn(Common.Util.getChild(obj, "Ctrl_Btn" + n), n != 1, true);
						btn.SettingView(count, unit * count);
						// The closure captures the loop-local count and consumptionType, so each
						// button submits its own count and total cost.
						btn.SetAct(() => root.ScoutAct(data, consumptionType, count, unit * count));
					}
				}

				// スクロール位置
				SpringPanel spring = Common.Util.getComponentToObject<SpringPanel>(link.transform.parent.gameObject);
				// Only the vertical target changes, to the requested scroll position.
				spring.target = new Vector3(spring.transform.localPosition.x, spring_, spring.transform.localPosition.z);
				spring.enabled = true;

				// Touch is restored one frame later, after the list is built.
				yield return null;

				// 画面遷移中でなければタッチを戻す
				if (NoTouchManager.touchPermit)
				{
					NoTouchManager.noTouchEnable(false);
				}
			}

			/// <summary>IScout.mainProcess()の実装（チュートリアル）</summary>
			public System.Collections.IEnumerator mainProcess()
			{
				// The tutorial step runs once per instance, guarded by _tutorialEnd, and only
				// while the tutorial is unfinished.
				if (!DataManager.isTutorialEnd() && !_tutorialEnd)
				{
					/* 移行出来ないのでムリヤリ実装 */
					yield return root.StartCoroutine(root.menuCommon.tutorial.menuTutorial18((ErrorObject er) => { if(er != null && ErrorManager.errorAction(er) == 1) { root.menuCommon.subSceneEndNextSceneIs("Title"); } }));
					// Simulates a click on the second button of slot 06's normal part in the first
					// type view.
					GameObject.Find("Scout/" + MenuCmnConst.kAnchorLeftTop + "/Scout_Type01/Ctrl_ScrollView/ScrollView/Ctrl_Link/Link_Obj_06/Obj_Normal/Ctrl_Btn2").transform.gameObject.SendMessage("OnClick");

					_tutorialEnd = true;
				}
				yield return null;
			}

			/// <summary>IScout.uiIn()の実装</summary>
			public System.Collections.IEnumerator uiIn()
			{
				System.Action<MenuGameObject> playOut = (MenuGameObject menu_) => root.PlayAnimation(menu_, "Out", new string[] { "Out", "Off", "MoveOut" });
				System.Action<MenuGameObject> playOff = (MenuGameObject menu_) => root.PlayAnimation(menu_, "Off", new string[] { "Off" });
				System.Action<MenuGameObject> playIn  = (MenuGameObject menu_) => root.PlayAnimation(menu_, "In" , new string[] { "In" });
				System.Action footerOut = () => {
					root.play(root.menuCommon.footerPanel, "Out", () =>
					{
						root.menuCommon.footerPanel.play("Close");
						root.menuCommon.panelButtonIs("closeOpenButton").changeSprite("MenuCmn_Btn09_1");
					});
				};

				playIn(root.menuCommon.allFooterPanel);
				// The footer is closed when the full footer is In but not yet Closed, or when it
				// is Off.
				if (root.menuCommon.allFooterPanel.isAnmSts("In") && !root.menuCommon.footerPanel.isAnmSts("Close"))
				{
					footerOut();
				} else if (root.menuCommon.allFooterPanel.isAnmSts("Off"))
				{
					footerOut();
				}
				root.PlayAnimation(root.menuCommon.Charactor01, "Out", new string[] { "Off", "MoveOut" });
				playOff(root.menuCommon.fuki01);
				playIn(root.menuCommon.statusPanel);
				playIn(root.menuCommon.titlePanel);
				playIn(root.menuCommon.announcePanel);
				playIn(_typeSelect);

				yield return null;
			}


			/// <summary>IScout.uiOut()の実装</summary>
			public System.Collections.IEnumerator uiOut()
			{
				System.Action<MenuGameObject> playOut = (MenuGameObject menu_) => root.PlayAnimation(menu_, "Out", new string[] { "Off", "Out" });

				playOut(_typeSelect);
				// Hides the first five list views together with the type selector.
				for (int radix = 0; radix < 5; radix++)
				{
					playOut(_selectVeiw[radix]);
				}
				yield return null;
			}
		}
	}
}
