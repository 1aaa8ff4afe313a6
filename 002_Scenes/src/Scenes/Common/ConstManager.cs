/*
 * Collects the game's shared numeric codes, strings and enums in one sealed Unity component, so
 * that scenes, network code and save code use the same values. Most members are compile-time
 * consts or static fields read through the type name, so no instance is needed; the four
 * difficulty strings are the exception, being readonly instance fields. The class has no methods,
 * and its only values that can change after startup are the static string fields without readonly.
 * Numbers in different groups overlap (byte 0 is both a request method and a payload format), so a
 * code has meaning only together with the group its name belongs to. A const value is copied into
 * each assembly that reads it, so changing one means rebuilding everything that uses it.
 */
using UnityEngine;
using System.Runtime;


namespace Scenes.Common {
/// <summary>
/// Sealed and derived from MonoBehaviour, yet it holds no methods. Consts and static members are
/// read as ConstManager.kName with no instance, while the difficulty strings exist only on a
/// created component. Inside this class the name Enum resolves to the nested static class declared
/// at the end, not to System.Enum.
/// </summary>
public sealed class ConstManager: MonoBehaviour {

	#region Enumuration
	/// <summary>
	/// Numbered from 1, so zero is not a category; the kSkillCategoryIdx constants below shift each
	/// member down by one to get a zero-based index.
	/// </summary>
	public enum SkillCategory {
		kScoreUp		= 1,
		kToughness		= 2, 
		kRange			= 3,
		kBaseUpWild		= 4,
		kBaseUpPop		= 5,
		kBaseUpCool		= 6
	}

	/// <summary>
	/// none is 0 and the two placements are 1 and 2, so a field of this type left at its default
	/// reads as none.
	/// </summary>
	public enum optionCutin {
		none			=	0,
		kMonitor 		=	1,
		kFront			=	2
	}

	/// <summary>
	/// A field of this type left at its default holds kOff, the member equal to 0.
	/// </summary>
	public enum LandscapeType {
		kOff			= 0,
		kRight			= 1,
		kLeft			= 2,
		kOn				= 3
	}

	//キャラのレアリティ
	public enum rare {
		/// <summary>
		/// Members kN through kGR take 1 to 8, the same numbers as the kRarityType and kCoin
		/// constants further down. none (0) is also what an unset field holds.
		/// </summary>
		none			=	0,
		kN				=	1,
		kHN				=	2,
		kR				=	3,
		kRR				=	4,
		kSR				=	5,
		kUR				=	6,
		kLR				=	7,
		kGR				=	8
	}
	#endregion

	#region Const
	/// <summary>
	/// Worked example: kScoreUp is 1, so its index is 1 - 1 = 0, and kBaseUpCool is 6, giving 5.
	/// Each index is a constant expression over the enum, so renumbering an enum member moves its
	/// index with it.
	/// </summary>
	public const int kSkillCategoryIdxScoreUp		= (int)SkillCategory.kScoreUp - 1;
	public const int kSkillCategoryIdxToughness		= (int)SkillCategory.kToughness - 1;
	public const int kSkillCategoryIdxRange			= (int)SkillCategory.kRange - 1;
	public const int kSkillCategoryIdxBaseUpWild	= (int)SkillCategory.kBaseUpWild - 1;
	public const int kSkillCategoryIdxBaseUpPop		= (int)SkillCategory.kBaseUpPop - 1;
	public const int kSkillCategoryIdxBaseUpCool	= (int)SkillCategory.kBaseUpCool - 1;
	
	/// <summary>
	/// A count, not an index: the six indexes run 0 to 5, so an array sized with this value has one
	/// slot per category. It is a literal rather than derived from the enum, so adding a category
	/// requires raising it separately.
	/// </summary>
	public const int kSkillCategoryIdxLimit			= 6;
	
	/// <summary>
	/// Both operands are double literals, so the value is exactly 0.75; written as 3 / 4 it would
	/// be integer division and yield 0.
	/// </summary>
	public const double kSliderDefault = 3.0 / 4.0;
	
	/// <summary>
	/// Effect and FPS levels are not numbered by size: Medium is 0, Large 1 and Small 2, so
	/// comparing these values with &lt; or &gt; does not order them by size.
	/// </summary>
	public const int liveEffectSmall				= 2;
	public const int liveEffectMedium				= 0;
	public const int liveEffectLarge				= 1;
	public const int liveFpsSmall					= 2;
	public const int liveFpsMedium					= 0;
	public const int liveFpsLarge					= 1;
	/// <summary>
	/// These on/off pairs use 0 for on and 1 for off, so a value cannot be read as a C-style bool
	/// where nonzero means on.
	/// </summary>
	public const int danceAnimOn					= 0;
	public const int danceAnimOff					= 1;
	public const int liveEventEffectOn				= 0;
	public const int liveEventEffectOff				= 1;
	public const int liveVoiceCutInOn				= 0;
	public const int liveVoiceCutInOff				= 1;
	public const int liveSkillProductionOn			= 0;
	public const int liveSkillProductionOff			= 1;
	public const int liveIconTapOn					= 0;
	public const int liveIconTapOff					= 1;
	/// <summary>
	/// Unlike its neighbours, this pair uses 1 for on and 0 for off.
	/// </summary>
	public const int inGameAdjustAutoOn				= 1;
	public const int inGameAdjustAutoOff			= 0;
	public const int backGroundAnimSettingOn		= 0;
	public const int backGroundAnimSettingOff		= 1;
	
	/// <summary>
	/// Speed steps run from 0 to 3 in rising order, with kSpeedBulk the highest value.
	/// </summary>
	public const ushort kSpeedLow					= 0;
	public const ushort kSpeedNormal				= 1;
	public const ushort kSpeedHigh					= 2;
	public const ushort kSpeedBulk					= 3;
	
	/// <summary>
	/// Only 0 and 1 are named; any other byte matches neither constant.
	/// </summary>
	public const byte kProducerOn					= 1;		//!< プロデューサー期間ON
	public const byte kProducerOFF					= 0;		//!< プロデューサー期間OFF
	
	/// <summary>
	/// Music types start at 1. The kLiveType constants further down start at 0 for the same four
	/// kinds, so each live type equals the music type minus one (Guerrilla: 4 and 3).
	/// </summary>
	public const int kMusicTypeNormal 				= 1;
	public const int kMusicTypeSpecial				= 2;
	public const int kMusicTypeEvent 				= 3;
	public const int kMusicTypeGuerrilla			= 4;		//!< ゲリラライブ

	public const int kMusicDifficultyEasy 			= 1;
	public const int kMusicDifficultyNormal 		= 2;
	/// <summary>
	/// These are readonly instance fields, not consts, so they can be read only through a
	/// ConstManager instance. Each holds the decimal text of the matching kMusicDifficulty integer;
	/// for example Hard is 3 and "3".
	/// </summary>
	public readonly string kMusicDifficultyEasyStr 		= "1";
	public readonly string kMusicDifficultyNormalStr	= "2";
	public readonly string kMusicDifficultyHardStr 		= "3";
	public readonly string kMusicDifficultyExpertStr 	= "4";
	public const int kMusicDifficultyHard 			= 3;
	public const int kMusicDifficultyExpert 		= 4;

	/// <summary>
	/// The unlock kinds are zero-based, so an int left at its default reads as kOpenAlways.
	/// </summary>
	public const int kOpenAlways					= 0;		//!< 最初から開いている
	public const int kOpenRank						= 1;		//!< ランクで開く
	public const int kOpenStory						= 2;		//!< ストーリーで開く
	
	/// <summary>
	/// Ranks rise with the value, from D at 0 to S at 4, so a larger number is a higher rank.
	/// </summary>
	public const int kRankD							= 0;		//!< ランクD
	public const int kRankC							= 1;		//!< ランクC
	public const int kRankB							= 2;		//!< ランクB
	public const int kRankA							= 3;		//!< ランクA
	public const int kRankS							= 4;		//!< ランクS

