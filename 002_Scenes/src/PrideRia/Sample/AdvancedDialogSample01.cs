/*
 * Demo that drives three dialogs from a frame counter. Update opens an indicator-style belt with a
 * prefab body at frame 15, a short text belt at frame 60 and a box with Ok and Close buttons at
 * frame 90; at the 30 fps target these are about 0.5, 2 and 3 seconds. Each dialog is reached
 * again through the integer handle AdvancedDialogManager returns. Closing the box runs
 * ClosedEvent, which opens a second box and stores its handle in the same field, so CloseBtnEvent
 * always closes the box created last.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRia;

namespace PrideRia.Sample
{
	public class AdvancedDialogSample01 : MonoBehaviour
	{
		/// <summary>
		/// Handle of the current box dialog: ClosedEvent overwrites it and CloseBtnEvent reads it.
		/// </summary>
		int m_dialogHandle01;
		int m_dialogHandle02;
		int m_dialogHandle03;
		
		/// <summary>
		/// Frames counted since start; each check uses ==, so each dialog is created once, as the
		/// count passes that value.
		/// </summary>
		int m_cnt;
	
		void Start()
		{
			Application.targetFrameRate = 30;
		}
		
		void Update()
		{
			m_cnt++;
			if(m_cnt == (60 / 4))
			{
				AdvancedDialogBelt.DialogBeltSettingParams t_dialogBeltSettingParams = new AdvancedDialogBelt.DialogBeltSettingParams();
				t_dialogBeltSettingParams.DialogBeltTypeIndex = 1;
				t_dialogBeltSettingParams.DisplayTime = 10.0f;
				m_dialogHandle02 = AdvancedDialogManager.GetInstance().CreateDialog(AdvancedDialogBase.enDialogType.Belt, t_dialogBeltSettingParams);
				AdvancedDialogBase t_targetDialogBase;
				AdvancedDialogManager.GetInstance().GetDialogByHandle(m_dialogHandle02, out t_targetDialogBase);
				// Loads the prefab by name from a Resources folder and clones it to serve as the
				// belt body.
				Object t_prefab = Resources.Load("Window_BeltTextSpin");
				GameObject t_bodyRootGameObject = Instantiate(t_prefab) as GameObject;
				// Only direct children are scanned; each one carrying a UILabel gets the text, and
				// deeper descendants are left unchanged.
				for(int i=0; i<t_bodyRootGameObject.transform.childCount; i++)
				{
					UILabel t_label3 = t_bodyRootGameObject.transform.GetChild(i).GetComponent<UILabel>();
					if(t_label3 != null)
					t_label3.text = "インジケーターはこんな感じ\n\n";
				}
				t_targetDialogBase.SetBody(t_bodyRootGameObject);
			}
			
			if(m_cnt == (300 / 5))
			{
				AdvancedDialogBelt.DialogBeltSettingParams t_dialogBeltSettingParams = new AdvancedDialogBelt.DialogBeltSettingParams();
				t_dialogBeltSettingParams.DialogBeltTypeIndex = 0;
				t_dialogBeltSettingParams.DisplayTime = 2.0f;
				m_dialogHandle03 = AdvancedDialogManager.GetInstance().CreateDialog(AdvancedDialogBase.enDialogType.Belt, t_dialogBeltSettingParams);
				AdvancedDialogBase t_targetDialogBase;
				AdvancedDialogManager.GetInstance().GetDialogByHandle(m_dialogHandle03, out t_targetDialogBase);
				AdvancedDialogManager.GetInstance().AddTextPart(m_dialogHandle03, 6, "テキスト１\nテキスト2", false);
			}
			
			if(m_cnt == (540 / 6))
			{
				AdvancedDialogBox.DialogBoxSettingParams t_dialogBoxSettingParams = new AdvancedDialogBox.DialogBoxSettingParams();
				t_dialogBoxSettingParams.DialogBoxTypeIndex = 0;
				t_dialogBoxSettingParams.ClosedEvent = ClosedEvent;
				t_dialogBoxSettingParams.FilterColor = AdvancedDialogBase.enFilterColor.Thin;
				t_dialogBoxSettingParams.ScrollViewIndex = 0;
				
				// Maps button names to handlers, while ShowBtnsName below picks which of these
				// names are shown. Add throws on a repeated name.
				Dictionary<string, System.Action> t_dialogBoxBtnsDictionary = new Dictionary<string, System.Action>();
				t_dialogBoxBtnsDictionary.Add("Ok", OkBtnEvent);
				t_dialogBoxBtnsDictionary.Add("Close", CloseBtnEvent);
				t_dialogBoxSettingParams.BtnsNameAndAction = t_dialogBoxBtnsDictionary;
				t_dialogBoxSettingParams.ShowBtnsName = new string[]{"Ok", "Close"};
				m_dialogHandle01 = AdvancedDialogManager.GetInstance().CreateDialog(AdvancedDialogBase.enDialogType.Box, t_dialogBoxSettingParams);
				
				AdvancedDialogManager.GetInstance().AddTextPart(m_dialogHandle01, 4, "ボックスダイアログ", true);
				AdvancedDialogManager.GetInstance().AddTextPart(m_dialogHandle01, 0, "本日は晴天なり\nほんじつはせいてんなり\nホンジツハセイテンナリ", false);
			}
		}
		
		void OkBtnEvent()
		{
			Sys.LogWarning("Pushed Ok Button!");
		}
		
		void CloseBtnEvent()
		{
			AdvancedDialogBase t_targetDialogBase = null;
			AdvancedDialogManager.GetInstance().GetDialogByHandle(m_dialogHandle01, out t_targetDialogBase);
			// Calls Close on whatever the lookup returns, so the handle must still refer to a live
			// dialog.
			t_targetDialogBase.Close();
		}
		
		void ClosedEvent()
		{
			// The second box sets no ClosedEvent, and its single Ok button is wired to
			// CloseBtnEvent, which closes it through the reassigned m_dialogHandle01.
			AdvancedDialogBox.DialogBoxSettingParams t_dialogBoxSettingParams = new AdvancedDialogBox.DialogBoxSettingParams();
			t_dialogBoxSettingParams.DialogBoxTypeIndex = 0;
			t_dialogBoxSettingParams.FilterColor = AdvancedDialogBase.enFilterColor.Thin;
			t_dialogBoxSettingParams.ScrollViewIndex = 1;
			
			Dictionary<string, System.Action> t_dialogBoxBtnsDictionary = new Dictionary<string, System.Action>();
			t_dialogBoxBtnsDictionary.Add("Ok", CloseBtnEvent);
			t_dialogBoxSettingParams.BtnsNameAndAction = t_dialogBoxBtnsDictionary;
			t_dialogBoxSettingParams.ShowBtnsName = new string[]{"Ok"};
			
			m_dialogHandle01 = AdvancedDialogManager.GetInstance().CreateDialog(AdvancedDialogBase.enDialogType.Box, t_dialogBoxSettingParams);
			
			AdvancedDialogManager.GetInstance().AddTextPart(m_dialogHandle01, 4, "ボックスダイアログ", true);
			AdvancedDialogManager.GetInstance().AddTextPart(m_dialogHandle01, 0, "本日は晴天なり\nほんじつはせいてんなり\nホンジツハセイテンナリ", false);
		}
	}
}
