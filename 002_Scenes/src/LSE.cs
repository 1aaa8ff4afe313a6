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
}
