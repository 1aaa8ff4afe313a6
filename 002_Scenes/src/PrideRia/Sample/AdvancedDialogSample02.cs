/*
 * Opens one box dialog on frame 30, about one second at the 30 fps target, and fills its body with
 * a clone of DialogContentsPrefab, which must be assigned in the Inspector.
 */
using UnityEngine;

namespace PrideRia.Sample
{
	public class AdvancedDialogSample02 : MonoBehaviour
	{
		int cnt = 0;

		int m_dialogHandle01;
		
		public GameObject DialogContentsPrefab;
		
		void Start()
		{
			Application.targetFrameRate = 30;
		}
		
		void Update()
		{
			cnt++;
			
			if(cnt == (30))
			{
				AdvancedDialogBox.DialogBoxSettingParams t_dialogBoxSettingParams = new AdvancedDialogBox.DialogBoxSettingParams();
				t_dialogBoxSettingParams.DialogBoxTypeIndex = 0;
				t_dialogBoxSettingParams.FilterColor = AdvancedDialogBase.enFilterColor.Thin;
				t_dialogBoxSettingParams.ScrollViewIndex = 2;
				
				m_dialogHandle01 = AdvancedDialogManager.GetInstance().CreateDialog(AdvancedDialogBase.enDialogType.Box, t_dialogBoxSettingParams);
				GameObject t_dialogContentsGameObject = Instantiate(DialogContentsPrefab) as GameObject;
				// Uses the lookup overload that returns the dialog directly to attach the cloned
				// body.
				AdvancedDialogManager.GetInstance().GetDialogByHandle(m_dialogHandle01).SetBody(t_dialogContentsGameObject);
			}
		}
	}
}