	/// <summary>
	/// Element codes run Wild 1, Pop 2, Cool 3, the same numbers as kColorIndexWild, Pop and Cool.
	/// kElementMax repeats Cool's 3, so a loop from 1 to kElementMax inclusive visits each element
	/// once.
	/// </summary>
	public const int kElementCool					= 3;		//!< ELEMENT_COOL
	public const int kElementPop					= 2;		//!< ELEMENT_POP
	public const int kElementWild					= 1;		//!< ELEMENT_WILD
	public const int kElementMax					= 3;		//!< ELEMENT最大

	/// <summary>
	/// This key value is 0, the same as the default of an int field.
	/// </summary>
	public const int kInGameNullNum					= 0;		//!<キー初期値

	/// <summary>
	/// Friendship states run 1 to 5 with no state for 0, so an unset int matches none of them.
	/// </summary>
	public const int kFriendMet						= 1;		// 面識済み
	public const int kFriendSubmitted				= 2;		// 申請中（送信側）
	public const int kFriendSccepted				= 3;		// 申請中（受信側）
	public const int kFriendGuest					= 4;		// 承認
	public const int kFriendMine					= 5;		// 自分

	/// <summary>
	/// Only 0 and 1 are named; a byte equal to neither value matches neither constant.
	/// </summary>
	public const byte kByteToBoolFalse				= 0;		// flase値
	public const byte kByteToBoolTrue				= 1;		// true値

	/// <summary>
	/// The three boot screens use 1 to 3, and the other ids are grouped by thousands. Integer
	/// division by 1000 gives the group, for example 2012 / 1000 = 2 for the story screens and 5071
	/// / 1000 = 5.
	/// </summary>
	public const int kScreenWarning					= 1;		//!< 注意画面
	public const int kScreenTitle					= 2;		//!< タイトル
	public const int kScreenDownload				= 3;		//!< ダウンロード画面
	public const int kScreenHome					= 1001;		//!< ホーム
	public const int kScreenPresentBox				= 1002;		//!< プレゼントボックス
	public const int kScreenStoryTop				= 2001;		//!< 物語TOP
	public const int kScreenStoryChapter			= 2002;		//!< 物語章選択
	public const int kScreenStoryEpisode			= 2003;		//!< 物語話選択
	public const int kScreenStorySection			= 2004;		//!< 物語節選択
	public const int kScreenLoveTop					= 2010;		//!< LOVE STORY TOP
	public const int kScreenLoveChapter				= 2011;		//!< LOVE STORY 章選択
	public const int kScreenLoveEpisode				= 2012;		//!< LOVE STORY 話選択
	public const int kScreenEventStoryTop			= 2020;		//!< EVENT STORY TOP
	public const int kScreenEventStoryChapter		= 2021;		//!< EVENT STORY 章選択
	public const int kScreenEventStoryEpisode		= 2022;		//!< EVENT STORY 話選択
	public const int kScreenSongSelectNormal		= 3001;		//!< 楽曲選択（通常）
	public const int kScreenSongSelectSpecial		= 3002;		//!< 楽曲選択（特殊）
	public const int kScreenSongRanking				= 3010;		//!< 楽曲ランキング
	public const int kScreenSupportSelect			= 3020;		//!< 応援アイ選択
	public const int kScreenLiveReady				= 3030;		//!< ライブ開始画面
	public const int kScreenResultScore				= 4001;		//!< リザルト（スコア）
	public const int kScreenResultGet				= 4002;		//!< リザルト（獲得）
	public const int kScreenResultLove				= 4003;		//!< リザルト（ラブポ）
	public const int kScreeniChuTop					= 5001;		//!< i☆chu
	public const int kScreeniChuUnitSetting			= 5010;		//!< i☆chu ユニット編成
	public const int kScreeniChuUnitSelect			= 5011;		//!< i☆chu ユニット選択
	public const int kScreenLesson					= 5020;		//!< レッスン
	public const int kScreenLessonSelect			= 5021;		//!< レッスン選択
	public const int kScreenLessonEff				= 5022;		//!< レッスン演出
	public const int kScreenLessonResult			= 5023;		//!< レッスンリザルト
	public const int kScreenChange					= 5030;		//!< お別れ
	public const int kScreenChangeSelect			= 5031;		//!< お別れ選択
	public const int kScreenChangeEff				= 5032;		//!< お別れ演出
	public const int kScreenGoodBy					= 5040;		//!< グッドバイ
	public const int kScreenHaveIchu				= 5050;		//!< I-CHU
	public const int kScreenAlbum					= 5060;		//!< アルバム
	public const int kScreenGroupList				= 5070;		//!< ユニット一覧
	public const int kScreenGroupInfo				= 5071;		//!< ユニット詳細
	public const int kScreenScoutSelect				= 6001;		//!< 召喚
	public const int kScreenScoutEff				= 6002;		//!< 召喚演出
	public const int kScreenScoutList				= 6003;		//!< 召喚結果
	public const int kScreenShopTop					= 7001;		//!< ショップTOP
	public const int kScreenDiskBuy					= 7002;		//!< クイックショップ
	public const int kScreenkumacaronBuy			= 7003;		//!< クマカロン購入
	public const int kScreenFriendTop				= 8001;		//!< フレンド
	public const int kScreenFriendList				= 8010;		//!< フレンド一覧
	public const int kScreenFriendRemove			= 8011;		//!< フレンド解除
	public const int kScreenFriendSearch			= 8020;		//!< フレンド検索
	public const int kScreenFriendApplication		= 8030;		//!< フレンド申請
	public const int kScreenFriendApproval			= 8040;		//!< フレンド承認
	public const int kScreenFriendBox				= 8050;		//!< フレンドボックス
	public const int kScreenEtcTop					= 9001;		//!< その他
	public const int kScreenEtcProfile				= 9010;		//!< プロフィール
	public const int kScreenEtcTotalRanking			= 9020;		//!< 総合ランキング
	public const int kScreenEtcOptionAccount		= 9030;		//!< オプション設定
	public const int kScreenEtcOptionCmn			= 9031;		//!< オプション設定共通
	public const int kScreenEtcOptionLive			= 9032;		//!< オプション設定ライブ
	/// <summary>
	/// From here the ids exceed 9999; 10001 / 1000 = 10, and each of these three screens forms a
	/// group of its own.
	/// </summary>
	public const int kScreenInGame					= 10001;	//!< インゲーム
	public const int kScreenAdv						= 11001;	//!< ADV
	public const int kScreenEventTop				= 12001;	//!< イベントTOP

	//ソート
	public const byte kSortNoRarity					= 1;
	/// <summary>
	/// Sort keys start at 1, leaving 0 without a key.
	/// </summary>
	public const byte kSortNoLevel					= 2;
	public const byte kSortNoType					= 3;
	public const byte kSortNoValueWild				= 4;
	public const byte kSortNoValuePop				= 5;
	public const byte kSortNoValueCool				= 6;
	public const byte kSortNoValueHp				= 7;
	
	/// <summary>
	/// Descending is 0, so a zero-initialized order field means descending.
	/// </summary>
	public const byte kSortOrderDesc				= 0;		//!< 降順
	public const byte kSortOrderAsc					= 1;		//!< 昇順

	/// <summary>
	/// The prefix ends with an underscore, so a suffix can be appended directly.
	/// </summary>
	public const string kCardIconNameRa				= "CardIcon_Ra_";

	//色の種類
	public const int kColorIndexDefault				= 0;	//!< デフォルト
	/// <summary>
	/// Color slots are zero-based, with kColorIndexDefault at 0; Wild, Pop and Cool share their
	/// numbers with the kElement codes.
	/// </summary>
	public const int kColorIndexWild				= 1;	//!< ワイルド
	public const int kColorIndexPop					= 2;	//!< ポップ
	public const int kColorIndexCool				= 3;	//!< クール
	public const int kColorIndexHP					= 4;	//!< HP
	public const int kColorIndexHeart				= 5;	//!< ハート
	public const int kColorIndexUse					= 6;	//!< 使用数
	public const int kColorIndexSupport				= 7;	//!< 応援回数
	public const int kColorIndexLogin				= 8;	//!< 最終ログイン
	public const int kColorIndexFriend				= 9;	//!< 登録日

	//シーン
	public const string kStageSceneName				= "Stage";
	public const string kStageScoutSceneName		= "Stage_Scount";

