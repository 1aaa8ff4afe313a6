/*
 * Lets inspector-assigned EventDelegate lists respond to click and press events on the same
 * object, and clears all three lists in destroy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Scenes.Menu
{
  public class MenuButtonClickEventDelegate : MonoBehaviour
  {
    private MenuButtonClickEventDelegate current = null;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();

    //Clickした時
    void OnClick()
    {
      // current is per instance, so this only blocks a re-entrant call into this component while
      // its delegates run.
      if (current == null)
      {
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
      }
    }

    //ボタン押し込み時と長押し時
    void OnPress(bool pressed_)
    {
      if (current == null)
      {
        current = this;
        int count = onPress.Count;
        for (int ii = 0; ii < count; ii++)
        {
          // Writes the press state into each delegate's first parameter, so every onPress entry
          // needs at least one parameter.
          onPress[ii].parameters[0].value = pressed_;
        }
        EventDelegate.Execute(onPress);
        current = null;
      }
    }

    public List<EventDelegate> onLongPress = new List<EventDelegate>();

    public void destroy()
    {
      onClick.Clear();
      onPress.Clear();
      onLongPress.Clear();
    }
  }
}
