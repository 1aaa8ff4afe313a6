using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// イベントユニットでのカードNoロック情報を格納するためのクラス
    /// </summary>
    public class CardUnitLockData
    {

        /// <summary>
        /// イベントID
        /// </summary>
        public ushort event_id;

        /// <summary>
        /// ユニット番号
        /// </summary>
        public byte unit_no;

        // カードNo  -> ロックされていればlong型のカードNo、されていなければnullが入る
        /// <summary>
        /// 1のロック状態
        /// </summary>
        public  System.Nullable<long> card_no_1;
		
        /// <summary>
        /// 2のロック状態
        /// </summary>
        public  System.Nullable<long> card_no_2;
		
        /// <summary>
        /// 3のロック状態
        /// </summary>
        public  System.Nullable<long> card_no_3;
		
        /// <summary>
        /// 4のロック状態
        /// </summary>
        public  System.Nullable<long> card_no_4;
		
        /// <summary>
        /// 5のロック状態
        /// </summary>
        public  System.Nullable<long> card_no_5;
		
        /// <summary>
        /// 6のロック状態
        /// </summary>
        public  System.Nullable<long> card_no_6;

    }

}
