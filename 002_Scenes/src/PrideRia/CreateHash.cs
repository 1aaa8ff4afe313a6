/*
 * Builds a fresh Hashtable of request headers on each call: app version, fixed revisions of "0", a
 * request id of UTC milliseconds since 1970, a UUID created once and then reused from PlayerPrefs,
 * the platform, the OS version, the device model and a JSON content type.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PrideRia
{
	public class CreateHash
	{
		
		public Hashtable hash;
		public string	_uuid;

		public Hashtable create (string bundleVersion)
		{

			hash = new Hashtable ();
			hash.Add ("X-App-Version", bundleVersion);
			hash.Add ("X-Resource-Revision", Convert.ToString ("0"));
			hash.Add ("X-Static-Revision", Convert.ToString ("0"));


			DateTime dt = new DateTime();
			DateTime date1970 =  new DateTime(1970, 1, 1);


			dt =  DateTime.Now;
			TimeSpan span = ( TimeSpan )( dt.ToUniversalTime() - date1970 );
			hash.Add ("X-Request-Id",    Convert.ToString((long)( span.TotalMilliseconds) ));

			//--uuid--/
				
			Guid guid;
					
			// An empty stored value means no UUID has been saved yet, so a new one is generated
			// and persisted.
			if( string.Empty == PlayerPrefs.GetString("uuid")) {
				
				guid = Guid.NewGuid();
				_uuid = guid.ToString();

						
				PlayerPrefs.SetString( "uuid" ,_uuid );
				PlayerPrefs.Save();
						
				} else {
			
				  //--uuidがある時は保存values値を取得--/
				  _uuid = PlayerPrefs.GetString("uuid");
				}
				Sys.Log("UUID :" +_uuid);
						
				hash.Add ("X-Uuid", _uuid);
					

					
			//--プラットホーム関係--/
			hash.Add ("X-Platform", "android");


			string version = SystemInfo.operatingSystem;
				
			// Keeps the text before the first slash and takes its third space-separated token, so
			// "Android OS 10 / API-29" yields "10".
			version = version.Split('/') [0];
				
			string[] versionParts = version.Split(' ');
					
			version = versionParts [2];

			hash.Add ("X-Platform-Version", Convert.ToString ( version));


			hash.Add ("X-Model", SystemInfo.deviceModel.ToString());
				

			hash.Add ("Content-Type", "application/json");
					

			return hash;
		}




	}
}
