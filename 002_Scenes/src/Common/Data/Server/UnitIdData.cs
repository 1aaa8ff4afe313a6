using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// One unit of up to six cards plus a leader. A null card number means the slot is empty, so
    /// readers must check HasValue before using a slot.
    /// </summary>
    public class UnitIdData
    {

        /// <summary>
        /// ユニット番号
        /// </summary>
        public byte unit_no;
		
        /// <summary>
        /// ユニット名
        /// </summary>
        public string unit_name;
		
        /// <summary>
        /// リーダーのカードNo
        /// </summary>
        public System.Nullable<long> leader_card_no;
		
        /// <summary>
        /// カードNo_1
        /// </summary>
        public System.Nullable<long> card_no_1;
		
        /// <summary>
        /// カードNo_2
        /// </summary>
        public System.Nullable<long> card_no_2;
		
        /// <summary>
        /// カードNo_3
        /// </summary>
        public System.Nullable<long> card_no_3;
		
        /// <summary>
        /// カードNo_4
        /// </summary>
        public System.Nullable<long> card_no_4;
		
        /// <summary>
        /// カードNo_5
        /// </summary>
        public System.Nullable<long> card_no_5;
		
        /// <summary>
        /// カードNo_6
        /// </summary>
        public System.Nullable<long> card_no_6;
		
        /// <summary>
        /// メインユニットフラグ
        /// </summary>
        public byte main_unit_flag;

    }

}
