/*
 * Makes the attached label single-line when it starts.
 */
using UnityEngine;

public class Multifalse : MonoBehaviour {
 	void Start () {
		GetComponent<UILabel> ().multiLine = false;
	}
}
