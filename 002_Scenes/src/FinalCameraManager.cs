/*
 * Sends a set of scene cameras into one shared screen-sized RenderTexture and draws that texture
 * back onto the screen through a sepia or monotone material. The single instance is published in
 * Awake. Start adds FinalTextureAttach to four cameras found by hierarchy path, and each of those
 * components registers its camera through SetGameObject. createTexture builds the texture and
 * retargets every registered camera, while ClearRenderTexture and OnDestroy send the cameras back
 * to the screen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// カメラレンダリング結果取得クラス
/// </summary>
public class FinalCameraManager : MonoBehaviour
{
	//==============================================
	//enum
	public enum EffectType {
		_kSepia		= 1,
		_kMono		= 2
	}
	//==============================================
	//static
	private static FinalCameraManager s_instans;
	//==============================================
	//inspector
	public Shader monotoneShader;
	public Shader sepiaShader;
	//==============================================
	//
	public static FinalCameraManager Instans { get { return s_instans; } }
	public RenderTexture finalTexture { get; set; }
	public static GameObject thisGameObject { get{return s_instans.gameObject;} }
	//==============================================
	private Material effectMaterial;
	/// <summary>
	/// Cameras registered by SetGameObject, each added at most once; SetRenderTexture,
	/// ClearRenderTexture and OnDestroy all walk this list.
	/// </summary>
	private List<GameObject> attachObject;
	//==============================================
	//
	void Awake()
	{
		// Set in Awake so that FinalTextureAttach.Start, which runs later, can reach the manager
		// through Instans.
		s_instans = this;
		attachObject = new List<GameObject>();
	}
	//
	void Start()
	{
		//
		setFinalTextureAttach(GameObject.Find("CommonBg/UI Root/UICamera"));
		setFinalTextureAttach(GameObject.Find("Adv/UI Root_3D/Camera_SS2"));
		setFinalTextureAttach(GameObject.Find("Adv/UI Root_3D/Camera_SS3"));
		setFinalTextureAttach(GameObject.Find("Adv/UI Root_Chr/UICamera"));
	}
	//
	void setFinalTextureAttach(GameObject obj_)
	{
		// A path that is not found gives null and is skipped, and an object that already has the
		// component is left alone, so this never adds a second one.
		if(obj_ != null) {
			FinalTextureAttach compent = obj_.GetComponent<FinalTextureAttach>();
			if(compent == null) {
				obj_.AddComponent<FinalTextureAttach>();
			}
		}
	}
	//
	void removeFinalTextureAttach(GameObject obj_)
	{
		if(obj_ != null) {
			if(obj_.GetComponent<FinalTextureAttach>() != null) {
				Destroy(obj_.GetComponent<FinalTextureAttach>());
			}
			// A null targetTexture puts the camera back to rendering straight to the screen.
			Camera camera = obj_.GetComponent<Camera>();
			if(camera != null) {
				camera.targetTexture = null;
			}
		}
	}
	void clearRenderTexture(GameObject obj_)
	{
		if(obj_ != null) {
			Camera camera = obj_.GetComponent<Camera>();
			if(camera != null) {
				camera.targetTexture = null;
			}
		}
	}
	//
	void OnDestroy()
	{
		// Each registered camera loses its attach component and its target texture before the list
		// and the singleton are cleared, so Instans returns null afterwards.
		for(int i = 0; i < attachObject.Count; ++i) {
			removeFinalTextureAttach(attachObject[i]);
		}
		attachObject = null;
		s_instans = null;
	}
	//
	void OnPostRender()
	{
		//カメラのレンダリング結果をエフェクトとして画面に適用する
		if(this.finalTexture != null) {
			// Runs after this object's camera renders; a null destination makes Blit draw
			// finalTexture onto the screen through the selected effect material.
			Graphics.Blit(this.finalTexture, null, effectMaterial);
		}
	}
	//select shader
	public void selectShaderType(EffectType type_)
	{
		switch(type_){
		case EffectType._kSepia:
			// Each call builds a new Material, and the previous one is simply replaced in the
			// field.
			effectMaterial = new Material(sepiaShader);
			break;
		case EffectType._kMono:
			effectMaterial = new Material(monotoneShader);
			break;
		}
	}
	//create render texture
	public void createTexture()
	{
		RenderTexture oldTexture = finalTexture;
		// The texture matches the current screen size and has a 24-bit depth buffer. All
		// registered cameras are retargeted before the old texture is released, so no camera is
		// left pointing at a destroyed texture.
		finalTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32);
		SetRenderTexture();
		if(oldTexture != null) {
			oldTexture.Release();
			Destroy(oldTexture);
		}
	}
	//set game object
	public void SetGameObject(GameObject obj_)
	{
		// Only objects that carry a Camera are kept. While finalTexture is still null, the camera
		// keeps rendering to the screen until createTexture runs.
		if(!attachObject.Contains(obj_)) {
			Camera camera = obj_.GetComponent<Camera>();
			if(camera != null) {
				attachObject.Add(obj_);
				camera.targetTexture = this.finalTexture;
			}
		}
	}
	public void SetRenderTexture()
	{
		for(int i = 0; i < attachObject.Count; ++i) {
			Camera camera = attachObject[i].GetComponent<Camera>();
			if(camera != null) {
				camera.targetTexture = this.finalTexture;
			}
		}
	}
	public void ClearRenderTexture()
	{
		for(int i = 0; i < attachObject.Count; ++i) {
			clearRenderTexture(attachObject[i]);
		}
		// Cameras are detached first and the texture is released afterwards. The list is kept, so
		// a later createTexture retargets the same cameras.
		if(finalTexture != null) {
			finalTexture.Release();
			Destroy(finalTexture);
		}
		finalTexture = null;
	}
}
