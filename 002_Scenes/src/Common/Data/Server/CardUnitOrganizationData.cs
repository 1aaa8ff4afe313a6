/*
 * Holds a single string-to-object dictionary whose values are untyped, so a reader must cast or
 * inspect each entry itself.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public class CardUnitOrganizationData
    {

        /// <summary>
        /// カードユニット名禁句ユニット番号リスト
        /// </summary>
        public Dictionary<string, object> contained_ngword_unit_no_list;

    }

}
