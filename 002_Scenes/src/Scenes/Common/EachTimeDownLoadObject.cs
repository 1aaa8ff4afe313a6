/*
 * Tracks what to download for each category. Each EachTimeDownLoadObject keeps a running total
 * size and a list of path or file-name strings, and EachTimeDownLoadCtl maps integer keys to those
 * objects. Call categoryCreate before category or categoryFileCount, because those two index the
 * dictionary directly and throw KeyNotFoundException for an unknown key. After release, the list
 * or dictionary is null, so any later add, count or lookup throws.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scenes.Common
{
	public class EachTimeDownLoadObject
	{
		/// <summary>
		/// 差分ダウンロードと通常ダウンロードの考え方が異なるためクラス単位で情報をわける
		/// </summary>

		// -------------------------------------------------
		// property

		// 合計サイズ
		public uint totalSize
		{
			get;
			private set;
		}
		// データの配列
		// 差分の場合はパスの記述方法が通常とは異なっているのでメンバ変数名はフルパスにしない
		public List<string> path
		{
			get;
			private set;
		}

		// 削除対象かどうか
		public bool deleteTarget
		{
			get;
			set;
		}


		// -------------------------------------------------
		public EachTimeDownLoadObject()
		{
			totalSize = 0;
			deleteTarget = false;
			path = new List<string>();
		}
		
		public void release()
		{
			totalSize = 0;
			deleteTarget = false;
			if(path != null)
			{
				path.Clear();
				path = null;
			}
		}

		public bool isExists()
		{
			// 1つでも情報が入っていればtrue
			return (path.Count > 0);
		}

		public void addSize(uint size_)
		{
			totalSize += size_;
		}
		
		public void addPath(string path_)
		{
			path.Add(path_);
		}
		
		/// <summary>
		/// Adds to the same list as addPath, so isExists and categoryFileCount count both kinds of
		/// entry together.
		/// </summary>
		public void addFileName(string fileName_)
		{
			path.Add(fileName_);
		}
	}


	public class EachTimeDownLoadCtl
	{
		// -------------------------------------------------
		// property
		
		// 全体情報の配列
		public Dictionary<int, EachTimeDownLoadObject> obj
		{
			get;
			private set;
		}
		
		// dllファイルの総数
		public int totalFileCount
		{
			get;
			set;
		}


		// -------------------------------------------------
		public EachTimeDownLoadCtl()
		{
			totalFileCount = 0;
			obj = new Dictionary<int, EachTimeDownLoadObject>();
		}
		
		public void release()
		{
			totalFileCount = 0;
			if(obj != null)
			{
				foreach(KeyValuePair<int, EachTimeDownLoadObject> a in obj)
				{
					// Each category is released first, so its own path list is cleared and nulled
					// along with the dictionary.
					a.Value.release();
				}
				obj.Clear();
				obj = null;
			}
		}

		public void categoryCreate(int key_)
		{
			// If the key already exists, the object is kept, so calling this again does not reset
			// its size or paths.
			if(obj.ContainsKey(key_) == false)
			{
				obj[key_] = new EachTimeDownLoadObject();
			}
		}

		public EachTimeDownLoadObject category(int key_)
		{
			return obj[key_];
		}

		public int categoryFileCount(int key_)
		{
			return obj[key_].path.Count;
		}

		// dllアイコンの総サイズ
		public uint totalSize()
		{
			// Adds up every category's size, so categories of 100 and 250 give 350; with no
			// categories it returns 0.
			uint ret = 0;
			foreach(KeyValuePair<int, EachTimeDownLoadObject> a in obj)
			{
				ret += a.Value.totalSize;
			}
			return ret;
		}
	}
}
