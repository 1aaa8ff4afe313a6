using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class HomeTests
{
	[Fact]
	public void SerialCodeFromTheUrlSchemeIsSentAndThePresentBoxCountsItsGifts()
	{
		Game.Start();
		Application.absoluteURL = "liberapp://open?Yf8u=ABCDEFGH12345678";
		Util.urlSchemeCall();
		// The same launch URL seen again on resume, and a code of the wrong length, add nothing.
		Util.urlSchemeCall();
		Application.absoluteURL = "liberapp://open?Yf8u=ABCDEFGH1234567";
		Util.urlSchemeCall();
		Application.absoluteURL = string.Empty;
		Assert.True(DataManager.isSerialExists());
		DataManager.serialLoad();
		Assert.Equal(new[] { "ABCDEFGH12345678" }, DataManager.serialData.serialInfo);

		DataManager.basicInfoData = new BasicInfoData { user = new UserData() };
		Assert.Equal(0, DataManager.presentBoxCount());
		// An earlier test may have left its last request winding down.
		Game.NetworkFree();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/serial/urlscheme.json", "{\"status_code\":200,\"get_list\":{\"1\":{\"serial_event_id\":12,\"serial\":\"ABCDEFGH12345678\",\"status\":1}}}");
			server.On("/api/info/box.json", "{\"status_code\":200,\"u_box\":{\"list\":{\"1\":{\"box_no\":1,\"num\":5,\"type\":2},\"2\":{\"box_no\":2,\"num\":1,\"type\":1}}}}");
			SerialUrlSchemeData serial = null;
			PresentBoxInfoResponseData box = null;
			ErrorObject failed = null;
			NetworkManager.serialUrlSchemeAccess(new serialUrlSchemeRequest(DataManager.serialData.serialInfo), d => serial = d, e => failed = e);
			Assert.True(Game.RunUntil(() => serial != null || failed != null));
			NetworkManager.end();
			Game.NetworkFree();
			Assert.Null(failed);
			Assert.Equal("{\"serial_list\":[\"ABCDEFGH12345678\"]}", server.requests[0].body);
			Assert.Equal(1, serial.get_list["1"].status);
			DataManager.serialDelete();
			Assert.False(DataManager.isSerialExists());

			NetworkManager.boxInfoAccess(d => box = d, e => failed = e);
			Assert.True(Game.RunUntil(() => box != null || failed != null));
			NetworkManager.end();
			Game.NetworkFree();
			DataManager.basicInfoData.user.u_box = box.u_box;
			Assert.Equal(2, DataManager.presentBoxCount());

			server.On("/api/info/box.json", r => (200, "{\"status_code\":452}"));
			box = null;
			NetworkManager.boxInfoAccess(d => box = d, e => failed = e);
			Assert.True(Game.RunUntil(() => box != null || failed != null));
			NetworkManager.end();
			Game.NetworkFree();
			Assert.Null(box);
			Assert.Equal(452, failed.errorType);
		}
		DataManager.basicInfoData = null;
	}
}
