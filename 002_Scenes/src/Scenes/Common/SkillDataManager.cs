/*
 * Loads skill records once from an encrypted binary file under the persistent data folder and
 * serves lookups from memory. The private constructor decrypts the file, reads fixed-size records
 * until the data runs out, and fills two tables: skills keyed by addId joined with level, and the
 * category of each addId. getInstance builds the shared instance on first use, instanceRemove
 * drops it so the next getInstance reads the file again, and skillDataFileExists checks the same
 * path without loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Zalraria.lormedex;

namespace Scenes.Common
{
    public class SkillDataManager
    {
        #region skillstruct
        /// <summary>
        /// One decoded record; each field holds the file's value unchanged, in the order it is
        /// read.
        /// </summary>
        public class SkillStruct
        {
            public int id { get; set; }
            public int stringId { get; set; }
            public int addId { get; set; }
            public int category { get; set; }
            public int rank { get; set; }
            public int level { get; set; }
            public double effect { get; set; }
            public int condition { get; set; }
            public double probability { get; set; }
            public double times { get; set; }
            public int igni { get; set; }
        }
        #endregion

        #region 初期化系
        const string _kFileName = "skill.bytes";
        static SkillDataManager _instance = null;
        Dictionary<int, SkillStruct> _info = null;
        Dictionary<int, int> _categoriList = null;

        private SkillDataManager()
        {
            string filename = Util.cnvMd5(_kFileName);

            _info = new Dictionary<int, SkillStruct>();
            _categoriList = new Dictionary<int, int>();

            try
            {
                //データの取得
                string path = Application.persistentDataPath + "/" + Util.cnvMd5("list") + "/" + Util.cnvMd5("skillDataList") + "/" + filename;

                byte[] datas;

			    // Any failure reading or decrypting the file is caught by the outer handler and
			    // only logged, leaving both tables empty.
			    iChuCryptogram decryption = new iChuCryptogram() ;
			    datas = decryption.decryptBin( File.ReadAllBytes(path), true);

                using (MemoryStream ms = new MemoryStream(datas))
                {
                    using (BinaryReader reader = new BinaryReader(ms))
                    {
                        try
                        {
                            int id;
                            int stringId;
                            int addId;
                            int category;
                            int rank;
                            int level;
                            double effect;
                            int condition;
                            double probability;
                            double times;
                            int igni;

                            // Each record is 56 bytes: eight Int32 values at 4 bytes and three
                            // doubles at 8. The loop has no exit of its own; it ends when a read
                            // passes the end of the data and throws, which the inner catch
                            // swallows, keeping every record added so far and dropping a trailing
                            // partial one.
                            while (true)
                            {
                                //テキストを取得
                                id = reader.ReadInt32();
                                stringId = reader.ReadInt32();
                                addId = reader.ReadInt32();
                                category = reader.ReadInt32();
                                rank = reader.ReadInt32();
                                level = reader.ReadInt32();
                                effect = reader.ReadDouble();
                                condition = reader.ReadInt32();
                                probability = reader.ReadDouble();
                                times = reader.ReadDouble();
                                igni = reader.ReadInt32();

                                SkillStruct ss = new SkillStruct();
                                ss.id = id;
                                ss.stringId = stringId;
                                ss.addId = addId;
                                ss.category = category;
                                ss.rank = rank;
                                ss.level = level;
                                ss.effect = effect;
                                ss.condition = condition;
                                ss.probability = probability;
                                ss.times = times;
                                ss.igni = igni;

                                //データを追加
                                _info.Add(int.Parse(Util.padInt2Str(ss.addId, 1) + Util.padInt2Str(ss.level, 2)), ss);
                                // Only the first record for each addId sets its category; later
                                // records with the same addId don't change it.
                                if (!_categoriList.ContainsKey(ss.addId)) _categoriList.Add(ss.addId, ss.category);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (System.Exception e) { PrideRia.Sys.Log(e.Message); }
        }

        /// <summary>categoryListを返却</summary>
        public int getCagetoryID(int addId_)
        {
            // An unknown addId yields 0.
            int retVal = 0;
            if (_categoriList.ContainsKey(addId_)) retVal = _categoriList[addId_];
            return retVal;
        }

        /// <summary>データを取得する。該当ID無いだとnull</summary>
        public SkillStruct getSkillInfo(int id_)
        {
            // id_ must be the combined addId-and-level key, not a record's id field.
            SkillStruct retVal = null;
            if (_info.ContainsKey(id_)) retVal = _info[id_];
            return retVal;
        }

        /// <summary>インスタンスはここから取得</summary>
        public static SkillDataManager getInstance() { if (_instance == null) _instance = new SkillDataManager(); return _instance; }
        /// <summary>
        /// Clearing and nulling both tables releases the loaded data; the next getInstance rebuilds
        /// everything from the file.
        /// </summary>
        public static void instanceRemove()
        {
            if (_instance != null)
            {
                if(_instance._categoriList != null) { _instance._categoriList.Clear(); _instance._categoriList = null; }
                if(_instance._info != null) { _instance._info.Clear(); _instance._info = null; }
                _instance = null;
            }
        }
        #endregion

        public static bool skillDataFileExists()
        {
            string filename = Util.cnvMd5(_kFileName);
            string path = Application.persistentDataPath + "/" + Util.cnvMd5("list") + "/" + Util.cnvMd5("skillDataList") + "/" + filename;
            return File.Exists(path);
        }
	}
}
