/*
 * Holds a flag that OrientationControl reads to force its object hidden.
 */
using UnityEngine;

namespace PrideRia
{
	/// <summary>
	///  縦横制御の内部制御のActive/Inactiveを行うスクリプト.
	/// </summary>
	public class OrientationActiveSetting : MonoBehaviour
	{
		public bool IsInnerActive; // 内部制御のActive/Inactive
		void Start() 
		{
		
		}
	}
}
