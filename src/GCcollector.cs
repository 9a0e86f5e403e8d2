/*
 * Forces a full garbage collection once an hour while the object lives, restarting its own
 * coroutine after each pass.
 */
using UnityEngine;
using System;
using System.Collections;

public class GCcollector : MonoBehaviour {

void Start () {
		StartCoroutine(Collector());
}

IEnumerator Collector () {
yield return new WaitForSeconds(3600);
		GC.Collect();
		StartCoroutine(Collector());
}
}
