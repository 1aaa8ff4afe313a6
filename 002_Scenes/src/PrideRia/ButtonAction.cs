/*
 * Holds one optional parameterless callback, which each SetClickEvent call replaces, and invokes
 * it when OnClick arrives; nothing happens while it is unset.
 */
using UnityEngine;
using PrideRia;

namespace PrideRia
{
	public class ButtonAction : MonoBehaviour
	{
		System.Action m_onClickEvent;

		void Awake()
		{
			m_onClickEvent = null;
		}

		void Start ()
		{
		}

		void OnDestory()
		{
			m_onClickEvent = null;
		}

		void OnClick()
		{
			if (m_onClickEvent != null)
			{
				m_onClickEvent();
			}
		}
		
		//	イベント元
		public void SetClickEvent(System.Action clickEvent)
		{
			m_onClickEvent = clickEvent;
		}
	}
}
