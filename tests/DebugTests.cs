using System;
using Common.Data.Client;
using Common.Data.Server;
using Scenes.Common;
using UnityEngine;
using Xunit;

public class DebugTests
{
	[Fact]
	public void AStoryStartedFromTheDebugRootComesBackToIt()
	{
		SceneFlowTests.WithBareScenes(_ =>
		{
			AppManager.isDebugStart = true;
			try
			{
				SceneFlowTests.Move("Adv", "99_DebugRoot");
			}
			finally
			{
				AppManager.isDebugStart = false;
			}
			Assert.Equal(30, Application.targetFrameRate);
		});
	}

	[Fact]
	public void TheServerDebugSwitchOpensEveryStageForBirthYearsBefore1800()
	{
		Game.Start();
		long now = TimeManager.virtualNowTime();
		StaticInfoData staticInfo = DataManager.staticInfoData;
		TimeManager.virtualNowTimeSet(TimeManager.epochTimeGet(new DateTime(2017, 6, 1)));
		try
		{
			StageStatus ended = new StageStatus { st_date = new DateTime(2017, 1, 1), ed_date = new DateTime(2017, 2, 1) };
			Assert.True(TimeManager.stageOpenCheck(new StageStatus { st_date = new DateTime(2017, 5, 1), ed_date = new DateTime(2017, 7, 1) }));
			DataManager.basicInfoData = new BasicInfoData { user = new UserData { birthday = "1799-12-31" } };
			Assert.False(TimeManager.stageOpenCheck(ended));

			DataManager.staticInfoData = new StaticInfoData { emergency_flag = new StaticInfoEmergencyData { custom_debug_flag = 1 } };
			Assert.True(TimeManager.stageOpenCheck(ended));
			DataManager.userData.birthday = "1800-01-01";
			Assert.False(TimeManager.stageOpenCheck(ended));
		}
		finally
		{
			DataManager.staticInfoData = staticInfo;
			DataManager.basicInfoData = null;
			TimeManager.virtualNowTimeSet(now);
		}
	}
}
