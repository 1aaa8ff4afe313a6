/*
 * Logs its Start and PostActiveSceneRoot; unlike STM_Scene02 and 03, it defines no
 * PreInactiveSceneRoot.
 */
using UnityEngine;

namespace PrideRia.Sample
{
public class STM_Scene04 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Sys.Log(gameObject.name + " : Start ! ");
	}	
	
	void PostActiveSceneRoot()
	{
		Sys.Log("***********************" + gameObject.name + " の PostActiveSceneRoot が実行されました！***********************");
	}
	
}
}
