/*
 * At start, shows LangManager's text for Key in the attached UILabel.
 */
using UnityEngine;

public class LangLabel : MonoBehaviour {
	public string Key;

	void Start () {
		GetComponent<UILabel>().text = LangManager.LM.getLang(Key);
	}
	
	
}
