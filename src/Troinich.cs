/*
 * When the private DoSMTH runs, it gives this object's UILabel a random opaque color.
 */
using System;
using UnityEngine;

public class Troinich : MonoBehaviour {
	private void DoSMTH() {
		this.GetComponent<UILabel>().color = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
	}
}