	//ネットワーク
	public const byte kPost							= 0;
	/// <summary>
	/// Request methods and payload formats overlap: 0 is both kPost and kBin, and 1 is both kGet
	/// and kJson. A byte carries meaning only together with the group it was taken from.
	/// </summary>
	public const byte kGet							= 1;
	public const byte kBin							= 0;
	public const byte kJson							= 1;
	public const byte kTexture						= 2;
	public const byte kGzip							= 3;
	/// <summary>
	/// 180 seconds, three minutes, stored as a float.
	/// </summary>
	public const float kTimeOutSecond				= 180f;

	public const string kBackgroudCaptureName		= "resultBackground";

	//イベントタイプ
	public const byte kEventDefault					= 0;		//!< 通常
	/// <summary>
	/// These event type codes differ from the kEventSceneType codes further down. Bingo is 4 here
	/// but 5 there, and 4 there means Election, so values from the two sets cannot be swapped.
	/// </summary>
	public const byte kEventGroupFestival			= 1;		//!< 周年記念ライブ
	public const byte kEventJack					= 2;		//!< ジャック
	public const byte kEventTour					= 3;		//!< ツアー
	public const byte kEventBingo					= 4;		//!< ビンゴ

	//エラー復帰後の再開地点
	public const int kErrorActionTitleReturn		= 1; 			//!< タイトル復帰へ
	/// <summary>
	/// Recovery actions start at 1, so 0 names no action.
	/// </summary>
	public const int kErrorActionReconnection		= 2; 			//!< 再接続処理へ
	public const int kErrorActionEtc				= 3; 			//!< その他
	public const int kErrorActionAppEnd				= 4; 			//!< アプリケーション終了

	//HTTPステータスコード
	public const int kNetworkStatusCode200			= 200;			//!< 成功
	/// <summary>
	/// 200, 400, 403, 404, 500 and 504 are standard HTTP status numbers. The values from 451 to 471
	/// and 551 carry the meanings given in their comments here, not HTTP's standard reason phrases.
	/// </summary>
	public const int kNetworkStatusCode400			= 400;			//!< 不正なクエリ
	public const int kNetworkStatusCode403			= 403;			//!< openIDが不正
	public const int kNetworkStatusCode404			= 404;			//!< playerIDエラー
	public const int kNetworkStatusCode409			= 409;			//!< 同時に複数同じプロセスにアクセス
	public const int kNetworkStatusCode451			= 451;			//!< 不明なプラットフォーム
	public const int kNetworkStatusCode452			= 452;			//!< クエリ改ざん
	public const int kNetworkStatusCode453			= 453;			//!< 不正なヘッダ
	public const int kNetworkStatusCode454			= 454;			//!< 改ざんチェック
	public const int kNetworkStatusCode455			= 455;			//!< セッション切れ
	public const int kNetworkStatusCode456			= 456;			//!< 認証エラー
	public const int kNetworkStatusCode457			= 457;			//!< Date was used by another user
	public const int kNetworkStatusCode458			= 458;			//!< パスワード間違い
	public const int kNetworkStatusCode459			= 459;			//!< 課金途中で退会
	public const int kNetworkStatusCode460			= 460;			//!< レシートチェック
	public const int kNetworkStatusCode461			= 461;			//!< パースエラー
	public const int kNetworkStatusCode462			= 462;			//!< 不正な課金
	public const int kNetworkStatusCode463			= 463;			//!< Applicationログインしていない
	public const int kNetworkStatusCode464			= 464;			//!< データが空
	public const int kNetworkStatusCode465			= 465;			//!< データベースが空
	public const int kNetworkStatusCode466			= 466;			//!< 権限無し
	public const int kNetworkStatusCode467			= 467;			//!< Infoデータ未作成
	public const int kNetworkStatusCode468			= 468;			//!< ログイン認証エラー
	public const int kNetworkStatusCode471			= 471;			//!< 資源が足りない
	public const int kNetworkStatusCode500			= 500;			//!< サーバ側の原因
	public const int kNetworkStatusCode504			= 504;			//!< 規定時間内にレスポンスなし
	public const int kNetworkStatusCode551			= 551;			//!< マスターデータの不整合
	/// <summary>
	/// 1000 lies outside the three-digit range of HTTP status codes, so it cannot match a status
	/// returned by a server.
	/// </summary>
	public const int kNetworkUnknownError			= 1000;			//!< 未知のエラー(通信異常)

	//エラー コード
	public const int kErrorTitleReturnBase			= 0x4000000; 	//!< タイトル復帰のエラーコードベース
	/// <summary>
	/// Each base is a single set bit: 0x4000000 = 67108864 and 0x8000000 = 134217728. Both lie far
	/// above every plain error code in this class (the largest is 10000), so the bases overlap
	/// neither those codes nor each other.
	/// </summary>
	public const int kErrorAppEndBase				= 0x8000000; 	//!< アプリケーション終了のエラーコードベース

	/// <summary>
	/// Load and setup failures form a block of codes from 3000 to 3005.
	/// </summary>
	public const int kErrorRequiredUUID				= 3000;			//!< UUID生成失敗

	public const int kErrorRequiredLoadFailed		= 3001;			//!< Requiredデータロード失敗
	public const int kErrorStaticInfoDataLoadFailed	= 3002;			//!< Infoデータロード失敗（Static）
	public const int kErrorLowFrequencyDataLoadFailed	= 3003;		//!< Infoデータロード失敗（LowFrequency）
	public const int kErrorBasicInfoDataLoadFailed	= 3004;			//!< Infoデータロード失敗（Info）
	public const int kErrorListLoadFailed			= 3005;			//!< リストロード失敗

	/// <summary>
	/// 800, 999 and 10000 sit outside the 3000 block.
	/// </summary>
	public const int kErrorResourceError			= 800;			//!< リソースエラー
	public const int kErrorUnknowComError			= 999;			//!< 原因不明の通信に失敗した
	public const int kErrorUnknown					= 10000;		//!< 原因不明のエラー

	//リソースファイル
	public const string kResourceCustomMenuBg		= "MBG";		//!< リソースローカルファイルのキー
	public const string kResourceProtoEmergency		= "PEMG";		//!< リソースローカルファイルのキー
	public const string kResourceCustomDebug		= "CUSTOM_DEBUG";		
	public const string kResourceGmReviewSetting	= "GM_REVIEW_SETTING";
	public const string kResourceEventStoryDisc		= "EVENT_STORY_DISC";
	public const string kResourceCollaboAtlasName	= "COLLABO_ATLAS_NAME";
	public const string kResourceFutureFlg			= "FUTURE";
	public const string kResourceCustomDate			= "CUSTOM_DATE";

	//リソースの種類
	public const byte kResourceTypeBin				= 1;
	/// <summary>
	/// Resource kinds run 1 to 9. The two further values are 100 plus a base kind: 104 is 100 + 4
	/// (sound) and 106 is 100 + 6 (uncompressed asset bundle).
	/// </summary>
	public const byte kResourceTypeScript			= 2;
	public const byte kResourceTypeZipAssetBundle	= 3;
	public const byte kResourceTypeSound			= 4;
	public const byte kResourceTypeOutput			= 5;
	public const byte kResourceTypeNonCompressAssetBundle	= 6;
	public const byte kResourceTypeLzmaAssetBundle	= 7;
	public const byte kResourceTypeNonCompressAssetBundleEncryption	= 8;
	public const byte kResourceTypeLzmaAssetBundleEncryption	= 9;
	public const byte kResourceTypeRequiredSound	= 104;
	public const byte kResourceTypeRequiredNonCompressAssetBundle	= 106;
	//プレゼントボックス
	public const int kPresentBoxMax					= 200;
	//チュートリアルタイプ
	public const byte kTutorialId00					= 0;
	/// <summary>
	/// Tutorial steps are zero-based from 0 to 8. kTutorialEnd shares 8 with kTutorialId08, so
	/// reaching step 8 and reaching the end compare equal.
	/// </summary>
	public const byte kTutorialId01					= 1;
	public const byte kTutorialId02					= 2;
	public const byte kTutorialId03					= 3;
	public const byte kTutorialId04					= 4;
	public const byte kTutorialId05					= 5;
	public const byte kTutorialId06					= 6;
	public const byte kTutorialId07					= 7;
	public const byte kTutorialId08					= 8;
	public const byte kTutorialEnd					= 8;

