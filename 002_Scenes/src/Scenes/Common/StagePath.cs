/*
 * Builds the scene-hierarchy paths for one stage, each prefixed with the stage name and a slash,
 * for use with GameObject.Find in StageAnimationManager. Most are built once in the constructor;
 * the others are concatenated on each access. mainRootPath and mainStagePath return constants
 * without the stage prefix.
 */
namespace Scenes.Common
{
	public class StagePath
	{
		#region local const
		//メインフォルダこの２つをくっつける
		private const string _kMainRoot3D = "UI Root_3D/Camera_Bg";
		private const string _K3DChrPath = "UI Root_3D/Camera_Bg/Chr";
		private const string _K3DStagePath = "UI Root_3D/Camera_Bg/Stage";

		//ライブ演出関連
		//リンク
		private const string _kLinkChrPath = "UI Root_3D/Camera_Bg/Chr/Link_Chr";
		private const string _kLinkLightPath = "UI Root_3D/Camera_Bg/Stage/Link_FixL_";
		private const string _kLinkLazerPath = "UI Root_3D/Camera_Bg/Stage/Link_Laz_";
		private const string _kLinkSpotPath = "UI Root_3D/Camera_Bg/Stage/Link_SpotL_T";

		//オーディエンス演出
		private const string _kLinkAudiencePath = "UI Root_3D/Camera_Bg/Stage/Link_Aud_";
		private const string _kLinkBotLightPath = "UI Root_3D/Camera_Bg/Stage/Link_BotLight_";

		//エフェクトシステム用UIカメラ
		private const string _kEffRoot3D = "UI Root_3D/Camera_Bg/Particle";

		//UIルートの配置
		private const string _kUIRoot3D = "UI Root_3D";
		private const string _kUIRootMonitor = "UI Root_Monitor";
		private const string _kLinkAnchorCenter = "UI Root_Monitor/UICamera/AnchorCenter";
		private const string _kLinkMonitorPath = "UI Root_Monitor/UICamera/AnchorCenter/Link_Monitor";
		#endregion

		#region property
		private string _name;
		private string _cameraBgPath = string.Empty;

		//link root
		private string _linkRootPath = string.Empty;
		private string _linkChrPath = string.Empty;

		//ライブ演出
		private string _linkLightPath = string.Empty;
		private string _linkLazerPath = string.Empty;
		private string _linkSpotPath = string.Empty;

		//オーディエンス演出
		private string _linkAudiencePath = string.Empty;
		private string _linkBotLightPath = string.Empty;

		private string _cameraEffPath = string.Empty;

		/// <summary>
		/// Example: name "Stage012" gives cameraBgPath "Stage012/UI Root_3D/Camera_Bg". A null name
		/// still yields paths starting with "/", since concatenating null gives an empty string.
		/// </summary>
		public StagePath(
			string name_)
		{
			_name = name_ + "/";
			_cameraBgPath = _name + _kMainRoot3D;				//メインフォルダ3D
			_cameraEffPath = _name + _kEffRoot3D;				//メインフォルダ3Dが配置されるparticle用カメラ

			_linkChrPath = _name + _kLinkChrPath;				//キャラクター
			_linkLightPath = _name + _kLinkLightPath;			//ライト
			_linkLazerPath = _name + _kLinkLazerPath;			//レーザー
			_linkSpotPath = _name + _kLinkSpotPath;				//スポットライト

			_linkAudiencePath = _name + _kLinkAudiencePath;		//観客
			_linkBotLightPath = _name + _kLinkBotLightPath;		//下部ライト
		}

		public string cameraBgPath
		{
			get
			{
				return _cameraBgPath;
			}
		}

		public string linkChrPath
		{
			get
			{
				return _linkChrPath;
			}
		}

		public string linkLightPath
		{
			get
			{
				return _linkLightPath;
			}
		}

		public string linkLazerPath
		{
			get
			{
				return _linkLazerPath;
			}
		}

		public string linkSpotPath
		{
			get
			{
				return _linkSpotPath;
			}
		}

		public string linkAudiencePath
		{
			get
			{
				return _linkAudiencePath;
			}
		}

		public string linkBotLightPath
		{
			get
			{
				return _linkBotLightPath;
			}
		}

		/// <summary>
		/// Returns the Chr node under the stage prefix, the same node that linkChrPath extends with
		/// Link_Chr.
		/// </summary>
		public string link3DPath
		{
			get
			{
				return _name + _K3DChrPath;
			}
		}

		public string effectPath
		{
			get
			{
				return _cameraEffPath;
			}
		}

		public string linkMonitorPath
		{
			get
			{
				return _name + _kLinkMonitorPath;
			}
		}

		/// <summary>
		/// Unlike mainStageFullPath, which addStage uses as a parent, this and mainStagePath carry
		/// no stage prefix.
		/// </summary>
		public string mainRootPath
		{
			get
			{
				return _kMainRoot3D;
			}
		}

		public string mainStagePath
		{
			get
			{
				return _K3DStagePath;
			}
		}

		public string uiRoot3D
		{
			get
			{
				return _name + _kUIRoot3D;
			}
		}

		public string uiRoot3DMonitor
		{
			get
			{
				return _name + _kUIRootMonitor;
			}
		}

		public string anchorCenter
		{
			get
			{
				return _name + _kLinkAnchorCenter;
			}
		}

		public string mainStageFullPath
		{
			get {
				return _name + _K3DStagePath;
			}
		}

		#endregion
	}
}
