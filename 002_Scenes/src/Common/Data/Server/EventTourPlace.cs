using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// A tour place with four fixed stage slots. Stage IDs are not nullable, so an unused slot
    /// arrives as a value rather than null.
    /// </summary>
    public  class EventTourPlace
    {

        /// <summary>
        /// ツアー出演地ID
        /// </summary>
        public ushort event_tour_place_id;
		
        /// <summary>
        /// ツアー出演地名
        /// </summary>
        public uint event_tour_place_name_id;
		
        /// <summary>
        /// ステージID_1
        /// </summary>
        public uint stage_id_1;
		
        /// <summary>
        /// ステージID_2
        /// </summary>
        public uint stage_id_2;
		
        /// <summary>
        /// ステージID_3
        /// </summary>
        public uint stage_id_3;
		
        /// <summary>
        /// ステージID_4
        /// </summary>
        public uint stage_id_4;

    }

}
