/*
 * Scene selector. Start copies each entry's scene name and the shared camera into its SST_Btn. On
 * a touch release, Update raycasts from CameraRef through the touch point and triggers the button
 * whose GameObject owns the hit collider.
 */
using UnityEngine;

namespace PrideRia.Sample
{
public class SST_Ctrl : MonoBehaviour {

	[System.Serializable]
	public class SST_BtnBehavior
	{
		public string Brief;
		public SST_Btn Btn;
		public string NextSceneName;
	}
	
	public SST_BtnBehavior[] BtnBhvAry;
	public Camera CameraRef;

	void Start () {
	
		foreach(SST_BtnBehavior btnBhv in BtnBhvAry)
		{
			btnBhv.Btn.NextSceneName = btnBhv.NextSceneName;
			btnBhv.Btn.CameraRef = CameraRef;
		}
	}
	
	void Update () {
		
		Ray ray;
		if(InputAssist.IsTouchReleaseScreen())
		{
			ray = CameraRef.ScreenPointToRay(InputAssist.GetTouchPosition());
		}
		else
		{
			return;
		}
		
		RaycastHit hitInfo;
		 
		if(Physics.Raycast(ray, out hitInfo))
		{
			GameObject hitGameObject = hitInfo.collider.gameObject;
			if(hitGameObject != null)
			{
				foreach(SST_BtnBehavior btnBhv in BtnBhvAry)
				{
					// Only the collider's own GameObject is compared, so a collider on a child of
					// the button does not match.
					if(btnBhv.Btn.gameObject == hitGameObject)
					{
						btnBhv.Btn.TouchBehavior();
						break;
					}
				}
			}
		}
	}
}
}
