using UnityEngine;

namespace PrideRia.Sample
{
/// <summary>
/// Holds no behaviour; both methods are empty.
/// </summary>
public class STM_Common : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
}
