/*
 * Tracks which deck is centered in the scroll view: after Start registers the callback, each
 * centering strips every non-digit from the centered object's name and stores the number in the
 * static LiveRapData._DeckState.
 */
using UnityEngine;
using System;

public class DeckSelectScrollView : ScrollViewScroll {

    System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9]");
    Common.LiveRapData.LiveRapData _rapData = new Common.LiveRapData.LiveRapData();
	// Use this for initialization
	void Start () {
        OnCenterCallback();
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnCenterCallback()
    {
        centerOnChild.onCenter = (centeredObject) =>
        {
            Common.LiveRapData.LiveRapData._DeckState = Convert.ToInt32(re.Replace(centeredObject.name, string.Empty));
        };
    }

}