	//総合ランキングタイプ
	public const uint kRankingTotal					= 1;		//!< 総合
	public const uint kRankingMusic					= 2;		//!< 楽曲

	//EventInfoItem属性
	public const byte kItemEventInfoCard						= 1;	//!< EventInfoItemタイプ:カード
	public const byte kItemEventInfoCoin						= 2;	//!< EventInfoItemタイプ:コイン
	public const byte kItemEventInfoDisc						= 3;	//!< EventInfoItemタイプ:ディスク
	public const byte kItemEventInfoLpFull		 				= 4;	//!< EventInfoItemタイプ:LPフル
	public const byte kItemEventInfoLpHalf		 				= 5;	//!< EventInfoItemタイプ:LPハーフ
	public const byte kItemEventInfoScout						= 6;	//!< EventInfoItemタイプ:スカウトチケット
	public const byte kItemEventInfoFriendPoint					= 7;	//!< EventInfoItemタイプ:フレンドポイント
	public const byte kItemEventInfoPlayerExp					= 8;	//!< EventInfoItemタイプ:経験値
	public const byte kItemEventInfoCardExtended				= 9;	//!< EventInfoItemタイプ:○○プラスチケット
	public const byte kItemEventInfoBadge						= 10;	//!< EventInfoItemタイプ:总选举应援勋章
	public const byte kItemEventInfoElectionTicket				= 11;	//!< EventInfoItemタイプ:总选举メモリーキー
	public const byte kItemEventInfoCrown						= 16;	//!< EventInfoItemタイプ:応援チケット(王冠)
	public const byte kItemEventInfoKumaCaronRed				= 17;	//!< EventInfoItemタイプ:応援チケット(赤)
	public const byte kItemEventInfoKumaCaronYellow				= 18;	//!< EventInfoItemタイプ:応援チケット(黄)
	public const byte kItemEventInfoKumaCaronBlue				= 19;	//!< EventInfoItemタイプ:応援チケット(青)
	public const byte kItemEventInfoGorgeousTicket				= 20;	//!< EventInfoItemタイプ:応援チケット(ゴージャス)

	//リザルトカテゴリー

	public const byte kResultCategoryScore							= 1;	// スコア
	/// <summary>
	/// Result categories start at 1, and Total is 3.
	/// </summary>
	public const byte kResultCategoryCombo							= 2;	// コンボ
	public const byte kResultCategoryTotal							= 3;	// トータル
	#endregion Const


	/// <summary>
	/// A float multiplier that raises a value by 30%; for example 1000 becomes about 1300. 1.3 has
	/// no exact binary float form, so products come out near a whole number rather than always
	/// exactly on it.
	/// </summary>
	public const float kStatusAwakeBonus						= 1.3f;
	//レアリティ
	public const int kNValue									= 100;		//!< kRaN1000000
	/// <summary>
	/// Per-rarity values grow from 100 for N to 42000 for GR. These names use LE where the rare
	/// enum uses kLR for the seventh step.
	/// </summary>
	public const int kHNValue									= 1000;		//!< kRaHN1000000
	public const int kRValue									= 4000;		//!< kRaR1000000
	public const int kRRValue									= 8000;		//!< kRaRR1000000
	public const int kSRValue									= 12000;	//!< kRaSR1000000
	public const int kURValue									= 20000;	//!< kRaUR1000000
	public const int kLEValue									= 30000;	//!< kRaLE1000000
	public const int kGRValue									= 42000;	//!< kRaGR1000000

	//コインパレット
	public const int kCoinNValue								= 1; 		//!< kCoinN
	/// <summary>
	/// Coin palette numbers 1 to 8 follow rarity order and equal the rare enum values; for example
	/// kCoinSRValue is 5, matching rare.kSR.
	/// </summary>
	public const int kCoinHNValue								= 2; 		//!< kCoinHN
	public const int kCoinRValue								= 3; 		//!< kCoinR
	public const int kCoinRRValue								= 4;		//!< kCoinRR	
	public const int kCoinSRValue								= 5; 		//!< kCoinSR
	public const int kCoinURValue								= 6; 		//!< kCoinUR
	public const int kCoinLEValue								= 7; 		//!< kCoinLE
	public const int kCoinGRValue								= 8; 		//!< kCoinGR
	
	//進化
	public const uint kChangeN									= 5000;		//!< 変換加算値　N
	/// <summary>
	/// Only four steps are given, N, R, SR and LE, each 5000 above the previous one.
	/// </summary>
	public const uint kChangeR									= 10000;	//!< 変換加算値　R
	public const uint kChangeSR									= 15000;	//!< 変換加算値　SR
	public const uint kChangeLE									= 20000;	//!< 変換加算値　LE

	/// <summary>
	/// Multipliers rise by 0.1 per rarity step, from 1.0 for N to 1.7 for GR; for example 200 times
	/// kLessonCoinSRValue is about 280.
	/// </summary>
	public const float kLessonCoinNValue								= 1.0f;		//!< 計算式なレアリティN
	public const float kLessonCoinHNValue								= 1.1f;		//!< 計算式なレアリティHN
	public const float kLessonCoinRValue								= 1.2f;		//!< 計算式なレアリティR
	public const float kLessonCoinRRValue								= 1.3f;		//!< 計算式なレアリティRR	
	public const float kLessonCoinSRValue								= 1.4f;		//!< 計算式なレアリティSR
	public const float kLessonCoinURValue								= 1.5f;		//!< 計算式なレアリティUR
	public const float kLessonCoinLEValue								= 1.6f;		//!< 計算式なレアリティLE
	public const float kLessonCoinGRValue								= 1.7f;		//!< 計算式なレアリティGR
		
	/// <summary>
	/// Per-rarity level values run from 50 for N up to 600 for GR; from R upward each step adds a
	/// flat 100.
	/// </summary>
	public const int kLessonLvUpNValue									= 50;		//!< 進化時にレベルアップするレアリティN
	public const int kLessonLvUpHNValue									= 75;		//!< 進化時にレベルアップするレアリティHN
	public const int kLessonLvUpRValue									= 100;		//!< 進化時にレベルアップするレアリティR
	public const int kLessonLvUpRRValue									= 200;		//!< 進化時にレベルアップするレアリティRR
	public const int kLessonLvUpSRValue									= 300;		//!< 進化時にレベルアップするレアリティSR
	public const int kLessonLvUpURValue									= 400;		//!< 進化時にレベルアップするレアリティUR
	public const int kLessonLvUpLEValue									= 500;		//!< 進化時にレベルアップするレアリティLE
	public const int kLessonLvUpGRValue									= 600;		//!< 進化時にレベルアップするレアリティGR

	//ライブの種類
	public const byte kLiveTypeNormal							= 0;		//!< ライブの種類（通常 ノーマル）
	/// <summary>
	/// Zero-based live kinds; kMusicType is the one-based set covering the same four kinds.
	/// </summary>
	public const byte kLiveTypeSpecial							= 1;		//!< ライブの種類（通常 スペシャル）
	public const byte kLiveTypeEvent							= 2;		//!< ライブの種類（イベント）
	public const byte kLiveTypeGuerrilla						= 3;		//!< ライブの種類（ゲリラライブ）

	//イベント等の種類
	public const byte kEventSceneTypeSign						= 0;		//!< 周回ボーナス
	/// <summary>
	/// Scene kinds 0 to 5 are contiguous. TourMap (200) and None (0xFF, 255, the byte maximum)
	/// stand apart from that run, and None cannot be 0 because 0 is already kEventSceneTypeSign.
	/// </summary>
	public const byte kEventSceneTypeGrpFes						= 1;		//!< 周年記念ライブ
	public const byte kEventSceneTypeJack						= 2;		//!< ジャック
	public const byte kEventSceneTypeTour						= 3;		//!< ツアー
	public const byte kEventSceneTypeElection					= 4;		//!< 総選挙
	public const byte kEventSceneTypeBingo						= 5;		//!< ビンゴ
	public const byte kEventSceneTypeTourMap					= 200;		//!< ツアーマップ
	public const byte kEventSceneTypeNone						= 0xFF;		//!< なし

