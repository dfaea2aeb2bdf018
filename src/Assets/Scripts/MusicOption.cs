/*
 * Sets the slider to the stored "Music" value, or 0.5 when none is saved.
 */
using UnityEngine;

public class MusicOption : MonoBehaviour {
	void Start () {
	
	 transform.GetComponent<UISlider>().value = AvoEx.EncryptPrefs.GetFloat("Music",0.5f);
	
	}
 

}
