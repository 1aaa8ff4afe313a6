/*
 * Drives private server classes of the event screens through Inner, against a LocalServer whose
 * routes return fixed JSON, then checks what those classes and DataManager hold. The first test
 * walks the tour server through load, entry, recovery and reset, then a recovery refused with
 * status 465. The second writes a resource list entry and a bundle file so the collabo quiz window
 * can connect, then answers a question. Each test checks the request bodies in call order and puts
 * its data and files back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Data.Client;
using Common.Data.Server.Common;
using Scenes.Common;
using Scenes.Event;
using UnityEngine;
using Xunit;

public class EventTourTests
{
	[Fact]
	public void TheTourServerLoadsEntersRecoversAndGivesUpAndHpWithoutDiscsKeepsTheScreen()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		// The tour save on the device, or null when there is none; the finally puts it back or
		// deletes the save the test wrote.
		TourParamData tourSave = DataManager.tourSaveLoad();
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			using (Dialogs dialogs = new Dialogs())
			{
				server.On("/api/event/tour/info.json", "{\"status_code\":200,\"u_event_tour_start\":{\"event_id\":2,\"unit_hp\":100,\"unit_remaining_hp\":40,\"song_ids\":\"12,34,56\"},\"u_event_tour_song\":{\"1\":{\"event_tour_song_no\":1,\"song_id\":12,\"total_rank\":2}}}");
				server.On("/api/event/tour/save.json", "{\"status_code\":200}");
				server.On("/api/event/tour/hp.json", "{\"status_code\":200,\"u_status\":{\"disc_free\":9}}");
				server.On("/api/event/tour/delete.json", "{\"status_code\":200,\"event_id\":0,\"unit_no\":0}");
				// The tour screen's server as its start makes it, with the tour's save and the story banner.
				Type serverType = Inner.T(typeof(Event), "EventTour+EventTourServer");
				object tour = Inner.New(serverType);
				object val = Inner.Get(tour, "val");
				// eventId 2 matches event_id in the info reply.
				Inner.Set(Inner.Get(val, "set"), "eventId", (ushort)2, "save", Inner.New(Inner.T(typeof(Event), "EventTour+EventTourSaveDataClass"), (ushort)2));
				Inner.Set(tour, "banner", Inner.New(Inner.T(typeof(Event), "EventStoryBannerReadManager"), "0"));
				// Each step sets the same server to one eType and polls submit once a frame until
				// it returns true, as the screen does.
				Action<string> submit = kind =>
				{
					Inner.Call(tour, "init", Enum.Parse(Inner.T(serverType, "eType"), kind));
					Assert.True(Game.RunUntil(() => (bool)Inner.Call(tour, "submit")));
				};

				submit("kGetData");
				Assert.Equal("{\"event_id\":2}", server.requests[0].body);
				object got = Inner.Get(val, "get");
				// The comma-separated song_ids string becomes the music list in its order.
				Assert.Equal(new[] { "12", "34", "56" }, Inner.Get(got, "musicList"));
				Assert.False((bool)Inner.Get(got, "isFirst"));
				Assert.Equal(40u, ((Common.Data.Server.EventTourData)Inner.Get(tour, "data")).u_event_tour_start.unit_remaining_hp);

				// Entering with team 1 locks its cards for the tour.
				Inner.Set(Inner.Get(val, "set"), "difficulty", 1, "element", (byte)2, "unitNo", (byte)1);
				submit("kEntry");
				// Difficulty 1, element 2 and team 1 appear as event_tour_difficulty,
				// event_tour_type and unit_no; the unit_hp value after them is not pinned.
				Assert.StartsWith("{\"event_id\":2,\"event_tour_difficulty\":1,\"event_tour_type\":2,\"unit_no\":1,\"unit_hp\":", server.requests[1].body);
				CardUnitLockData locked = DataManager.userData.u_card_unit_lock;
				// SignedInPlayer's team 1 has card 1 in slot 4 and card 2 in slot 3, so the lock
				// holds those with event 2.
				Assert.Equal(((ushort)2, (byte)1, (long?)1, (long?)2), (locked.event_id, locked.unit_no, locked.card_no_4, locked.card_no_3));

				submit("kRecover");
				// 9 is the hp reply's disc_free, in place of the player's 100.
				Assert.Equal(9, DataManager.userStatus.disc_free);
				// Giving the tour up frees the cards and drops the tour.
				submit("kReset");
				Assert.Null(DataManager.userData.u_card_unit_lock.card_no_4);
				Assert.False((bool)Inner.Get(tour, "isData"));

				// HP recovery without enough discs: 465, whose window ends the request and leaves the tour screen as it is.
				server.On("/api/event/tour/hp.json", r => (200, "{\"status_code\":465}"));
				Inner.Call(tour, "init", Enum.Parse(Inner.T(serverType, "eType"), "kRecover"));
				// False means the request ended without an abort, so the screen stays; disc_free
				// stays 9 because the refused reply carries no status.
				Assert.False(dialogs.Refused(tour));
				Assert.Equal(9, DataManager.userStatus.disc_free);
			}
		}
		finally
		{
			if (tourSave == null)
			{
				DataManager.tourSaveDelete();
			}
			else
			{
				DataManager.tourSaveUpdate(tourSave);
			}
			// Two frames let what the test closed or destroyed finish before the next test.
			Game.Frames(2);
		}
	}

	[Fact]
	public void TheCollaboQuizsAnswerButtonSendsTheAnswerShownOnItAndStoresTheRewards()
	{
		Game.Start();
		Game.NetworkFree();
		Game.CommonMarks();
		ResourceListJsonData resources = ResourceManager.resourceListJsonData;
		// The collabo's downloaded bundle, which its window and questions load from.
		ResourceManager.resourceListJsonData = LitJson.JsonMapper.ToObject<ResourceListJsonData>("{\"j\":{\"Collabo_common.ab\":{\"a\":\"collabo\",\"b\":2,\"c\":6,\"d\":0,\"e\":1,\"f\":0,\"g\":1}}}");
		string bundle = Application.persistentDataPath + "/" + Util.cnvMd5("collabo") + "/" + Util.cnvMd5("Collabo_common.ab");
		Directory.CreateDirectory(Path.GetDirectoryName(bundle));
		File.WriteAllBytes(bundle, new byte[] { 1, 2 });
		try
		{
			using (new SignedInPlayer())
			using (LocalServer server = new LocalServer())
			{
				server.On("/api/event/collaboquiz/question.json", "{\"status_code\":200,\"question_no\":0,\"question_list\":{\"1\":{\"question_id\":1,\"question_str_id\":100,\"answer_str_id_list\":{\"0\":101,\"1\":102,\"2\":103,\"3\":104}}}}");
				server.On("/api/event/collaboquiz/answer.json", "{\"status_code\":200,\"correct_flag\":1,\"question_no\":1,\"next_question_id\":2,"
					+ "\"item_event_info\":{\"get_item_list\":{\"1\":{\"seq\":2,\"type\":2,\"num\":10},\"2\":{\"seq\":1,\"type\":3,\"num\":500}}},\"item_save_info\":{\"u_status\":{\"coin\":10500}}}");
				// The quiz window as the quiz sequence starts and steps it, once a frame, until it has its question.
				object window = Inner.Get(Scenes.Collabo.Collabo.GetInstance(), "_window");
				object quiz = Inner.Get(window, "server");
				// Steps the window once and holds once its step has left kConnecting.
				Func<bool> connected = () =>
				{
					Inner.Call(window, "exec");
					return Inner.Get(window, "_step").ToString() != "kConnecting";
				};
				Inner.Call(window, "init");
				Assert.True(Game.RunUntil(connected));
				Assert.Equal("kOpen", Inner.Get(window, "_step").ToString());
				uint[] shown = (uint[])Inner.Get(Inner.Get(quiz, "data"), "correctId");
				// Sorted because only the set of answer ids is checked; shown keeps the order the
				// buttons use.
				Assert.Equal(new uint[] { 101, 102, 103, 104 }, shown.OrderBy(id => id));

				// The second answer button.
				Inner.Call(window, "ActionClickAnswerB");
				Assert.True(Game.RunUntil(connected));
				// Button B sends shown[1]; the question fetch was requests[0].
				Assert.Equal("{\"question_id\":1,\"answer_str_id\":" + shown[1] + "}", server.requests[1].body);
				Assert.True((bool)Inner.Get(quiz, "isCorrect"));
				Assert.False((bool)Inner.Get(quiz, "isAllClear"));
				// The list is in seq order: seq 1 (500) before seq 2 (10), though the reply lists
				// them the other way round.
				Assert.Equal(new uint[] { 500, 10 }, ((List<ItemList>)Inner.Get(quiz, "getItemList")).Select(i => i.num));
				Assert.Equal(10500u, DataManager.userStatus.coin);
			}
		}
		finally
		{
			// Undoes the setup: disposes the collabo singleton, clears the cache, restores the
			// resource list and deletes the bundle.
			Scenes.Collabo.Collabo.GetInstance().Dispose();
			ResourceManager.cacheClear();
			ResourceManager.resourceListJsonData = resources;
			File.Delete(bundle);
			Game.Frames(2);
		}
	}
}
