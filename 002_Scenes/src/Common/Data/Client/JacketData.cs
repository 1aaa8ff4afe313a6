/*
 * Display fields for one song entry; only clown carries any logic.
 */
using System;
using Common.Data.Server;

namespace Common.Data.Client
{
	public class JacketData
	{
		public string	songName;

		public string	unitName;

		public ushort	needLp;

		public byte		songType;

		public string	jacketName;

		public byte		diffculty;

		public byte		difficulty_detail;

		public bool		dailyFlg;

		public bool		newFlg;
		
		public bool		clearFlg;

		public bool		clown{
			get{
				// True only when all three ranks equal 4. A null rank compares unequal, so any
				// missing rank gives false.
				return ( maxScoreRank == 4 && maxComboRank == 4 && maxTotalRank == 4);
			}
		}
		
		public Nullable<byte>	maxScoreRank;

		public Nullable<byte>		maxComboRank;
		
		public Nullable<byte>		maxTotalRank;
		
		public ushort			songId;
		
		public uint		sort_no;
		
		public string	CueSheetName = null;
		
		public string	week_object;
		
		public string	hour_object;
		
		public DateTime	ed_date;
		
		public	bool		alreadyDownloaded = false;
		
		public bool		guerrillaFlg;//ゲリラ対象フラグ
		
		public bool		maniacClown;//マーニャッククラウン
	}
}
