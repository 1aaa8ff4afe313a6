/*
 * Holds one string-keyed dictionary of ItemList entries, and Dictionary does not guarantee
 * enumeration order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    public class GetItemInfoListData
    {

        /// <summary>
        /// リスト
        /// </summary>
        public  Dictionary<string, ItemList >  get_item_list;

    }

}
