  /*
   * Runs the main menu as one coroutine started from Start: it fades in from white over 1.5
   * seconds, waits for a touch, fades out over 2.5 seconds, then ends the "MainMenu" scene and
   * moves to the next.
   */
  using UnityEngine;
using System.Collections;
using PrideRia;

namespace Scenes.Menu
{
  public class MainMenu : MonoBehaviour 
  {
    public MainMenu()
    {
    }
    
    void Awake() 
    {
    }

    void Start() 
    {
      StartCoroutine(ProcessMain());
    }
    
    //Update は、フレーム毎に１回呼び出される
    void Update () 
    {
    }

    /// <summary>
    /// メインのコルーチン
    /// </summary>
    private IEnumerator ProcessMain()
    {
      Sys.Log("スタート");
      
      yield return 0;

      yield return StartCoroutine(Common.FadeManager.whiteFadeInSync(1.5f));

      while (Input.touchCount <= 0){ yield return 0;}

      yield return StartCoroutine(Common.FadeManager.whiteFadeOutSync(2.5f));

      Common.SceneControlManager.endSceneIs("MainMenu").gotoNextScene();
    }
    
} // class MainMenu
} // namespace
