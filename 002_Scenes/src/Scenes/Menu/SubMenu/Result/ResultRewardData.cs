

/*
 * Holds one reward entry for each of the ranks C, B, A and S, each created empty in the
 * constructor. An entry's fields are filled only through set, except isGet, which can also be
 * written directly.
 */
namespace Scenes.Menu.SubMenu.Result
{
	// 報酬
	public class ResultRewardData
	{
		public ResultRewardData()
		{
			this.c = new ReusltRewardStruct();
			this.b = new ReusltRewardStruct();
			this.a = new ReusltRewardStruct();
			this.s = new ReusltRewardStruct();
		}
		public ReusltRewardStruct c{
			get;set;
		}
		public ReusltRewardStruct b{
			get;set;
		}
		public ReusltRewardStruct a{
			get;set;
		}
		public ReusltRewardStruct s{
			get;set;
		}



		public class ReusltRewardStruct
		{
			byte _type;
			public byte type{ get{ return this._type; } }
			ushort _cardId;
			public ushort cardId{ get{ return this._cardId; } }
			uint _num;
			public uint num{ get{ return this._num; } }
			byte _iconId;
			public byte iconId{ get{ return this._iconId; } }
			byte _iconVId;
			public byte iconVId{ get{ return this._iconVId; } }

			bool _isGet;
			/// <summary>
			/// 報酬ステータスセット true = GET ...点いてる false = NONE
			/// </summary>
			public bool isGet
			{
				get{
					return this._isGet;
				}
				set{
					this._isGet = value;
				}
			}
			string _iconName;
			public string iconName{ get{ return this._iconName; } }

			public void set( byte? type_ = null, ushort? cardId_ = null, uint? num_ = null, byte? iconId_ = null, byte? iconVId_ = null, bool get_ = false )
			{
				// A null type_ returns before anything is written, so the entry keeps all its
				// previous values.
				if( type_ == null ) return;
				this._type = type_.Value;
				// A missing cardId_ becomes 0 instead of throwing. A null num_, iconId_ or
				// iconVId_ still throws InvalidOperationException after type and cardId are
				// stored.
				this._cardId = ( cardId_ == null ) ? (ushort)0 : cardId_.Value;	// 0 はROOT_CARD なのでカードなし対応
				this._num = num_.Value;
				this._iconId = iconId_.Value;
				this._iconVId = iconVId_.Value;
				// get_ defaults to false, so a call that omits it clears an isGet that was true.
				this._isGet = get_;
			}
		}
	}
}
