using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server
{
    /// <summary>
    /// Holds one step-up scout entry; the scout ID and step-up ID pair identifies it and
    /// stepup_count is its counter.
    /// </summary>
    public class BasicScoutStepUpData
    {

        /// <summary>
        /// スカウトID
        /// </summary>
        public ushort scout_id;
		
        /// <summary>
        /// ステップアップID
        /// </summary>
        public byte scout_stepup_id;
		
        /// <summary>
        /// ステップアップカウント
        /// </summary>
        public ushort stepup_count;

    }

}
