using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;
using Scenes.Common;
using Xunit;

public class EventTourTests
{
	[Fact]
	public void InfoSaveHpAndDeleteAndTheCollaboQuizAndHpWithoutDiscs()
	{
		Game.Start();
		BasicInfoData saved = DataManager.basicInfoData;
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"user\":{\"u_status\":{},\"u_card_unit_lock\":{\"event_id\":2,\"unit_no\":3,\"card_no_1\":10}}}");
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/event/tour/info.json", "{\"status_code\":200,\"u_event_tour_start\":{\"event_id\":2,\"unit_hp\":100,\"unit_remaining_hp\":40,\"song_ids\":\"12,34,56\"},\"u_event_tour_song\":{\"1\":{\"event_tour_song_no\":1,\"song_id\":12,\"total_rank\":2}}}");
			server.On("/api/event/tour/save.json", "{\"status_code\":200}");
			server.On("/api/event/tour/hp.json", "{\"status_code\":200,\"u_status\":{\"disc_free\":9}}");
			server.On("/api/event/tour/delete.json", "{\"status_code\":200,\"event_id\":0,\"unit_no\":0}");
			ErrorObject error;
			EventTourData tour = Game.Reply<EventTourData>((ok, fail) => NetworkManager.tourInfoAccess(new tourInfoRequest(2), ok, fail), out error);
			Assert.Equal("{\"event_id\":2}", server.requests[0].body);
			Assert.Equal(new[] { "12", "34", "56" }, tour.u_event_tour_start.song_ids.Split(','));
			Assert.Equal(40u, tour.u_event_tour_start.unit_remaining_hp);
			Assert.Equal((byte?)2, tour.u_event_tour_song["1"].total_rank);

			Game.Reply<bool>((ok, fail) => NetworkManager.tourStartAccess(new tourStartRequest(2, 1, 2, 3, 500), () => ok(true), fail), out error);
			Assert.Equal("{\"event_id\":2,\"event_tour_difficulty\":1,\"event_tour_type\":2,\"unit_no\":3,\"unit_hp\":500}", server.requests[1].body);

			DataManager.discUpdate(Game.Reply<EventTourData.EventDiscData>((ok, fail) => NetworkManager.tourHpRecoveryAccess(new tourHpRecoveryRequest(2), ok, fail), out error).u_status);
			Assert.Equal(9, DataManager.userStatus.disc_free);
			// Giving the tour up frees the unit's cards.
			DataManager.cardUnitLockUpdate(Game.Reply<CardUnitLockData>((ok, fail) => NetworkManager.tourDeleteAccess(new tourDeleteRequest(2), ok, fail), out error));
			Assert.Null(DataManager.userData.u_card_unit_lock.card_no_1);

			// The collabo quiz of a tour.
			server.On("/api/event/collaboquiz/question.json", "{\"status_code\":200,\"question_no\":0,\"question_list\":{\"1\":{\"question_id\":1,\"question_str_id\":100,\"answer_str_id_list\":{\"0\":101,\"1\":102,\"2\":103,\"3\":104}}}}");
			server.On("/api/event/collaboquiz/answer.json", "{\"status_code\":200,\"correct_flag\":1,\"question_no\":1,\"next_question_id\":2,\"item_event_info\":{\"get_item_list\":{}},\"item_save_info\":{}}");
			EventCollaboSengokuQestionData quiz = Game.Reply<EventCollaboSengokuQestionData>((ok, fail) => NetworkManager.eventCollaboSengokuQestionAccess(new eventCollaboSengokuQuestionRequest(), ok, fail), out error);
			Assert.Equal(104u, quiz.question_list["1"].answer_str_id_list["3"]);
			EventCollaboSengokuAnswerData answer = Game.Reply<EventCollaboSengokuAnswerData>((ok, fail) => NetworkManager.eventCollaboSengokuAnswerAccess(new eventCollaboSengokuAnswerRequest(1, 102), ok, fail), out error);
			Assert.Equal("{\"question_id\":1,\"answer_str_id\":102}", server.requests[5].body);
			Assert.Equal(1, answer.correct_flag);
			Assert.Equal(2, answer.next_question_id);

			// HP recovery without enough discs: 465, on which the tour screen stays (action 3).
			server.On("/api/event/tour/hp.json", r => (200, "{\"status_code\":465}"));
			Assert.Null(Game.Reply<EventTourData.EventDiscData>((ok, fail) => NetworkManager.tourHpRecoveryAccess(new tourHpRecoveryRequest(2), ok, fail), out error));
			Assert.Equal(59, error.apiType);
			Assert.Equal(3, ErrorManager.errorAction(error));
		}
		DataManager.basicInfoData = saved;
	}
}
