using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Jack event settings. jack_card_id is keyed by string, as are the other dictionaries in these
    /// bindings, and the keys must be parsed to get numeric order. cue_id and story_event_id may be
    /// null.
    /// </summary>
    public  class EventJackInfoData : EventDateInfo
    {


        /// <summary>
        /// カードID
        /// </summary>
        public  Dictionary<string,ushort>  jack_card_id;
		
        /// <summary>
        /// ボイスシートID
        /// </summary>
        public string voice_sheet_id;
		
        /// <summary>
        /// 開始前挨拶用キューID
        /// </summary>
        public System.Nullable<ushort> cue_id;
		
        /// <summary>
        /// 開催中のストーリーイベントID
        /// </summary>
        public System.Nullable<ushort> story_event_id;
		
        /// <summary>
        /// WebURL
        /// </summary>
        public string web_url;

    }

}
