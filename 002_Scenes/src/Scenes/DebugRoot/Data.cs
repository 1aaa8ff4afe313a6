/*
 * Plain data holders for the debug screen: id-and-name records for songs, difficulties and stages,
 * a character record whose display name is looked up by a computed string id, and a cyclic cursor
 * over a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Scenes.Common;

namespace Scenes.DebugRoot {
	public class idData {
		public idData( int id_, string name_ ) {
			id = id_;
			name = name_;
		}
		
		public int id {
			get; set;
		}
		
		public string name {
			get; set;
		}
	}
	
	/// <summary>
	/// The song name comes from StringIchuManager.getString, with the id cast to uint.
	/// </summary>
	public class songData : idData {
		public songData( int entryId_, int expartId_, int id_, string score_, string expartScore_, string dance_ ) : 
			base( id_, StringIchuManager.getString( (uint)id_ ) ) {
			normalEntryId = entryId_;
			expartEntryId = expartId_;
			scoreFileName = score_;
			expartScoreFileName = expartScore_;
			danceFileName = dance_;
		}
		
		public string scoreFileName {
			get; set;
		}
		
		public string expartScoreFileName {
			get; set;
		}
		
		public string danceFileName {
			get; set;
		}
		
		public int normalEntryId {
			get; set;
		}
		
		public int expartEntryId {
			get; set;
		}
	}
	
	public class diffData : idData {
		public diffData( int id_, string name_ ) :
			base( id_, name_ ) {
		}
	}
	
	public class stageData : idData {
		public stageData( int id_, string name_ ) : 
			base( id_, name_ ) {
		}
	}
	
	/// <summary>
	/// A cursor that wraps both ways: next on the last item goes to 0, back at 0 goes to the last
	/// item. On an empty list getData throws, because the index is then 0 or -1.
	/// </summary>
	public class listData<T> {
		private int _index;
		private List<T> _idData;
		
		public listData( List<T> data_ ) {
			_idData = data_;
			_index = 0;
		}
		
		public void back() {
			_index --;
			
			if ( _index < 0 ) {
				_index = _idData.Count - 1;
			}
		}
		
		public void next() {
			_index ++;
			
			if ( _index >= _idData.Count ) {
				_index = 0;
			}
		}
		
		public T getData() {
			return _idData[_index];
		}
	}
	
	public class charaData {
		public uint _charaNameID;
		public uint _charaID;

		public string _name;
	
		public charaData( uint charaID_ ) {
			_charaID = charaID_;
			// Example: charaID 3 gives 1000001 + 3000 = 1003001.
			_charaNameID = (uint)(1000001 + _charaID*1000);
			
			// An id of 0 gets the dash placeholder name and is changed to 1, while _charaNameID
			// keeps the value computed from 0.
			if ( _charaID != 0 ) {
				_name = StringIchuManager.getString( _charaNameID );
			}
			else {
				_charaID = 1;
				_name = "―――";
			}
		}
	}
}
