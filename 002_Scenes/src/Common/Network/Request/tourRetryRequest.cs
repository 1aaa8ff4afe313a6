/*
 * Builds a POST request to the tour retry endpoint whose JSON body carries only the event id; the
 * private constructor forces callers to supply that id.
 */
namespace Common.Network.Request
{
	public class tourRetryRequest : RequestBase
	{
		private tourRetryRequest() {}
		public tourRetryRequest( ushort event_id_ )
		{
			url			= urlHead() + "/api/event/tour/retry.json";
			accessType	= 0;	// POST

			RequestParam param		= new RequestParam();
			param.event_id			= event_id_;
			bodyJson				= LitJson.JsonMapper.ToJson( param );
			apiType					= 60;
		}

		~tourRetryRequest() {}

		// リクエストで送るパラメータ
		class RequestParam
		{
			public ushort event_id;		// イベントID
		}
	}
}
