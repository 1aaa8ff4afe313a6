/*
 * Registers its own object's camera with the FinalCameraManager singleton on Start.
 */
using UnityEngine;

public class FinalTextureAttach : MonoBehaviour {
	//
	void Start () {
		FinalCameraManager.Instans.SetGameObject(this.gameObject);
	}
}
