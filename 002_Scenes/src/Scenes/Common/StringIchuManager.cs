/*
 * Chooses the source of string data and forwards category loads and lookups to StringManager.
 * resourceLoad asks DataManager.fileAccessNoBuckup for a downloaded file under "updateString". If
 * ES2 reads it, updateDataLoad becomes true and loadCategory uses that resource; in the error
 * branch or the second callback it falls back to the LString TextAsset in Resources. refresh
 * deletes the downloaded file. Start must have run to fetch the StringManager before any of these
 * are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PrideRia;

/// <summary>
/// 文字データ Ichuバージョン.
/// </summary>
namespace Scenes.Common
{
	public class StringIchuManager : MonoBehaviour
	{
		private static StringIchuManager _instance = null;

		private StringManager _stringManager;

		private bool _updateDataLoad;

		public static bool updateDataLoad
		{
			get {
				return _instance._updateDataLoad;
			}

			set {
				_instance._updateDataLoad = value;
			}
		}

		// ---------------------------
		// Unity管理関数
		// ---------------------------

		private void Awake()
		{
			Sys.Log("Awake:StringIchuManager");
			if (_instance == null) { // シングルトン
				_instance = this;
				_stringManager = null;
				updateDataLoad = false;
			}
		}

		private void Start()
		{
			_instance._stringManager = StringManager.GetInstance();
		}

		public static void resourceLoad(Action endDelegate_)
		{
			_instance.StartCoroutine(_instance.ResourceLoadExec(endDelegate_));
		}

		//コルーチン
		private IEnumerator ResourceLoadExec(Action endDelegate_)
		{
			string _filePath = Application.persistentDataPath;
			List<string> dirList = new List<string>() {"updateString"};
			DataManager.fileAccessNoBuckup(_filePath, dirList, ConstManager.kStringDataList,
				(path_) => {
					// If loading throws, the downloaded file is deleted so it is not read again,
					// and the bundled data is used instead.
					try {
						updateDataLoad = true;
						_instance._stringManager.StringDatabaseForInit = null;
						//ダウンロードしているのはLStringのみなのでEs2を使用
						_instance._stringManager.StringDatabaseForResource = ES2.LoadRaw(path_ + ConstManager.kEasySave2Setting);		//Es2で読み込む
						_instance._stringManager.resourceSet(_instance._stringManager.StringDatabaseForResource);
					} catch (SystemException) {
						if (File.Exists(path_)) {
							File.Delete(path_);
						}
						updateDataLoad = false;
						_instance._stringManager.StringDatabaseForInit = Resources.Load("Documents/String/LString") as TextAsset;
					}
				},
				(path_) => {
					updateDataLoad = false;
					_instance._stringManager.StringDatabaseForInit = Resources.Load("Documents/String/LString") as TextAsset;
				}, true, true);
			// Runs right after fileAccessNoBuckup returns, before the coroutine's only yield.
			endDelegate_();
			yield return 0;
		}

		public static void refresh(Action endDelegate_)
		{
			_instance.StartCoroutine(_instance.RefreshExec(endDelegate_));
		}

		private IEnumerator RefreshExec(Action endDelegate_)
		{
			string _filePath = Application.persistentDataPath;
			List<string> dirList = new List<string>() {"updateString"};
			DataManager.fileAccessNoBuckup(_filePath, dirList, ConstManager.kStringDataList,
				(path_) => {
					if (File.Exists(path_)) {
						File.Delete(path_);
					}
				},
				(path_) => {
					if (File.Exists(path_)) {
						File.Delete(path_);
					}
				}, true, true);
			endDelegate_();
			yield return 0;
		}

		//カテゴリ読み込み
		public static void loadCategory(LSE.enCategory category_)
		{
			// updateDataLoad, set by resourceLoad, selects the downloaded database or the bundled
			// one.
			if (updateDataLoad) {
				_instance._stringManager.LoadCategoryResource((int)category_, _instance._stringManager.StringDatabaseForResource);
			} else {
				_instance._stringManager.LoadCategory((int)category_, _instance._stringManager.StringDatabaseForInit);
			}
		}

		//カテゴリ削除
		public static void clearCategoryIs(LSE.enCategory category_)
		{
			_instance._stringManager.ClearCategoryAt((int)category_);
		}

		//カテゴリ全削除
		public static void clearCategoryAll()
		{
			_instance._stringManager.ClearCategoryAll();
		}

		public static string getString(long id_)
		{
			// The long id is cast to uint with its high bits dropped: 4294967297 becomes 1.
			return _instance._stringManager.getString((uint)id_);
		}

		public static string getString(LSE.enStr id_)
		{
			// A negative enum value would wrap to a large uint, since -1 casts to 4294967295.
			Sys.Assert((int)id_ >= 0, "don't convert!!");
			uint strId = (uint)id_;
			return _instance._stringManager.getString((uint)strId);
		}
	}
}
