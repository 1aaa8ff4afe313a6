/*
 * Same logging as STM_Scene02: Start, PostActiveSceneRoot and PreInactiveSceneRoot each print the
 * GameObject's name, and the two private hooks are unreachable by direct calls.
 */
using UnityEngine;

namespace PrideRia.Sample
{
public class STM_Scene03 : MonoBehaviour {

	// Use this for initialization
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
