/*
 * Turns the body of each server reply into a typed object and hands it to the caller's callback.
 * Almost every handler reads the text of a UnityEngine.WWW (two take a plain string), deserializes
 * it with LitJson's JsonMapper into the matching server data class, and calls success_ with the
 * result. Handlers for replies with no payload skip parsing and call success_ straight away. Every
 * handler returns true whatever happens, so the return value carries no outcome. Only
 * shopInfoResponse calls failed_; elsewhere a body that JsonMapper cannot parse surfaces as its
 * exception, thrown before success_ runs.
 */
using System;
using LitJson;
using Common.Data.Server;
using Common.Data.Server.Common;
using Ionic.Zlib;

namespace Common.Network.Response
{
    /// <summary>
    /// Holds no fields, so each handler depends only on its arguments and calls can come in any
    /// order; the one exception is shopInfoResponse, which also writes into DataManager.
    /// </summary>
    public class NetworkResponse
    {
        /// <summary>
        /// The body comes from responseData_.text and is parsed whole as StaticInfoData. failed_ is
        /// accepted to keep the common signature but is not called, and this holds for every
        /// handler except shopInfoResponse.
        /// </summary>
        public static bool staticConfigResponse(UnityEngine.WWW responseData_,
            Action<StaticInfoData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<StaticInfoData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// The string is passed on unparsed, with isGzip unchanged, so the callback decides how to
        /// read it; for example, lowInfoResponse(s, cb, true) ends in cb(s, true).
        /// </summary>
        public static bool lowInfoResponse(string responseData_,
          Action<string, bool> success_, bool isGzip=false, Action<int> failed_ = null)
        {
            success_(responseData_, isGzip);
            return true;
        }
        /// <summary>
        /// Has the same string-plus-flag shape as lowInfoResponse but parses the string as
        /// BasicInfoData first. The flag plays no part in parsing here and is only forwarded.
        /// </summary>
        public static bool baseInfoResponse(string responseData_,
            Action<BasicInfoData, bool> success_,bool isGzip=false, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<BasicInfoData>(responseData_);
            success_(responseData, isGzip);
            return true;
        }
        /// <summary>
        /// Follows the usual pattern: parse the WWW text into HighFrequencyData, then pass the
        /// object to success_ on the same call stack.
        /// </summary>
        public static bool highInfoResponse(UnityEngine.WWW responseData_,
            Action<HighFrequencyData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<HighFrequencyData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool friendInfoResponse(UnityEngine.WWW responseData_,
            Action<FriendInfoData> success_, Action<int> failed_ = null)
        {
            // The raw body is logged before parsing, so the text is recorded even when JsonMapper
            // throws on it.
            PrideRia.Sys.Log("data:" + responseData_.text);
            var responseData = JsonMapper.ToObject<FriendInfoData>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// Logs first and then parses, in the same order as friendInfoResponse, but the target type
        /// is FriendInfoLightData.
        /// </summary>
        public static bool friendInfoLightResponse(UnityEngine.WWW responseData_,
            Action<FriendInfoLightData> success_, Action<int> failed_ = null)
        {
            PrideRia.Sys.Log("data:" + responseData_.text);
            var responseData = JsonMapper.ToObject<FriendInfoLightData>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// The reply body is never read. success_ fires as soon as the handler runs, so nothing in
        /// the reply reaches the caller.
        /// </summary>
        public static bool playerEntryResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        /// <summary>
        /// Like playerEntryResponse, this only acknowledges the call. Any content the server sends
        /// back is dropped.
        /// </summary>
        public static bool ngWordCheckResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }

        /// <summary>
        /// Ignores the body; reaching this handler is itself treated as success.
        /// </summary>
        public static bool cardEntryResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        /// <summary>
        /// The body is parsed into TutorialUpdateData before success_ runs, so a malformed body
        /// stops the callback from being reached.
        /// </summary>
        public static bool tutorialResponse(UnityEngine.WWW responseData_,
            Action<TutorialUpdateData> success_, Action<int> failed_ = null)
        {
            var _responseData = JsonMapper.ToObject<TutorialUpdateData>(responseData_.text);
            success_(_responseData);
            return true;
        }

        /// <summary>
        /// Acknowledge-only, with no parsing, so the caller learns nothing beyond the fact that the
        /// handler was called.
        /// </summary>
        public static bool playerNameResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        /// <summary>
        /// Another acknowledge-only handler; responseData_ is accepted but left unused.
        /// </summary>
        public static bool profileResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        /// <summary>
        /// Parses the reply as TakeOverPasswordData and returns that object to the caller.
        /// </summary>
        public static bool passwordIssueResponse(UnityEngine.WWW responseData_,
            Action<TakeOverPasswordData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<TakeOverPasswordData>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// Acknowledge-only: whatever the server returns, success_ runs with no arguments.
        /// </summary>
        public static bool passwordInputResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }

        /// <summary>
        /// The whole body must deserialize into PresentBoxInfoResponseData; otherwise JsonMapper
        /// throws and success_ never runs.
        /// </summary>
        public static bool boxInfoResponse(UnityEngine.WWW responseData_,
            Action<PresentBoxInfoResponseData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<PresentBoxInfoResponseData>(responseData_.text);

            success_(responseData);
            return true;
        }
        /// <summary>
        /// The reply to getting a present is parsed as GetPresentData.
        /// </summary>
        public static bool presentBoxGetResponse(UnityEngine.WWW responseData_,
            Action<GetPresentData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<GetPresentData>(responseData_.text);

            success_(responseData);
            return true;
        }

        /// <summary>
        /// The scout reply is parsed as ScoutResultData and delivered unchanged.
        /// </summary>
        public static bool scoutResultResponse(UnityEngine.WWW responseData_,
            Action<ScoutResultData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<ScoutResultData>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// The target type here is stepupResultData, written with a lower-case first letter.
        /// </summary>
        public static bool stepupResultResponse(UnityEngine.WWW responseData_,
            Action<stepupResultData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<stepupResultData>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// The three in-game start and support handlers that follow each map the body onto their
        /// own data class with no extra checks.
        /// </summary>
        public static bool inGameSupportResponse(UnityEngine.WWW responseData_,
            Action<InGameSupportData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<InGameSupportData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool inGameStartResponse(UnityEngine.WWW responseData_,
            Action<InGameStartData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<InGameStartData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool inGameStartUseLpResponse(UnityEngine.WWW responseData_,
            Action<InGameStartUseLpData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<InGameStartUseLpData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// This is the only handler that edits the text before parsing. It renames one key so that
        /// InGameResultData meets it under a different name.
        /// </summary>
        public static bool inGameResultResponse(UnityEngine.WWW responseData_,
            Action<InGameResultData> success_, Action<int> failed_ = null)
        {
            //一旦イベントストーリーのところを抜く
            int _idx = responseData_.text.IndexOf("u_story_episode");

            // Starts from the untouched body, so a reply without the key is parsed exactly as
            // received.
            string _cutted = responseData_.text;
            // IndexOf gives -1 when the key is absent, which skips the rewrite. When the key
            // appears more than once, only the first occurrence is changed.
            if (_idx >= 0)
            {
                // Keeps everything before the match. The next line appends the new key and then
                // the text after the original 15 characters.
                _cutted = responseData_.text.Substring(0, _idx);

                // For example, {"x":1,"u_story_episode":[]} becomes
                // {"x":1,"u_story_episode_dummy":[]}. A longer name that starts the same way is
                // rewritten too: u_story_episode_id becomes u_story_episode_dummy_id.
                _cutted = _cutted + "u_story_episode_dummy" + responseData_.text.Substring(_idx + "u_story_episode".Length);
            }

            // The rewritten string is what gets parsed, so the original text is never read into
            // InGameResultData.
            var responsett = JsonMapper.ToObject<InGameResultData>(_cutted);
            success_(responsett);
            return true;
        }
        /// <summary>
        /// Parses the continue reply as InGameContinueData, with no rewriting.
        /// </summary>
        public static bool inGameContinueResponse(UnityEngine.WWW responseData_,
            Action<InGameContinueData> success_, Action<int> failed_ = null)
        {
            var responsetBBB = JsonMapper.ToObject<InGameContinueData>(responseData_.text);
            success_(responsetBBB);
            return true;
        }
        /// <summary>
        /// The main, love and event story result handlers that follow each parse into their own
        /// result type and otherwise behave the same way.
        /// </summary>
        public static bool mainStoryResultResponse(UnityEngine.WWW responseData_,
            Action<MainStoryResultData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<MainStoryResultData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool loveStoryResultResponse(UnityEngine.WWW responseData_,
          Action<LoveStoryResultData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<LoveStoryResultData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool eventStoryResultResponse(UnityEngine.WWW responseData_,
            Action<EventStoryResultData> success_, Action<int> failed_ = null)
        {
            var responeDDD = JsonMapper.ToObject<EventStoryResultData>(responseData_.text);
            success_(responeDDD);
            return true;
        }

        /// <summary>
        /// The card handlers from here to cardAlbumRewardResponse share the usual pattern; only the
        /// favourite update skips parsing.
        /// </summary>
        public static bool cardUnitOrganizationResponse(UnityEngine.WWW responseData_,
          Action<CardUnitOrganizationData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<CardUnitOrganizationData>(responseData_.text);
            success_(responseData);
            return true;
        }

        public static bool cardGrowthResponse(UnityEngine.WWW responseData_,
          Action<CardGrowthData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<CardGrowthData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool cardAwakeResponse(UnityEngine.WWW responseData_,
            Action<CardAwakeData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<CardAwakeData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// The buy handler parses the body as CardSaleData.
        /// </summary>
        public static bool cardBuyResponse(UnityEngine.WWW responseData_,
            Action<CardSaleData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<CardSaleData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// Acknowledge-only: the result of a favourite update is not read back.
        /// </summary>
        public static bool cardFavoriteUpdateResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool cardAlbumRewardResponse(UnityEngine.WWW responseData_,
            Action<CardAlbumRewardData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<CardAlbumRewardData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// Search results are parsed into FriendSearchData. The friend handlers after it, up to
        /// friendGoodResponse, carry no payload.
        /// </summary>
        public static bool friendSearchResponse(UnityEngine.WWW responseData_,
            Action<FriendSearchData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<FriendSearchData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// The friend request, cancel, OK, NG, remove, message and check handlers that follow all
        /// ignore the body and call success_ with no arguments.
        /// </summary>
        public static bool friendRequestResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }

        public static bool friendRequestCancelResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool friendOkResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool friendNgResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool friendRemoveResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool friendMessagePostResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }

        public static bool friendMessageRemoveResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool friendPassiveListCheckResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool friendListCheckResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool friendMessageCheckResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }

        /// <summary>
        /// This is the only friend action after the search that returns data, parsed as
        /// FriendGoodData.
        /// </summary>
        public static bool friendGoodResponse(UnityEngine.WWW responseData_,
            Action<FriendGoodData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<FriendGoodData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// The two ranking handlers parse into StandingRankingData and EventRankingData
        /// respectively.
        /// </summary>
        public static bool standingRankingResponse(UnityEngine.WWW responseData_,
            Action<StandingRankingData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<StandingRankingData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool eventRankingResponse(UnityEngine.WWW responseData_,
            Action<EventRankingData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventRankingData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// The two shop handlers that follow parse into ShopLpRecoveryData and ShopMemberAddData.
        /// </summary>
        public static bool shopLpRecoveryResponse(UnityEngine.WWW responseData_,
            Action<ShopLpRecoveryData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<ShopLpRecoveryData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool shopMemberAddResponse(UnityEngine.WWW responseData_,
            Action<ShopMemberAddData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<ShopMemberAddData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// On iOS the purchase check carries no payload, while the receipt check below parses
        /// IosVerifyData.
        /// </summary>
        public static bool shopBuyCheckForIosResponse(UnityEngine.WWW responseData_,
            Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool shopBuyReceiptCheckForIosResponse(UnityEngine.WWW responseData_,
            Action<IosVerifyData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<IosVerifyData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// Both Android purchase handlers return data, parsed as AndroidCheckData here and as
        /// AndroidVerifyData below.
        /// </summary>
        public static bool shopBuyCheckForAndroidResponse(UnityEngine.WWW responseData_,
           Action<AndroidCheckData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<AndroidCheckData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool shopBuyForAndroidResponse(UnityEngine.WWW responseData_,
             Action<AndroidVerifyData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<AndroidVerifyData>(responseData_.text);
            success_(responseData);
            return true;
        }


        /// <summary>
        /// The event handlers from here on parse into their named event types with no validation
        /// beyond what JsonMapper does.
        /// </summary>
        public static bool signEventResponse(UnityEngine.WWW responseData_,
            Action<EventSignData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventSignData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool jackEventDataResponse(UnityEngine.WWW responseData_,
           Action<EventJackData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventJackData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// The help handler is acknowledge-only, unlike the jack event data handler above it.
        /// </summary>
        public static bool jackEventHelpResponse(UnityEngine.WWW responseData_,
           Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        public static bool eventRankingBorderResponse(UnityEngine.WWW responseData_,
           Action<EventRankingBorderData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventRankingBorderData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool tourInfoResponse(UnityEngine.WWW responseData_,
          Action<EventTourData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventTourData>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// Acknowledge-only: the body is ignored.
        /// </summary>
        public static bool tourStartResponse(UnityEngine.WWW responseData_,
             Action success_, Action<int> failed_ = null)
        {
            success_();
            return true;
        }
        /// <summary>
        /// The delete reply is parsed as CardUnitLockData, not as a tour type.
        /// </summary>
        public static bool tourDeleteResponse(UnityEngine.WWW responseData_,
             Action<CardUnitLockData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<CardUnitLockData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// Deserializes straight into the nested EventTourData.EventDiscData type, so the reply
        /// body is that object itself and not a wrapper around it.
        /// </summary>
        public static bool tourHpRecoveryResponse(UnityEngine.WWW responseData_,
             Action<EventTourData.EventDiscData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventTourData.EventDiscData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool eventGfBoostResponse(UnityEngine.WWW responseData_,
            Action<EventGfBoostData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventGfBoostData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool serialUrlSchemeResponse(UnityEngine.WWW responseData_,
            Action<SerialUrlSchemeData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<SerialUrlSchemeData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool titleInfoResponse(UnityEngine.WWW responseData_,
             Action<TitleInfoData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<TitleInfoData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// The question and answer handlers parse into EventCollaboSengokuQestionData and
        /// EventCollaboSengokuAnswerData.
        /// </summary>
        public static bool eventCollaboSengokuQuestionResponse(UnityEngine.WWW responseData_,
            Action<EventCollaboSengokuQestionData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventCollaboSengokuQestionData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool eventCollaboSengokuAnswerResponse(UnityEngine.WWW responseData_,
            Action<EventCollaboSengokuAnswerData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventCollaboSengokuAnswerData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// This is the only handler that validates its data and can call failed_. Both failure
        /// branches invoke failed_ directly, so callers of this handler have to supply it.
        /// </summary>
        public static bool shopInfoResponse(UnityEngine.WWW responseData_,
             Action<ShopInfoData> success_, Action<int> failed_ = null)
        {var responseData = JsonMapper.ToObject<ShopInfoData>(responseData_.text);
        // The log comes after parsing, so a body that JsonMapper rejects is never logged here,
        // unlike in the friend info handlers.
        PrideRia.Sys.Log("shop:" + responseData_.text);
        // A reply is accepted only when master and its m_product list are present and the list has
        // at least one entry. A null master, a null list or an empty list all lead to
        // failed_(459).
        if (responseData.master != null && responseData.master.m_product != null && responseData.master.m_product.Count > 0)
        {
            // Even with products present, success_ runs only if DataManager.updateShopInfo returns
            // a positive value; a result of zero or less also reports 459.
            if (Scenes.Common.DataManager.updateShopInfo(responseData) > 0)
            {
                success_(responseData);
            }
            else {
                failed_(459);
            }
        }
        else
        {
            // This branch passes the same code as the update failure, so the caller cannot tell
            // the two cases apart by the code.
            failed_(459);
        }
        // Returns true on both the success and the failure paths; the outcome reaches the caller
        // only through the callbacks.
        return true;
    }
        public static bool eventElectionVoteResponse(UnityEngine.WWW responseData_,
            Action<EventElectionTicketData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventElectionTicketData>(responseData_.text);
            success_(responseData);
            return true;
        }
        public static bool storyEventOpenResponse(UnityEngine.WWW responseData_,
            Action<StoryEventOpenData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<StoryEventOpenData>(responseData_.text);
            success_(responseData);
            return true;
        }
        /// <summary>
        /// The support setting reply is parsed as StatusInfoData.
        /// </summary>
        public static bool supportSettingResponse(UnityEngine.WWW responseData_,
             Action<StatusInfoData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<StatusInfoData>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// Parses into NominateScoutResultData, a type separate from the plain scout result.
        /// </summary>
        public static bool nominateScoutResultResponse(UnityEngine.WWW responseData_,
            Action<NominateScoutResultData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<NominateScoutResultData>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// Fetching the full bingo state gives EventBingoData. The additional, reset and step-up
        /// handlers below each return one card as EventBingoCardDataSingle.
        /// </summary>
        public static bool eventBingoGetDataResponse(UnityEngine.WWW responseData_,
            Action<EventBingoData> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventBingoData>(responseData_.text);
            success_(responseData);
            return true;
        }

        public static bool eventBingoAdditionalResponse(UnityEngine.WWW responseData_,
            Action<EventBingoCardDataSingle> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventBingoCardDataSingle>(responseData_.text);
            success_(responseData);
            return true;
        }

        public static bool eventBingoResetResponse(UnityEngine.WWW responseData_,
            Action<EventBingoCardDataSingle> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventBingoCardDataSingle>(responseData_.text);
            success_(responseData);
            return true;
        }

        public static bool eventBingoStepUpResponse(UnityEngine.WWW responseData_,
            Action<EventBingoCardDataSingle> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventBingoCardDataSingle>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// The failure parameter here is spelled faild_; as in most handlers it is not called.
        /// </summary>
        public static bool eventBingoExchangeResponse(UnityEngine.WWW responseData_,
            Action<EventBingoExchange> success_, Action<int> faild_ = null)
        {
            var responseData = JsonMapper.ToObject<EventBingoExchange>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// Parses the level-up reply as EventJackLevelUp.
        /// </summary>
        public static bool eventJackLevelUpResponse(UnityEngine.WWW responseData_,
            Action<EventJackLevelUp> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<EventJackLevelUp>(responseData_.text);
            success_(responseData);
            return true;
        }

        /// <summary>
        /// The parameter is spelled responsData_, but the handling is the same: parse the body into
        /// ShopSelectiveGiftExchange and pass it to success_.
        /// </summary>
        public static bool shopSelectiveGiftExchangeResponse(UnityEngine.WWW responsData_,
            Action<ShopSelectiveGiftExchange> success_, Action<int> failed_ = null)
        {
            var responseData = JsonMapper.ToObject<ShopSelectiveGiftExchange>(responsData_.text);
            success_(responseData);
            return true;
        }

    }
}
