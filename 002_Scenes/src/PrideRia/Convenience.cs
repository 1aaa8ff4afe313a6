/*
 * Static helpers for walking GameObject hierarchies and for small numeric and transform
 * conversions. The name searches accept an exact name or the name plus (Clone), so instantiated
 * copies are found too. GetGameObjectInScene resolves slash-separated paths: the first segment is
 * looked up among MultiSceneManager's scene roots, and each later segment is searched only among
 * the direct children of the previous one.
 */
using UnityEngine;
using System.Collections.Generic;


namespace PrideRia
{
	public class Convenience
	{
		//	シーンを超えた子オブジェクトの検索を可能とするための再帰検索
		public static bool GetChildObjectAtTypeRecursive(string type, GameObject parentObj, ref List<GameObject> childObjs)
		{
			bool ok = false;	//	ここの処理はすべての再帰が終わり次第、適切な値が入る
			_GetChildObjectAtTypeRecursive(type, parentObj, ref childObjs, ref ok);
			return ok;
		}
		/// <summary>
		/// Depth-first over every descendant, matching by component type name; children of a match
		/// are searched too, and ok stays true once any match is found.
		/// </summary>
		private static void _GetChildObjectAtTypeRecursive(string type, GameObject parentObj, ref List<GameObject> childObjs, ref bool ok)
		{
			for (int i=0; i<parentObj.transform.childCount; ++i)
			{
				var childObj = parentObj.transform.GetChild(i).gameObject;
				if (childObj.GetComponent(type) != null)
				{
					childObjs.Add(childObj);
					ok = true;	// trueで確定。
								//	以降再帰で下層にでも取得出来なかった場合でも
								//	関数終了時に落ちてこうで、「int ret」値の処理はしにくいと判断した
				}
				_GetChildObjectAtTypeRecursive(type, childObj, ref childObjs, ref ok);
			}
		}
		//	特定の名前を再帰捜索する
		public static bool GetChildObjectAtNameRecursive(string childName, GameObject parentObj, out GameObject childObj)
		{
			// Pre-order depth-first search that returns the first match: a child is tested before
			// its own descendants and before its later siblings.
			for (int i=0; i<parentObj.transform.childCount; ++i)
			{
				var ch = parentObj.transform.GetChild(i).gameObject;
				if (ch.name == childName)
				{
					childObj = ch;
					return true;
				}
				//	コピーしたゲームオブジェクトだと GameObjectの後に(Clone)が付加される。
				if (ch.name == childName + "(Clone)")
				{
					childObj = ch;
					return true;
				}
				if (GetChildObjectAtNameRecursive(childName, ch, out childObj) == true)
				{
					return true;
				}
			}
			childObj = null;
			return false;
		}
		
		//	ルートからのパスで「String.Split()」で得られた要素数2以上の配列を探査する
		//	[シーン名]/[GameObject名]1/[GameObject名]2 などで対象を返す
		public static bool GetGameObjectInScene(string pathRootToTarget, out GameObject target)
		{
			target = null;

			// For Town/Stage/Tree, Town selects the root object, then Stage and Tree must each be
			// direct children in turn.
			string[] scenePath = pathRootToTarget.Split('/');

			//	シーンのルートを取得
			var mgr = MultiSceneManager.GetInstance();
			Sys.Assert(mgr != null, "Convenience.GetGameObjceInScene, mgr==null");
			mgr.GetRootList().TryGetValue(scenePath[0], out target);
			if (target == null)
			{
				Sys.Log("ルートオブジェクト(シーン名のGameObject)がアクティブではない又は存在しません");
				return false;
			}
			
			//	ルートと対象の間にあるGameObjectを検索していき、格納
			for (int i=1; i<scenePath.Length; ++i)
			{
				if (GetChildObjectAtName(scenePath[i], target, out target) == false)
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Checks direct children only, and returns false, after an assert, when nothing matches.
		/// </summary>
		private static bool GetChildObjectAtName(string childName, GameObject parentObj, out GameObject childObj)
		{
			GameObject childObj_ = null;
			for (int i=0; i<parentObj.transform.childCount; ++i)
			{
				childObj_ = parentObj.transform.GetChild(i).gameObject;
				if (childObj_.name == childName)
				{
					childObj = childObj_;
					return true;
				}
				//	複製GameObjectの場合は語尾に(Clone)がつく
				else if (childObj_.name == childName + "(Clone)")
				{
					childObj = childObj_;
					return true;
				}
			}
			//	現実行ルートに期待したオブジェクトがない
			childObj = null;
			Sys.Assert(false, "GetChildObjectAtName, 指定された名前の子オブジェクト[" + childName + "]が見つかりませんでした");
			return false;
		}

		//
		//	整数でほげほげする系
		//
		
		//	sec秒に対応するフレーム数をテキトーにでっち上げて取得
		public static int GetFrameAtSec(float sec)
		{
			// Truncates toward zero: at a target of 60 fps, 1.5 seconds gives 90 frames.
			return (int)(sec*Application.targetFrameRate);
		}
		
		[System.Serializable]
		public class Size
		{
			public int Width;
			public int Height;
		}
		
		//
		//	浮動小数点数でほげほげする系
		//
		
		//	数値の範囲変換
		public static float RangeConversion(float value, Vector2 afterRange, Vector2 beforeRange)
		{
			// Linear map from beforeRange to afterRange, each given as (x=start, y=end). For 5 in
			// (0,10) mapped to (0,100): rate is 10, the offset is 0, and the result is 50. Equal
			// bounds in beforeRange divide by zero.
			var rate = (afterRange.y - afterRange.x) / (beforeRange.y - beforeRange.x);
			var nums = afterRange.x - beforeRange.x * rate;
			var afterValue = rate * value + nums;
			return afterValue;
		}
		
		public static void InitTransform(Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.Euler(0, 0, 0);
			transform.localScale = Vector3.one;
		}
		public static void SetVector3(Transform dest, float x , float y , float z)
		{
			 Vector3 vector3 = new Vector3();
			 vector3.x = x;
			 vector3.y = y;
			 vector3.z = z;
			 // Only localPosition is changed; rotation and scale are left as they are.
			 dest.localPosition = vector3;
		}

	}
}
