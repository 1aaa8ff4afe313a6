/*
 * Fills in the overlay parts of one card icon. set binds the overlay object and the icon and must
 * come first. It hides every child unless asked not to and resets the widget colors. Each display
 * method writes one child part and turns it on through Active. Only select, badge and selectNumber
 * can also turn their part off. The numeric displays share a single value label through TypeValue,
 * so the last call decides its text and color. mask switches the same color containers to index 1.
 */
using System;
using static LSE;
using Scenes.Menu;
using UnityEngine;

namespace Scenes.Common
{
	/// <summary>
	/// card情報操作クラス
	/// </summary>
	public class CardInfoClass : SubMenuCommon
	{
		#region 定数
		/// <summary>
		/// Color indexes for the shared value label's UILabelColorContainer. ApllyReset also uses
		/// Default (0) and Wild (1) as the widget color index for the normal and masked states.
		/// </summary>
		protected const byte _kApplyTypeDefault = 0;
		protected const byte _kApplyTypeWild	= 1;
		protected const byte _kApplyTypePop		= 2;
		protected const byte _kApplyTypeCool	= 3;
		protected const byte _kApplyTypeHp		= 4;
		protected const byte _kApplyTypeHeart	= 5;
		#endregion
		
		#region メンバ変数
		protected GameObject			_obj;			//操作用オブジェクト
		protected GameObject			_icon;			//アイコン

		#endregion

		#region オブジェクト初期化
		/// <summary>
		/// With active_ false, every direct child of obj_ is hidden, so only parts shown by later
		/// display calls appear.
		/// </summary>
		public void set(GameObject obj_, GameObject icon_, Boolean active_ = false)
		{
			_obj = obj_;
			//不要なものを非表示化しておく
			if( active_ == false ) {
				for( int i = 0, max = _obj.transform.childCount; i < max; i++) {	
					_obj.transform.GetChild(i).gameObject.SetActive(false);
				}
			}

			_icon = icon_;
			ApllyReset( true );
		}
		#endregion
		#region 無効化
		//Card情報を未取得にする
		public void mask()
		{
			ApllyReset( false );
		}
		#endregion

		#region 表示
		#region レベル表示
		public void level( ushort val_ )
		{
			TypeValue( _kLblLevel + Util.padUShort2Str(val_, 1), _kApplyTypeDefault);
		}
		#endregion

		#region rank表示
		/// <summary>
		/// Shows LvMark01 to LvMark08 for each i up to val_. For example, val_ 3 shows the first
		/// three and hides the other five; values of 8 or more show all eight. The grid is then
		/// repositioned for val_ items.
		/// </summary>
		public void rankMark( int val_ )
		{					
			for(int i = 1; i <= 8; i++) {	
				Util.getChild(_obj, "Ctrl_RarityMark/LvMark" + Util.padInt2Str(i, 2)).SetActive((i <= val_));
			}
			
			ManualGrid grid = Util.getComponentToObject<ManualGrid>(Util.getChild(_obj, _kCardInfoRarityMark));
			grid.init();
			grid.reposition(val_);
			
			Active( _kCardInfoRarityMark );
		}
		#endregion

		#region 選択中表示
		public void select( Boolean val_ = true )
		{
			Active( _kCardInfoSelect, val_ );
		}
		#endregion
	
		#region 限界突破表示
		/// <summary>
		/// Only val_ 1 shows the part. Any other value leaves the part as it is rather than hiding
		/// it.
		/// </summary>
		public void maxChange(byte type_, byte val_)
		{
			if(val_ == 1) {				
				Util.getChildComp<UISprite>(_obj, "Ctrl_ChangeMax/Icon").spriteName = "CardIcon_ChangeMaxIcon_" + Util.padByte2Str(type_, 1);
				Active( _kCardInfoChangeMax );
			}
		}
		#endregion

		#region 親愛度表示
		public void intimacy(byte type_, ushort cardId_, ushort val_)
		{
			// Looks up the card master by its id string and shows the max-affection icon once val_
			// reaches intimacy_max.
			if(DataManager.lowFrequencyData.m_card[Util.padUShort2Str(cardId_, 1)].intimacy_max <= val_) {
				Util.getChildComp<UISprite>(_obj, "Ctrl_LoveMax/Icon").spriteName = "CardIcon_LoveMaxIcon_" + Util.padByte2Str(type_, 1);
				Active( _kCardInfoLoveMax );
			}
		}
		#endregion

		#region レアリティ表示
		public void rarity(byte element_, byte val_)
		{
			// The sprite name is the rarity digits followed by the element digits.
			Util.getChildComp<UISprite>(_obj, "Ctrl_RarityIcon/RarityIcon").spriteName = Util.replaceMulti("CardIcon_Ra_{0}{1}", new string[]{ Util.padByte2Str(val_, 1), Util.padByte2Str(element_, 1) });
			Active( _kCardInfoRarityIcon );
		}
		#endregion

		#region ATTR表示
		public void type(byte val_)
		{
			Util.getChildComp<UISprite>(_obj, "Ctrl_Type/TypeIcon").spriteName = "CardIcon_Type_" + Util.padByte2Str(val_, 1);
			Active( _kCardInfoType );
		}
		#endregion

		#region ワイルドオーラ表示
		/// <summary>
		/// Like level, pop, cool, hp, intimacyValue and albumNo, this overwrites the one shared
		/// value label. Only the color index differs between them.
		/// </summary>
		public void wild(uint val_)
		{
			TypeValue(Util.padUint2Str(val_, 1), _kApplyTypeWild);
		}
		#endregion

		#region ポップセンス表示
		public void pop(uint val_)
		{
			TypeValue(Util.padUint2Str(val_, 1), _kApplyTypePop);
		}
		#endregion

