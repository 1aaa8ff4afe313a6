/*
 * Supplies textures to atlas materials on demand and drops them again. Start registers, by
 * material name, each assigned material whose mainTexture is still empty. TargetAtlasTexLoad then
 * fills a registered material from an asset bundle when its name is in asbTex, and from Resources
 * otherwise. AllAtlasUnLoad unloads and clears every registered texture, and the grouped loaders
 * call TargetAtlasTexLoad for fixed name lists, silently skipping names that were never
 * registered. The static methods read _instance, so they need Awake to have run, and registration
 * needs Start.
 */
namespace Scenes.Common {
	using UnityEngine;
	using PrideRia;
	using System;
	using System.Collections;
	using System.Collections.Generic;

	#region Class

	///////////////////////////////////////////////////////////////////////////////
	// クラス名 : AtlasManager
	// 概要     : アトラス管理クラス
	///////////////////////////////////////////////////////////////////////////////
	public class AtlasManager : MonoBehaviour {

		#region Variable

		private static AtlasManager _instance = null;

		/// <summary>
		/// Materials set in the inspector; only those with no texture at Start come under this
		/// manager's load and unload control.
		/// </summary>
		[SerializeField]
		public Material[] targetMaterialArray;

		public static readonly string kAtlasTexDirectory = "Data/UI/AtlasTex/";

		/// <summary>
		/// Names listed here are loaded from asset bundles; any other name is loaded from
		/// kAtlasTexDirectory.
		/// </summary>
		public static readonly string[] asbTex = { "Live_2", "Event_Base", "Event_Bingo", "Event_Gf", "Event_Jc", "Event_Sig", "Event_Tu", "Election" };

		/// <summary>
		/// Keyed by material name, which is also the texture or asset name used when loading.
		/// </summary>
		private Dictionary<string, Material> _targetAtlasTex;
		#endregion

		#region Unity
		/// <summary>
		/// 初期化
		/// </summary>
		void Awake() {
			Sys.Log("Awake:AtlasManager");
			if(_instance == null) {
				_instance = this;
				_instance._targetAtlasTex = new Dictionary<string, Material>();
			}
		}
		/// <summary>
		/// 初期化
		/// </summary>
		void Start() {
			for(int i=0; i<targetMaterialArray.Length; i++) {
				if(targetMaterialArray[i] != null && targetMaterialArray[i].mainTexture == null) {
					Sys.Log("MaterialManager Load_Material:"+targetMaterialArray[i].name);
					// Dictionary.Add throws on a duplicate key, so two entries sharing a material
					// name stop registration. It writes to _instance, so a second manager's
					// materials join the first one's table.
					_instance._targetAtlasTex.Add(targetMaterialArray[i].name, targetMaterialArray[i]);
				}
			}
		}
		#endregion

		#region function

		/// <summary>
		/// 指定アトラスロード
		/// </summary>
		public static void TargetAtlasTexLoad(string texName_)
		{
			if(_instance._targetAtlasTex.ContainsKey(texName_))
			{
				if (ASBTexDecision(texName_))
				{
					// Example: Live_2 loads from LiveBanner.ab, Event_Base from the bundle named
					// by ConstManager.kiChuAtlasTexName, and Result from Resources at
					// Data/UI/AtlasTex/Result.
					if ("Live_2"== texName_)
					{
						_instance._targetAtlasTex[texName_].mainTexture = ResourceManager.CreateFromFileLoad("LiveBanner.ab", texName_) as Texture;
					}else
					{
						_instance._targetAtlasTex[texName_].mainTexture = ResourceManager.CreateFromFileLoad(ConstManager.kiChuAtlasTexName, texName_) as Texture;
					}
				}
				else
				{
					_instance._targetAtlasTex[texName_].mainTexture = Resources.Load(kAtlasTexDirectory + texName_) as Texture;
				}
			}
		}

