/*
 * Runs social share requests as coroutines on a single scene object: the first ShareManager to
 * wake becomes the static instance, and the static share methods start their coroutine on it. Each
 * coroutine hands text to SocialConnector.Share, plus an image path for scouting, then waits one
 * frame and calls the optional end callback.
 */
using UnityEngine;
using System.Collections;

namespace Scenes.Common
{
    /**
     * @brief : 共有画面(スカウト画面,ランキング画面等)のボタンを押して共有ボタンを押された時の処理
     */
    public class ShareManager : MonoBehaviour {
        //シングルトン
        private static ShareManager _instance;

        #region 初期化処理
        void Awake()
        {
            PrideRia.Sys.Log("Awake:ShareManager");

            // Later instances leave the first one in place, so every share keeps running on that
            // object.
            if (_instance == null)
            {
                _instance = this;
            }
        }

        // Use this for initialization
        void Start () {
        }

        void Update()
        {
        }
        #endregion

        public static void scoutShare( string text_ = "", System.Action endCallback_ = null )
        {
            _instance.StartCoroutine( _instance.ScoutShareExec( text_, endCallback_ ) );
        }

        public static void rankingShare( string s , System.Action endCallback_ = null )
        {
            _instance.StartCoroutine( _instance.RankingShareExec( s , endCallback_ ) );
        }

  		public static void inGameResultShare( string s,System.Action endCallback_ = null ){
    		_instance.StartCoroutine( _instance.InGameResultShareExec( s, endCallback_ ) );
  		}

	    private IEnumerator ScoutShareExec(string text_, System.Action endCallback_)
	    {
			yield return new WaitForEndOfFrame();
			string text = text_;
			string url = "";

	    	// The image is read from scoreResult.jpg in the temporary cache folder and passed with
	    	// an empty URL; the end-of-frame wait above runs the share after the current frame has
	    	// rendered.
	    	string texture_url = Application.temporaryCachePath + "/scoreResult.jpg";
            SocialConnector.Share(text, url, texture_url);
	    	
			yield return 0;

			if(null != endCallback_)
			{
				endCallback_();
			}
		}

		private IEnumerator RankingShareExec( string txt , System.Action endCallback_ )
		{
            SocialConnector.Share(txt);


			yield return 0;

			if(null != endCallback_)
			{
				endCallback_();
			}
		}

    	private IEnumerator InGameResultShareExec( string txt , System.Action endCallback_ )
		{
            SocialConnector.Share(txt);

			yield return 0;

			if(null != endCallback_)
			{
				endCallback_();
			}
		}
    }
}
