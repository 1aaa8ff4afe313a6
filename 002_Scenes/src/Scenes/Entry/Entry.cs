/*
 * Waits one frame, then one more frame at a time until an object named "Common" exists. It then
 * draws a white fill, waits a frame, marks the entry as passed and leaves this scene for the next
 * one.
 */
using System.Collections;
using Scenes.Common;
using UnityEngine;

namespace Scenes.Entry
{
    /// <summary>
    /// エントリー。
    /// </summary>
	public class Entry : MonoBehaviour
	{
		//初期化時にやること

		private void Awake()
		{
		}

		private void Start()
        {
		    StartCoroutine(ProcessMain());
		}

		private void Update()
        {
		}

        private IEnumerator ProcessMain()
        {
            yield return 0;
            while (!(bool)GameObject.Find("Common"))
            {
                yield return 0;
            }
            FadeManager.whiteFillDraw();
            yield return 0;
            AppManager.isEntryPass = true;
            SceneControlManager.endSceneIs("Entry").gotoNextScene();
        }
	}
}
