/*
 * Computes experience thresholds for ranks above 999. For a given rank and total experience, it
 * also works out the current and next thresholds, the experience still missing and the progress
 * fraction toward the next rank. The gap between ranks grows by a step that itself rises by a
 * fixed amount each rank.
 */
using UnityEngine;
using PrideRia;

namespace Scenes.Common {
	public class ExpLimitOverManager {
		//=========================================================================
		public long next { get; private set; }
		public long diff { get; private set; }
		public float fill { get; private set; }
		public long current { get; private set; }
		//=========================================================================
		//const
		public const ushort kLimitRank = 9999;//ランクの上限
		const long _kLimitStartExp = 208099729;//上限オーバーの切り替わりEXP
		const ushort _kLimitStartRank = 999;//上限オーバーの切り替わりランク
		const long _kLimitBasePlusExp = 660300;//上限オーバーの切り替わりEXPをもとにした成長値
		const int _kLimitBaseDiff = 3850;//ランクが１上がる毎の成長値に上昇する値
		//=========================================================================
		public static ushort kDefaultLimitRank {
			get { return _kLimitStartRank; }
		}
		//=========================================================================
		public ExpLimitOverManager(){
		}
		public ExpLimitOverManager(ushort rank_, long totalExp_){
			update(rank_, totalExp_);
		}
		//=========================================================================
		public long getRankExp(int rank_)
		{
			// Rank 999 gives 208099729. Rank 1000 adds 660300 to give 208760029, and rank 1001
			// adds 664150 to give 209424179, so each step is 3850 larger than the last.
			long linear = _kLimitBasePlusExp * (rank_ - _kLimitStartRank);
			int num = rank_ - (_kLimitStartRank + 1);
			long getExpForLevel = (num * (1 + num)) / 2;
			return _kLimitStartExp + (linear + (_kLimitBaseDiff * getExpForLevel));
		}
		public void update(ushort rank_, long totalExp_){
			next = getRankExp(rank_+1);
			current = getRankExp(rank_);
			long diffTotal = next - current;
			long totalExp = totalExp_ - current;
			diff = next - totalExp_;
			// For rank 1000 and a total of 209000000: diffTotal is 664150, progress is 239971,
			// diff is 424179 and fill is about 0.361.
			fill = (float)((double)totalExp / (double)diffTotal);
		}
		//=========================================================================
	}
}
