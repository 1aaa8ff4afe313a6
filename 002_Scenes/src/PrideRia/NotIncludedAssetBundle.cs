using UnityEngine;

namespace PrideRia
{
	/// <summary>
	/// リソースロード対象外のスクリプトを識別するクラス.
	/// </summary>
	public class NotIncludedAssetBundle : MonoBehaviour
	{


	}
}