	//レアリティ
	public const byte kRarityTypeN								= 1;		//!< レアリティ N
	/// <summary>
	/// Byte rarity codes run 1 to 8, equal to the rare enum values and bounded by kRarityMax (8).
	/// </summary>
	public const byte kRarityTypeHN								= 2;		//!< レアリティ HN
	public const byte kRarityTypeR								= 3;		//!< レアリティ R
	public const byte kRarityTypeRR								= 4;		//!< レアリティ RR
	public const byte kRarityTypeSR								= 5;		//!< レアリティ SR
	public const byte kRarityTypeUR								= 6;		//!< レアリティ UR	
	public const byte kRarityTypeLE								= 7;		//!< レアリティ LE
	public const byte kRarityTypeGR								= 8;		//!< レアリティ GR

	//メンバー番号
	public const byte kMemberTop								= 0; 	//!< トップ
	/// <summary>
	/// Member entry points run 0 to 3, with 0 for the top screen.
	/// </summary>
	public const byte kMemberLesson								= 1; 	//!< レッスン
	public const byte kMemberGrad								= 2; 	//!< グラジュエーション
	public const byte kMemberTeam								= 3; 	//!< メンバー選択画面から呼び出し
	
	//PlayerInfo
	public const long kMaxExp									= 99999999999; //!< 上限値 経験値
	/// <summary>
	/// Each cap fits its type. kMaxExp is 99,999,999,999, above int's maximum of 2,147,483,647, so
	/// it needs long. kMaxCoin fits uint, the ushort caps of 9999 are well below 65,535, and
	/// kMaxGorgeousTicket (99) fits a byte.
	/// </summary>
	public const uint kMaxCoin									= 999999999;	//!< 上限値 コイン
	public const ushort kMaxIchuDisk							= 9999;	//!< 上限値 i☆chuディスク
	public const ushort kMaxLpRecovery							= 9999;	//!< 上限値 LP全回復
	public const ushort kMaxLpHalfRecovery						= 9999;	//!< 上限値 LP半回復
	public const ushort kMaxScoutTicket							= 9999;	//!< 上限値 スカウトチケット
	public const uint kMaxFriendPoint							= 99999;	//!< 上限値 フレンドポイント
	public const ushort kMaxCardHave							= 300;	//!< 上限値 カード所持数
	public const uint kMaxBadge									= 9999999; //!< 上限値 応援勋章
	public const uint kMaxElectionTicket						= 99999; //!< 上限値 总选举メモリーキー
	public const uint kMaxCrown									= 9999; //!< 上限値 王冠
	public const uint kMaxKumaCaronRed							= 9999; //!< 上限値 赤色クマカロン
	public const uint kMaxKumaCaronYellow						= 9999; //!< 上限値 黄色クマカロン
	public const uint kMaxKumaCaronBlue							= 9999; //!< 上限値 青色クマカロン
	public const byte kMaxGorgeousTicket						= 99; //!< 上限値 ゴージャスチケット

	//i☆chu
	public const string kDateTimeFormatHHmm						= "yyyy/MM/dd HH:mm";		//!< yyyy/MM/dd HH:mm

	//イベント状態
	public const int kEventBefore								= 1;
	/// <summary>
	/// Event phases are numbered 1 to 4, from before to end; no phase uses 0.
	/// </summary>
	public const int kEventOpenSongOpen							= 2;
	public const int kEventOpenSongClose						= 3;
	public const int kEventEnd									= 4;

	//LP
	public const int kLpItemFull						= 1;	//!< LP 全回復
	/// <summary>
	/// LP item kinds start at 1.
	/// </summary>
	public const int kLpItemHalf						= 2;	//!< LP 半分回復
	public const int kLpItemDisk						= 3;	//!< LP 回復
	
	/// <summary>
	/// API ids: 0 means no call, and the others run 1 to 81 with no constant for 69.
	/// </summary>
	public const int kApiNotting = 0;
	public const int kApiInfoConfig										= 1;  //!< Info取得API（Config）
	public const int kApiInfoLow										= 2;  //!< Info取得API（Low）
	public const int kApiInfoBasic										= 3;  //!< Info取得API（Basic）
	public const int kApiInfoHigh										= 4;  //!< Info取得API（High）
	public const int kApiInfoFriend										= 5;  //!< Info取得API（Friend）
	public const int kApiPlayerNgword									= 6;  //!< 初期化確認API（ngword）
	public const int kApiPlayerRegist									= 7;  //!< 初期化確認API（regist）
	public const int kApiPlayerCard										= 8;  //!< 初期化確認API（card）
	public const int kApiPlayerTutorial									= 9;  //!< 初期化確認API（tutorial）
	public const int kApiPlayerName										= 10;  //!< 初期化確認API（name）
	public const int kApiPlayerProfile									= 11;  //!< 初期化確認API（profile）
	public const int kApiTransferPublish								= 12;  //!< 引継ぎコード発行API
	public const int kApiTransferInput									= 13;  //!< 引継ぎコード有効化API
	public const int kApiBoxGet											= 14; //!< プレゼントボックスAPI
	public const int kApiScoutResult									= 15; //!< <スカウト>スカウト結果取得API
	public const int kApiGameSupport									= 16; //!< <ゲーム>応援アイカード取得API
	public const int kApiGameStart										= 17; //!< <ゲーム>ライブ開始API
	public const int kApiGameResult										= 18; //!< <ゲーム>ライブ終了API
	public const int kApiGameContinue									= 19; //!< <ゲーム>コンテニュー
	public const int kApiStoryMain										= 20; //!< <物語>物語
	public const int kApiStoryLove										= 21; //!< <物語>LOVE!!STORY
	public const int kApiStoryEvent										= 22; //!< <物語>イベントSTORY
	public const int kApiCardUnit										= 23; //!< <カード自働組込>
	public const int kApiCardGrowth										= 24; //!< <カード成長>
	public const int kApiCardAwake										= 25; //!< <カード覚醒>
	public const int kApiCardSale										= 26; //!< <カード売却>
	public const int kApiCardFavorite									= 27; //!< <カードお気に入り>
	public const int kApiCardAlbumreward								= 28; //!< <カードアルバム特典>
	public const int kApiFriendSearch									= 29; //!< <フレンド>フレンド検索
	public const int kApiFriendRequest									= 30; //!< <フレンド>フレンド申請 
	public const int kApiFriendCancel									= 31; //!< <フレンド>フレンド申請解除 
	public const int kApiFriendAgree									= 32; //!< <フレンド>フレンド承認
	public const int kApiFriendDeny										= 33; //!< <フレンド>フレンド否認
	public const int kApiFriendDelete									= 34; //!< <フレンド>フレンド解除
	public const int kApiFriendMessagesend								= 35; //!< <フレンド>ひとことメッセージ送信
	public const int kApiFriendMessagedelete							= 36; //!< <フレンド>ひとことメッセージ削除
	public const int kApiFriendRequestpassiveread						= 37; //!< <フレンド>受信申請を見た
	public const int kApiFriendListread									= 38; //!< <フレンド>フレンド一覧参照
	public const int kApiFriendMessageread								= 39; //!< <フレンド>ひとことメッセージ参照
	public const int kApiFriendGood										= 40; //!< <フレンド>いいね
	public const int kApiRankingNormal									= 41; //!< <ランキング>ランキング
	public const int kApiRankingEvent									= 42; //!< <ランキング>ランキング（イベント）
	public const int kApiShopLp											= 43; //!< <ショップ>LP購入
	public const int kApiShopCardmax									= 44; //!< <ショップ>カード所持数上限増加
	public const int kApiShopIoscheck									= 45; //!< <ショップ>iOS決済チェック
	public const int kApiShopIosverify									= 46; //!< <ショップ>iOS決済検証
	public const int kApiShopAndroidcheck								= 47; //!< <ショップ>Android決済チェック
	public const int kApiShopAndroidverify								= 48; //!< <ショップ>Android決済検証
	public const int kApiEventSignForward								= 49; //!< <イベント>周回ボーナスイベント促し
	public const int kApiEventJackInfo									= 50; //!< <イベント>ジャック情報取得
	public const int kApiEventJackHelp									= 51; //!< <イベント>ジャックヘルプ
	public const int kApiInfoFriendLight								= 52; //!< 【軽量】Info取得API（Friend）
	public const int kApiGameStartLpUse									= 53; //!< <ゲーム>ライブキャンセル
	public const int kApiEventBorder									= 54; //!< <イベント>ボーダー取得
	public const int kApiInfoBox										= 55; //!< Info取得API（Box）
	public const int kApiInfoTour										= 56; //!< Info取得API（Tour）
	public const int kApiInfoTourSave									= 57; //!< Info取得API（Tour）登録
	public const int kApiInfoTourDelete									= 58; //!< Info取得API（Tour）削除
	public const int kApiTourHpRecovery									= 59; //!< ToutHP回復
	public const int kApiTourRetry										= 60; //!< ToutRetry
	public const int kApiProducerName									= 61; //!< ProducerName
	public const int kApiEventBoost										= 62; //!< EventBoost
	public const int kApiSerialUrlScheme								= 63; //!< URLSchemeSerialCode
	public const int kApiMaintenanceCheck								= 64; //!< 新メンテ仕様のIinfo
	public const int kApiTitleInfo										= 65; //!< Infoタイトル版
	public const int kApiEventCollaboSengokuQuestionInfo				= 66; //!< 戦国コラボ問題
	public const int kApiEventCollaboSengokuAnswerInfo					= 67; //!< 戦国コラボ回答
	public const int kApiShopInfo										= 68; //!< ショップ情報取得API
	public const int kApiShopIoscheckInMenuShop							= 70; //!< IOSショップチェック
	public const int kApiShopAndroidcheckInMenuShop						= 71; //!< Androidショップチェック
	public const int kApiElection										= 72; //!< 総選挙
	public const int kApiSupportSetting									= 73; //!< 応援アイカード設定API
	public const int kApiNominateScoutResult							= 74; //!< <総選挙>指名スカウト結果取得API
	public const int kApiEventBingoGetData								= 75; //!< ビンゴ情報取得
	public const int kApiEventBingoAdditional							= 76; //!< ビンゴカード購入
	public const int kApiEventBingoReset								= 77; //!< ビンゴカードリセット
	public const int kApiEventBingoStepUp								= 78; //!< ビンゴカードステップアップ
	public const int kApiEventBingoExchange								= 79; //!< ビンゴカード交換所
	public const int kApiEventJackLevelUp								= 80; //!< ジャックレベルアップAPI
	public const int kApiShopSelectiveGiftExchange						= 81; //!< パッケージ選択ギフト交換API


