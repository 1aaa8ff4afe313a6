namespace Common.Network.Request
{
	/// <summary>
	/// API kinds. The value goes into RequestBase.apiType and, on failure, ErrorObject.apiType picks
	/// ErrorManager's table for it. The kinds MstRequest and tourRetryRequest set as plain numbers
	/// (4-47, 52, 53, 55, 60, 61, 70, 71, 74) are not repeated here.
	/// </summary>
	public enum apiAccessType : byte
	{
		staticConfig			= 1,
		lowInfo					= 2,
		baseInfo				= 3,
		shopBuyForAndroid		= 48,
		shopInfo				= 49,
		supportSetting			= 50,
		jackEventInfo			= 51,
		eventRankingBorder		= 54,
		tourInfoGet				= 56,
		tourStart				= 57,
		tourDelete				= 58,
		tourHpRecovery			= 59,
		jackEventHelp			= 62,
		storyEventOpen			= 63,
		maintenanceCheck		= 64,
		titleInfo				= 65,
		EventCollaboSengokuQuestion	= 66,
		EventCollaboSengokuAnswer	= 67,
		shopSelectiveGiftExchange	= 68,
		SerialUrlScheme			= 69,
		signEvent				= 72,
		electionVote			= 73,
		eventBingoGetData		= 75,
		eventBingoAdditional	= 76,
		eventBingoReset			= 77,
		eventBingoStepUp		= 78,
		eventBingoExchange		= 79,
		eventGfBoost			= 80,
		eventJackLevelUp		= 81,
	}

	/// <summary>
	/// Reply kinds. invalid, the value every request starts with, equals RequestBase.ResourceType.json,
	/// so an API request that sets no kind is read as JSON.
	/// </summary>
	public enum resourceAccessType : byte
	{
		invalid,
	}
}
