/*
 * Runs the script named by ScriptPass through a ScriptEngin attached to an Adv, then calls
 * moveNextScene once the engine reports it is no longer active. When _comFlag is raised, it starts
 * Adv's action coroutine.
 */
using UnityEngine;
using System.Collections;
using Scenes.Common;

public class AdvCheck : IchuFramework
{
	private Common.Adv.ScriptEngin 	_scriptEmgin;
	public bool		_comFlag{ get; set;}
	public System.Func<IEnumerator> _act{ get; set;}

	private bool _mainFlag;
	private Common.Adv.Adv adv;
	
	public string ScriptPass;
	
	protected override void subAwake()
	{
		fadeCut = true;
	}
	
	protected override void subStart()
	{
		_scriptEmgin = new Common.Adv.ScriptEngin("AdvCheck");
						
		adv = new Common.Adv.Adv();
		_scriptEmgin.setParent(adv);
		// The delegate is read once here, so if adv._act is reassigned later, _act still runs the
		// earlier one.
		_act = adv._act;
		_mainFlag = true;
		fadeCut = true;
	}
	
	protected override IEnumerator subActive()
	{
		StartCoroutine(_scriptEmgin.scriptMain(ScriptPass));
		
		yield return 0;
	}
	
	protected override void subUpdateStart()
	{
	}
	
	protected override void subUpdate()
	{
		// This check runs on every subUpdate call, so moveNextScene is called again on each call
		// while the engine stays inactive.
		if(!_scriptEmgin.getActive()){
			moveNextScene();
		}
		
		// _comFlag and adv's flags are cleared, so _act starts once each time _comFlag is set.
		if(_comFlag){
			_comFlag = false;
			adv._comFlag = false;
			adv._netFlag = false;
			StartCoroutine(_act());
		}
	}
	
	protected override void subDestroy()
	{
		_scriptEmgin = null;
	}
}
