/*
 * Wraps a single PresentBoxInfoData in the field u_box and holds no other state.
 */
using System.Xml.Serialization;

using UnityEngine;
using Ionic.Zlib;

namespace Common.Data.Server.Common
{
    public class PresentBoxInfoResponseData
    {

        /// <summary>
        /// プレゼント
        /// </summary>
        public Common.PresentBoxInfoData u_box;

    }

}
