/*
 * MonoBehaviour whose Start and Update methods are empty and do nothing.
 */
using UnityEngine;

public class nguitest : MonoBehaviour {

    private void Start()
    {

    }

    private void Update()
    {

    }
}
