/*
 * Button target that SST_Ctrl configures; when touched, it logs and loads the scene named
 * NextSceneName.
 */
using UnityEngine;

namespace PrideRia.Sample
{
public class SST_Btn : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	public string NextSceneName
	{
		set;
		get;
	}
	
	public Camera CameraRef
	{
		set;
		get;
	}
	
	public void TouchBehavior()
	{
		Sys.Log("TouchBehavior");
		Application.LoadLevel(NextSceneName);
	}

}
}
