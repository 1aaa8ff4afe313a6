/*
 * Same timed demo as the advanced sample, but against DialogManager: a belt with a prefab body at
 * frame 15, a text belt at frame 60 and a Yes/No box at frame 90. Button handlers take no
 * arguments, so they find their dialog again through the stored handles. The box's ClosedEvent
 * opens a second box with a single Ok button, whose handler closes it through m_dialogHandle04.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRia;

namespace PrideRia.Sample
{
public class DialogSample : MonoBehaviour {

	int cnt = 0;
	int m_dialogHandle01;
	int m_dialogHandle02;
	int m_dialogHandle03;
	int m_dialogHandle04;
	
	void Start()
	{
		Application.targetFrameRate = 30;
	}

	void Update ()
	{
		// The counter is incremented before the checks, so the first Update sees 1 and the
		// frame-15 belt appears on the fifteenth frame.
		cnt++;
		//インジケータ表示テスト
		if(cnt == (15))
		{
			DialogBelt.DialogBeltSettingParams p = new DialogBelt.DialogBeltSettingParams();
			p.DialogBeltTypeIndex = 1;
			p.DisplayTime = 10.0f;
			m_dialogHandle01 = DialogManager.GetInstance().CreateDialog(DialogBase.enDialogType.Belt, p);
			DialogBase dialogBase;
			DialogManager.GetInstance().GetDialogByHandle(m_dialogHandle01, out dialogBase);

			Object o = Resources.Load("Window_BeltTextSpin") as Object;
			GameObject g = Instantiate( o ) as GameObject;
			// Sets the text on every direct child that has a UILabel; grandchildren are not
			// visited.
			for(int i=0; i<g.transform.childCount; i++)
			{
				UILabel label3 = g.transform.GetChild(i).GetComponent<UILabel>();
				if(label3 != null)
					label3.text = "インジケーターはこんな感じ\n\n";
			}
			dialogBase.SetBody( g );
		}
		
		if(cnt == (60))
		{
			DialogBelt.DialogBeltSettingParams p = new DialogBelt.DialogBeltSettingParams();
			p.DialogBeltTypeIndex = 0;
			p.DisplayTime = 2.0f;
			m_dialogHandle02 = DialogManager.GetInstance().CreateDialog(DialogBase.enDialogType.Belt, p);
			DialogBase dialogBase;
			DialogManager.GetInstance().GetDialogByHandle(m_dialogHandle02, out dialogBase);

			DialogManager.GetInstance().AddTextPart(m_dialogHandle02, 6, "テキスト１\nテキスト2", false);		


		}
		
		if(cnt == (90))
		{
			DialogBox.DialogBoxSettingParams p = new DialogBox.DialogBoxSettingParams();
			p.DialogBoxTypeIndex = 1;
			p.ButtonType = DialogBox.enButtonType.YesNo;
			// Handlers are matched to the buttons by list position: YesBtnEvent first, NoBtnEvent
			// second.
			p.ButtonEvent = new List<DelegateMethodType.DelegateCallback_NoReturnArg0>{YesBtnEvent, NoBtnEvent};
			p.ClosedEvent = DialogBoxClosedEvent;
			p.FilterColor = DialogBase.enFilterColor.Thin;
			
			m_dialogHandle03 = DialogManager.GetInstance().CreateDialog(DialogBase.enDialogType.Box, p);
			DialogManager.GetInstance().AddTextPart(m_dialogHandle03, 4, "ボックスダイアログ", true);
			DialogManager.GetInstance().AddTextPart(m_dialogHandle03, 1, "本日は晴天なり\nほんじつはせいてんなり\nホンジツハセイテンナリ", false);
			
			
		}

	}
	
	void YesBtnEvent()
	{
		Sys.Log("Yesボタンが押されました");
		DialogBase dialog = null;
		DialogManager.GetInstance().GetDialogByHandle(m_dialogHandle03, out dialog);
		// Closes the first box through m_dialogHandle03. The handle must still resolve, since
		// Close is called on the lookup result without a check.
		dialog.Close();
	}
	
	void NoBtnEvent()
	{
		Sys.Log("Noボタンが押されました");
	}
	
	void OkBtnEvent()
	{
		DialogBase dialog = null;
		DialogManager.GetInstance().GetDialogByHandle(m_dialogHandle04, out dialog);
		
		dialog.Close();
	}
	
	void DialogBoxClosedEvent()
	{
		DialogBox.DialogBoxSettingParams p = new DialogBox.DialogBoxSettingParams();
		p.DialogBoxTypeIndex = 0;
		p.ButtonType = DialogBox.enButtonType.Ok;
		p.ButtonEvent = new List<DelegateMethodType.DelegateCallback_NoReturnArg0>{OkBtnEvent};
		
		
		// The handle is kept so that OkBtnEvent can find and close this box.
		m_dialogHandle04 = DialogManager.GetInstance().CreateDialog(DialogBase.enDialogType.Box, p);
		DialogManager.GetInstance().AddTextPart(m_dialogHandle04, 4, "ボックスダイアログ2", true);		
	}
	
	void TopBtnEvent()
	{
		Sys.LogWarning("Pushed Top Button!");
	}
}
}
