/*
 * Defines the sample string categories and string IDs that the string samples cast and pass to
 * StringManager. The IDs are grouped by explicit starting values: general system strings from 0,
 * number and rank strings from 100, API error strings at their own code numbers from 400 to 999,
 * and a Max of 1000.
 */
namespace PrideRia {
namespace Sample {
public class LSE_Sample {
	/// <summary>
	/// Max is an alias of Ingame, so it is the last valid index and not a count of categories.
	/// </summary>
	public enum enCategory{
		None = -1,
		System = 0,
		Api_code,
		Ingame,
		Max = Ingame,
	}
	
	/// <summary>
	/// The samples cast these values to uint before calling getString.
	/// </summary>
	public enum enStr {
		None = -1,
		/// <summary>
		/// Numbering runs by itself from 0, and System_Event_WindowTite ends up as 27. Adding
		/// members here does not shift the later groups, as long as they stay below 100.
		/// </summary>
		System_Dummy_01 = 0,
		System_Coin,
		System_RecoveryItems,
		System_Avatar,
		System_Serif,
		System_Yen,
		System_Comma,
		System_Slash,
		System_Percent,
		System_Colon,
		System_Dot,
		System_kara,			//から
		System_Kai,				//回
		System_ko,				//個
		System_Cost,
		System_Year,
		System_Month,
		System_Day,
		System_Time,			//時
		System_Minutes,			//分
		System_Seconds,			//秒
		System_OnDays,			//日
		System_TonpuWar,		//東風戦
		System_HanchanWar,		//半荘戦
		System_IkkyokuWar,		//一局戦
		System_EventWar,		//イベント戦
		System_CpuWar,			//対CPU戦
		System_Event_WindowTite,//イベントタイトル
		/// <summary>
		/// Numbering starts again at 100. The Number digits take 100 to 109, the KanjiNumber digits
		/// 110 to 119, and DanniNumber00 to 29 take 120 to 149.
		/// </summary>
		System_Number00 = 100,	//数値　
		System_Number01,		//数値　
		System_Number02,		//数値　
		System_Number03,		//数値　
		System_Number04,		//数値　
		System_Number05,		//数値　
		System_Number06,		//数値　
		System_Number07,		//数値　
		System_Number08,		//数値　
		System_Number09,		//数値　9
		System_KanjiNumber00,	//漢数字
		System_KanjiNumber01,	//漢数字
		System_KanjiNumber02,	//漢数字
		System_KanjiNumber03,	//漢数字
		System_KanjiNumber04,	//漢数字　
		System_KanjiNumber05,	//漢数字　
		System_KanjiNumber06,	//漢数字　
		System_KanjiNumber07,	//漢数字　
		System_KanjiNumber08,	//漢数字
		System_KanjiNumber09,	//漢数字　
		System_DanniNumber00,	//段位漢数字　
		System_DanniNumber01,	//段位漢数字　
		System_DanniNumber02,	//段位漢数字　
		System_DanniNumber03,	//段位漢数字
		System_DanniNumber04,	//段位漢数字　
		System_DanniNumber05,	//段位漢数字　
		System_DanniNumber06,	//段位漢数字　
		System_DanniNumber07,	//段位漢数字　
		System_DanniNumber08,	//段位漢数字
		System_DanniNumber09,	//段位漢数字　
		System_DanniNumber10,	//段位漢数字　
		System_DanniNumber11,	//段位漢数字　
		System_DanniNumber12,	//段位漢数字　
		System_DanniNumber13,	//段位漢数字
		System_DanniNumber14,	//段位漢数字　
		System_DanniNumber15,	//段位漢数字　
		System_DanniNumber16,	//段位漢数字　
		System_DanniNumber17,	//段位漢数字　
		System_DanniNumber18,	//段位漢数字
		System_DanniNumber19,	//段位漢数字　
		System_DanniNumber20,	//段位漢数字　
		System_DanniNumber21,	//段位漢数字　
		System_DanniNumber22,	//段位漢数字　
		System_DanniNumber23,	//段位漢数字
		System_DanniNumber24,	//段位漢数字　
		System_DanniNumber25,	//段位漢数字　
		System_DanniNumber26,	//段位漢数字　
		System_DanniNumber27,	//段位漢数字　
		System_DanniNumber28,	//段位漢数字
		System_DanniNumber29,	//段位漢数字　

