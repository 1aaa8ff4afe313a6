/*
 * Keeps a table of text strings keyed by numeric ID, parsed from a binary string database, and
 * serves them through the singleton returned by GetInstance. Start, resourceSet and
 * appInResourceSet raise the static-group flag and hand the bytes to setFile. Because the flag is
 * up, setFile runs loadStatic, which reads the category table and loads every category marked
 * static; the flag is then lowered. Later, LoadCategory and LoadCategoryResource queue a category
 * number and call setFile again, which now runs loadDynamic and reuses the offsets recorded by the
 * static pass. getString finds the category whose ID range covers the ID, then binary-searches its
 * strings; a miss returns an "LSE Error: <id>" text.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PrideRia
{
	public class StringManager : MonoBehaviour
	{
		// メンバ変数
		private const int U16_STRING_BUF_SIZE	= 1024;
		private const int U8_STRING_BUF_SIZE	= 32;

		/// <summary>
		/// Shared by all instances and overwritten by setErrorString on every miss, so an error
		/// string returned earlier and the current one both reflect the latest failed ID.
		/// </summary>
		private static string	ERROR_STRING;
		
		/// <summary>
		/// Holds the buffer setFile is parsing; releaseData nulls it only when m_bLoad is true.
		/// </summary>
		private byte[]		m_cBinaryBuf;
		/// <summary>
		/// When true, setFile parses a whole database with loadStatic; when false, it loads only
		/// the queued categories with loadDynamic.
		/// </summary>
		private bool		m_bStaticGroup;
		/// <summary>
		/// Loaded categories, kept ordered by ID range by the insertion step in loadCategory;
		/// getString and isCategory scan it linearly.
		/// </summary>
		private List<StCategory>	m_pCategoryList;
		/// <summary>
		/// One entry per category in the file, indexed by category number, holding the data offset
		/// and static flag; only loadStatic fills it, and clear and loadCategory index into it.
		/// </summary>
		private List<StCategoryHeader>	m_stCategoryHeaderArray;
		/// <summary>
		/// Category numbers queued by addCategory, each at most once, consumed and emptied by
		/// loadDynamic.
		/// </summary>
		private List<int>	m_sRequestList;
		private bool		m_bLoad;
		/// <summary>
		/// Guards loadSyncStaticGroup so the static flag is raised only once per initialization.
		/// </summary>
		private bool		m_bLoadStatic;
		private	int			m_categoryMax;

		public bool IsAvailable
		{
			get;
			private set;
		}
		
		/// <summary>
		/// 初期化用の文字列データベース。
		/// </summary>
		public TextAsset StringDatabaseForInit;

		/// <summary>
		/// リソースファイルより読み込まれた文字列データベース。
		/// </summary>
		public byte[] StringDatabaseForResource;

		private	static StringManager m_instance = null;

		public static StringManager GetInstance() { return m_instance; }


		private void Awake()
		{
			// Only the first instance becomes the singleton; a later one keeps running, but
			// GetInstance never returns it.
			Sys.Assert( m_instance == null, "StringManager.Awake(), m_instance != null" );
			if( null == m_instance )
			{
				m_instance = this;
			}

			// 使用不可状態化
			this.IsAvailable = false;
		}


		private void Start()
		{
			// 値を初期化
			m_bStaticGroup				= false;
			m_bLoadStatic				= false;
			m_bLoad						= false;
			m_categoryMax				= 0;
			// The lists exist only from here on, so LoadCategory called before Start hits a null
			// list in addCategory.
			m_sRequestList				= new System.Collections.Generic.List<int>();
			m_pCategoryList				= new System.Collections.Generic.List<StCategory>();
			m_stCategoryHeaderArray		= new System.Collections.Generic.List<StCategoryHeader>();
			
			// 同期ロード開始
			// -----------------------------------------
			this.loadSyncStaticGroup();

			// 生のデータベースをセット
			// -----------------------------------------
			Sys.Assert( this.StringDatabaseForInit != null, "StringManagerの文字列データベースが未設定です。" );
			// The static flag is up at this point, so setFile takes the loadStatic path; lowering
			// it on the next line sends later setFile calls to loadDynamic.
			this.setFile( this.StringDatabaseForInit.bytes, this.StringDatabaseForInit.bytes.Length );

			this.setStaticGroup( false );
			this.StringDatabaseForInit = null;
			this.StringDatabaseForResource = null;

			// 使用可能状態化
			this.IsAvailable = true;
		}


		private void OnDestroy()
		{
			// After release the lists are null: getString would throw while scanning them, and
			// IsExistCategory returns false.
			this.release();

			// 使用不可状態化
			this.IsAvailable = false;

			StringManager.m_instance = null;
		}


		/// <summary>
		/// 辞書に新しい文字列一式を追加読み込みする。
		/// </summary>
		public void LoadCategory( int category, TextAsset stringDatabase )
		{
			// Queues the number, then parses the asset with loadDynamic, reading the category at
			// the offset the static pass recorded; a category already loaded is skipped.
			this.addCategory( category );
			this.setFile( stringDatabase.bytes, stringDatabase.bytes.Length );
		}


		/// <summary>
		/// 辞書から指定カテゴリの動的読み込みの文字列一式を削除する。
		/// </summary>
		public void ClearCategoryAt( int category )
		{
			this.clear( category );
		}


		/// <summary>
		/// 辞書から動的読み込みの文字列一式を削除し、空にする。
		/// </summary>
		public void ClearCategoryAll()
		{
			this.clear();
		}


		public void release()
		{
			if ( m_pCategoryList != null ) m_pCategoryList.Clear();
			if ( m_sRequestList != null ) m_sRequestList.Clear();
			if ( m_stCategoryHeaderArray != null ) m_stCategoryHeaderArray.Clear();

			m_pCategoryList				= null;
			m_sRequestList				= null;
			m_stCategoryHeaderArray		= null;
			this.StringDatabaseForInit = null;
			this.StringDatabaseForResource = null;
		}


		private void addCategory( int _enCategory )
		{
			Sys.Assert( m_sRequestList != null, "StringManagerに文字列データベースが設定されていません" );

			// The linear check keeps each category number queued at most once.
			foreach( int en in m_sRequestList )
			{
				if ( en == _enCategory ) return;
			}
			
			m_sRequestList.Add( _enCategory );
		}


		private void loadSyncStaticGroup()
		{
			if ( !m_bLoadStatic )
			{
				m_bLoadStatic = true;
				this.setStaticGroup( true );
			}
		}
	
		private void loadStatic( byte[] pData, int uDataSize )
		{
			// Null or empty data leaves headers and categories untouched.
			if(pData == null || uDataSize <= 0)
			{
				return;
			}
			DataReader pReader = new DataReader( pData, uDataSize );

			string str = string.Empty;
			uint uSize = 0;
			int i;
			int iSize = 0;
			
			// ファイル情報を取得
			// ファイルタグ
			// -------------------------------
			uSize = 4;
			// Skips the file tag. getString reads uSize UTF-16 code units, so this consumes 8
			// bytes, and the returned text is discarded.
			pReader.getString( str, uSize );

			// バージョン
			// -------------------------------
			iSize = pReader.get32();
			
			// m_categoryMaxを取得
			// -------------------------------
			iSize = pReader.get32();

			// The category count sizes both the header list and the table of size/flag pairs that
			// follows.
			m_categoryMax = iSize;

			// 新規作成
			// -------------------------------
			for( i=0; i<iSize; ++i )
			{
				StCategoryHeader	header = new StCategoryHeader();
				m_stCategoryHeaderArray.Add( header );
			}
			uint uAddress = pReader.getAddress();

			// Each table entry is two 32-bit values (8 bytes), so category data begins right after
			// the table; for example, with 3 categories and the reader at offset 16 (tag 8,
			// version 4, count 4), data starts at 16 + 24 = 40.
			uAddress += (uint)( this.m_categoryMax * 2 * 4 );

			StCategoryHeader	pHeader = null;
			for( int j=0; j<this.m_categoryMax; ++j )
			{
				pHeader = this.m_stCategoryHeaderArray[j];
				uSize = pReader.getU32();
				iSize = pReader.get32();
				// A nonzero second value marks the category as static: it is loaded now and clear
				// never removes it.
				pHeader.set( uAddress, iSize != 0 );
				// Offsets are cumulative; continuing the example, sizes 100 and 60 give offsets 40
				// and 140, and a third category starts at 200.
				uAddress += uSize;
			}

			for( int k=0; k<this.m_categoryMax; ++k )
			{
				pHeader = this.m_stCategoryHeaderArray[k];
				// Only static categories load here; the rest wait for LoadCategory.
				if( pHeader.isStatic() == false )
				{
					continue;
				}
				// 文字列を取得
				// -------------------------------
				loadCategory( k, pReader );
			}

			pReader = null;
		}

		private void loadCategory( int enCategory,DataReader pReader )
		{
			if ( pReader == null ) return;

			int iSize = 0;

			// カテゴリヘッダテーブルの先頭アドレス位置にシーク
			// -------------------------------
			StCategoryHeader pHeader = null;
			pHeader = this.m_stCategoryHeaderArray[ enCategory ];
			// Seeks to the offset recorded by loadStatic, so the reader's buffer must share the
			// layout of the database parsed then.
			pReader.setAddress( pHeader.getAddress() );

			// カテゴリを操作
			// -------------------------------
			StCategory	pCategory = new StCategory( enCategory );

			// カテゴリのstartIDを取得
			// -------------------------------
			iSize = pReader.get32();
			pCategory.setStartID( iSize );

			// カテゴリのendIDを取得
			// -------------------------------
			iSize = pReader.get32();
			pCategory.setEndID( iSize );

			// カテゴリのcountを取得
			// -------------------------------
			iSize = pReader.get32();
			// setCount also creates that many empty StString slots, which the loop below fills in
			// file order.
			pCategory.setCount( iSize );

			// カテゴリに属する文字列を取得
			// -------------------------------
			uint uiSize = 0;
			StString	pString = null;
			// Each record is a u32 string ID, a u32 length in UTF-16 units, then the text; a
			// length of 1024 or more makes getString return null, and null is stored as the text.
			for( int l=0; l<pCategory.getCount(); ++l )
			{
				pString = pCategory.getString( l );

				uiSize = pReader.getU32();
				pString.setID( uiSize );

				uiSize = pReader.getU32();
				string str = string.Empty;
				str = pReader.getString( str, uiSize );
				pString.setString( str );
			}


			StCategory pCategory2 = null;
			int i=0;
			// Inserts before the first loaded category whose start ID exceeds this one's end ID,
			// keeping the list ordered by range. For example, with 100–199 and 300–399 loaded, a
			// new 200–299 goes to index 1; if no later range exists, it is appended.
			foreach( StCategory category in m_pCategoryList )
			{
				pCategory2 = category;
				if ( pCategory.getEndID() < pCategory2.getStartID() )
				{
					m_pCategoryList.Insert( i, pCategory );
					return;
				}
				++i;
			}

			m_pCategoryList.Add( pCategory );
		}

		private void loadDynamic( byte[] pData, int uDataSize )
		{
			// Nothing happens with no requests queued; with no data, the queue is kept for a later
			// call.
			if ( pData == null || uDataSize <= 0 || m_sRequestList.Count == 0 )
			{
				return;
			}

			DataReader	pReader = new DataReader( pData, uDataSize );

			// Sorted so categories load in ascending number order; loadCategory places each by ID
			// range regardless.
			m_sRequestList.Sort();

			foreach( int en in m_sRequestList )
			{
				if ( this.isCategory(en) )
				{
					// 既に存在している場合は何もしない
				}
				else
				{
					this.loadCategory( en, pReader );
				}
			}
			// The whole queue is dropped after one pass, including numbers that were already
			// loaded.
			m_sRequestList.Clear();
			pReader = null;
		}


		/// <summary>
		/// Which loader runs depends only on the static flag at the time of the call.
		/// </summary>
		private void setFile( byte[] buf , int size )
		{
			// ファイルバッファを先頭から解析
			// -------------------------------
			m_cBinaryBuf = buf;

			// static か nonstatic によって呼び出すメソッドを振り分ける
			if( this.isStaticGroup() == true )
			{
				loadStatic( m_cBinaryBuf, size );
			}
			else
			{
				loadDynamic( m_cBinaryBuf, size );
			}

			// 解放(不要になったら必ず解放する)
			// -------------------------------
			releaseData();
		}


		private void clear()
		{
			// Headers are looked up by category number, so the static pass must have filled them;
			// --i re-checks the element that shifted into the removed slot.
			for( int i=0; i<m_pCategoryList.Count; ++i )
			{
				if( m_stCategoryHeaderArray[m_pCategoryList[i].getID()].isStatic() == false )
				{
					m_pCategoryList.RemoveAt( i );
					--i;
				}
			}
		}


		private void clear( int enCategory )
		{
			// カテゴリのチェック
			// -------------------------------
			if( m_stCategoryHeaderArray[ enCategory ].isStatic() == true )
			{ return; }	// 既にstaticならないよ

			// 動的に取得した情報を削除
			// -------------------------------
			for( int i=0; i<m_pCategoryList.Count; ++i )
			{
				if( m_pCategoryList[i].getID() == enCategory )
				{
					m_pCategoryList.RemoveAt( i );
					return;
				}
			}
		}


		private bool isCategory( int enCategory )
		{
			StCategory pCategory = null;
			foreach( StCategory category in m_pCategoryList )
			{
				pCategory = category;
				if( pCategory.getID() == enCategory )
				{
					return true;
				}
			}
			return false;
		}


		public string getString( uint enStr )
		{
			// カテゴリを検索
			// -------------------------------
			StCategory pCategory = null;
			int		enCategory	 = -1;	// 無効値
			foreach( StCategory category in m_pCategoryList )
			{
				// category list search
				pCategory = category;
				// The first category whose inclusive range covers the ID wins; the int bounds and
				// uint ID are both widened to long for the comparison.
				if( ( pCategory.getStartID() <= enStr ) && ( enStr <= pCategory.getEndID() ) )
				{
					// requested
					enCategory = pCategory.getID();
					break;
				}
			}

			// カテゴリが見つからなかった場合警告
			if ( enCategory < 0 )
			{
				setErrorString( enStr );
				return ERROR_STRING;
			}

			int		uLeft	   = 0;
			// A count of 0 gives uRight = -1, so the loop is skipped and the check after it
			// reports the miss.
			int		uRight	   = ( pCategory.getCount() - 1 );
			
			int		uCmp	   = 0;
			int		uCenter	   = 0;
			
			StString   pString   = null;


			// 文字列を検索
			// -------------------------------
			while ( uRight - uLeft > 0 )
			{
				// Binary search over string IDs, which must be ascending within the category as
				// stored in the file. For example, searching IDs 10, 20, 30 for 30: center 1 holds
				// 20 < 30, so left becomes 2, the loop stops with left = right = 2, and the final
				// check matches.
				uCenter = uLeft + uRight;
				
				uCenter = uCenter/2;

				pString = pCategory.getString( uCenter );
				uCmp = (int)pString.getID() - (int)enStr;
				// 比較の結果、equalの場合は終了
				if( uCmp == 0 )
				{
					return pString.getStringConst();
				}
				// 比較の結果、左側が前ならば左側をずらし、右側が前ならば右側をずらす。
				if( uCmp < 0 )
				{
					uLeft = uCenter + 1;
				}
				else
				{
					uRight = uCenter - 1;
				}
			}

			// 存在していない
			if( uRight - uLeft < 0 || pCategory.getString( uLeft ).getID() != enStr )
			{
				// Reached when the bounds crossed (right below left) or the one remaining index
				// holds a different ID.
				setErrorString( enStr );
				return ERROR_STRING;
			}

			// 文字列を返す
			// -------------------------------
			return pCategory.getString( uLeft ).getStringConst();
		}


		public bool IsExistCategory( uint enStr )
		{
			// カテゴリのチェック
			// -------------------------------
			StCategory pCategory = null;
			int		enCategory	 = -1;	// 無効値

			// Only tests whether a loaded category's range covers the ID, not whether that string
			// exists, so getString can still miss.
			if ( m_pCategoryList == null )
			{
				return false;
			}

			foreach( StCategory category in m_pCategoryList )
			{
				pCategory = category;
				if( ( pCategory.getStartID() <= enStr ) && ( enStr <= pCategory.getEndID() ) )
				{
					// requested
					enCategory = pCategory.getID();
					break;
				}
			}

			// カテゴリが見つからなかった場合警告
			if ( enCategory < 0 )
			{
				return false;
			}

			return true;
		}
		
		
		// 解放
		private void releaseData()
		{
			if( m_bLoad == true )
			{
				m_cBinaryBuf = null;
				m_bLoad						= false;
			}
		}


		private void setErrorString( uint enStr )
		{
			// The message embeds the requested ID, for example "LSE Error: 42".
			string strID = "LSE Error: " + enStr;
			
			ERROR_STRING = strID;
		}


		// リソースの文字列データベースで設定
		public void resourceSet(byte[] resourceBin_)
		{
			// 値を初期化
			m_bStaticGroup				= false;
			m_bLoadStatic				= false;
			m_bLoad						= false;
			m_categoryMax				= 0;
			// Rebuilds all state as Start does, but from the given bytes; previously loaded
			// categories and headers are discarded, and StringDatabaseForResource keeps a
			// reference to the bytes afterwards.
			m_sRequestList				= new System.Collections.Generic.List<int>();
			m_pCategoryList				= new System.Collections.Generic.List<StCategory>();
			m_stCategoryHeaderArray		= new System.Collections.Generic.List<StCategoryHeader>();
			
			// リソースファイルより、文字列データベースを取得する。
			this.StringDatabaseForResource = resourceBin_;
			
			// 同期ロード開始
			// -----------------------------------------
			this.loadSyncStaticGroup();
			
			// 文字列データベースをセット
			this.setFile( resourceBin_, resourceBin_.Length );
			
			// Static破棄
			this.setStaticGroup( false );
			
			// 使用可能状態化
			this.IsAvailable = true;
		}


		// アプリ内リソースを使用して同期設定
		public void appInResourceSet()
		{
			// 値を初期化
			m_bStaticGroup				= false;
			m_bLoadStatic				= false;
			m_bLoad						= false;
			m_categoryMax				= 0;
			// Same as resourceSet, but reads StringDatabaseForInit, which must still be assigned;
			// Start sets it to null after its own load.
			m_sRequestList				= new System.Collections.Generic.List<int>();
			m_pCategoryList				= new System.Collections.Generic.List<StCategory>();
			m_stCategoryHeaderArray		= new System.Collections.Generic.List<StCategoryHeader>();
			
			// 同期ロード開始
			// -----------------------------------------
			this.loadSyncStaticGroup();

			// 生のデータベースをセット
			// -----------------------------------------
			this.setFile( this.StringDatabaseForInit.bytes, this.StringDatabaseForInit.bytes.Length );

			this.setStaticGroup( false );

			// 使用可能状態化
			this.IsAvailable = true;
		}


		/// <summary>
		/// 辞書に新しい文字列一式を追加読み込みする。
		/// </summary>
		public void LoadCategoryResource( int category, byte[] stringDatabase )
		{
			// Byte-array counterpart of LoadCategory, with the same reliance on offsets from the
			// static pass.
			this.addCategory( category );
			this.setFile( stringDatabase, stringDatabase.Length );
		}


		public void setStaticGroup( bool _set )
		{
			m_bStaticGroup = _set;
		}
		
		public bool isStaticGroup()
		{
			bool arg = true;
			return m_bStaticGroup == arg;
		}

		// クラス群
		// 文字列
		class StString
		{
			uint		m_enStr;		  // ID
			string		m_str;			// 文字列
			
			public StString()
			{
				this.setID(0);
				m_str							= string.Empty;
			}

			// -------------------------------
			public void setID( uint enStr ) {	m_enStr = enStr; }
			public uint	getID() {				return m_enStr; }

			public string getString() { return m_str; }
			public string getStringConst() { return m_str; }
			public void setString( string str ) { m_str = str; }
		}

		// カテゴリ
		class StCategory
		{
			int		m_enCategory;	// カテゴリ名(int)
			
			/// <summary>
			/// Inclusive ID range used by getString's category lookup and by loadCategory's
			/// ordering.
			/// </summary>
			int		m_uStartID;
			int		m_uEndID;
			int		m_uCount;
			List<StString>	m_stStringArray;


			public StCategory( int enCategory )
			{
				m_enCategory = enCategory;
				m_uStartID = 0;
				m_uEndID = 0;
				m_uCount = 0;
				m_stStringArray = new System.Collections.Generic.List<StString>();
			}

			// -------------------------------
			public void setStartID( int uID ) { m_uStartID = uID; }
			public void setEndID( int uID ) { m_uEndID = uID; }
			/// <summary>
			/// Appends slots rather than replacing them; loadCategory calls it once on each new
			/// category.
			/// </summary>
			public void setCount( int uCount )
			{
				m_uCount = uCount;
				for( int i=0; i<uCount; ++i )
				{
					StString	pString = new StString();
					m_stStringArray.Add( pString );
				}
			}
			
			// -------------------------------
			public int getID() { return m_enCategory; }
			public int getStartID() { return m_uStartID; }
			public int getEndID() { return m_uEndID; }
			public int getCount() { return m_uCount; }
			public StString getString( int uIndex )
			{
				StString pString = m_stStringArray[uIndex];
				return pString;
			}
			public StString getStringConst( int uIndex )
			{
				return m_stStringArray[uIndex];
			}
		}

		// カテゴリヘッダー
		// クラス
		class StCategoryHeader
		{
			bool		m_bStatic;	// staticにするかどうか
			/// <summary>
			/// Byte offset of the category's data within the database buffer.
			/// </summary>
			uint		m_uAddress;	// アドレス
			
			// -------------------------------
			// セットアドレス
			public StCategoryHeader()
			{
				this.set( 0, false );
			}
			// -------------------------------
			public void set( uint uAddress, bool bStatic )
			{
				m_uAddress	= uAddress;
				m_bStatic	= bStatic;
			}
			// -------------------------------
			public uint getAddress()
			{
				return m_uAddress;
			}
			public bool isStatic()
			{
				return m_bStatic;
			}
		}

		/// <summary>
		/// Cursor-based little-endian reader over a byte array; each successful read advances
		/// m_uAddress by the bytes consumed.
		/// </summary>
		class DataReader
		{
			byte[]	m_uBuf;
			int		m_uBufSize;
			uint		m_uAddress;
		
			ushort[] m_ushortStringArray;

			// 初期化
			public DataReader( byte[] uBuf, int uBufSize, uint uAddress = 0 )
			{
				m_ushortStringArray = new ushort[U16_STRING_BUF_SIZE];
				this.setData( uBuf, uBufSize, uAddress );
			}

			// -------------------------------
			// データを登録
			public void setData( byte[] uBuf, int uBufSize, uint uAddress = 0 )
			{
				// リセット
				m_uBuf						= uBuf;
				m_uBufSize					= uBufSize;
				m_uAddress					= uAddress;
			}

			// --------- 上級データ取得メソッド ---------
			// カーソルの取得
			public uint getAddress()				{ return m_uAddress;		}
			public void	setAddress( uint uAddress )	{ m_uAddress = uAddress;	}

			// --------- データ取得メソッド ---------
			// sbyteを取得
			public sbyte get8()
			{
				sbyte c = (sbyte) this.getByte( 1 );
				return ( c );
			}

			// shortを取得
			public short get16()
			{
				short s = (short) this.getByte( 2 );
				return ( s );
			}

			// intを取得
			public int get32()
			{
				int  i = this.getByte( 4 );
				return ( i );
			}

			// byteを取得
			public byte getU8()
			{
				byte c = (byte) this.getUByte( 1 );
				return ( c );
			}

			// ushortを取得
			public ushort getU16()
			{
				ushort s = (ushort) this.getUByte( 2 );
				return ( s );
			}

			// uintを取得
			public uint getU32()
			{
				uint  i = this.getUByte( 4 );
				return ( i );
			}

			// サイズ指定格納形式文字列を取得
			public string getString( string pStr, uint uSize )
			{
				// Returns null for a null prefix or a size of 1024 or more. Otherwise it reads
				// uSize 16-bit units, converts each one on its own from UTF-16 to UTF-8, and
				// appends the decoded text to pStr.
				if ( pStr == null || uSize >= U16_STRING_BUF_SIZE ) return null;
				
				string str = string.Empty;
				
				// 初期化
				for ( int i=0; i<m_ushortStringArray.Length; ++i )
				{
					m_ushortStringArray[i] = 0;
				}
				
				// サイズ指定格納形式文字列を取得
				for ( uint j=0; j<uSize; ++j )
				{
					ushort usCode = this.getU16();
					System.Text.Encoding utf16 = System.Text.Encoding.GetEncoding("utf-16");
					System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
					byte[] utf16Bytes = System.BitConverter.GetBytes(usCode);
					byte[] utf8Bytes = System.Text.Encoding.Convert(utf16, utf8, utf16Bytes);
					str += System.Text.Encoding.UTF8.GetString(utf8Bytes);
				}

				pStr += str;

				return pStr;
			}

			// --------- 内部メソッド ---------
			// データを取得
			// 戻値int
			private int getByte( int uSize )
			{
				int uData = 0;
				// At or past the end, a read returns 0 without moving. A read that would overrun
				// moves the cursor to the end and returns 0, so later reads also yield 0.
				if ( m_uAddress >= m_uBufSize ) return uData;
				if ( m_uAddress + uSize > m_uBufSize )
				{
					m_uAddress = (uint) m_uBufSize;
					return uData;
				}
				switch( uSize )
				{
				case 1:
					uData = (int)( m_uBuf[ m_uAddress ] );
					break;
				case 2:
					// Little-endian: bytes 0x34, 0x12 give 0x1234.
					uData = ((int)( m_uBuf[ m_uAddress + 1 ] << 8 ) & 0x0000ff00) + ((int)( m_uBuf[ m_uAddress ] ) & 0x000000ff);
					break;
				case 4:
					uData = (int)( ( ( m_uBuf[ m_uAddress + 3 ] << 24 ) & 0xff000000 ) + ( ( m_uBuf[ m_uAddress + 2 ] << 16 ) & 0x00ff0000 ) + ( ( m_uBuf[ m_uAddress + 1 ] << 8 ) & 0x0000ff00 ) + ( m_uBuf[ m_uAddress ] & 0x000000ff ) );
					break;
				// Sizes other than 1, 2 and 4 return 0 and leave the cursor in place.
				default:
					return uData;
				}
				m_uAddress					+= (uint)uSize;
				return uData;
			}

			// データを取得
			// 戻値uint
			private uint getUByte( int uSize )
			{
				// Same bounds handling and byte order as getByte, with an unsigned result.
				uint uData = 0;
				if ( m_uAddress >= m_uBufSize ) return uData;
				if ( m_uAddress + uSize > m_uBufSize )
				{
					m_uAddress = (uint) m_uBufSize;
					return uData;
				}
				switch( uSize )
				{
				case 1:
					uData = (uint)( m_uBuf[ m_uAddress ] );
					break;
				case 2:
					uData = ((uint)( m_uBuf[ m_uAddress + 1 ] << 8 ) & 0x0000ff00) + ((uint)( m_uBuf[ m_uAddress ] ) & 0x000000ff);
					break;
				case 4:
					uData = (uint)( ( ( m_uBuf[ m_uAddress + 3 ] << 24 ) & 0xff000000 ) + ( ( m_uBuf[ m_uAddress + 2 ] << 16 ) & 0x00ff0000 ) + ( ( m_uBuf[ m_uAddress + 1 ] << 8 ) & 0x0000ff00 ) + ( m_uBuf[ m_uAddress ] & 0x000000ff ) );
					break;
				default:
					return uData;
				}
				m_uAddress					+= (uint)uSize;
				return uData;
			}
		}
	}
}
