/*
 * Sends the chosen support card to the server and records the result, and defines plain data
 * holders for the member screen's other kinds of submissions. RatorSubmitSupportSetting is a
 * coroutine: it shows the connecting indicator, issues the request, yields kWait while the network
 * is busy, then hides the indicator and yields the final result. The nested classes only carry
 * values for each kind of submission.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using Scenes.Common;

namespace Scenes.Menu.SubMenu.Member
{
	public partial class Member : SubMenuCommon
	{
		private partial class MemberSubmitServer : Scenes.Common.ServerConnectingBase
		{
			/// <summary>
			/// サポート対象を決めるサーバアクセス.
			/// </summary>
			private IEnumerator<response> RatorSubmitSupportSetting( )
			{
				// The indicator stays on for the whole request and is turned off just before the
				// final result is yielded.
				LoadingCtlManager.connectingDraw( true );
				// The result starts as failure, and only the success callback changes it, so an
				// error path ends with a failure result.
				response ret = response.kFaild;

				global::Common.Network.Request.supportSettingRequest req = new global::Common.Network.Request.supportSettingRequest( support.cardNo );
				Action<global::Common.Data.Server.Common.StatusInfoData> act = delegate( global::Common.Data.Server.Common.StatusInfoData success_ )
				{
					// The new support card number from the response is written into the cached
					// user status, which the confirmation window reads the next time it opens.
					DataManager.userStatus.support_card_no = success_.support_card_no;
					ret = response.kSuccess;
				};
				NetworkManager.supportSettingAccess( req, act, RequestErrorHandleAction, null );

				// Callers receive kWait on each step until the network reports it is idle, and the
				// last value they receive is ret.
				while( NetworkManager.isNetworkActive( ) )
				{
					yield return response.kWait;
				}
				act = null;

				LoadingCtlManager.connectingDraw( false );
				yield return ret;
			}


			/// <summary>
			/// MemberSubmitServer take-in-class.
			/// </summary>
			public class MemberSubmitServerLessonClass
			{
				public long? cardNo { get; set; }
				public List<long?> targetList { get; set; }
				public int growthType { get; set; }
				public int expRate { get; set; }

				/// <summary>
				/// Only targetList is cleared here, and the scalar properties keep their values.
				/// </summary>
				public void dispose( )
				{
					targetList = null;
				}
			}

			public class MemberSubmitServerChangeClass
			{
				public ulong baseCard { get; set; }
				public ulong materialCard { get; set; }
				public long? afterCard { get; set; }
				public ushort awakeCardId { get; set; }
				public bool isNew { get; set; }
			}

			public class MemberSubmitServerGraduateClass
			{
				public List<long?> graduateList { get; set; }
				public uint totalCoin { get; set; }
				public uint totalBadge { get; set; }
			}

			public class MemberSubmitServerAlbumClass
			{
				public ushort rewardId { get; set; }
			}

			public class MemberSubmitServerSupportSettingClass
			{
				public long cardNo { get; set; }
			}

		}
	}
}
