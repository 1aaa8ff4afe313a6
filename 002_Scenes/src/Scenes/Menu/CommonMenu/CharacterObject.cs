/*
 * Wraps the character block of the common menu. The constructor binds the Ctrl_Chr button, two
 * character textures and a face sprite by absolute scene path, and forwards clicks to a
 * replaceable clickAction. loadingCharacterSync swaps the art for a card through
 * ResourceManager.loadAsync callbacks. The callback that sets the face atlas also records
 * currentCardId and calls faceChange, which builds the face sprite name from that id, so later
 * faceChange calls switch expressions on the current atlas.
 */
namespace Scenes.Menu.CommonMenu
{
	using System;
	using System.Collections.Generic;
	using Scenes.Common;
	using PrideRia;

	// --------------------------------------------------------
	// 右上キャラブロック
	// --------------------------------------------------------
	public class CharacterObject : MenuGameObject
	{
		//--------------------
		// プロパティ
		//--------------------
		/// <summary>
		/// クリックされた時に動かすAction
		/// </summary>
		/// <value>The click action.</value>
		public System.Action clickAction { get; set; }

		/// <summary>
		/// クリックされたオブジェクト
		/// </summary>
		/// <value>The _tap.</value>
		private Ctrl_Chr _tap { get; set; }


		/// <summary>
		/// Card whose art is shown: 0 from construction until a load callback stores a new id.
		/// faceChange reads it to pick the atlas prefix.
		/// </summary>
		public ushort currentCardId{ get; set; }

		/// <summary>
		/// キャラ画像テクスチャを直接指定
		/// </summary>
		public UITexture _chrImage;

		/// <summary>
		/// キャラ画像テクスチャを直接指定(シャドウ)
		/// </summary>
		public UITexture _chrShadowImage;

		/// <summary>
		/// キャラ画像スプライトを直接指定
		/// </summary>
		public UISprite _chrSprite;

		//--------------------
		// コンストラクタ
		//--------------------
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="CharacterObject"/> class.
		/// </summary>
		/// <param name="findPath_">Find path_.</param>
		/// <param name="anmNames_">Anm names.</param>
		public CharacterObject(string findPath_, List<string> anmNames_) : base(findPath_, anmNames_)
		{
			this.clickAction = null;

			//--------------------
			// クリックハンドリング
			//--------------------
			this._tap = UnityEngine.GameObject.Find(@"MenuCmn/" + MenuCmnConst.kAnchorTop + @"/MenuCmn_Chr01/Ctrl_Chr")
							.GetComponent<Ctrl_Chr>();

			// The wrapper reads clickAction at click time, so it can be assigned or replaced after
			// construction; while it is null a click does nothing.
			this._tap.buttonIs(@"Character").button.clickAction(() =>
			{
				if (this.clickAction != null)
				{
					this.clickAction();
				}
			});

			// These lookups need the MenuCmn hierarchy to be present and active when the object is
			// built, because GameObject.Find only returns active objects already in the scene.
			this._chrImage = UnityEngine.GameObject.Find(@"MenuCmn/" + MenuCmnConst.kAnchorTop + @"/MenuCmn_Chr01/Ctrl_Chr/Img_Chr")
							.GetComponent<UITexture>();

			this._chrShadowImage = UnityEngine.GameObject.Find(@"MenuCmn/" + MenuCmnConst.kAnchorTop + @"/MenuCmn_Chr01/Ctrl_Chr/Img_ChrShadow")
							.GetComponent<UITexture>();

			this._chrSprite = UnityEngine.GameObject.Find(@"MenuCmn/" + MenuCmnConst.kAnchorTop + @"/MenuCmn_Chr01/Ctrl_Chr/Img_Chr_Face")
							.GetComponent<UISprite>();

			this.currentCardId = 0;
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="CharacterObject"/> class.
		/// </summary>
		~CharacterObject()
		{
			this._tap = null;
			this.currentCardId = 0;
			this._chrImage = null;
			this._chrShadowImage = null;
			this._chrSprite = null;

			this.clickAction = null;
		}

		/// <summary>
		/// 非同期でのキャラクター画像差し替え
		/// </summary>
		public void loadingCharacterSync(ushort cardId_)
		{
			string spriteName = DataManager.cardIdToCutInImgFileName(cardId_);
			string atlasName = DataManager.cardIdToCutInFaceAtlasFileName(cardId_);

			// The try covers only the calls that start the loads; an exception from them surfaces
			// as ErrorObject 3005.
			try
			{
				ResourceManager.loadAsync(spriteName, (bundle_) =>
				{
					this._chrImage.mainTexture = bundle_.LoadAsset(spriteName, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
				});
				ResourceManager.loadAsync(spriteName, (bundle_) =>
				{
					this._chrShadowImage.mainTexture = bundle_.LoadAsset(spriteName, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
				});
				ResourceManager.loadAsync(spriteName, (bundle_) =>
				{
					this._chrSprite.atlas = (bundle_.LoadAsset(atlasName, typeof(UnityEngine.GameObject)) as UnityEngine.GameObject).GetComponent<UIAtlas>();
					// currentCardId is stored before faceChange so the new sprite name uses the
					// new card's atlas prefix; every swap resets the face to expression 1.
					this.currentCardId = cardId_;

					// 変更したら表情も更新
					faceChange(1);
				});
			}

			catch (Exception)
			{
				// キャラクター画像ファイルが存在しない
				throw new ErrorObject(3005);
			}
		}

		/// <summary>
		/// キャラクターフェイスを変更
		/// </summary>
		/// <param name="faceType_">Face type_.</param>
		public void faceChange(uint faceType_)
		{
			// The name is the card's face atlas name, an underscore and faceType with at least two
			// digits: faceType 1 gives name_01 and 12 gives name_12. It has to name a sprite in
			// the atlas the load assigned, so it follows that load.
			this._chrSprite.spriteName = string.Format(@"{0}_{1:00}", DataManager.cardIdToCutInFaceAtlasFileName(this.currentCardId), faceType_);
		}
	}
}
