/*
 * Builds the election vote request. The constructor sets url to the election endpoint, serializes
 * the election id, choice id and vote count into bodyJson, and tags the request with
 * apiAccessType.electionVote.
 */
using UnityEngine;

namespace Common.Network.Request
{
	/// <summary>
	/// 選挙の投票を行うAPIのリクエストクラス
	/// </summary>
	public class eventElectionVoteRequest : RequestBase
	{
		public eventElectionVoteRequest(
			ushort election_id_,
			ushort choices_id_,
			int num_
		) : base()
		{
			//URL生成
			url = urlHead() + "/api/event/election.json";
			//アクセスタイプを設定
			accessType = (byte)0;

			//パラメータを設定する
			RequestParam param = new RequestParam();
			param.election_id = election_id_;
			param.choices_id = choices_id_;
			// num is a signed int passed through unchecked, so zero or negative counts reach the
			// server as given.
			param.num = num_;
			bodyJson = LitJson.JsonMapper.ToJson(param);

			//APIタイプを設定
			apiType = (byte)apiAccessType.electionVote;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~eventElectionVoteRequest()
		{
		}

		/// <summary>
		/// リクエストパラメータ
		/// </summary>
		private class RequestParam
		{
			public ushort election_id;
			public ushort choices_id;
			public int num;
		}
	}

}
