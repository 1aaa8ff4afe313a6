/*
 * Holds a byte bingo difficulty and a string of difficulty IDs, which is kept raw and not parsed
 * into numbers here.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    public  class EventBingoDifficultyInfo
    {

        /// <summary>
        /// ビンゴ難易度
        /// </summary>
        public byte bingo_difficulty;
		
        /// <summary>
        /// 難易度ID
        /// </summary>
        public string song_difficulty_ids;

    }

}
