/*
 * Loops a scene-transition script. A frame counter issues timed requests to
 * SceneTransitionManager: it adds STM_Scene02 and 03 at 30, activates them at 60 and removes them
 * at 90. It changes to STM_Scene04 at 120 and adds it at 130 with removeDelegate as callback. When
 * that callback runs it resets the counter to zero, so the sequence starts again and frame 20
 * removes STM_Scene04 if it still exists.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRia;

namespace PrideRia.Sample
{
public class STM_Scene01 : MonoBehaviour {
	
	int m_cnt;
	
	void Awake()
	{
		m_cnt = 0;
	}
	
	void Start()
	{
		Sys.Log(gameObject.name + " : Start ! ");
	}
		
	void Update ()
	{
		if(m_cnt == (60 / 3))
		{
			if(SceneTransitionManager.GetInstance().IsExistScene("STM_Scene04"))
				SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Remove, new List<string>{"STM_Scene04"});
		}
		
		if(m_cnt == (60 / 2))
		{
			SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Change, new List<string>{"STM_Scene02", "STM_Scene03"});
			SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Add, new List<string>{"STM_Scene02", "STM_Scene03"});
		}
		
		if(m_cnt == (60 / 1))
		{
			SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Active, new List<string>{"STM_Scene02", "STM_Scene03"});

		}
		
		if(m_cnt == (90))
		{
			SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Remove, new List<string>{"STM_Scene02", "STM_Scene03"});
		}
		
		if(m_cnt == (120))
		{
			SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Change, new List<string>{"STM_Scene04"});
		}

		
		if(m_cnt == (60 * 2 + 10))
		{
			SceneTransitionManager.GetInstance().SetRequest(SceneTransitionManager.enRequestType.Add, new List<string>{"STM_Scene04"}, removeDelegate);
		}
		
		// The increment comes after the checks, so the first Update after Awake tests 0.
		m_cnt++;
	}
	
	void removeDelegate()
	{
		m_cnt = 0;
	}
}
}
