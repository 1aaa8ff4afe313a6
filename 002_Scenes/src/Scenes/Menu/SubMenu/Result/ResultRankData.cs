

/*
 * Holds result data for four ranks, C, B, A and S: an int and a TotalRankData for each. The
 * constructor creates every TotalRankData, so none of the total properties starts null.
 * TotalRankData fields are read-only from outside and change only through set.
 */
namespace Scenes.Menu.SubMenu.Result
{
	// ランク
	public class ResultRankData
	{
		public ResultRankData()
		{
			this.totalC = new TotalRankData();
			this.totalB = new TotalRankData();
			this.totalA = new TotalRankData();
			this.totalS = new TotalRankData();
		}
		public int c{
			get;set;
		}
		public int b{
			get;set;
		}
		public int a{
			get;set;
		}
		public int s{
			get;set;
		}
		public TotalRankData totalC{
			get;set;
		}
		public TotalRankData totalB{
			get;set;
		}
		public TotalRankData totalA{
			get;set;
		}
		public TotalRankData totalS{
			get;set;
		}


		public class TotalRankData
		{
			uint _score;
			public uint score{
				get{
					return this._score;
				}
			}
			ushort _combo;
			public ushort combo{
				get{
					return this._combo;
				}
			}
			ushort _perfect;
			public ushort perfect{
				get{
					return this._perfect;
				}
			}
			/// <summary>
			/// リザルト計算データセット scoreとperfectは実数 combo >= 1
			/// </summary>
			public void set( uint? score_, ushort? combo_, ushort? perfect_ )
			{
				// Each argument must be non-null. Value on a null argument throws
				// InvalidOperationException at that step, and any fields assigned before it keep
				// their new values.
				this._score = score_.Value;
				this._combo = combo_.Value;
				this._perfect = perfect_.Value;
			}
		}
	}
}
