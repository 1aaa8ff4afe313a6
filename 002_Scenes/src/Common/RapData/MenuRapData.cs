/*
 * Stores an integer count and a boolean flag on the first MenuRapData instance to wake and exposes
 * both through static properties, so other code can read and change them without holding a
 * reference to the component.
 */
using UnityEngine;

namespace Common.RapData
{
    public class MenuRapData : MonoBehaviour
    {
        private static MenuRapData _instance;

        void Awake()
        {
            PrideRia.Sys.Log("Awake:MenuRapData");
            if (_instance == null)
            {
                _instance = this;
                // Only the count is reset on registration; _isMoveAdjust keeps its default of
                // false, and a later duplicate instance changes nothing.
                _instance._lpCount = 0;
            }
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnDestroy()
        {
        }

        #region Method

        #endregion

        #region Field

        private int _lpCount;
        private bool _isMoveAdjust;

        #endregion

        #region Property

        public static int lpCount
        {
            get { return _instance._lpCount; }
            set { _instance._lpCount = value; }
        }

        public static bool isMoveAdjust
        {
            get { return _instance._isMoveAdjust; }
            set { _instance._isMoveAdjust = value; }
        }

        #endregion

    }
}
