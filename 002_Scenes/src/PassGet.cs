/*
 * Unity component whose only member is a public filePath string.
 */
using UnityEngine;
using PrideRia;

public class PassGet : MonoBehaviour {
	public string filePath;
}