		#region クールビューティ表示
		public void cool(uint val_)
		{
			TypeValue(Util.padUint2Str(val_, 1), _kApplyTypeCool);
		}
		#endregion
		
		//HP表示
		public virtual void hp(uint val_)
		{
			TypeValue(Util.padUint2Str(val_, 1), _kApplyTypeHp);
		}
		
		#region skill表示
		public void skill(byte level_, ushort? val_)
		{
			// A null id becomes 0. A category of 0 leaves the skill part untouched.
			int type = SkillDataManager.getInstance().getCagetoryID((int)(val_.HasValue ? val_ : 0));
			if (type != 0) {
				Util.getChildComp<UISprite>(_obj, "Ctrl_Skill/SkillIcon").spriteName = "CardIcon_Skill_" + Util.padInt2Str(type, 1);
				Util.setUILabelTextFromString(_obj, "Ctrl_Skill/Label_SkillValue", Util.padByte2Str(level_, 1));
				Active( _kCardInfoSkill );
			}
		}
		#endregion

		#region intimacyValue表示
		public void intimacyValue(ushort val_)
		{
			TypeValue(Util.padUShort2Str(val_, 1), _kApplyTypeHeart);
		}
		#endregion

		#region ロック表示
		public void favo(byte val_)
		{
			if( val_ == 1 ) {
				Active( _kCardInfoLock );
			}
		}
		#endregion

		#region new表示
		public void newGet(Boolean val_)
		{
			if( val_ ) {
				Active( _kCardInfoNew );
				
				Util.playAnimation( Util.getChildComp<Animator>(_obj, "Ctrl_New/New"), Util.AnimationKey.kOn );

			}
		}
		#endregion
		
		#region tour表示
		public void tour()
		{
			Active( _kCardInfoTour );
		}
		#endregion
		
		#region badge表示
		public void badge( uint val_ )
		{
			// A zero count hides the badge; any other count writes the number and shows it.
			bool flag = val_ != 0;
			if( flag ) {
				Util.setUILabelTextFromString(_obj, "Ctrl_Badge/Label_Badge", Util.padUint2Str(val_, 1));
			}
			Active( _kCardInfoBadge, flag );
		}
		#endregion
		
		#region selectNumber変換
		public void selectNumber( bool active, int val_ )
		{
			if( active ) {
				Util.getChildComp<UILabel>(_obj, "Ctrl_SelectIcon/Label").text = Util.padInt2Str(val_, 1);
			}
			Util.getChild(_obj, _kCardInfoSelectIcon).SetActive(active);	
		}
		#endregion
		
		#region albumNo表示
		public void albumNo( ushort val_ )
		{
			TypeValue("No." + Util.padUShort2Str(val_, 4), _kApplyTypeDefault);
		}
		#endregion
		
		#region support表示
		public void support( bool val_ )
		{
			if( val_ ) {
				Active( _kCardInfoSupport );
			}
		}
		#endregion
		
		#region tapPoint表示
		public void tapPoint( byte type_, ushort id_, ushort cardId_ )
		{
			// A boost of 0 shows nothing. Only type 3 gets a format string (the percent one);
			// every other type passes an empty format to replaceMulti.
			int val = Util.getEventBoostValue(type_, id_, cardId_);
			if (val != 0) {
				string str = string.Empty;	
				switch (type_) {
				case 3:
					str = StringIchuManager.getString(enStr.System_Percent_Value);
					break;
				default:
					break;
				}
				
				var obj = Util.getChild( _obj, "Ctrl_TapPt/LabelS_TapPt" );
				// The LabelAttachString component is removed from the label before its text is set
				// here.
				UnityEngine.Object.Destroy(obj.GetComponent<PrideRia.LabelAttachString>());
				Util.setUILabelTextFromString(_obj, "Ctrl_TapPt/LabelS_TapPt", Util.replaceMulti(str, new string[]{ Util.padInt2Str(val, 1) }));
				Active( _kCardInfoTapPt );			
			}
		}
		#endregion
		#endregion
		
		/// <summary>
		/// Writes the text and its color index to the single shared value label and shows that
		/// label.
		/// </summary>
		protected void TypeValue( string txt_, byte type_)
		{
			GameObject o = Util.getChild(_obj, "Ctrl_ValueLabel/LabelS_Value");
			o.GetComponent<UILabel>().text = txt_;
			o.GetComponent<PrideRia.UILabelColorContainer>().ApplyColorIndex = type_;
			
			Active( _kCardInfoValueLabel );
		}
		
		protected void Active( string key_, bool val_ = true )
		{
			Util.getChild(_obj, key_).SetActive(val_);
		}

		/// <summary>
		/// true (from set) applies index 0, and false (from mask) applies index 1. The index goes
		/// to the four overlay parts' color containers and to the icon's.
		/// </summary>
		protected void ApllyReset( bool ret_ )
		{
			var type = ret_ == true ? _kApplyTypeDefault : _kApplyTypeWild;
			//かている状態
			Util.getChildComp<PrideRia.WidgetColorContainerMaster>(_obj, "Ctrl_LoveMax/Icon").ApplyColorIndex = type;
			Util.getChildComp<PrideRia.WidgetColorContainerMaster>(_obj, "Ctrl_ChangeMax/Icon").ApplyColorIndex = type;
			Util.getChildComp<PrideRia.WidgetColorContainerMaster>(_obj, "Ctrl_SdChrLE/Base").ApplyColorIndex = type;
			Util.getChildComp<PrideRia.WidgetColorContainerMaster>(_obj, "Ctrl_SdChrGR/Base").ApplyColorIndex = type;
			_icon.GetComponent<PrideRia.WidgetColorContainerMaster>().ApplyColorIndex = type;
		}
	}
}
