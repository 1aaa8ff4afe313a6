/*
 * Holds the shared state of one API request. The constructor builds headerParam with
 * createRequestHeader, which fills app, revision, platform, device, UUID, backup-id and request-id
 * values. It also starts an empty bodyParam and a null bodyJson, sets resourceType to the value
 * that equals ResourceType.json, and turns timeouts on. Each subclass constructor then sets url
 * from urlHead plus an endpoint path, sets accessType and apiType, and usually stores serialized
 * parameters in bodyJson. urlHead and urlResourceHead read DataManager.staticInfoData and switch
 * to alternate base URLs when apple_review_change_flag is 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Scenes.Common;
using PrideRia;

namespace Common.Network.Request
{
	/// <summary>
	/// リクエスト基底クラス
	/// </summary>
	public class RequestBase
	{

		#region フィールド

		//////ヘッダの項目////////////////
		//アプリケーションのバージョン
		static private readonly string _kAppVersion = "X-APP-Version";
		//開発リビジョン（数値）
		static private readonly string _kRevisionLow = "X-Revision-Low";
		//配信リビジョン（数値）
		static private readonly string _kRevisionBasic = "X-Revision-Basic";
		//プラットフォーム
		static private readonly string _kPlatform = "X-Platform";
		//プラットフォームバージョン
		static private readonly string _kPlatformVersion = "X-Platform-Version";
		//モデル
		static private readonly string _kModel = "X-Model";
		//UUID
		static private readonly string _kUuid = "X-Uuid";
		//Requestトークン
		static private readonly string _kBackId = "X-Backup-Id";
		//Request Id
		static private readonly string _kRequestId = "X-Request-Id";
		//Content-Type
		static private readonly string _kContentType = "Content-Type";
		//Content Length
		static private readonly string _kContentLength = "Content-Length";

		//URLの項目///////////////////////
		//アクセス先ApURLヘッダー部

		public static readonly string kUrlHead = "https://game-api.example";

		/// <summary>
		/// urlResourceHead appends this to base_url_resource when apple_review_change_flag is
		/// anything other than 1.
		/// </summary>
		public static readonly string kS3UrlHead = "bin5finalfix/";

		//クマの告白ユニットのAppleアセット読み込み対応に伴って、AppleのURLを作成。
		public static readonly string kS3UrlAppleHead = "bin5finalfix/";

		public static readonly string kS3UrlHqTextureHead = "hq/";

		public static readonly string maintenanceURL = "https://game-api.example/html/system/mainte.html";

		#endregion フィールド

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public RequestBase()
		{
			//ヘッダーパラメータを設定
			headerParam = createRequestHeader();
			//ボディパラメータを設定
			bodyParam = new Dictionary<string, string>();

			//初期値を設定

			//基本ヘッダー情報を使うならtrueを設定
			useHeaderData = true;
			//ボディのjsonはヌルで初期化
			bodyJson = null;
			//resourceTypeはInvalid
			resourceType = (byte)resourceAccessType.invalid;
			// Timeouts start enabled, so a request must set this to false to opt out.
			timeOutEnable = true;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~RequestBase()
		{
			// The finalizer only clears the references to the two dictionaries and releases
			// nothing else.
			headerParam = null;
			bodyParam = null;
		}


		/// <summary>
		/// 基本ヘッダー情報を作成します
		/// </summary>
		static public Dictionary<string,string> createRequestHeader()
		{
			//戻り値用辞書
			Dictionary<string, string> dic = new Dictionary<string, string>();
			//アプリケーションバージョン
			dic[_kAppVersion] = Info.appVersion;
			//受け取ったリソースバージョン（数値）
			dic[_kRevisionLow] = DataManager.requiredInfoData.revisionLow.ToString();
			//受け取ったリソースバージョン（文字列）
			dic[_kRevisionBasic] = DataManager.requiredInfoData.revisionBasic.ToString();
			//プラットフォーム
			dic[_kPlatform] = Info.platform;
			//プラットフォームバージョン
			dic[_kPlatformVersion] = Info.osVersionOnlyNumbers ;
			//モデル
			dic[_kModel] = Info.deviceModel;
			//UUID
			dic[_kUuid] = DataManager.requiredInfoData.uuid;
			//Request Token
			dic[_kBackId] = Info.createBackupID();
			//Request ID
			dic[_kRequestId] = TimeManager.virtualNowTime().ToString();
			//Content-Type
			dic[_kContentType] = "application/json";
			//Content Length
			dic[_kContentLength] = "0";

			// Each call returns a new dictionary, so headerUpdate replaces headerParam outright
			// rather than incrementing anything. X-Request-Id takes the current virtual time, and
			// X-Backup-Id takes whatever Info.createBackupID returns at that moment. Entries a
			// caller added to the old headerParam are dropped.
			return dic;
		}

		/// <summary>
		///  Ｘ－ＲｅｑｕｅｓｔＩＤをインクリメントして更新します。
		/// </summary>
		virtual public void headerUpdate()
		{
			//ヘッダをインクリメントして更新
			headerParam = createRequestHeader();
		}


		/// <summary>
		/// URLプロパティ
		/// </summary>
		public string url {
			// Only subclass constructors set this, normally to urlHead() followed by an endpoint
			// path.
			get; protected set;
		}

		/// <summary>
		/// APIのアクセスタイププロパティ
		/// </summary>
		public byte accessType {
			get; protected set;
		}

		/// <summary>
		/// ヘッダに文字列で指定したいものをパラメータとして持っているプロパティ
		/// </summary>
		public Dictionary<string,string> headerParam {
			// headerUpdate reassigns this whole dictionary, so entries added or changed here are
			// lost on the next update.
			get; set;
		}

		/// <summary>
		/// ボディに文字列で指定したいものをパラメータとして持っているプロパティ
		/// </summary>
		public Dictionary<string,string> bodyParam {
			get; set;
		}

		/// <summary>
		/// ヘッダに基本的に使うヘッダ情報があるかどうか
		/// </summary>
		public bool useHeaderData
		{
			get; set;
		}

		/// <summary>
		/// ボディに該当jsonを指定できるプロパティ
		/// </summary>
		public string bodyJson {
			// This stays null for requests without parameters. Subclasses with parameters store
			// the LitJson output of their private RequestParam here.
			get; set;
		}

		/// <summary>
		/// リソースの種類を決めるプロパティ
		/// </summary>
		public byte resourceType {
			get; set;
		}

		/// <summary>
		/// apiの種類を決めるプロパティ
		/// </summary>
		public byte apiType {
			// The base constructor never sets this, so it stays 0 until a subclass assigns an
			// apiAccessType value.
			get; set;
		}
		
		/// <summary>
		/// タイムアウトを使うかどうか
		/// </summary>
		public bool timeOutEnable{
			get;set;
		}

		/// <summary>
		/// APIで使うURLのヘッドを指定して取得できます
		/// </summary>
		public static string urlHead()
		{
			// This returns kUrlHead while static info is not loaded yet, so requests built before
			// it arrives still get the default host.
			if( Scenes.Common.DataManager.staticInfoData == null )
			{
				return kUrlHead;
			}

			// With flag 1 the method returns base_url_apple_review unchanged. With flag 0 or any
			// other value it falls through to kUrlHead.
			if( Scenes.Common.DataManager.staticInfoData.apple_review_change_flag == 1 )
			{
				return Scenes.Common.DataManager.staticInfoData.base_url_apple_review;
			}

			return kUrlHead;
		}

		/// <summary>
		/// 静的データを取得するときのURLヘッドを取得します
		/// </summary>
		/// <returns>The resource URL head.</returns>
		public static string urlResourceHead()
		{
			// Unlike urlHead, this method has no fallback host. staticInfoData must be loaded
			// first, and a null value is reported through Sys.Assert.
			if( Scenes.Common.DataManager.staticInfoData == null )
			{
				Sys.Assert(false,"URL error");
			}

			if( Scenes.Common.DataManager.staticInfoData.apple_review_change_flag == 1 )
			{
				// kS3UrlAppleHead holds the same text as kS3UrlHead, so both branches build the
				// same string. Only the log line differs.
				return Scenes.Common.DataManager.staticInfoData.base_url_resource + kS3UrlAppleHead;
			}

			Sys.Log("[url head]:"+Scenes.Common.DataManager.staticInfoData.base_url_resource+kS3UrlHead);
			return Scenes.Common.DataManager.staticInfoData.base_url_resource+kS3UrlHead;
		}

		/// <summary>
		/// accessType の値
		/// </summary>
		public static class AccessType
		{
			/// <summary>
			/// Every request class in this document assigns 0, the get value.
			/// </summary>
			public const byte get = 0;
			public const byte post = 1;
		}

		/// <summary>
		/// resourceType の値。json は resourceAccessType.invalid と同じ 0
		/// </summary>
		public static class ResourceType
		{
			/// <summary>
			/// The base constructor sets resourceType to resourceAccessType.invalid, so a new
			/// request already carries the json value unless something changes it.
			/// </summary>
			public const byte json = (byte)resourceAccessType.invalid;
			public const byte binary = 1;
			public const byte image = 2;
			public const byte gZipJson = 3;
		}

	}
}
