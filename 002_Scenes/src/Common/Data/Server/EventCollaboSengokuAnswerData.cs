using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Answer result, with the next question and any items gained.
    /// </summary>
    public class EventCollaboSengokuAnswerData
    {

        /// <summary>
        /// 正解・不正解
        /// </summary>
        public byte correct_flag;
		
        /// <summary>
        /// 問題ID
        /// </summary>
        public byte question_no;
		
        /// <summary>
        /// 次の問題ID
        /// </summary>
        public byte next_question_id;
		
        /// <summary>
        /// アイテムイベント情報
        /// </summary>
        public Common.GetItemInfoListData item_event_info;
		
        /// <summary>
        /// アイテム保存情報
        /// </summary>
        public Common.ItemSaveInfoData item_save_info;

    }

}
