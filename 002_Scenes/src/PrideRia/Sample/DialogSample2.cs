/*
 * Opens a Yes/No box on frame 30, about one second at the 30 fps target, with its body cloned from
 * the Inspector-assigned DialogContentsPrefab.
 */
using UnityEngine;
using PrideRia;

namespace PrideRia.Sample
{
public class DialogSample2 : MonoBehaviour {
	int cnt = 0;
	int m_dialogHandle01;	
	public GameObject DialogContentsPrefab;
	
	void Start()
	{
		Application.targetFrameRate = 30;
	}

	void Update ()
	{
		cnt++;
		
		if(cnt == (30))
		{
			DialogBox.DialogBoxSettingParams p = new DialogBox.DialogBoxSettingParams();
			p.DialogBoxTypeIndex = 0;
			p.ButtonType = DialogBox.enButtonType.YesNo;
			// Both button handlers and ClosedEvent are empty lambdas, so pressing either button
			// runs no code from this script.
			p.ButtonEvent = new System.Collections.Generic.List<DelegateMethodType.DelegateCallback_NoReturnArg0>{
				()=>{},
				()=>{}
			};
			p.ClosedEvent = ()=>{};
			p.FilterColor = DialogBase.enFilterColor.Thin;
			
			m_dialogHandle01 = DialogManager.GetInstance().CreateDialog(DialogBase.enDialogType.Box, p);
			
			GameObject t_dialogContentsGameObject = Instantiate(DialogContentsPrefab) as GameObject;
			DialogManager.GetInstance().GetDialogByHandle(m_dialogHandle01).SetBody(t_dialogContentsGameObject);
		}
	}
}
}
