using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Collaboration jack settings with six fixed SD image slots. monitor_card_list is two
    /// dictionaries deep, both keyed by string.
    /// </summary>
    public  class EventCollaboJackInfo
    {

        /// <summary>
        /// 開催開始日時
        /// </summary>
        public DateTime op_date;
		
        /// <summary>
        /// 開催終了日時
        /// </summary>
        public DateTime ed_date;
		
        /// <summary>
        /// JackSD画像
        /// </summary>
        public string jack_sd_chara_resource_1;
		
        /// <summary>
        /// JackSD画像
        /// </summary>
        public string jack_sd_chara_resource_2;
		
        /// <summary>
        /// JackSD画像
        /// </summary>
        public string jack_sd_chara_resource_3;
		
        /// <summary>
        /// JackSD画像
        /// </summary>
        public string jack_sd_chara_resource_4;
		
        /// <summary>
        /// JackSD画像
        /// </summary>
        public string jack_sd_chara_resource_5;
		
        /// <summary>
        /// JackSD画像
        /// </summary>
        public string jack_sd_chara_resource_6;
		
        /// <summary>
        /// コラボモニターカードリスト
        /// </summary>
        public  Dictionary< string,  Dictionary<  string,EventCollaboJackMonitorCard > > monitor_card_list;

    }

}
