/*
 * Defines one request type per server endpoint, each a RequestBase subclass whose constructor
 * fills in the inherited url, accessType, apiType and, when the endpoint takes input, bodyJson.
 * The url is always urlHead() plus a fixed path, and accessType is 0 in every class. The apiType
 * is a fixed number per class, except in the two shop purchase checks, which pick one of two
 * values from a flag. Most constructors that take arguments copy them into a private nested
 * RequestParam and serialize it with LitJson's JsonMapper.ToJson, so the JSON keys are exactly
 * that class's field names. Nothing here sends anything; creating an instance only prepares these
 * inherited fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using Scenes.Common;
using Network = Common.Network;
using Data = Common.Data;

namespace Common.Network.Request
{
	/// <summary>
	/// Request with no body: the constructor sets only url, accessType and apiType 4, so bodyJson
	/// keeps whatever value RequestBase gives it.
	/// </summary>
	public class highInfoRequest : RequestBase
	{
		public highInfoRequest()
		{
			// The url is built once, when the request is constructed, by concatenating the
			// urlHead() result with this fixed path.
			url = urlHead() + "/api/info/high.json";
			accessType = 0;

			// Each class writes its own apiType; here 4, while the two friend info requests below
			// use 5 and 52.
			apiType = 4;
			
		}

		~highInfoRequest ()
		{
		}
	}

	public class friendInfoRequest : RequestBase
	{
		public friendInfoRequest()
		{
			url = urlHead() + "/api/info/friend.json";
			accessType = 0;

			apiType = 5;
		}

		~friendInfoRequest ()
		{
		}
		
	}
	/// <summary>
	/// Body-less like the two above, with its own path and apiType 52.
	/// </summary>
	public class friendInfoLightRequest : RequestBase
	{
		public friendInfoLightRequest()
		{
			url = urlHead() + "/api/info/friendlight.json";
			accessType = 0;

			apiType = 52;
		}

		~friendInfoLightRequest ()
		{
		}
		
	}
	public class playerEntryRequest : RequestBase
	{
		/// <summary>
		/// The date arrives as three separate ints and is sent as three separate keys (year, month,
		/// day), not as one formatted date.
		/// </summary>
		public playerEntryRequest(string player_name_, int year_, int month_, int day_)
		{
			url = urlHead() + "/api/player/regist.json";
			accessType = 0;

			// RequestParam only shapes the JSON body; it is serialized on the next steps and not
			// kept on the request.
			RequestParam param = new RequestParam ();
			param.player_name = player_name_;
			param.year = year_;
			param.month = month_;
			param.day = day_;

			// Serialization happens inside the constructor, so bodyJson is complete as soon as the
			// object exists; for example, a name "A" with 2000, 1, 2 gives an object with
			// player_name "A", year 2000, month 1 and day 2.
			bodyJson =  JsonMapper.ToJson (param);

			apiType = 7;
		}

		~playerEntryRequest ()
		{
		}
		
		/// <summary>
		/// The public field names here are the JSON keys, so renaming a field changes what the
		/// server receives.
		/// </summary>
		private class RequestParam
		{
			public string player_name;
			public int year;
			public int month;
			public int day;
		}
	}

	public class ngWordCheckRequest : RequestBase
	{
		/// <summary>
		/// The body has the same single player_name key as playerNameRequest below; only the path
		/// and apiType 6 differ.
		/// </summary>
		public ngWordCheckRequest(string player_name_)
		{
			url = urlHead() + "/api/player/ngword.json";
			accessType = 0;

			RequestParam param = new RequestParam ();
			param.player_name = player_name_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 6;
		}

		~ngWordCheckRequest ()
		{
		}
		
		private class RequestParam
		{
			public string player_name;
		}
	}

	public class cardEntryRequest : RequestBase
	{
		/// <summary>
		/// A private parameterless constructor means outside code can only build this request
		/// through the overload that takes a card id.
		/// </summary>
		private cardEntryRequest ()
		{
		}
		
		/// <summary>
		/// The ushort parameter limits the id to 0 through 65535 before it reaches the body.
		/// </summary>
		public cardEntryRequest(ushort card_id_)
		{
			url = urlHead() + "/api/player/card.json";
			accessType = 0;

			RequestParam param = new RequestParam ();
			param.card_id = card_id_;

			bodyJson =  JsonMapper.ToJson (param);

			apiType = 8;
		}

		~cardEntryRequest ()
		{
		}
		
		private class RequestParam
		{
			public ushort card_id;
		}
	}

	public class tutorialRequest : RequestBase
	{
		/// <summary>
		/// The tutorial id is a byte, so only values 0 through 255 can be sent.
		/// </summary>
		public tutorialRequest(byte tutorial_id_)
		{
			url = urlHead() + "/api/player/tutorial.json";
			accessType = 0;

			RequestParam param = new RequestParam ();
			param.tutorial_id = tutorial_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 9;
		}

		~tutorialRequest ()
		{
		}
		
		private class RequestParam
		{
			public byte tutorial_id;
		}
	}

	public class playerNameRequest : RequestBase
	{
		/// <summary>
		/// Sends the name as given, with apiType 10.
		/// </summary>
		public playerNameRequest(string player_name_)
		{
			url = urlHead() + "/api/player/name.json";
			accessType = 0;

			RequestParam param = new RequestParam ();
			param.player_name = player_name_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 10;
		}

		~playerNameRequest ()
		{
		}
		
		private class RequestParam
		{
			public string player_name;
		}
	}

	public class ProducerNameRequest : RequestBase
	{
		/// <summary>
		/// Same shape as playerNameRequest, but the key is producer_name, the path differs and
		/// apiType is 61.
		/// </summary>
		public ProducerNameRequest(string producer_name_)
		{
			url = urlHead() + "/api/player/producer.json";
			accessType = 0;

			RequestParam param = new RequestParam ();
			param.producer_name = producer_name_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 61;
		}

		~ProducerNameRequest ()
		{
		}
		
		private class RequestParam
		{
			public string producer_name;
		}
	}

	public class profileRequest : RequestBase
	{
		/// <summary>
		/// The text is put into the body unchanged, with no length or content check.
		/// </summary>
		public profileRequest(string self_introduction_)
		{
			url = urlHead() + "/api/player/profile.json";
			accessType = 0;

			RequestParam param = new RequestParam ();
			param.self_introduction = self_introduction_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 11;
		}

		~profileRequest ()
		{
		}
		
		private class RequestParam
		{
			public string self_introduction;
		}
	}

	public class passwordIssueRequest : RequestBase
	{
		/// <summary>
		/// Body-less request with apiType 12; it sends no player data of its own.
		/// </summary>
		public passwordIssueRequest()
		{
			url = urlHead() + "/api/transfer/publish.json";
			accessType = 0;

			apiType = 12;
		}

		~passwordIssueRequest ()
		{
		}
		
	}

	public class passwordInputRequest : RequestBase
	{
		/// <summary>
		/// Takes the public id and transfer code together and sends both in one body.
		/// </summary>
		public passwordInputRequest(uint public_id_, string tarnsfer_code_)
		{
			url = urlHead() + "/api/transfer/input.json";
			accessType = 0;

			RequestParam param = new RequestParam ();
			param.public_id = public_id_;
			// The parameter spelled tarnsfer_code_ lands in the field transfer_code, and that
			// field name is the JSON key.
			param.transfer_code = tarnsfer_code_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 13;
		}

		~passwordInputRequest ()
		{
		}
		
		private class RequestParam
		{
			public uint public_id;
			public string transfer_code;
		}
	}

	public class presentBoxInfoRequest : RequestBase
	{
		/// <summary>
		/// Body-less request with apiType 55.
		/// </summary>
		public presentBoxInfoRequest()
		{
			url = urlHead() + "/api/info/box.json";
			accessType = 0;
			
			apiType = 55;
		}

		~presentBoxInfoRequest ()
		{
		}
		
	}
	public class presentBoxGetRequest : RequestBase
	{
		/// <summary>
		/// Sends a list of box numbers in one request under the key box_no_list.
		/// </summary>
		public presentBoxGetRequest(List<long> box_no_)
		{
			url = urlHead() + "/api/box/get.json";
			accessType = 0;

			RequestParam param = new RequestParam ();
			// The list is stored by reference, but ToJson runs before the constructor returns, so
			// later changes to the caller's list never reach bodyJson.
			param.box_no_list = box_no_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 14;
		}

		~presentBoxGetRequest ()
		{
		}
		
		private class RequestParam
		{
			public List<long> box_no_list;
		}
	}

	public class scoutResultRequest : RequestBase
	{
		/// <summary>
		/// Five values identify the scout and how it is paid for; the byte parameters cap
		/// scout_distribution_id, scout_count and consume_type at 255.
		/// </summary>
		public scoutResultRequest(ushort scout_id_
		                          , byte scout_distribution_id_
		                          , byte scout_count_
		                          , byte consume_type_
		                          , ushort consume_)
		{
			url = urlHead() + "/api/scout/result.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.scout_id = scout_id_;
			param.scout_distribution_id = scout_distribution_id_;
			param.scout_count = scout_count_;
			param.consume_type = consume_type_;
			param.consume = consume_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 15;
		}

		~scoutResultRequest ()
		{
		}
		
		private class RequestParam
		{
			public ushort scout_id;
			public byte scout_distribution_id;
			public byte scout_count;
			public byte consume_type;
			public ushort consume;
		}
	}

	public class nominateScoutResultRequest : RequestBase
	{
		/// <summary>
		/// Sends only the card id and the consume amount, at its own path with apiType 74.
		/// </summary>
		public nominateScoutResultRequest(ushort card_id_, ushort consume_)
		{
			url = urlHead() + "/api/scout/nominate.json";
			accessType = 0;

			RequestParam param = new RequestParam ();
			param.card_id = card_id_;
			param.consume = consume_;

			bodyJson =  JsonMapper.ToJson (param);

			apiType = 74;
		}

		~nominateScoutResultRequest ()
		{
		}

		private class RequestParam
		{
			public ushort card_id;
			public ushort consume;
		}
	}

	public class stepupResultRequest : RequestBase
	{
		/// <summary>
		/// The parameter order puts consume_type_ before scout_count_, the reverse of
		/// scoutResultRequest, so positional callers must follow this signature and not the other
		/// one.
		/// </summary>
		public stepupResultRequest(ushort scout_id_
		                           , byte scout_stepup_id_
		                           , byte stepup_
		                           , byte consume_type_
		                           , byte scout_count_
		                           , ushort consume_                         )
		{
			url = urlHead() + "/api/scout/stepupresult.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.scout_id = scout_id_;
			param.scout_stepup_id = scout_stepup_id_;
			param.stepup = stepup_;
			param.consume_type = consume_type_;
			param.scout_count = scout_count_;
			param.consume = consume_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			// Shares apiType 15 with scoutResultRequest, so apiType alone does not tell these two
			// requests apart; their url paths differ.
			apiType = 15;
		}

		~stepupResultRequest ()
		{
		}
		
		private class RequestParam
		{
			public ushort scout_id;
			public byte scout_stepup_id;
			public byte stepup;
			public byte consume_type;
			public byte scout_count;
			public ushort consume;
		}
	}

	public class inGameSupportRequest : RequestBase
	{
		/// <summary>
		/// Body-less request with apiType 16.
		/// </summary>
		public inGameSupportRequest()
		{
			url = urlHead() + "/api/game/support.json";
			accessType = 0;
			
			apiType = 16;
		}

		~inGameSupportRequest ()
		{
		}
		
	}

	public class inGameStartRequest : RequestBase
	{
		/// <summary>
		/// Private so the request cannot be built without its eleven arguments.
		/// </summary>
		private inGameStartRequest ()
		{
		}
		
		/// <summary>
		/// The four nullable parameters (event_id_, enter_player_id_, event_jack_enter_no_,
		/// consume_type_) are copied unchanged, so a null stays null in RequestParam instead of
		/// becoming 0.
		/// </summary>
		public inGameStartRequest(ushort song_id_
		                          , byte difficulty_
		                          , byte unit_no_
		                          , uint player_id_
		                          , byte friend_status_
		                          , ushort stage_id_
		                          , ushort? event_id_
		                          , uint? enter_player_id_
		                          , long? event_jack_enter_no_
		                          , byte maniac_type_
		                          , byte? consume_type_)
		{
			url = urlHead() + "/api/game/start.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.song_id = song_id_;
			param.difficulty = difficulty_;
			param.unit_no = unit_no_;
			param.player_id = player_id_;
			param.friend_status = friend_status_;
			param.stage_id = stage_id_;
			param.event_id = event_id_;
			param.enter_player_id = enter_player_id_;
			param.event_jack_enter_no = event_jack_enter_no_;
			param.maniac_type = maniac_type_;
			param.consume_type = consume_type_;
			
			// Every field is serialized, the nullable ones included.
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 17;
		}

		~inGameStartRequest ()
		{
		}
		
		private class RequestParam
		{
			public ushort song_id;
			public byte difficulty;
			public byte unit_no;
			public uint player_id;
			public byte friend_status;
			public ushort stage_id;
			public ushort? event_id;
			public uint? enter_player_id;
			public long? event_jack_enter_no;
			public byte maniac_type;
			public byte? consume_type;
		}
	}

	public class inGameStartUseLp : RequestBase
	{
		/// <summary>
		/// Private so the only way in is through a caller-built InGameUseLpData.
		/// </summary>
		private inGameStartUseLp ()
		{
		}
		
		public inGameStartUseLp (Data.Client.InGameUseLpData data_)
		{
			url = urlHead() + "/api/game/lp.json";
			accessType = 0;
			
			// The caller's data object is serialized directly with no RequestParam, so the body
			// keys are whatever public members InGameUseLpData has.
			bodyJson =  JsonMapper.ToJson (data_);
			apiType = 53;
		}

		~inGameStartUseLp ()
		{
		}
	}

	public class inGameResultRequest : RequestBase
	{
		private inGameResultRequest ()
		{
		}
		
		/// <summary>
		/// Like inGameStartUseLp, the caller's InGameResultRequestData is serialized as-is; this
		/// class adds only the url, accessType and apiType 18.
		/// </summary>
		public inGameResultRequest(Data.Client.InGameResultRequestData data_)
		{
			url = urlHead() + "/api/game/result.json";
			accessType = 0;
			
			bodyJson =  JsonMapper.ToJson (data_);
			apiType = 18;
		}

		~inGameResultRequest ()
		{
		}
	}

	public class inGameContinueRequest : RequestBase
	{
		/// <summary>
		/// The hash string is sent unchanged; this class does not compute or check it.
		/// </summary>
		public inGameContinueRequest(byte type_
		                             , ushort continue_song_time_
		                             , string hash_)
		{
			url = urlHead() + "/api/game/continue.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.type = type_;
			// The time is a ushort, so it must fit in 0 through 65535 in whatever unit the caller
			// uses.
			param.continue_song_time = continue_song_time_;
			param.hash = hash_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 19;
		}

		~inGameContinueRequest ()
		{
		}
		
		private class RequestParam
		{
			public byte type;
			public ushort continue_song_time;
			public string hash;
		}
	}

	public class mainStoryResultRequest : RequestBase
	{
		private mainStoryResultRequest ()
		{
		}
		
		/// <summary>
		/// Both chapter and episode ids go into the body under their own keys.
		/// </summary>
		public mainStoryResultRequest(ushort story_chapter_id_
		                              , ushort story_episode_id_)
		{
			url = urlHead() + "/api/story/main.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.story_chapter_id = story_chapter_id_;
			param.story_episode_id = story_episode_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 20;
		}

		~mainStoryResultRequest ()
		{
		}
		
		private class RequestParam
		{
			public ushort story_chapter_id;
			public ushort story_episode_id;
		}
	}

	public class loveStoryResultRequest : RequestBase
	{
		private loveStoryResultRequest ()
		{
		}
		
		/// <summary>
		/// Three ids identify the episode; the episode id is a byte while the character and card
		/// group ids are ushort.
		/// </summary>
		public loveStoryResultRequest(ushort chara_id_
		                              , ushort cardgroup_id_
		                              , byte story_love_episode_id_)
		{
			url = urlHead() + "/api/story/love.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.chara_id = chara_id_;
			param.cardgroup_id = cardgroup_id_;
			param.story_love_episode_id = story_love_episode_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 21;
		}

		~loveStoryResultRequest ()
		{
		}
		
		private class RequestParam
		{
			public ushort chara_id;
			public ushort cardgroup_id;
			public byte story_love_episode_id;
		}
	}

	public class eventStoryResultRequest : RequestBase
	{
		private eventStoryResultRequest ()
		{
		}
		
		/// <summary>
		/// Sends the event id and one byte episode id, with apiType 22.
		/// </summary>
		public eventStoryResultRequest(ushort story_event_id_, byte story_event_episode_id_)
		{
			url = urlHead() + "/api/story/event.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.story_event_id = story_event_id_;
			param.story_event_episode_id = story_event_episode_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 22;
		}

		~eventStoryResultRequest ()
		{
		}
		
		private class RequestParam
		{
			public ushort story_event_id;
			public byte story_event_episode_id;
		}
	}

	public class cardUnitOrganizationRequest : RequestBase
	{
		private cardUnitOrganizationRequest ()
		{
		}
		
		/// <summary>
		/// The string-keyed dictionary is serialized as a nested JSON object under u_card_unit,
		/// next to the tutorial_flag byte.
		/// </summary>
		public cardUnitOrganizationRequest(Dictionary<string, Data.Client.CardUnitRequestData> u_card_unit_, byte tutorial_flag_)
		{
			url = urlHead() + "/api/card/unit.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.u_card_unit = u_card_unit_;
			param.tutorial_flag = tutorial_flag_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 23;
		}

		~cardUnitOrganizationRequest ()
		{
		}
		
		private class RequestParam
		{
			public Dictionary<string, Data.Client.CardUnitRequestData> u_card_unit;
			public byte tutorial_flag;
		}
	}

	public class cardGrowthRequest : RequestBase
	{
		private cardGrowthRequest ()
		{
		}
		
		/// <summary>
		/// The base card, the material list, the coin amount and the skill level are all sent
		/// exactly as the caller supplies them.
		/// </summary>
		public cardGrowthRequest(ulong base_card_no_, List<ulong> material_card_no_list_, uint coin_, byte skill_level_)
		{
			url = urlHead() + "/api/card/growth.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.base_card_no = base_card_no_;
			// The material list is held by reference only until ToJson runs a few steps later.
			param.material_card_no_list = material_card_no_list_;
			param.coin = coin_;
			param.skill_level = skill_level_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 24;
		}

		~cardGrowthRequest ()
		{
		}
		
		private class RequestParam
		{
			public ulong base_card_no;
			public List<ulong> material_card_no_list;
			public uint coin;
			public byte skill_level;
		}
	}

	public class cardAwakeRequest : RequestBase
	{
		private cardAwakeRequest ()
		{
		}
		
		/// <summary>
		/// A single material card number, unlike the list in cardGrowthRequest.
		/// </summary>
		public cardAwakeRequest(ulong base_card_no_, ulong material_card_no_, uint coin_)
		{
			url = urlHead() + "/api/card/awake.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.base_card_no = base_card_no_;
			param.material_card_no = material_card_no_;
			param.coin = coin_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 25;
		}

		~cardAwakeRequest ()
		{
		}
		
		private class RequestParam
		{
			public ulong base_card_no;
			public ulong material_card_no;
			public uint coin;
		}
	}

	public class cardBuyRequest : RequestBase
	{
		private cardBuyRequest ()
		{
		}
		
		/// <summary>
		/// Posts to the sale path with the card numbers and both coin and badge amounts, under
		/// apiType 26.
		/// </summary>
		public cardBuyRequest(List<ulong> sale_card_no_list_, uint coin_, uint badge_)
		{
			url = urlHead() + "/api/card/sale.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.sale_card_no_list = sale_card_no_list_;
			param.coin = coin_;
			param.badge = badge_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 26;
		}

		~cardBuyRequest ()
		{
		}
		
		private class RequestParam
		{
			public List<ulong> sale_card_no_list;
			public uint coin;
			public uint badge;
		}
	}

	public class cardFavoriteUpdateRequest : RequestBase
	{
		private cardFavoriteUpdateRequest ()
		{
		}
		
		/// <summary>
		/// The flag is a byte, so the value sent is whatever the caller passes, not a bool.
		/// </summary>
		public cardFavoriteUpdateRequest(ulong card_no_, byte favorite_flag_)
		{
			url = urlHead() + "/api/card/favorite.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.card_no = card_no_;
			param.favorite_flag = favorite_flag_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 27;
		}

		~cardFavoriteUpdateRequest ()
		{
		}
		
		private class RequestParam
		{
			public ulong card_no;
			public byte favorite_flag;
		}
	}

	public class cardAlbumRewardRequest : RequestBase
	{
		private cardAlbumRewardRequest ()
		{
		}
		
		/// <summary>
		/// Sends one reward id with apiType 28.
		/// </summary>
		public cardAlbumRewardRequest(ushort card_album_reward_id_)
		{
			url = urlHead() + "/api/card/albumreward.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.card_album_reward_id = card_album_reward_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 28;
		}

		~cardAlbumRewardRequest ()
		{
		}
		
		private class RequestParam
		{
			public ushort card_album_reward_id;
		}
	}

	public class friendSearchRequest : RequestBase
	{
		private friendSearchRequest ()
		{
		}
		
		/// <summary>
		/// The search key is the numeric public id, the same type used by passwordInputRequest.
		/// </summary>
		public friendSearchRequest(uint public_id_)
		{
			url = urlHead() + "/api/friend/search.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.public_id = public_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 29;
		}

		~friendSearchRequest ()
		{
		}
		
		private class RequestParam
		{
			public uint public_id;
		}
	}

	public class friendRequestRequest : RequestBase
	{
		private friendRequestRequest ()
		{
		}
		
		/// <summary>
		/// This and the friend requests after it that take a single player_id share one body shape;
		/// only the path and apiType (30 through 34, and 40) differ.
		/// </summary>
		public friendRequestRequest(uint player_id_)
		{
			url = urlHead() + "/api/friend/request.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.player_id = player_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 30;
		}

		~friendRequestRequest ()
		{
		}
		
		private class RequestParam
		{
			public uint player_id;
		}
	}

	public class friendRequestCancelRequest : RequestBase
	{
		private friendRequestCancelRequest ()
		{
		}
		
		/// <summary>
		/// Same body as friendRequestRequest, sent to the cancel path.
		/// </summary>
		public friendRequestCancelRequest(uint player_id_)
		{
			url = urlHead() + "/api/friend/cancel.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.player_id = player_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 31;
		}

		~friendRequestCancelRequest ()
		{
		}
		
		private class RequestParam
		{
			public uint player_id;
		}
	}

	public class friendOkRequest : RequestBase
	{
		private friendOkRequest ()
		{
		}
		
		/// <summary>
		/// Same single player_id body, sent to the agree path with apiType 32.
		/// </summary>
		public friendOkRequest(uint player_id_)
		{
			url = urlHead() + "/api/friend/agree.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.player_id = player_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 32;
		}

		~friendOkRequest ()
		{
		}
		
		private class RequestParam
		{
			public uint player_id;
		}
	}

	public class friendNgRequest : RequestBase
	{
		private friendNgRequest ()
		{
		}
		
		/// <summary>
		/// Same single player_id body, sent to the deny path with apiType 33.
		/// </summary>
		public friendNgRequest(uint player_id_)
		{
			url = urlHead() + "/api/friend/deny.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.player_id = player_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 33;
		}

		~friendNgRequest ()
		{
		}
		
		private class RequestParam
		{
			public uint player_id;
		}
	}

	public class friendRemoveRequest : RequestBase
	{
		private friendRemoveRequest ()
		{
		}
		
		/// <summary>
		/// Same single player_id body, sent to the delete path with apiType 34.
		/// </summary>
		public friendRemoveRequest(uint player_id_)
		{
			url = urlHead() + "/api/friend/delete.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.player_id = player_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 34;
		}

		~friendRemoveRequest ()
		{
		}
		
		private class RequestParam
		{
			public uint player_id;
		}
	}

	public class friendMessagePostRequest : RequestBase
	{
		private friendMessagePostRequest ()
		{
		}
		
		/// <summary>
		/// One message text goes to every id in the list in a single request.
		/// </summary>
		public friendMessagePostRequest(string message_text_, List<uint> player_id_list_)
		{
			url = urlHead() + "/api/friend/messagesend.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.message_text = message_text_;
			param.player_id_list = player_id_list_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 35;
		}

		~friendMessagePostRequest ()
		{
		}
		
		private class RequestParam
		{
			public string message_text;
			public List<uint> player_id_list;
		}
	}

	public class friendMessageRemoveRequest : RequestBase
	{
		private friendMessageRemoveRequest ()
		{
		}
		
		/// <summary>
		/// The parameter idList_ fills the field message_no_list, and that field name is the JSON
		/// key.
		/// </summary>
		public friendMessageRemoveRequest(List<long> idList_)
		{
			url = urlHead() + "/api/friend/messagedelete.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.message_no_list = idList_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 36;
		}

		~friendMessageRemoveRequest ()
		{
		}
		
		private class RequestParam
		{
			public List<long> message_no_list;
		}
	}

	public class friendPassiveListCheckRequest : RequestBase
	{
		private friendPassiveListCheckRequest ()
		{
		}
		
		/// <summary>
		/// Takes a DateTime but sends a string, because the body field is a string.
		/// </summary>
		public friendPassiveListCheckRequest(DateTime friend_request_passive_list_date_)
		{
			url = urlHead() + "/api/friend/requestpassiveread.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			// The conversion to a string is done by Util.datetimeToRequestString before
			// serialization, so the wire format of the date is set by that helper and not by
			// LitJson.
			param.friend_request_passive_list_date = Scenes.Common.Util.datetimeToRequestString (friend_request_passive_list_date_);
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 37;
		}

		~friendPassiveListCheckRequest ()
		{
		}
		
		private class RequestParam
		{
			public string friend_request_passive_list_date;
		}
	}

	public class friendListCheckRequest : RequestBase
	{
		private friendListCheckRequest ()
		{
		}
		
		public friendListCheckRequest(DateTime friend_list_date_)
		{
			url = urlHead() + "/api/friend/listread.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			// Same conversion as in friendPassiveListCheckRequest, for the friend list date.
			param.friend_list_date = Scenes.Common.Util.datetimeToRequestString (friend_list_date_);
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 38;
		}

		~friendListCheckRequest ()
		{
		}
		
		private class RequestParam
		{
			public string friend_list_date;
		}
	}

	public class friendMessageCheckRequest : RequestBase
	{
		private friendMessageCheckRequest ()
		{
		}
		
		/// <summary>
		/// Sends a single long message number under max_message_no.
		/// </summary>
		public friendMessageCheckRequest(long max_message_no_)
		{
			url = urlHead() + "/api/friend/messageread.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.max_message_no = max_message_no_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 39;
		}

		~friendMessageCheckRequest ()
		{
		}
		
		private class RequestParam
		{
			public long max_message_no;
		}
	}

	public class friendGoodRequest : RequestBase
	{
		private friendGoodRequest ()
		{
		}
		
		/// <summary>
		/// Same single player_id body as the other friend actions, with apiType 40.
		/// </summary>
		public friendGoodRequest(uint player_id_)
		{
			url = urlHead() + "/api/friend/good.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.player_id = player_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 40;
		}

		~friendGoodRequest ()
		{
		}
		
		private class RequestParam
		{
			public uint player_id;
		}
	}

	public class standingRankingRequest : RequestBase
	{
		private standingRankingRequest ()
		{
		}
		
		/// <summary>
		/// song_id_, difficulty_ and offset_ may be null and are passed through unchanged; limit_
		/// is a byte, so at most 255 can be asked for.
		/// </summary>
		public standingRankingRequest(uint ranking_type_
		                              , ushort? song_id_
		                              , byte? difficulty_
		                              , uint? offset_
		                              , byte limit_)
		{
			url = urlHead() + "/api/ranking/normal.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.ranking_type = ranking_type_;
			param.song_id = song_id_;
			param.difficulty = difficulty_;
			param.offset = offset_;
			param.limit = limit_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 41;
		}

		~standingRankingRequest ()
		{
		}
		
		private class RequestParam
		{
			public uint ranking_type;
			public ushort? song_id;
			public byte? difficulty;
			public uint? offset;
			public byte limit;
		}
	}

	public class eventRankingRequest : RequestBase
	{
		private eventRankingRequest ()
		{
		}
		
		/// <summary>
		/// Only offset_ is nullable here; event_type_, event_id_ and limit_ are always sent with a
		/// value.
		/// </summary>
		public eventRankingRequest(byte event_type_
		                           , ushort event_id_
		                           , uint? offset_
		                           , byte limit_)
		{
			url = urlHead() + "/api/ranking/event.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.event_type = event_type_;
			param.event_id = event_id_;
			param.offset = offset_;
			param.limit = limit_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 42;
		}

		~eventRankingRequest ()
		{
		}
		
		private class RequestParam
		{
			public byte event_type;
			public ushort event_id;
			public uint? offset;
			public byte limit;
		}
	}

	public class shopLpRecoveryRequest : RequestBase
	{
		private shopLpRecoveryRequest ()
		{
		}
		
		/// <summary>
		/// Sends one recovery type byte with apiType 43.
		/// </summary>
		public shopLpRecoveryRequest(byte recovery_type_)
		{
			url = urlHead() + "/api/shop/lp.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.recovery_type = recovery_type_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 43;
		}

		~shopLpRecoveryRequest ()
		{
		}
		
		private class RequestParam
		{
			public byte recovery_type;
		}
	}

	public class shopMemberAddRequest : RequestBase
	{
		/// <summary>
		/// Body-less with a public parameterless constructor, so it needs no input at all.
		/// </summary>
		public shopMemberAddRequest ()
		{
			url = urlHead() + "/api/shop/cardmax.json";
			accessType = 0;
			
			apiType = 44;
		}

		~shopMemberAddRequest ()
		{
		}
		
	}

	public class shopBuyCheckForIosRequest : RequestBase
	{
		private shopBuyCheckForIosRequest ()
		{
		}
		
		/// <summary>
		/// isIngame_ defaults to true, so callers that omit it get the in-game apiType.
		/// </summary>
		public shopBuyCheckForIosRequest(UInt16 product_id_, bool isIngame_ = true)
		{
			url = urlHead() + "/api/shop/ioscheck.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.product_id = product_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			// The flag selects the apiType: for example new shopBuyCheckForIosRequest(3) gives 45,
			// and new shopBuyCheckForIosRequest(3, false) gives 70; the url and body are the same
			// either way.
			apiType = (byte)(isIngame_ ? 45 : 70);
		}

		~shopBuyCheckForIosRequest ()
		{
		}
		
		private class RequestParam
		{
			public UInt16 product_id;
		}
	}

	public class shopBuyReceiptCheckForIosRequest : RequestBase
	{
		private shopBuyReceiptCheckForIosRequest ()
		{
		}
		
		/// <summary>
		/// The receipt string is sent as-is under the key receipt.
		/// </summary>
		public shopBuyReceiptCheckForIosRequest(string receipt_)
		{
			url = urlHead() + "/api/shop/iosverify.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.receipt = receipt_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			apiType = 46;
		}

		~shopBuyReceiptCheckForIosRequest ()
		{
		}
		
		private class RequestParam
		{
			public string receipt;
		}
	}

	public class shopBuyCheckForAndroidRequest : RequestBase
	{
		private shopBuyCheckForAndroidRequest ()
		{
		}
		
		/// <summary>
		/// Mirrors the iOS check at the android path, with the same default for isIngame_.
		/// </summary>
		public shopBuyCheckForAndroidRequest(UInt16 product_id_, bool isIngame_ = true)
		{
			url = urlHead() + "/api/shop/androidcheck.json";
			accessType = 0;
			
			RequestParam param = new RequestParam ();
			param.product_id = product_id_;
			
			bodyJson =  JsonMapper.ToJson (param);
			
			// Same selection as the iOS check with different numbers: true or omitted gives 47,
			// false gives 71.
			apiType = (byte)(isIngame_ ? 47 : 71);
		}

		~shopBuyCheckForAndroidRequest ()
		{
		}
		
		private class RequestParam
		{
			public UInt16 product_id;
		}
	}
}
