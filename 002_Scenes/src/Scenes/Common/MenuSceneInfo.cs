/*
 * Holds menu scene-transition state in one MonoBehaviour and exposes it through static properties.
 * Awake registers the first instance and OnDestroy clears the reference. Every property getter and
 * setter therefore needs a live instance, and throws a NullReferenceException when none exists.
 * Two fixed name lists cover the menu scenes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scenes.Common
{

    public class MenuSceneInfo : MonoBehaviour
    {
        /// <summary>
        /// Holds the same eleven names as kSubMenuSceneList, in a slightly different order, with
        /// "MenuCmn" added first. readonly fixes only the reference, so the list contents can still
        /// be changed.
        /// </summary>
        public static readonly List<string> kAllMenuSceneList = new List<string>()
        {
            "MenuCmn",
            "Home"      ,
            "Result"    ,
            "Live"      ,
            "Story"     ,
            "Scout"     ,
            "Member"    ,
            "Friend"    ,
            "Ranking"   ,
            "Etc"       ,
            "Shop"      ,
			"PresentBox",
        };

        public static readonly List<string> kSubMenuSceneList = new List<string>()
        {
            "Home"      ,
            "Story"     ,
            "Result"    ,
            "Live"      ,
            "Scout"     ,
            "Member"    ,
            "Friend"    ,
            "Ranking"   ,
            "Etc"       ,
            "Shop"      ,
			"PresentBox",
        };

        private static MenuSceneInfo _instance = null;

        private bool _menuSettingFinish;
        private bool _timingAjustReturn;
        private string _currentSubScene;
        private string _nextScene;
        private string _nextSubScene;

        private void Awake() 
        { 
            PrideRia.Sys.Log("Awake : MenuSceneInfo");

            PrideRia.Sys.Assert(_instance == null, "MenuSceneInfo.Awake(), _instance != null");            

            // A second instance leaves _instance pointing at the first one and keeps its own
            // fields unset.
            if ( _instance == null )
            {
                _instance = this;
                // Only these three fields are reset here. The other two start at their default of
                // null.
                _menuSettingFinish = false;
                _timingAjustReturn = false;
                _nextSubScene = null;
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
        private void OnDestroy()
        {
            // After this, the static properties throw until another instance runs Awake.
            _instance = null;
        }

        /// <summary>
        /// Setters write to the registered instance, so stored values are lost when that object is
        /// destroyed.
        /// </summary>
        public static string currentSubScene
        {
            get { return _instance._currentSubScene; }
            set { _instance._currentSubScene = value; }
        }

        public static string nextSubScene
        {
            get { return _instance._nextSubScene; }
            set { _instance._nextSubScene = value; }
        }

        public static string nextScene
        {
            get { return _instance._nextScene; }
            set { _instance._nextScene = value; }
        }

        public static bool menuSettingFinish
        {
            get { return _instance._menuSettingFinish; }
            set { _instance._menuSettingFinish = value; }
        }

        public static bool timingAjustReturn
        {
            get { return _instance._timingAjustReturn; }
            set { _instance._timingAjustReturn = value; }
        }

    }
}
