/*
 * Describes present box state: a byte alert flag, two string-to-object dictionaries of box numbers
 * and a string-keyed PresentBoxListData dictionary.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// The two deletion dictionaries hold untyped object values, so a reader must cast or inspect
    /// each value before using it.
    /// </summary>
    public class PresentBoxInfoData
    {

        /// <summary>
        /// アイテム更新フラグ
        /// </summary>
        public byte alert_flag;
		
        /// <summary>
        /// 削除カウントBOX番号リスト
        /// </summary>
        public  Dictionary< string,  object >  delete_count_box_no_list;
		
        /// <summary>
        /// 削除期限切れBOX番号リスト
        /// </summary>
        public  Dictionary< string,  object >  delete_day_box_no_list;
		
        /// <summary>
        /// 受け取りBOX番号リスト
        /// </summary>
        public Dictionary<string, PresentBoxListData> list;

    }

}
