/*
 * Builds the story event unlock request. The constructor sets url to an endpoint under /api/shop/,
 * serializes the story event id and episode id into bodyJson, and tags the request with
 * apiAccessType.storyEventOpen.
 */
using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// ストーリーイベント解禁API
	/// </summary>
	public class storyEventOpenRequest : RequestBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public storyEventOpenRequest(
			ushort story_event_id_,
			byte story_event_episode_id_
		)
			: base()
		{
			//URL生成
			url = urlHead() + "/api/shop/storyevent.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			param.story_event_id = story_event_id_;
			// The episode id is a byte, so only episodes 0 to 255 can be unlocked through this
			// request.
			param.story_event_episode_id = story_event_episode_id_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.storyEventOpen;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~storyEventOpenRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			public ushort story_event_id;
			public byte story_event_episode_id;
		}
	}
}
