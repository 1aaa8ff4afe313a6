/*
 * Holds one List<string>, open_list, which stays null until something assigns it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    public class IntimacySaveListData
    {

        /// <summary>
        /// 開放リスト
        /// </summary>
        public List<string>  open_list;

    }

}
