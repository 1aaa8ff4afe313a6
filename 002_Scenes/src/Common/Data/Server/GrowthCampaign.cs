using System;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// The window during which a card growth campaign is active.
    /// </summary>
    public  class GrowthCampaign
    {

        /// <summary>
        /// カード成長キャンペーンID
        /// </summary>
        public byte card_growth_id;
		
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
