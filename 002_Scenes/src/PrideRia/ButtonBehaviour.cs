/*
 * Stores a single DelegateCallback_NoReturnArg0 click callback, which each SetClickEvent call
 * replaces, and runs it on OnClick only when one is set.
 */
using UnityEngine;
using PrideRia;

namespace PrideRia
{
	public class ButtonBehaviour : MonoBehaviour
	{
		DelegateMethodType.DelegateCallback_NoReturnArg0 onClickEvent;

		void Awake()
		{
			onClickEvent = null;
		}

		void Start ()
		{
		}

		void OnClick()
		{
			if (onClickEvent != null)
			{
				onClickEvent();
			}
		}
		
		//	イベント元
		public void SetClickEvent(DelegateMethodType.DelegateCallback_NoReturnArg0 clickEvent)
		{
			onClickEvent = clickEvent;
		}
	}
}
