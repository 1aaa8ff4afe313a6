/*
 * Holds one non-nullable DateTime, so a new instance reads DateTime.MinValue until it is assigned.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    public class EventBoostTimeData
    {

        /// <summary>
        /// ブースト有効期限日時
        /// </summary>
        public DateTime boost_ed_date;

    }

}