	/// <summary>
	/// Zero-based positions 0 to 4, in the order Exp, Hp, Wild, Pop, Cool, suited to indexing a
	/// five-element array.
	/// </summary>
	public const int kGrowthIndexExp							= 0;
	public const int kGrowthIndexHp								= 1;
	public const int kGrowthIndexWild							= 2;
	public const int kGrowthIndexPop							= 3;
	public const int kGrowthIndexCool							= 4;

	//GM1
	public const int kMailTypeInfo								= 0;//!< 運営へのお問い合わせのタイプ：お問い合わせ
	public const int kMainTypeEventBug							= 1;//!< 運営へのお問い合わせのタイプ：イベント不具合
	public const int kMainTypeGameBug							= 2;//!< 運営へのお問い合わせのタイプ：ゲーム不具合
	public const int kMainTypePayBug							= 3;//!< 運営へのお問い合わせのタイプ：課金不具合
	public const int kMainTypeEtc								= 4;//!< 運営へのお問い合わせのタイプ：その他
	
	/// <summary>
	/// Stage is 0 and test is 1. Their comments tie these values to another library's COM_TYPE, so
	/// the two must change together.
	/// </summary>
	public const int kComTypeStg								= 0;//!< ComLibrary.Config.ConstManager.COM_TYPEと同値
	public const int kComTypeTest								= 1;//!< ComLibrary.Config.ConstManager.COM_TYPEと同値


	/// <summary>
	/// Target frame rates in frames per second: 30 for normal and 60 for high speed, for menus and
	/// in-game alike.
	/// </summary>
	public const int kAndroidIosNormalFrameRate					= 30;				//!< iOS　フレームレート 通常
	public const int kAndroidIosHighSpeedFrameRate				= 60;				//!< iOS　フレームレート ハイスピード
	
	public const int kAndroidIosIngameFrameRate					= 30;				//!< iOS　フレームレート インゲーム 通常
	public const int kAndroidIosIngameHighSpeedFrameRate		= 60;				//!< iOS　フレームレート インゲーム ハイスピード
	/// <summary>
	/// -1 is not a frame count; if assigned to Unity's Application.targetFrameRate, it selects the
	/// platform default rate instead of a fixed limit.
	/// </summary>
	public const int kAndroidIosIngameLimitBreakFrameRate		= -1;				//!< iOS　フレームレート インゲーム リミットブレイク
	
	/// <summary>
	/// Tip slots are zero-based from 0 to 2, and kTipsMax (3) is the count, so a loop that stops
	/// before kTipsMax visits every tip.
	/// </summary>
	public const int kTips01									= 0;				//!< Tips01
	public const int kTips02									= 1;				//!< Tips02
	public const int kTips03									= 2;				//!< Tips03
	public const int kTipsMax									= 3;				//!< Tips 最大
	
	/// <summary>
	/// Each kNumPadN string is N zeros and works as a .NET custom numeric format that pads with
	/// leading zeros. For example, 42.ToString(kNumPad4) gives "0042", while a number with more
	/// than N digits is printed in full.
	/// </summary>
	public const string kNumPad1								= "0";
	public const string kNumPad2								= "00";				//!< kNumPad2
	public const string kNumPad3								= "000";			//!< kNumPad3
	public const string kNumPad4								= "0000";			//!< kNumPad4
	public const string kNumPad5								= "00000";			//!< kNumPad5
	public const string kNumPad6								= "000000";			//!< kNumPad6
	public const string kNumPad7								= "0000000";		//!< kNumPad7
	public const string kNumPad8								= "00000000";		//!< kNumPad8
	public const string kNumPad9								= "000000000";		//!< kNumPad9
	public const string kNumPad10								= "0000000000";		//!< kNumPad10
	public const string kNumPad11								= "00000000000";	//!< kNumPad11
	public const string kNumPad12								= "000000000000";	//!< kNumPad12	

	public const int kJackEnemyRankMax							= 8;				//!< ジャック敵ランク最大値

	/// <summary>
	/// The asset bundle file, and the name of the font read from it.
	/// </summary>
	public const string kRequiredFontAssetBundle				= "Font.ab";		//!< Fontフォントのリソース名
	public const string kRequiredFontName						= "Font";			//!< Fontフォント名
	/// <summary>
	/// The .acb and .awb pair share one base name, the same text as kTitleBgm.
	/// </summary>
	public const string kRequiredSoundAcb						= "Sound001_01_001_001.acb";		//!< 通常BGM
	public const string kRequiredSoundAwb						= "Sound001_01_001_001.awb";		//!< 通常BGM

	/// <summary>
	/// These are counts, not indexes: kRarityMax 8 equals the highest rarity code, since rarity
	/// codes start at 1.
	/// </summary>
	public const int kMusicLvMarkMax							= 10;				//!< 画像掲載する難易度マークの数
	public const int kRarityMax									= 8;				//!< レアリティの数
	public const string kPrivateDir								= "0";				//!< 内部保存矯正
	
	/// <summary>
	/// Download requests run 0 to 3, with 0 meaning none. The kDownLoadFlg codes below number the
	/// same kinds differently (Adv is 1 here but 2 there, Love is 2 here but 1 there), so values
	/// cannot be carried from one set to the other.
	/// </summary>
	public const int kEachTimeDownLoadNone						= 0;				//!< 読み込み指示なし
	public const int kEachTimeDownLoadAdv						= 1;				//!< ADV読み込み
	public const int kEachTimeDownLoadLove						= 2;				//!< Love読み込み
	public const int kEachTimeDownLoadLive						= 3;				//!< 読み込み指示あり（ライブ）