		/// <summary>
		/// Each value equals its error code, so a numeric code can be cast directly to an ID. Codes
		/// with no member, such as 464, have no string here.
		/// </summary>
		Api_code_API_Error_400       = 400,
		Api_code_API_Error_403       = 403,
		Api_code_API_Error_404       = 404,
		Api_code_API_Error_409       = 409,
		Api_code_API_Error_451       = 451,
		Api_code_API_Error_452       = 452,
		Api_code_API_Error_453       = 453,
		Api_code_API_Error_454       = 454,
		Api_code_API_Error_455       = 455,
		Api_code_API_Error_456       = 456,
		Api_code_API_Error_457       = 457,
		Api_code_API_Error_458       = 458,
		Api_code_API_Error_459       = 459,
		Api_code_API_Error_460       = 460,
		Api_code_API_Error_461       = 461,
		Api_code_API_Error_462       = 462,
		Api_code_API_Error_463       = 463,
		Api_code_API_Error_465       = 465,
		Api_code_API_Error_466       = 466,
		Api_code_API_Error_467       = 467,
		Api_code_API_Error_471       = 471,
		Api_code_API_Error_472       = 472,
		Api_code_API_Error_473       = 473,
		Api_code_API_Error_474       = 474,
		Api_code_API_Error_475       = 475,
		Api_code_API_Error_476       = 476,
		Api_code_API_Error_477       = 477,
		Api_code_API_Error_478       = 478,
		Api_code_API_Error_479       = 479,
		Api_code_API_Error_480       = 480,
		Api_code_API_Error_500       = 500,
		Api_code_API_Error_503       = 503,
		Api_code_API_Error_504       = 504,
		/// <summary>
		/// The IDs 594 to 599 cover the download, name, matching and timeout errors.
		/// </summary>
		Api_code_Error_Download	     = 594,
		Api_code_Error_name_set01    = 595,
		Api_code_Error_name_set02    = 596,
		Api_code_Error_name_set03    = 597,
		Api_code_Error_OutMatchig    = 598,
		Api_code_Error_TimeOut		 = 599,
		/// <summary>
		/// Window title strings take 600 to 622.
		/// </summary>
		Api_code_Error_WindowTite_000= 600,
		Api_code_Error_WindowTite_001= 601,
		Api_code_Error_WindowTite_002= 602,
		Api_code_Error_WindowTite_003= 603,
		Api_code_Error_WindowTite_004= 604,
		Api_code_Error_WindowTite_005= 605,
		Api_code_Error_WindowTite_006= 606,
		Api_code_Error_WindowTite_007= 607,
		Api_code_Error_WindowTite_008= 608,
		Api_code_Error_WindowTite_009= 609,
		Api_code_Error_WindowTite_010= 610,
		Api_code_Error_WindowTite_011= 611,
		Api_code_Error_WindowTite_012= 612,
		Api_code_Error_WindowTite_013= 613,
		Api_code_Error_WindowTite_014= 614,
		Api_code_Error_WindowTite_015= 615,
		Api_code_Error_WindowTite_016= 616,
		Api_code_Error_WindowTite_017= 617,
		Api_code_Error_WindowTite_018= 618,
		Api_code_Error_WindowTite_019= 619,
		Api_code_Error_WindowTite_020= 620,
		Api_code_Error_WindowTite_021= 621,
		Api_code_Error_WindowTite_022= 622,
		
		Api_code_API_Error_995       = 995,
		Api_code_API_Error_996       = 996,
		Api_code_API_Error_997       = 997,
		Api_code_API_Error_998       = 998,
		Api_code_Client_Error_999    = 999,
		/// <summary>
		/// Max sits one above the highest ID, 999. StringSample asks for Max + 1, which is 1001,
		/// and no member has that value.
		/// </summary>
		Max = 1000,

	}
}
}
}
