/*
 * Turns the object to face the main camera's position at the end of every frame, for as long as it
 * exists.
 */
using UnityEngine;
using System.Collections;

public class NameViewCamera : MonoBehaviour {
	// Use this for initialization

	void Start () {
		StartCoroutine ("ViewCamera");
	}
	private IEnumerator ViewCamera(){
		while (true) {
			transform.LookAt(Camera.main.transform.position);
			yield return new WaitForEndOfFrame();
		}
	}
}
