/*
 * Sends a POST with Unity's WWW as a coroutine and always ends by passing a dictionary parsed from
 * JSON to the callback. The body is the JSON form of the given object. The reply is the parsed
 * response text, a gzip-decompressed body for URLs containing /api/minfo, or a synthetic
 * {"status_code":N} object built on timeout or error. The static status codes must be non-zero
 * before Post runs, and the public flag x stays true while a request is in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

using UnityEngine;

using Ionic.Zlib;

using MiniJSON;

namespace PrideRia {

public class HttpAccese : MonoBehaviour
{
    /// <summary>
    /// Codes reported when a request fails: StatusCode_TimeOut for an unresolved host and
    /// StatusCode_CouldNotConnect for other errors without a status header. The assert in Post
    /// requires both to be set.
    /// </summary>
    public static int StatusCode_TimeOut;
    public static int StatusCode_CouldNotConnect;

    public bool x;

    private MemoryStream msSinkCompressed;
    private MemoryStream msSinkDecompressed;
    private ZlibStream zOut;

    /// <summary>
    /// POSTの送信
    /// </summary>
    /// <param name="url">url</param>
    /// <param name="hash">ヘッダマップ</param>
    /// <param name="obj">POSTデータ</param>
    /// <param name="callback">コールバック</param>
    /// <returns></returns>
    public IEnumerator Post( string url, Dictionary<string, string> hash, object obj, Action<Dictionary<string, object>> callback )
    {
        Sys.Assert( StatusCode_CouldNotConnect != 0 && StatusCode_TimeOut != 0 , "HttpAccess のStatusCode_TimeOut 及び StatusCode_CouldNotConnect が未設定です！" );

        // POSTデータになるオブジェクトをJSONにして送信
        WWW www = null;

        bool timeout = false;
        Dictionary<string, object> jsonData = default(Dictionary<string, object>);

        // Raised for the whole request and cleared only after the callback returns.
        x = true;

        if( obj != null ) {
            string Json_data = MiniJSON.Json.Serialize(obj);
            byte[] byteArray = UTF8Encoding.UTF8.GetBytes(Json_data);

            www = new WWW( url, byteArray, hash );
        } else {
            // A null object still sends a one-byte body, so the request remains a POST.
            www = new WWW( url, new byte[1], hash );
        }

        // About 60 seconds of frame time: each frame the coroutine yields once and subtracts
        // Time.deltaTime. When time runs out it reports status_code 999 and does not read the
        // response.
        float timer = 60f; // タイマーのリセット

        while( !www.isDone ) {
            if( 0 < timer ) {
                timer -= Time.deltaTime;
                yield return null;
            } else {
                Sys.LogWarning( "TimeOut" );
                timeout = true;
                string sss = string.Empty;
                sss = "{\"status_code\":999}";
                jsonData = Json.Deserialize( sss ) as Dictionary<string, object>;
                break;
            }
        }

        if( !timeout ) {
            string res = string.Empty;
            foreach( KeyValuePair<string, string> kv in www.responseHeaders ) {
                res += kv.Key + " -> " + kv.Value + "\n";
            }

            // Error replies are reduced to a status code. From a NULL or STATUS header it takes
            // the second space-separated word, so "HTTP/1.1 404 Not Found" yields
            // {"status_code":404}. Without those headers, the error text decides between the two
            // static codes.
            if( www.error != null ) {
                string sss = string.Empty;
                if( www.responseHeaders.ContainsKey( "NULL" ) ) {
                    sss = "{\"status_code\":" + www.responseHeaders[ "NULL" ].Split( ' ' )[ 1 ] + "}";
                } else if( www.responseHeaders.ContainsKey( "STATUS" ) ) {
                    sss = "{\"status_code\":" + www.responseHeaders[ "STATUS" ].Split( ' ' )[ 1 ] + "}";
                } else if( www.error.Split( ':' )[ 0 ].GetType() == typeof( long ) ) {
                    sss = "{\"status_code\":" + www.error.Split( ':' )[ 0 ] + "}";
                } else if( www.error.Split( ':' )[ 0 ] == "Could not resolve host" ) {
                    sss = "{\"status_code\":" + StatusCode_TimeOut + "}";
                } else {
                    sss = "{\"status_code\":" + StatusCode_CouldNotConnect + "}";
                }

                jsonData = Json.Deserialize( sss ) as Dictionary<string, object>;
            } else if( www.text != null ) {
                string wwwText = null;
                // マスターのみ 圧縮が掛かっていることが予測される
                if( 0 <= url.IndexOf( "/api/minfo" ) ) {
                    // Only URLs containing /api/minfo are treated as gzip-compressed. A failed
                    // decompression becomes status_code 999 instead of an exception.
                    try {
                        byte[] decompressed = GZipStream.UncompressBuffer( www.bytes );
                        wwwText = UTF8Encoding.UTF8.GetString( decompressed );
                    } catch( Exception e ) {
                        Sys.Log( "Exception: " + e );
                        // decompressに失敗するとstatus_code 999 で上位に戻される
                        wwwText = "{\"status_code\":999}";
                    }
                    // The result is cast with as, so a reply whose top level is not a JSON object
                    // reaches the callback as null.
                    jsonData = Json.Deserialize( wwwText ) as Dictionary<string, object>;
                } else {
                    wwwText = www.text;
                    jsonData = Json.Deserialize( www.text ) as Dictionary<string, object>;
                }
            } else {
                // A reply with no error and no text also reports 999.
                string sss = string.Empty;
                sss = "{\"status_code\":999}";
                jsonData = Json.Deserialize( sss ) as Dictionary<string, object>;
            }
        }

        // コールバックを呼び出す
        callback( jsonData );

        x = false;
    }
}
}
