/*
 * Keeps one byte flag on the first MemberRapData instance to wake, which zeroes it, and exposes it
 * through a static property.
 */
using UnityEngine;

namespace Common.RapData
{
    public class MemberRapData : MonoBehaviour
    {
        private static MemberRapData _instance;

        void Awake()
        {
            PrideRia.Sys.Log("Awake:MemberRapData");
            if (_instance == null)
            {
                _instance = this;
                _instance._memberJumpFlag = 0;
            }
        }

        #region Method

        #endregion

        #region Field

        private byte _memberJumpFlag;

        #endregion

        #region Property

        public static byte memberJumpFlag
        {
            // Throws NullReferenceException if no instance has run Awake yet.
            get { return _instance._memberJumpFlag; }
            set { _instance._memberJumpFlag = value; }
        }

        #endregion

    }
}
