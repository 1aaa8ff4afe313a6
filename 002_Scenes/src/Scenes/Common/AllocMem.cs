/*
 * Holds display toggles and counters for allocation, collection and frame timing, and runs in edit
 * mode too. Start turns off GUILayout for the component, and OnGUI has an empty body.
 */
using UnityEngine;


namespace Scenes.Common
{
	[ExecuteInEditMode]
	public class AllocMem : MonoBehaviour
	{
		public bool show = true;
		public bool showFPS = true;
		public bool showInEditor;

		private float lastAllocSet = -9999;
		private float lastCollect = 0;
		private float lastCollectNum = 0;
		private float delta = 0;
		private float lastDeltaTime = 0;
		private int allocRate = 0;
		private int lastAllocMemory = 0;
		private int allocMem = 0;
		private int collectAlloc = 0;
		private int peakAlloc = 0;

		// Use this for initialization
		public void  Start()
		{
			useGUILayout = false;
		}

		public void  OnGUI()
		{
		}
	}
}
