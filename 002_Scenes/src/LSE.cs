public partial class LSE
{
	public enum enCategory
	{
		/// <summary>
		/// None sits at -1 so System starts at 0, letting real categories index arrays directly.
		/// </summary>
		None = -1,
		System,
		Api_code,
		MenuCommon,
		Title,
		First,
		Home,
		PresentBox,
		Story,
		Adv,
		Live,
		MusicRewardInfo,
		InGame,
		Result,
		Friend,
		Shop,
		Scout,
		Member,
		Ranking,
		Etc,
		GroupDescription,
		DataDl,
		Tutorial,
		Event,
		Election,
		Music,
		Composer,
		Lyrics,
		Arrange,
		Jack,
		EventName,
		ElectionMessage,
		ChrName,
		CardName,
		Skill,
		SkillDescription,
		GroupSkill,
		GroupSkillDescription,
		CardIllustrator,
		SkillDescription_Light,
		GroupSkillDescription_Light,
		CardVoiceDescription,
		/// <summary>
		/// Max is the count of real categories, not a category itself.
		/// </summary>
		Max
	}

	/// <summary>
	/// Errors of the title's entry and registration checks, compared with ErrorObject.errorType:
	/// the server status codes (451 account stopped, 551 the web view error, 461 forced update,
	/// 456 ID not registered or in use, 471 card not registered).
	/// </summary>
	public enum enError
	{
		LS_Common_Error_Column0_1 = 451,
		LS_Common_Error_Column0_2 = 551,
		LS_Common_Error_Column5_2 = 461,
		LS_Registration_Error_Type2 = 456,
		LS_Registration_Error_Column0 = 471,
		LS_Registration_Error_Column4,
		LanternError350,
	}

	/// <summary>
	/// Kind of the live being played, kept in InGameRapData.liveKind for the result.
	/// </summary>
	public enum LiveKind
	{
		LIVE_KIND_NORMAL,
		LIVE_KIND_SPECIAL,
		LIVE_KIND_GUERRILA,
		LIVE_KIND_EVENT,
	}

	public static class Event
	{
		/// <summary>
		/// Event types as Event.getLastEventId takes them; the macaroon shop reads the bingo event (4).
		/// </summary>
		public enum Type
		{
			kBingoMacaroon = 4,
		}
	}
}