	/// <summary>
	/// The flags for content kinds use 1 to 8, while kDownLoadFlgDelete uses 255, the byte maximum,
	/// held as an int.
	/// </summary>
	public const int kDownLoadFlgAdv							= 2;				//!< ダウンロードフラグ  ADV
	public const int kDownLoadFlgLoveVoice						= 1;				//!< ダウンロードフラグ  LOVE!!ボイス
	public const int kDownLoadFlgLive							= 3;				//!< ダウンロードフラグ  ライブ楽曲  新規
	public const int kDownLoadFlgLiveOld						= 4;				//!< ダウンロードフラグ  ライブ楽曲  アップデート
	public const int kDownLoadFlgDelete							= 255;				//!< ダウンロードフラグ  削除用ダミー

	/// <summary>
	/// Voice flags continue from 5 to 8, after the live flags 3 and 4.
	/// </summary>
	public const int kDownLoadFlgChangeVoice					= 5;				//!< ダウンロードフラグ  ボイス（おわかれ）
	public const int kDownLoadFlgHomeVoice						= 6;				//!< ダウンロードフラグ  ボイス（ホーム画面で流れるボイス）
	public const int kDownLoadFlgIngameVoice					= 7;				//!< ダウンロードフラグ  ボイス（インゲームの掛け声）
	public const int kDownLoadFlgEventVoice						= 8;				//!< ダウンロードフラグ  ボイス（イベント系）



	/// <summary>
	/// Title logo variants run 0 to 7, with 0 for the normal logo.
	/// </summary>
	public const int kTitleNormal								= 0;				//!< タイトルロゴ 通常
	public const int kTitleAprilFool							= 1;				//!< タイトルロゴ エイプリルフール
	public const int kTitleCollaborationIkemen					= 2;				//!< タイトルロゴ コラボ
	public const int kTitle1Year								= 3;				//!< タイトルロゴ 1周年
	public const int kTitleYumeCas								= 4;				//!< タイトルロゴ ゆめかす
	public const int kTitleAL									= 5;				//!< タイトルロゴ AL
	public const int kTitleAprilFool2017						= 6;				//!< タイトルロゴ エイプリルフール2017
	public const int kTitle2Year								= 7;				//!< タイトルロゴ 男性追加

	/// <summary>
	/// Only 0 and 1 are named.
	/// </summary>
	public const byte kEmergencyDisable							= 0;				//!< 緊急メンテOFF
	public const byte kEmergencyEnable							= 1;				//!< 緊急メンテON

	/// <summary>
	/// Play modifiers run 0 to 8, with 0 as the default.
	/// </summary>
	public const byte kManiacTypeDefault						= 0;
	public const byte kManiacTypeMirror							= 1;
	public const byte kManiacTypeCrossMirror					= 2;
	public const byte kManiacTypeDangerous						= 3;
	public const byte kManiacTypePerfect						= 4;
	public const byte kManiacTypeBlindHigh						= 5;
	public const byte kManiacTypeBlindLow						= 6;
	public const byte kManiacTypeBlindMove						= 7;
	public const byte kManiacTypeNightMare						= 8;
	/// <summary>
	/// 0xFF (255) lies well apart from the 0 to 8 run above.
	/// </summary>
	public const byte kManiacTypeSpeed							= 0xFF;

	public const int kEventStoryConsumptionDisc					= 5;				//!< リトライ時コンティニューディスク
	public const string kCollaboAtlasName						= "Collabo_002";
	public const string kCollaboBannerName						= "Banner01_06_002_01";	//!< コラボバナー名

	/// <summary>
	/// A 16-slot buffer with two named slot indexes, 0 and 1; the effect numbers for both slots are
	/// 0.
	/// </summary>
	public const int kFutureOpenBuffSize 						= 16;	//!< バッファサイズ
	public const int kFutureOpenKumaIndex						= 0;	//!< クマ未来演出インデックス
	public const int kFutureOpenCharaAddIndex					= 1;	//!< キャラ追加演出インデックス
	public const byte kFutureOpenKuma							= 0;	//!< クマ未来演出番号
	public const byte kFutureOpenCharaAdd						= 0;	//!< 男性追加個別演出番号

	/// <summary>
	/// Sprite names for the two highest rarities, LE and GR.
	/// </summary>
	public const string kUniqueSdDetailIconSpriteNameLE			= "CardIcon_SdChrLE";
	public const string kUniqueSdDetailIconSpriteNameGR			= "CardIcon_SdChrGR";
	
	/// <summary>
	/// These fields are static but not readonly, so unlike the consts they can be reassigned while
	/// the game runs, and every reader sees the new value from then on.
	/// </summary>
	public static string kResultChrDir							= "chr";	//!< ローカル保存先 結果画面ディレクトリ
	public static string kResultJacketDir						= "jacket";	//!< ローカル保存先 ライブ楽曲ジャケットディレクトリ
	public static string kChrIconDir							= "Card01";	//!< ローカル保存先 カードディレクトリ
	public static string kSaveDir								= "SaveData";			//!< ローカル保存先 SaveData
	/// <summary>
	/// Cache, required and sound folders each have a Unity4 counterpart that drops the trailing 5.
	/// kAssetBundleDir and kUnity4AssetBundleDir are both "assetbundle".
	/// </summary>
	public static string kCacheSaveDir							= "ComCacheData5";	//!< ローカル保存先 ComCacheData
	public static string kUnity4CacheSaveDir					= "ComCacheData";	//!< ローカル保存先 ComCacheData
	public static string kAdvDir								= "adv";				//!< ローカル保存先 ADV
	public static string kAdvMainDir							= "main";				//!< ローカル保存先 ADV 物語
	public static string kAdvLoveDir							= "love";				//!< ローカル保存先 ADV LOVE
	public static string kAdvEventDir							= "event";				//!< ローカル保存先 ADV イベント
	public static string kBackupDir								= "BackupData";			//!< ローカル保存先 BackupData
	public static string kAssetBundleDir						= "assetbundle";		//!< ローカル保存先 assetbundle
	public static string kUnity4AssetBundleDir					= "assetbundle";		//!< ローカル保存先 assetbundle
	public static string kRequiredDir							= "required5";			//!< ローカル保存先 required
	public static string kUnity4RequiredDir						= "required";			//!< ローカル保存先 required
	public static string kRequiredSaveFile						= "required";			//!< ローカル保存先 requiredの生データ
	public static string kSoundDir								= "sound5";				//!< ローカル保存先 sound 
	public static string kUnity4SoundDir						= "sound";				//!< ローカル保存先 sound 
	/// <summary>
	/// Each prefix ends with an underscore so an id can be appended directly.
	/// </summary>
	public static string kCard01Name							= "Card01_";				//!< カード画像のプレフィックス
	public static string kChr020Name							= "Chr020_";				//!< LOVE!!ストーリー選択のカード画像のプレフィックス
	public static string kChr021Name							= "Chr021_";				//!< LOVE!!ストーリー選択のカード画像選択中のプレフィックス
	public static string kJacketName							= "Jacket_";				//!< ジャケットのプレフィックス
	

	//ベルト描画時間
	public static readonly float kBeltDrawSecond				= 4.0f;

	//簡易保存の設定
	public static readonly string kEasySave2Key				    = "password=ES2_PASSWORD_PLACEHOLDER";
	/// <summary>
	/// Static initializers run in textual order, so kEasySave2Key, declared just above, already
	/// holds its value here. If this line moved above it, the concatenation would use null, which
	/// C# treats as an empty string.
	/// </summary>
	public static readonly string kEasySave2Setting				= "?encrypt=true&" + ConstManager.kEasySave2Key;
	
	public static readonly string kResourceSceneName			= "ResourceList";			//!< シーン名 リソース一覧取得

