/*
 * Lazily loads group skill records from an encrypted binary file under the persistent data path
 * and serves them as a list and by id. The constructor decrypts the whole file with decryptBin and
 * reads fixed-size records until the stream ends. Any failure leaves the collections as they were
 * loaded so far. instanceRemove drops the cache, so the next getInstance reads the file again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Scenes.InGame;

namespace Scenes.Common {

	public class GroupSkillDataManager {

		private const string _kFileName = "groupSkill.bytes";

		//===============================
		//
		private static GroupSkillDataManager _instance;
		private List<GroupSkillStruct> _info;
		private Dictionary<int, GroupSkillStruct> _dic;
		public List<GroupSkillStruct> groupSkillInfo {	get { return _info; } }
		//
		public GroupSkillStruct getGroupSkillInfo(int id_)
		{
			// Returns null for an id that was not loaded.
			GroupSkillStruct ret = null;
			if(_dic.ContainsKey(id_)) {
				ret = _dic[id_];
			}
			return ret;
		}
		//
		public class GroupSkillStruct : GroupSkillManagerData { }
		//

		/// <summary>
		/// Initializes a new instance of the <see cref="GroupSkillDataManager"/> class.
		/// </summary>
		private GroupSkillDataManager()
		{
			//--------------------------------------
			//
			//データファイルのパスを取得
			string filePath = Application.persistentDataPath + "/"
				+ Util.cnvMd5("list") + "/"
				+ Util.cnvMd5("skillDataList") + "/"
				+ Util.cnvMd5(_kFileName);
			//--------------------------------------
			//必要な配列を作成
			_info = new List<GroupSkillStruct>();
			_dic = new Dictionary<int, GroupSkillStruct>();
			//--------------------------------------
			try {
				//ファイルを読み込む
				Zalraria.lormedex.iChuCryptogram enc = new Zalraria.lormedex.iChuCryptogram();
				using(MemoryStream ms = new MemoryStream(enc.decryptBin(File.ReadAllBytes(filePath), true))) {
					using(BinaryReader br = new BinaryReader(ms)) {
						//--------------------------------------
						//データ読み込み
						try {
							// Each record is five Int32 values and three doubles, 44 bytes in all.
							// The loop ends when a read runs past the end and the exception is
							// caught, so a trailing partial record is dropped.
							while(true) {
								GroupSkillStruct info = new GroupSkillStruct();
								info.id = br.ReadInt32();
								info.strId = br.ReadInt32();
								info.typeId = br.ReadInt32();
								info.igniType = br.ReadInt32();
								info.condId = br.ReadInt32();
								info.condition = br.ReadDouble();
								info.times = br.ReadDouble();
								info.effect = br.ReadDouble();
								//--------------------------------------
								//配列に格納
								_info.Add(info);
								// A duplicate id makes Add throw, which ends reading. That record
								// is already in the list but not in the dictionary, and later
								// records are not read.
								_dic.Add(info.id, info);
							}
						} catch {
						}
					}
				}
			} catch {
			}
		}
		//
		public static GroupSkillDataManager getInstance(){
			if(_instance == null) {
				_instance = new GroupSkillDataManager();
			}
			return _instance;
		}
		//
		public static void instanceRemove()
		{
			if(_instance != null){
				if(_instance._dic != null){
					_instance._dic.Clear();
					_instance._dic = null;
				}
				if(_instance._info != null){
					_instance._info.Clear();
					_instance._info = null;
				}
				_instance = null;
			}
		}
		//
		public static bool groupSkillDataFileExists()
		{
			// Must build the same path as the constructor.
			string filename =
				Application.persistentDataPath + "/"
				+ Util.cnvMd5("list") + "/"
				+ Util.cnvMd5("skillDataList") + "/"
				+ Util.cnvMd5(_kFileName);
			return File.Exists(filename);
		}
	}
}
