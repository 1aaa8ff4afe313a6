/*
 * Gathers device and build information once in Awake into a single static instance, and exposes it
 * through static properties and methods. Every accessor that reads one of the stored fields goes
 * through _instance, so those accessors are only usable after the component's Awake has run.
 */
using UnityEngine;
using System;

namespace Scenes.Common
{
    public class Info : MonoBehaviour
    {
        public TextAsset appVersionTextAsset;

        static Info _instance = null;

        string _osVersion;
		string _osVersionOnlyNumbers;
        string _deviceModel;
        string _platform;
        string _backupId;
		int _vRamSize;
		int _ramSize;
		TextAsset _buildDate;

		static Info()
		{

		}

		void Awake()
		{
			PrideRia.Sys.Log("Awake : Info");
			PrideRia.Sys.Assert(_instance == null, "Info.Awake(), _instance != null");			

			// Only the first instance is stored; a second Info fails the assertion and leaves the
			// stored fields unchanged.
			if (_instance == null)
			{
				_instance = this;

				_instance._osVersion = SystemInfo.operatingSystem;
				//OSのバージョン16桁が引かれてくるので数値だけに
				_instance._osVersionOnlyNumbers = _instance._osVersion.Split('/')[0].Split(' ')[2];
				PrideRia.Sys.Log("os:" + _instance._osVersion);

				_instance._deviceModel = SystemInfo.deviceModel;

				// Fixed value; no platform check is made.
				_instance._platform = "android";

				_instance._vRamSize = SystemInfo.graphicsMemorySize;
				_instance._ramSize = SystemInfo.systemMemorySize;

				//DeviceIDそのものが使われすでできないので、vritualIDを使用する
				_instance._backupId = Util.cnvMd5(AndroidPlugin.CallSimCheck());

				_instance._buildDate = Resources.Load("buildDate", typeof(TextAsset)) as TextAsset;
			}
		}

        // Use for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            
        }

        //メンバーの展開
        public static string osVersion
        {
            get { return _instance._osVersion; }
        }
		public static string osVersionOnlyNumbers
		{
			get { return _instance._osVersionOnlyNumbers; }
		}
        public static string deviceModel
        {
            get { return _instance._deviceModel; }
        }
        public static string platform
        {
            get { return _instance._platform; }
        }
        public static int graphicsMemory
        {
            get { return _instance._vRamSize; }
        }
        public static int systemMemory
        {
            get { return _instance._ramSize; }
        }
        public static string appVersion
        {
            get { return _instance.appVersionTextAsset.text; }
        }
        public static string appBuildDate
        {
			// Falls back to a fixed string when the buildDate resource was not found.
			get { return (_instance._buildDate != null) ? _instance._buildDate.text : "[0000000000]"; }
        }
		//buildDateが登録されている場合trueが返る
		public static bool isValidBuildDate() { return _instance._buildDate != null; }

		public static string createUUID()
		{
			// Returns a new random GUID on each call, unlike createBackupID, which returns the
			// value stored in Awake.
			return System.Guid.NewGuid().ToString();
		}

		public static string createBackupID()
		{
			return _instance._backupId;
		}

		public static bool isWifiConnect()
		{
			return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
		}
			
		public static bool isCareerConnect()
		{
			return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		}

		public static bool isHTC()
		{
			return false;
		}
    }
}
