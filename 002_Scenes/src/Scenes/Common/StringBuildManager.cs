/*
 * Pools ten StringBuilders with an initial capacity of 256 and one MD5 instance, all created by
 * the first instance to wake. GetBuild hands the builders out in rotation and clears each one
 * before returning it.
 */
using UnityEngine;

using System.IO;
using System.Security.Cryptography;
using System.Text;
using PrideRia;


namespace Scenes.Common
{
	public class StringBuildManager : MonoBehaviour
	{
		const int _kBuilderMax = 10;
		const int _kCapacity = 256;

		static StringBuildManager _instance = null;
		StringBuilder[] _stringBuilders;
		int nowBuilder { get; set; }

		MD5 _Md5;

		void Awake() {Sys.Log("Awake:StringBuildManager");
			// シングルトンだから
			if(_instance == null) {
				_instance = this;
				_instance._stringBuilders = new StringBuilder[_kBuilderMax];
				_instance._Md5 = MD5.Create();
				_instance.nowBuilder = 0;

				for (int i = 0; i < _kBuilderMax; ++i) {
					_instance._stringBuilders[i] = new StringBuilder(_kCapacity);
				}
			}
		}

		// --------------------
		// インターフェース
		// --------------------
		public static StringBuilder GetBuild() {
			// nowBuilder is advanced before use, so the first call returns index 1, and after
			// index 9 it wraps to 0. Each builder is cleared again ten calls later, so a caller
			// must finish with it before then.
			_instance.nowBuilder = _kBuilderMax - 1 <= _instance.nowBuilder ? 0 : _instance.nowBuilder + 1;
			_instance._stringBuilders[_instance.nowBuilder].Length = 0;
			return _instance._stringBuilders[_instance.nowBuilder];
		}

		/// <summary>
		/// The same MD5 object goes to every caller.
		/// </summary>
		public static MD5 md5 {
			get { return _instance._Md5; }
		}
	}
}
