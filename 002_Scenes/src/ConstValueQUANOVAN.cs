/*
 * Holds constants shared across the project: reference screen sizes for portrait and landscape,
 * the scenes loaded with every scene, editor data folders, the asset bundle download location and
 * the camera scaling mode. The landscape pair is the portrait pair swapped, so a 640 by 1136
 * portrait layout becomes 1136 by 640.
 */
using UnityEngine;

public class ConstValueQUANOVAN {
	//バージョン
	public const int VERSION = 1;
	//縦向きの基本高さ
	public const int STANDARD_SCREEN_HEIGHT_PORTRAIT = 1136;
	//縦向きの基本幅
	public const int STANDARD_SCREEN_WIDTH_PORTRAIT = 640;
	//横向きの基本高さ
	public const int STANDARD_SCREEN_HEIGHT_LANDSCAPE = 640;
	//横向きの基本幅
	public const int STANDARD_SCREEN_WIDTH_LANDSCAPE = 1136;

	//各シーンに一緒にロードされるシーン
	public static string[] COMMON_SCENES = { "Common" };

	//仮データフォルダ
	public const string DATA_FOLDER_PATH			= "Assets/Zawa/Data";
	//AssetBundleのアウトプットパス
	public const string ASSETBUNDLE_OUTPUT_PATH		= "Assets/iChu/Data/AssetBundle/";
	//データフォルダ
	public const string SCENE_FOLDER_PATH			= "Assets/Zawa/Data/Scenes/";
	//AssetBundleXmlフォルダ
	public const string SCENE_ASSETBUNDLE_XML_FOLDER_PATH	= "./Assets/Zawa/Data/Xml/";
	
	//パスの基本構造
	public const string ASSETBUNDLE_URL				= "http://assetbundle-host.example:8823/Jong_AssetBundles/0939/";
	public const string BASIC_ID_PASS_ASSETBUNDLE	= "YOUR_ID:YOUR_PASSWORD";
	public const string ASSETBUNDLE_URL_AFTER_PREFIX = "AssetBundle_0_9_36/";
	
	/// <summary>
	/// Because this is const, any code that reads it gets the General scaling type fixed at compile
	/// time.
	/// </summary>
	public const PrideRia.UIRootControlChildCamera.enCameraScalingType CAMERA_SCALING_TYPE = PrideRia.UIRootControlChildCamera.enCameraScalingType.General;

}