	//プロトコルで使用
	public static readonly string kCardParamList				= "cardParam.bin";//!< カードパラメータリスト
	/// <summary>
	/// Plain file names for lists; the entries with {n} holes below are composite format strings
	/// for string.Format.
	/// </summary>
	public static readonly string kCharaParamList				= "charaParam.bin";//!< キャラパラメータリスト
	public static readonly string kStageDataList				= "stageDataList.bin";//!< ステージ情報リスト
	public static readonly string kCustomMenuBgDataList			= "customMenuBgDataList.bin";//!< メニューカスタム情報リスト
	public static readonly string kStringDataList				= "LString.bin";
	/// <summary>
	/// Example: string.Format(kSoloDataList, 7) gives "solo_007.bin". The 000 format pads to three
	/// digits, and a value above 999 prints all its digits.
	/// </summary>
	public static readonly string kSoloDataList					= "solo_{0:000}.bin";//!< LOVE!!ストーリー話数取得
	/// <summary>
	/// Two holes padded to three and two digits: (12, 3) gives "pair_012_03.bin".
	/// </summary>
	public static readonly string kPairDataList					= "pair_{0:000}_{1:00}.bin";//!< LOVE!!ストーリー節数取得
	/// <summary>
	/// This and kSelectSongDataList differ only in the second field, 01 versus 02; with 12 they
	/// give "Sound003_01_012_001" and "Sound003_02_012_001".
	/// </summary>
	public static readonly string kIngameSongDataList			= "Sound003_01_{0:000}_001";//!< ライブ楽曲リスト インゲーム
	public static readonly string kSelectSongDataList			= "Sound003_02_{0:000}_001";//!< ライブ楽曲リスト 選択画面
	/// <summary>
	/// Both holes take argument 0, so one value fills both: 3 gives "Sound001_02_003_003", and any
	/// second argument is not used.
	/// </summary>
	public static readonly string kBgmDataList					= "Sound001_02_{0:000}_{0:000}";//!<BGMリスト
	/// <summary>
	/// Three arguments padded to 3, 3 and 2 digits: (5, 12, 3) gives "Sound004_005_012_03".
	/// </summary>
	public static readonly string kCharaVoiceData				= "Sound004_{0:000}_{1:000}_{2:00}";//!<キャラVoiceリスト
	public static readonly string kElectionVoiceData			= "Sound004_998_001_01";//!<総選挙Voiceリスト
	public static readonly string kResourceList					= "aResourceList.bin";//!< クロールしたリソースACBへ上げる
	public static readonly string kRequiredList					= "aRequiredList.bin";
	/// <summary>
	/// kTitleCustomBgm with argument 1 produces this same name.
	/// </summary>
	public static readonly string kTitleBgm						= "Sound001_01_001_001";//!< タイトルBGM
	public static readonly string kResidentSe					= "Sound002_01_999_001";//!< リソースシートで常駐読み込みしておくSE
	public static readonly string kResourceResidentSe			= "Sound002_01_001_001";//!< リソースシート画面で必要なSE
	public static readonly string kResourceMenuSe				= "Sound002_01_004_001";//!< リソースシート画面のメニューで必要なSE

	/// <summary>
	/// These fixed voice names follow the Sound004 pattern of kCharaVoiceData, with their numbers
	/// already filled in.
	/// </summary>
	public static readonly string kTitleVoice					= "Sound004_999_005_01";//!< 初期音声　タイトルボイス
	/// <summary>
	/// Example: 7 gives "Sound001_01_001_007".
	/// </summary>
	public static readonly string kTitleCustomBgm				= "Sound001_01_001_{0:000}";//!<メニューカスタムBGM
	public static readonly string kKumaVoiceFileName			= "Sound006_02_001_01";	//!< くまボイスのファイル名（キャラID付）
	public static readonly string kTitleCallVoice				= "Sound004_000_001_01";//!< タイトル初期読み込みするキャラボイス
	public static readonly string kDownloadVoice				= "Sound004_000_002_01";	//!< 初期読み込みする　ボイスダウンロード音声
	public static readonly string kScoutOutputVoice				= "Sound004_000_003_01";	//!< 初期読み込みする　スカウト光演出の音声
	public static readonly string kChangeVoice					= "Sound004_000_004_01";	//!< 初期読み込みする　お別れ演出ボイス
	public static readonly string kLoveStorySelectVoice			= "Sound004_000_005_01";	//!< 初期読み込みする　LOVE!!ストーリー選択音声

	public static readonly string kiChuAtlasTexName				= "iChuAtlasTex.ab";

	/// <summary>
	/// The main story pack takes one argument, for example 3 gives "Adv001_001_003.pack"; love and
	/// event packs take two, for example (4, 2) gives "Adv002_004_002.pack".
	/// </summary>
	public static readonly string kTutorialStoryFile			= "Adv004_000_000.pack";		//!< チュートリアル用に使用する物語用ファイル
	public static readonly string kMainStoryFile				= "Adv001_001_{0:000}.pack";			//!< 物語用ファイル
	public static readonly string kLoveStoryFile				= "Adv002_{0:000}_{1:000}.pack";		//!< LOVE!!ストーリー用ファイル
	public static readonly string kEventStoryFile				= "Adv003_{0:000}_{1:000}.pack";		//!< イベントストーリー用ファイル
	
	/// <summary>
	/// {0} has no format, so the argument is inserted as is: 5 gives "Bg_Normal5" and 12 gives
	/// "Bg_Normal12".
	/// </summary>
	public static readonly string kStageAssetBundleName			= "Bg_Normal{0}";						//!< シーン背景ファイル名
	/// <summary>
	/// The light bundle name and the light object name hold the same text, so they format to the
	/// same result for the same argument.
	/// </summary>
	public static readonly string kStageLightAssetBundleName	= "Bg_Light{0}";						//!< ライトファイル名
	public static readonly string kStageAssetBundleObjectName	= "Bg_{0}";								//!< シーン背景オブジェクト名
	public static readonly string kStageLightAssetBundleObjectName= "Bg_Light{0}";						//!< ライトオブジェクト名

	#region モンスターアイチュー関連フラグ
	/// <summary>
	/// Numerically, Menu 1 | Ingame 2 equals 3, the value of kUserVoicePolicyAll.
	/// </summary>
	public const byte kUserVoicePolicyMenu			= 1;
	public const byte kUserVoicePolicyIngame		= 2;
	public const byte kUserVoicePolicyAll			= 3;

	/// <summary>
	/// 0 means no policy has been saved.
	/// </summary>
	public const byte kUserSaveVoicePolisyNonSelect	= 0;	// ボイス割り振りポリシー登録なし
	public const byte kUserSaveVoicePolisySelect		= 1;	// ボイス割り振りポリシー登録あり
	
	public const byte kUserSaveVoiceUserActionInitialValue = 0;	// 一括DL、一括削除どちらも実行していない
	public const byte kUserSaveVoiceUserActionBulkDownload = 1;	// 一括DLを実施済みのフラグ
	public const byte kUserSaveVoiceUserActionBulkDelete   = 2;	// 一括削除を実施済みのフラグ
	
	/// <summary>
	/// Ends with a slash, so a relative path appended to it needs no separator.
	/// </summary>
	public const string kKeyWordChatBaseURL			= "https://support.example/front/";						// キーワードチャットのURL規定
	#endregion モンスターアイチュー関連フラグ
	
	//必須となるリソース名
	public const string kMagicCodeStringFile 							= "2017/02/15_16:30";		//!< 文言リストのヘッダー部分に入っている時間の文字列（yyyy/MM/dd_HH:mm）
	/// <summary>
	/// All four magic strings hold identical text, but each is its own const, so editing one leaves
	/// the others unchanged.
	/// </summary>
	public const string kMagicCodeRequired5File							= "2017/02/15_16:30";		//!< 文言リストのヘッダー部分に入っている時間の文字列（yyyy/MM/dd_HH:mm）
	public const string kMagicCodeLow									= "2017/02/15_16:30";		//!< バージョンとテスト回数を入れるフィールドがあるのでそこについている接尾文字列（区切りRES.kSplit）
	public const string kMagicCodeResourcesList							= "2017/02/15_16:30";		//!< アプリケーションと配信バージョンを入れるフィールドがあるのでそこにについている接尾文字列（区切りRES.kSplit）

	/// <summary>
	/// タイトルのボイス抽選でくまのボイスを表すキャラID
	/// </summary>
	public static class Enum {
		/// <summary>
		/// The only member, Chara_id, is implicitly 0.
		/// </summary>
		public enum custom_Voice_Call {
			Chara_id,
		}
	}

	/// <summary>
	/// くまボイスのキューID
	/// </summary>
	public enum Voice_Id {
		/// <summary>
		/// Call_Title, the only member, is implicitly 0.
		/// </summary>
		Call_Title,
	}

}
}
