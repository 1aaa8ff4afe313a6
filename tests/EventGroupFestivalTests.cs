/*
 * Checks the ranking border request, including its 464 error path and the error action that
 * follows. It then traces TimeManager.eventTime over a festival song's open hours by setting the
 * virtual clock to chosen moments and reading the status and the day, hour and minute it reports.
 */
using System;
using Common.Data.Server;
using Common.Data.Server.Common;
using Common.Network.Request;
using Scenes.Common;
using Xunit;

public class EventGroupFestivalTests
{
	[Fact]
	public void BorderPointsArriveAndTheEventSongOpensOnlyInItsHours()
	{
		Game.Start();
		long clock = TimeManager.virtualNowTime();
		using (LocalServer server = new LocalServer())
		{
			server.On("/api/event/borderpoint.json", "{\"status_code\":200,\"borderpoint_list\":{\"1\":{\"range_max\":100,\"borderpoint\":5000}}}");
			ErrorObject error;
			// Game.Reply runs the request, returns the parsed reply on success, and hands back the
			// error object on failure.
			EventRankingBorderData border = Game.Reply<EventRankingBorderData>((ok, fail) => NetworkManager.eventRankingBorder(new eventRankingBorderRequest(1, 5), ok, fail), out error);
			Assert.Equal("{\"event_type\":1,\"event_id\":5}", server.requests[0].body);
			Assert.Equal(5000, border.borderpoint_list["1"].borderpoint);

			// Borders of an event the server does not hold: 464, on which the event screen goes back to the title (action 1).
			server.On("/api/event/borderpoint.json", r => (200, "{\"status_code\":464}"));
			border = Game.Reply<EventRankingBorderData>((ok, fail) => NetworkManager.eventRankingBorder(new eventRankingBorderRequest(1, 999), ok, fail), out error);
			Assert.Null(border);
			Assert.Equal(54, error.apiType);
			Assert.Equal(1, ErrorManager.errorAction(error));
		}

		// The festival's song: the event runs 1-10 January 2020, the song is open 10:00-12:00 each day.
		EventGroupFestivalInfoData festival = new EventGroupFestivalInfoData { op_date = new DateTime(2020, 1, 1), ed_date = new DateTime(2020, 1, 10) };
		// hour_object has one flag per hour of the day. Positions 10 and 11 are set, so the song
		// is open from 10:00 to 12:00, and week_object opens it on every weekday.
		SpecialSongListData song = new SpecialSongListData { op_date = festival.op_date, ed_date = festival.ed_date, week_object = "1111111", hour_object = "000000000011000000000000" };
		// status sets the clock, then keeps the last values that eventTime passes to its callback.
		Func<DateTime, (int, byte, byte, byte)> status = now =>
		{
			TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(now));
			(int, byte, byte, byte) got = (0, 0, 0, 0);
			TimeManager.eventTime(festival, song, (s, d, h, m) => got = (s, d, h, m));
			return got;
		};
		Assert.Equal((1, 0, 0, 0), status(new DateTime(2019, 12, 31, 23, 59, 0)));
		// Before the event the status is 1. At 10:30 it is 2, with 1 hour 30 minutes left until
		// the 12:00 close. At 13:00 it is 3, with 21 hours until 10:00 the next day. After the
		// event ends it is 4.
		Assert.Equal((2, 0, 1, 30), status(new DateTime(2020, 1, 2, 10, 30, 0)));
		Assert.Equal((3, 0, 21, 0), status(new DateTime(2020, 1, 2, 13, 0, 0)));
		Assert.Equal((4, 0, 0, 0), status(new DateTime(2020, 1, 10, 0, 1, 0)));
		TimeManager.virtualNowTimeSet(clock);
	}
}
