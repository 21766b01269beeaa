/*
 * Sets a uniform random scale between minSize and maxSize once, at start.
 */
using System;
using UnityEngine;

public class RandomSize : MonoBehaviour {
    public float minSize = 1;
    public float maxSize = 1;
	
    void Start() {
        transform.localScale = Vector3.one * UnityEngine.Random.Range(minSize, maxSize);
    }
}
