/*
 * Bundles two nullable timestamps, a byte counter and a two-level string-keyed dictionary of
 * FriendListInfoData entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// Nullable dates let a missing timestamp stay distinct from DateTime.MinValue, and
    /// good_rest_number, as a byte, ranges from 0 to 255.
    /// </summary>
    public class FriendListData
    {

        /// <summary>
        /// フレンド承認したデータの最終取得日時
        /// </summary>
        public Nullable<DateTime> friend_request_passive_list_date;
		
        /// <summary>
        /// フレンドリスト取得日時
        /// </summary>
        public Nullable<DateTime> friend_list_date;
		
        /// <summary>
        /// いいね回数
        /// </summary>
        public byte good_rest_number;
		
        /// <summary>
        /// フレンドリスト情報セットリスト
        /// </summary>
        public Dictionary<string, Dictionary<string,FriendListInfoData>> list;

    }

}
