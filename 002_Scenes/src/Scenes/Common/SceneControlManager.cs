/*
 * Keeps one shared SceneControl behind static members. The first component to wake stores itself
 * and creates the controller, and the static members read and write that controller. They need a
 * live owner, because before Awake or after OnDestroy the static reference is null.
 */
using UnityEngine;
using PrideRia;

namespace Scenes.Common
{
	public class SceneControlManager : MonoBehaviour
	{
		private static SceneControlManager _instance;
		private SceneControl _sceneControl;


		void Awake()
		{
			Sys.Log("Awake : SceneControlManager");
			Sys.Assert(_instance == null, "SceneControlManager.Awake(), _instance != null");

			// A second component keeps no reference and creates no controller.
			if (_instance == null) {
				_instance = this;

				_instance._sceneControl = new SceneControl();

			}
		}
		void Start()
		{
		}
		void Update()
		{
		}
		void OnDestroy()
		{
			// Only the instance that owns the controller clears it and the static reference;
			// a duplicate component leaves them in place.
			if (_instance == this) {
				_instance._sceneControl = null;

				_instance = null;
			}
		}

		/// <summary>
		/// Records the given scene name on the shared controller and returns that same object.
		/// </summary>
		public static SceneControl endSceneIs(string nowScene_)
		{
			_instance._sceneControl.currentSceneName = nowScene_;

			return _instance._sceneControl;
		}
		public static bool gotoDownloadScene
		{
			get{ return _instance._sceneControl.gotoDownloadScene; }
			set{ _instance._sceneControl.gotoDownloadScene = value; }
		}

		public static System.Action eventToAdvEndAction
		{
			set{ _instance._sceneControl.eventToAdvEndAction = value; }
		}
	}
}
