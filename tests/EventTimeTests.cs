/*
 * Checks, on a virtual clock, which of several dated events EventTimeManager treats as current,
 * and whether the boost is on. The master data holds three event windows and one boost end, and
 * the clock is moved across them. Before a fresh look the singleton is released so it is rebuilt
 * for the new time, while later checks on the same instance show what isOpen and update do as time
 * passes. The statics it changes are saved first and put back at the end.
 */
using System;
using Common.Data.Server;
using Common.RapData;
using Scenes.Common;
using Scenes.Event;
using Xunit;

public class EventTimeTests
{
	/// <summary>
	/// Moves the game's virtual clock to this moment, given as epoch time; every check below reads
	/// time through it.
	/// </summary>
	static void At(DateTime now)
	{
		TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(now));
	}

	[Fact]
	public void TheNewestStartedEventPicksTheKindAndIsOpenUntilItsEnd()
	{
		Game.Start();
		BasicInfoData saved = DataManager.basicInfoData;
		byte sceneType = EventRapData.sceneType;
		// The basic info, the scene kind and the virtual clock are process-wide statics, kept here
		// to be put back when the test ends.
		long clock = TimeManager.virtualNowTime();
		// Jack runs from 1 to 5 January and the tour from 3 to 8 January, so both cover 4 January;
		// bingo starts on 1 February; the boost ends at 12:00 on 4 January.
		DataManager.basicInfoData = LitJson.JsonMapper.ToObject<BasicInfoData>("{\"master\":{\"m_event_group_fes\":{},"
			+ "\"m_event_jack\":{\"1\":{\"event_id\":1,\"op_date\":\"2020-01-01 00:00:00\",\"ed_date\":\"2020-01-05 00:00:00\"}},"
			+ "\"m_event_tour\":{\"2\":{\"event_id\":2,\"op_date\":\"2020-01-03 00:00:00\",\"ed_date\":\"2020-01-08 00:00:00\"}},"
			+ "\"m_event_bingo\":{\"3\":{\"event_id\":3,\"op_date\":\"2020-02-01 00:00:00\",\"ed_date\":\"2020-02-05 00:00:00\"}}},"
			+ "\"user\":{\"u_event_boost_time\":{\"boost_ed_date\":\"2020-01-04 12:00:00\"}}}");

		// Before any event: no kind, nothing open.
		At(new DateTime(2019, 12, 31));
		// Dropping the singleton makes the next getInstance build one for the current clock.
		EventTimeManager.release();
		Assert.False(EventTimeManager.getInstance().isOpen);
		Assert.Equal(ConstManager.kEventSceneTypeNone, EventRapData.sceneType);

		// Jack and tour have started; the tour started last, so the event screen opens as a tour, with its boost running.
		At(new DateTime(2020, 1, 4, 10, 0, 0));
		EventTimeManager.release();
		Assert.True(EventTimeManager.getInstance().isOpen);
		Assert.Equal(EventRapData.kSceneTypeEventTour, EventRapData.sceneType);
		Assert.Equal(ConstManager.kEventTour, EventTimeManager.getInstance().type);
		Assert.True(DataManager.isEventGfBoost());
		// One second past the boost's 12:00:00 end, with no release, the boost reads as off.
		At(new DateTime(2020, 1, 4, 12, 0, 1));
		Assert.False(DataManager.isEventGfBoost());

		// The tour has ended; once the bingo's start has passed, update moves on to it.
		At(new DateTime(2020, 1, 8, 0, 0, 1));
		Assert.False(EventTimeManager.getInstance().isOpen);
		At(new DateTime(2020, 2, 1, 0, 0, 1));
		// Here update re-picks the event for the current clock on the same instance, without a
		// release.
		EventTimeManager.getInstance().update();
		Assert.True(EventTimeManager.getInstance().isOpen);
		Assert.Equal(EventRapData.kSceneTypeEventBingo, EventRapData.sceneType);
		Assert.Equal(ConstManager.kEventBingo, EventTimeManager.getInstance().type);

		// Leaves no instance behind for later tests, then puts back the saved statics.
		EventTimeManager.release();
		EventRapData.sceneType = sceneType;
		TimeManager.virtualNowTimeSet(clock);
		DataManager.basicInfoData = saved;
	}
}
