/*
 * Defines the story menu's screen states, its story types and a banner record, and the logic that
 * brings the menu's panels into line with the current _state. setAnimation goes through every
 * panel in a fixed order. The panel that matches _state is activated and played "In", unless it is
 * already there, and its completion callback re-enables touch through NoTouchManager. Every other
 * panel plays "Out" unless it is already "Out" or "Off". The common title, announce, status,
 * character and speech-bubble panels are also chosen by state, and StoryRapData._storyBackFlag
 * forces the top-level and episode panels to replay for one call. discCountUpdate writes the disc
 * total into the label of the two event screens.
 */
using UnityEngine;
using Scenes.Menu.CommonMenu;
using Common;
using Common.RapData;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Story
{
	public partial class Story : SubMenuBase
	{
		/// <summary>
		/// Screen the story menu is showing; discCountUpdate and setAnimation switch on it through
		/// _state, and the kids variants have chapter and episode panels of their own.
		/// </summary>
		enum StoryState
		{
			kTOP,
			kMAIN_PART,
			kMAIN_CHAPTER,
			kMAIN_EPISODE,
			kLOVE_CHARA,
			kLOVE_CHAPTER,
			kLOVE_CHAPTER_KIDS,
			kLOVE_EPISODE,
			kLOVE_EPISODE_KIDS,
			kEVENT_CHAPTER,
			kEVENT_EPISODE,
			kEND,
		}

		/// <summary>
		/// Category of story: main, love or event.
		/// </summary>
		enum StoryType
		{
			kMAIN,
			kLOVE,
			kEVENT,
			kEND,
		}

		/// <summary>
		/// Record for one banner that pairs a UITexture with its loaded Texture, url and index;
		/// isEnd starts false, and the finalizer drops the texture reference.
		/// </summary>
		class StoryBannerData
		{
			public StoryBannerData()
			{
				isEnd = false;
			}
			public UITexture ui { get; set; }
			public Texture texture { get; set; }
			public bool isEnd { get; set; }
			public string url { get; set; }
			public int index { get; set; }

			~StoryBannerData()
			{
				texture = null;
			}
		}

		/*********************************************************************
		 * 
		 * ストーリーディスク数更新
		 * 
		 *********************************************************************/
		private int discCountUpdate()
		{
			// Read once, then both shown and returned, so the caller gets the same total the label
			// displays.
			int disc_total = DataManager.userData.u_status.disc_total();
			// Only the two event screens have a disc label here (Ctrl_Disk/Panel/Label_Value under
			// their panel); in every other state the total is returned without touching the UI.
			switch (this._state)
			{
				case StoryState.kTOP:
				{
					
						break;
				}
				case StoryState.kMAIN_PART:
				{
						break;
				}
				case StoryState.kMAIN_CHAPTER:
				{
						break;
				}
				case StoryState.kMAIN_EPISODE:
				{
						break;
				}
				case StoryState.kLOVE_CHARA:
				{
						break;
				}
				case StoryState.kLOVE_CHAPTER:
				{
						break;
				}
				case StoryState.kLOVE_CHAPTER_KIDS:
				{
						break;
				}
				case StoryState.kLOVE_EPISODE:
				{
						break;
				}
				case StoryState.kLOVE_EPISODE_KIDS:
				{
						break;
				}
				case StoryState.kEVENT_CHAPTER:
				{
						Story_Event1_New.gameObj.transform.FindChild("Ctrl_Disk/Panel/Label_Value").GetComponent<UILabel>().text = disc_total.ToString();
						break;
				}
				case StoryState.kEVENT_EPISODE:
				{
						Story_Event2_New.gameObj.transform.FindChild("Ctrl_Disk/Panel/Label_Value").GetComponent<UILabel>().text = disc_total.ToString();
						break;
				}
			}
			return disc_total;
		}

		/// <summary>
		/// Each block below stands alone, so one call can start several animations together; for
		/// example, going from kTOP to kMAIN_PART plays Story_Sel "Out" and Story_Main0 "In" in the
		/// same call.
		/// </summary>
		private void setAnimation()
		{
			//
			// タイトル
			//
			if (this._state == StoryState.kTOP ||
				StoryRapData._storyBackFlag)
			{
				// Replayed without an isAnmSts guard, so the title restarts "In" even if it is
				// already showing.
				play(menuCommon.titlePanel, "In");
			}

			//
			// アナウンス
			//
			if (this._state == StoryState.kLOVE_CHARA ||
				this._state == StoryState.kLOVE_CHAPTER_KIDS ||
				this._state == StoryState.kEVENT_CHAPTER)
			{
				// The announce panel shows only on the character, kids chapter and event chapter
				// screens; the isAnmSts guards keep an In or Off that is already running from
				// restarting.
				if (!menuCommon.announcePanel.isAnmSts("In"))
					play(menuCommon.announcePanel, "In");
			}
			else
			{
				if (!menuCommon.announcePanel.isAnmSts("Off"))
					play(menuCommon.announcePanel, "Off");
			}

			//
			// プレイヤー情報
			//
			if ((this._state == StoryState.kTOP ||
				StoryRapData._storyBackFlag) &&
				!menuCommon.statusPanel.isAnmSts("In"))
			{
				play(menuCommon.statusPanel, "In");
			}

			//
			// キャラ
			//
			if (this._state == StoryState.kTOP ||
				StoryRapData._storyBackFlag ||
				this._state == StoryState.kLOVE_EPISODE_KIDS)
			{
				//
				// 画面下にいたらMoveL
				//
				if (!menuCommon.Charactor01.isAnmSts("MoveL") &&
					!menuCommon.Charactor01.isAnmSts("MoveIn") &&
					(menuCommon.Charactor01.isAnmSts("In") ||
					menuCommon.Charactor01.isAnmSts("On") ||
					menuCommon.Charactor01.isAnmSts("MoveR")))
				{
					// Reached when the character is already on screen (In, On or MoveR) and is
					// neither moving left nor entering, so it slides left.
					play(menuCommon.Charactor01, "MoveL");
				}
				else if ( !menuCommon.Charactor01.isAnmSts("MoveL") && !menuCommon.Charactor01.isAnmSts("MoveIn") )
				{
					// Otherwise, if it is neither moving left nor entering, it is treated as off
					// screen and brought back with MoveIn.
					play(menuCommon.Charactor01, "MoveIn");
				}
			}
			else if (
				this._state == StoryState.kMAIN_CHAPTER ||
				this._state == StoryState.kMAIN_EPISODE ||
				this._state == StoryState.kMAIN_PART )
			{
				//
				// 画面下にいたらMoveL
				//
				if (!menuCommon.Charactor01.isAnmSts("MoveIn") &&
					!menuCommon.Charactor01.isAnmSts("MoveL") )
				{
					// On the main story screens the character is kept shifted left; this is
					// skipped while MoveIn or MoveL is running.
					play(menuCommon.Charactor01, "MoveL", null);
				}

			}
			else if (this._state == StoryState.kLOVE_CHARA ||
					this._state == StoryState.kEVENT_CHAPTER)
			{
				//
				// 非表示（コルーチンで表示させる重複するので）
				//
				if (!menuCommon.Charactor01.isAnmSts("MoveOut"))
				{
					// The callback reads _state again, so the leader picture changes only if the
					// menu is still on kLOVE_CHARA when MoveOut finishes; on kEVENT_CHAPTER the
					// character simply stays hidden.
					play(menuCommon.Charactor01, "MoveOut", () =>
					{
						//
						// 立ち絵変更
						//
						if(this._state == StoryState.kLOVE_CHARA)
						{
							StartCoroutine(characterChangeLeader(0,false));
						}
					});
				}
			}
			else if (this._state == StoryState.kLOVE_CHAPTER ||
					this._state == StoryState.kLOVE_EPISODE ||
					this._state == StoryState.kEVENT_EPISODE)
			{
				//
				// 表示
				//
				if (!menuCommon.Charactor01.isAnmSts("MoveIn") &&
					menuCommon.Charactor01.isAnmSts("MoveOut")
                   )
				{
					// Only a hidden character, whose last clip was MoveOut, is brought back; one
					// that is already visible is left as it is.
					play(menuCommon.Charactor01, "MoveIn", null);
				}
			}

			//
			// キャラ吹き出しは、アニメ初回に持ってきたがマズイすぎるので条件追加
			//
			if (this._state == StoryState.kTOP ||
				this._state == StoryState.kMAIN_PART ||
				this._state == StoryState.kLOVE_CHAPTER ||
				this._state == StoryState.kLOVE_EPISODE_KIDS
                )
			{
				// The speech bubble is forced off on these screens, with no isAnmSts guard.
				play(menuCommon.fuki01, "Off");
			}

			//
			// メインストーリーパーツ選択画面
			//
			if (this._state == StoryState.kTOP)
			{
				if (!Story_Sel.isAnmSts("In"))
				{
					Story_Sel.gameObj.SetActive(true);
					// The object is activated before In is played, and touch is re-enabled only
					// when In completes.
					play(Story_Sel, "In", () =>
					{
						NoTouchManager.noTouchEnable(false);
					});
				}
			}
			else if (!Story_Sel.isAnmSts("Out"))
			{
				// Out is skipped when the panel is already Out or Off, so a panel that was never
				// shown is not animated out.
				if (!Story_Sel.isAnmSts("Off"))
				{
					play(Story_Sel, "Out");
				}
			}

			//
			// メインストーリーチャプター選択画面
			//
			if (this._state == StoryState.kMAIN_PART)
			{
				if (!Story_Main0.isAnmSts("In"))
				{
					Story_Main0.gameObj.SetActive(true);
					play(Story_Main0, "In", () =>
					{
						NoTouchManager.noTouchEnable(false);
					});
				}
			}
			else if (!Story_Main0.isAnmSts("Out") && !Story_Main0.isAnmSts("Off"))
			{
				play(Story_Main0, "Out");
			}

			//
			// メインストーリーチャプター選択画面
			//
			if (this._state == StoryState.kMAIN_CHAPTER)
			{
				if (!Story_Main1.isAnmSts("In"))
				{
					Story_Main1.gameObj.SetActive(true);
					play(Story_Main1, "In", () =>
					{
						NoTouchManager.noTouchEnable(false);
					});
				}
			}
			else if (!Story_Main1.isAnmSts("Out") && !Story_Main1.isAnmSts("Off"))
			{
				play(Story_Main1, "Out");
			}

			//
			// メインストーリーエピソード選択画面
			//
			if (this._state == StoryState.kMAIN_EPISODE)
			{
				if ( !Story_Main2.isAnmSts("In") ||
					StoryRapData._storyBackFlag)
				{
					// _mainPartCount picks the episode panel: 1 uses Story_Main2 and 2 uses
					// Story_Main2_2nd, while any other value shows neither. _storyBackFlag makes
					// In replay even when it was the last clip played.
					if (this._mainPartCount == 1)
					{
						Story_Main2.gameObj.SetActive(true);
						play(Story_Main2, "In", () =>
						{
							// Ctrl_Panel is enabled only after In ends; the moving panels are
							// hidden and touch is restored later, through WaitFrameAction(3, ...).
							Story_Main2.gameObj.transform.FindChild("Ctrl_Panel").gameObject.SetActive(true);
							StartCoroutine(WaitFrameAction(3, () =>
							{
								this._moveMainPanel.SetActive(false);
								this._moveMainPanel2nd.SetActive(false);
								NoTouchManager.noTouchEnable(false);
							}));
							if (this._newFlag)
							{
								// The NEW icon follows _newFlag each time the panel comes in.
								Story_Main2.gameObj.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
							}
							else
							{
								Story_Main2.gameObj.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
							}
						});
					}
				}
			}
			else if (!Story_Main2.isAnmSts("Out") && !Story_Main2.isAnmSts("Off"))
			{
				play(Story_Main2, "Out");
			}
			// Same flow for the second part's panel, so when the count is 1 or 2 exactly one of
			// the two panels plays In per call.
			if (this._state == StoryState.kMAIN_EPISODE)
			{
				if (!Story_Main2_2nd.isAnmSts("In") ||
					StoryRapData._storyBackFlag)
				{
					if (this._mainPartCount == 2)
					{
						Story_Main2_2nd.gameObj.SetActive(true);
						play(Story_Main2_2nd, "In", () =>
						{
							Story_Main2_2nd.gameObj.transform.FindChild("Ctrl_Panel").gameObject.SetActive(true);
							StartCoroutine(WaitFrameAction(3, () =>
							{
								this._moveMainPanel.SetActive(false);
								this._moveMainPanel2nd.SetActive(false);
								NoTouchManager.noTouchEnable(false);
							}));
							if (this._newFlag)
							{
								Story_Main2_2nd.gameObj.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
							}
							else
							{
								Story_Main2_2nd.gameObj.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
							}
						});
					}
				}
			}
			else if (!Story_Main2_2nd.isAnmSts("Out") && !Story_Main2_2nd.isAnmSts("Off"))
			{
				play(Story_Main2_2nd, "Out");
			}

			//
			// ラブストーリー
			//
			if (this._state == StoryState.kLOVE_CHARA)
			{
				if (!Story_Love1.isAnmSts("In"))
				{
					Story_Love1.gameObj.SetActive(true);
					play(Story_Love1, "In", () =>
					{
						NoTouchManager.noTouchEnable(false);
					});
				}
			}
			else if (!Story_Love1.isAnmSts("Out") && !Story_Love1.isAnmSts("Off"))
			{
				play(Story_Love1, "Out");
			}

			//
			// ラブストーリー
			//
			if (this._state == StoryState.kLOVE_CHAPTER_KIDS)
			{
				if (!Story_Love1_Kids.isAnmSts("In"))
				{
					Story_Love1_Kids.gameObj.SetActive(true);
					play(Story_Love1_Kids, "In", () =>
					{
						NoTouchManager.noTouchEnable(false);
					});
				}
			}
			else if (!Story_Love1_Kids.isAnmSts("Out") && !Story_Love1_Kids.isAnmSts("Off"))
			{
				play(Story_Love1_Kids, "Out");
			}

			if (this._state == StoryState.kLOVE_CHAPTER)
			{
				if (!Story_Love2.isAnmSts("In"))
				{
					Story_Love2.gameObj.SetActive(true);
					play(Story_Love2, "In", () =>
					{
						NoTouchManager.noTouchEnable(false);
						// Once the love chapter panel is in, this also calls
						// menuCommon.character.torkStart().
						menuCommon.character.torkStart();
					});
				}
			}
			else if (!Story_Love2.isAnmSts("Out") && !Story_Love2.isAnmSts("Off"))
			{
				play(Story_Love2, "Out");
			}

			if (this._state == StoryState.kLOVE_EPISODE_KIDS)
			{
				if (!Story_Love2_Kids.isAnmSts("In"))
				{
					Story_Love2_Kids.gameObj.SetActive(true);
					play(Story_Love2_Kids, "In", () =>
					{
						NoTouchManager.noTouchEnable(false);
					});
				}
			}
			else if (!Story_Love2_Kids.isAnmSts("Out") && !Story_Love2_Kids.isAnmSts("Off"))
			{
				play(Story_Love2_Kids, "Out");
			}

			if (this._state == StoryState.kLOVE_EPISODE)
			{
				if (!Story_Love3.isAnmSts("In") ||
					StoryRapData._storyBackFlag)
				{
					// Like the main episode panels, this replays when _storyBackFlag is set.
					Story_Love3.gameObj.SetActive(true);
					play(Story_Love3, "In", () =>
					{
						Story_Love3.gameObj.transform.FindChild("Ctrl_Panel").gameObject.SetActive(true);
						StartCoroutine(WaitFrameAction(3, () =>
						{
							this._moveLovePanel.SetActive(false);
							NoTouchManager.noTouchEnable(false);
						}));
						if (this._newFlag)
						{
							Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_On");
						}
						else
						{
							Story_Love3.gameObj.transform.FindChild("Ctrl_Panel/Ctrl_New").GetComponent<Animator>().Play("NewIcon_Off");
						}
						// After the episode panel is in, the leader picture switches to
						// _selectChara, cast to ushort.
						this.StartCoroutine(this.characterChangeLeader((ushort)_selectChara, false));
					});
				}
			}
			else if (!Story_Love3.isAnmSts("Out") && !Story_Love3.isAnmSts("Off"))
			{
				play(Story_Love3, "Out");
			}

			//
			// イベントストーリー
			//
			if (this._state == StoryState.kEVENT_CHAPTER)
			{
				if (!Story_Event1_New.isAnmSts("In"))
				{
					Story_Event1_New.gameObj.SetActive(true);
					play(Story_Event1_New, "In", () =>
					{
						NoTouchManager.noTouchEnable(false);
					});
				}
			}
			else if (!Story_Event1_New.isAnmSts("Out") && !Story_Event1_New.isAnmSts("Off"))
			{
				play(Story_Event1_New, "Out");
			}

			if (this._state == StoryState.kEVENT_EPISODE)
			{
				if ((!Story_Event2_New.isAnmSts("In") ||
					StoryRapData._storyBackFlag) )
				{
					// Unlike the other panels, Story_Event2_New is activated inside the In
					// callback, together with its Ctrl_Panel.
					play(Story_Event2_New, "In", () =>
					{
						Story_Event2_New.gameObj.SetActive(true);
						Story_Event2_New.gameObj.transform.FindChild("Ctrl_Panel").gameObject.SetActive(true);
						StartCoroutine(WaitFrameAction(3, () =>
						{
							// Touch is restored and the moving event panel is hidden after the
							// three-frame wait.
							NoTouchManager.noTouchEnable(false);
							this._moveEventPanel.SetActive(false);
						}));
					});
				}
			}
			else if (!Story_Event2_New.isAnmSts("Out") && !Story_Event2_New.isAnmSts("Off"))
			{
				play(Story_Event2_New, "Out");
			}

			// Cleared last because the blocks above read it, so the flag affects only one
			// setAnimation call.
			StoryRapData._storyBackFlag = false;
		}
	}
}
