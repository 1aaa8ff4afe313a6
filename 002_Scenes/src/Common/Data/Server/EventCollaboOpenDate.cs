/*
 * Holds a start and end DateTime pair, and because both are non-nullable, an unset value reads as
 * DateTime.MinValue.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class EventCollaboOpenDate
    {

        /// <summary>
        /// 開始有効期限日時
        /// </summary>
        public DateTime op_date;
		
        /// <summary>
        /// 終了有効期限日時
        /// </summary>
        public DateTime ed_date;

    }

}
