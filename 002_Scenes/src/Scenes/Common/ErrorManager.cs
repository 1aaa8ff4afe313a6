using System;
using UnityEngine;

namespace Scenes.Common
{
    public partial class ErrorManager : MonoBehaviour
    {
        /// <summary>
        /// Unity calls Awake once when this component loads, before any Start runs.
        /// </summary>
        private void Awake()
        {
            PrideRia.Sys.Log("Awake:ErrorManager");
        }

        /// <summary>
        /// Static, so every ErrorManager shares this one slot.
        /// </summary>
        private static ErrorManager _instance;
        private static Action bty;
    }
}
