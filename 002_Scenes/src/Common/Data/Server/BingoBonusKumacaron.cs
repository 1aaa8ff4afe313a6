using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Kumacaron bonus per card rarity. There is no field for the N or HN rarities.
    /// </summary>
    public class BingoBonusKumacaron
    {

        /// <summary>
        /// レアリティR
        /// </summary>
        public ushort card_rarity_r;
		
        /// <summary>
        /// レアリティRR
        /// </summary>
        public ushort card_rarity_rr;
		
        /// <summary>
        /// レアリティSR
        /// </summary>
        public ushort card_rarity_sr;
		
        /// <summary>
        /// レアリティUR
        /// </summary>
        public ushort card_rarity_ur;
		
        /// <summary>
        /// レアリティLE
        /// </summary>
        public ushort card_rarity_le;
		
        /// <summary>
        /// レアリティGR
        /// </summary>
        public ushort card_rarity_gr;

    }

}
