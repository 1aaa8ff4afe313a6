using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    /// <summary>
    /// A shop product shown within its op_date to ed_date window. bonus_string_id is null when
    /// there is no bonus.
    /// </summary>
    public class ProductListData
    {

        /// <summary>
        /// 商品ID 
        /// </summary>
        public ushort product_id;
		
        /// <summary>
        /// プラットフォーム商品ID 
        /// </summary>
        public string platform_product_id;
		
        /// <summary>
        /// アイコンID
        /// </summary>
        public byte icon_id;
		
        /// <summary>
        /// アイコンVID
        /// </summary>
        public byte icon_v_id;
		
        /// <summary>
        /// 値段
        /// </summary>
        public ushort price;
		
        /// <summary>
        /// 個数
        /// </summary>
        public ushort num;
		
        /// <summary>
        /// ソートNo
        /// </summary>
        public uint sort_no;
		
        /// <summary>
        /// 特設ショップ
        /// </summary>
        public byte special_shop_flag;
		
        /// <summary>
        /// 特設パネル
        /// </summary>
        public byte special_panel_flag;
		
        /// <summary>
        /// ボーナス報酬対象
        /// </summary>
        public string bonus_reward_object;
		
        /// <summary>
        /// ボーナス名称
        /// </summary>
        public uint? bonus_string_id;
		
        /// <summary>
        /// 開始有効期限日時
        /// </summary>
        public DateTime op_date;
		
        /// <summary>
        /// 終了有効期限日時
        /// </summary>
        public DateTime ed_date;
		
        /// <summary>
        /// WebURL
        /// </summary>
        public string web_url;

    }

}
