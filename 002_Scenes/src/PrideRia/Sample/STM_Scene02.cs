/*
 * Logs its Start plus the PostActiveSceneRoot and PreInactiveSceneRoot calls; both are private, so
 * they can be reached only through Unity messaging or reflection.
 */
using UnityEngine;

namespace PrideRia.Sample
{
public class STM_Scene02 : MonoBehaviour {
	void Start()
	{
		Sys.Log(gameObject.name + " : Start ! ");
	}
	
	void PostActiveSceneRoot()
	{
		Sys.Log("***********************" + gameObject.name + " の PostActiveSceneRoot が実行されました！***********************");
	}

	void PreInactiveSceneRoot()
	{
		Sys.Log("***********************" + gameObject.name + " の PreInactiveSceneRoot が実行されました！***********************");
	}
}
}