		/// <summary>
		/// Assetbundle参照アトラスかチェック
		/// </summary>
		/// <param name="texName_"></param>
		/// <returns></returns>
		public static bool ASBTexDecision(string texName_)
		{
			for(int i = 0; i < asbTex.Length; ++i)
			{
				if(asbTex[i] == texName_)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 全アトラス開放
		/// </summary>
		public static void AllAtlasUnLoad()
		{
			if(0 < _instance._targetAtlasTex.Count)
			{
				foreach(string key in _instance._targetAtlasTex.Keys)
				{
					// Setting mainTexture to null afterwards stops the material from holding the
					// unloaded texture; a later TargetAtlasTexLoad loads it again.
					Resources.UnloadAsset(_instance._targetAtlasTex[key].mainTexture);
					_instance._targetAtlasTex[key].mainTexture = null;
				}
			}
		}

		/// <summary>
		/// 共通で使うアトラスロード
		/// </summary>
		public static void CommonAtlasTexLoad()
		{
			TargetAtlasTexLoad("Live_Result");
			TargetAtlasTexLoad("Result");
			TargetAtlasTexLoad("Etc");

			TargetAtlasTexLoad("Event_Base");
			TargetAtlasTexLoad("Friend");
			TargetAtlasTexLoad("Home");
			TargetAtlasTexLoad("Live");
			TargetAtlasTexLoad("Live_2");
			TargetAtlasTexLoad("Member");
			TargetAtlasTexLoad("MenuCmn");
			TargetAtlasTexLoad("PresentBox");
			TargetAtlasTexLoad("Ranking");
			TargetAtlasTexLoad("Scout");
			TargetAtlasTexLoad("Shop");
			TargetAtlasTexLoad("Story");
			TargetAtlasTexLoad("TimingAdjust");
			if(!DataManager.isTutorialEnd())
			{
				TargetAtlasTexLoad("Tutorial");
			}
		}

		public static IEnumerator AsyncCommonAtlasTexLoad()
		{
			TargetAtlasTexLoad("Live_Result");
			// Each yield spreads the loads over frames, one texture per frame, with the Tutorial
			// load added only while the tutorial is not finished.
			yield return null;
			TargetAtlasTexLoad("Result");
			yield return null;
			TargetAtlasTexLoad("Etc");
			yield return null;

			TargetAtlasTexLoad("Event_Base");
			yield return null;
			TargetAtlasTexLoad("Friend");
			yield return null;
			TargetAtlasTexLoad("Home");
			yield return null;
			TargetAtlasTexLoad("Live");
			yield return null;
			TargetAtlasTexLoad("Live_2");
			yield return null;
			TargetAtlasTexLoad("Member");
			yield return null;
			TargetAtlasTexLoad("MenuCmn");
			yield return null;
			TargetAtlasTexLoad("PresentBox");
			yield return null;
			TargetAtlasTexLoad("Ranking");
			yield return null;
			TargetAtlasTexLoad("Scout");
			yield return null;
			TargetAtlasTexLoad("Shop");
			yield return null;
			TargetAtlasTexLoad("Story");
			yield return null;
			TargetAtlasTexLoad("TimingAdjust");
			if(!DataManager.isTutorialEnd())
			{
				yield return null;
				TargetAtlasTexLoad("Tutorial");
			}
		}

		/// <summary>
		/// リザルト画面のアトラス読み込み
		/// </summary>
		public static void ResultAtrasTexLoad()
		{
			TargetAtlasTexLoad("Result");
            // Result_Event is not in the common list, so it is loaded only here, and only if a
            // material of that name was registered.
            TargetAtlasTexLoad("Result_Event");
			TargetAtlasTexLoad("Live_Result");
		}
		/// <summary>
		/// アドベンチャー画面のアトラス読み込み
		/// </summary>
		public static void AdvAtrasTexLoad() {
			TargetAtlasTexLoad("Adv");
			if(!DataManager.isTutorialEnd()) {
				TargetAtlasTexLoad("Tutorial");
			}
		}

		#endregion
	}
	#endregion

}
