/*
 * Checks a typed nickname, asks the server whether it is taken, and on acceptance saves it to
 * encrypted prefs, sets it on GameManager and closes the Nick panel. OnClicked and OnChanged
 * validate the name, store it in n and the paid-rename flag in change, then start Add, which reads
 * both.
 */
using UnityEngine;
using System.Collections;

public class NickButton : MonoBehaviour {
	public GameObject Nick;

	string n;
	bool click,change;

	public void OnClicked(string nick){
		// The click flag stops repeat taps from starting a second Add until Add or dis clears it.
		if(!click){
			// Rejects names of two characters or fewer, a leading space or a '['; "ab" fails here.
			if(nick.Length <= 2){
				ViewManager.VM.Alert.addText(LangManager.LM.getLang("nick3"),2f);
			}else if(nick.StartsWith(" ")){
				ViewManager.VM.Alert.addText(LangManager.LM.getLang("nickn"),2f);
			}else if(nick.Contains("[")){
				ViewManager.VM.Alert.addText(LangManager.LM.getLang("nickx"),2f);	
			}else{
				n = nick;
				ViewManager.VM.Loading.SetActive(true);
				change = false;
				StartCoroutine("Add");
				click = true;
			}
		}
	}

	public void OnChanged(string nick){
		// Only the 300 gold balance is checked here; Add deducts it.
		if(GameManager.GM.getGold() >= 300){
			if(!click){
				if(nick.Length <= 2){
					ViewManager.VM.Alert.addText(LangManager.LM.getLang("nick3"),2f);
				}else if(nick.StartsWith(" ")){
					ViewManager.VM.Alert.addText(LangManager.LM.getLang("nickn"),2f);
				}else if(nick.Contains("[")){
					ViewManager.VM.Alert.addText(LangManager.LM.getLang("nickx"),2f);
				}else{
					n = nick;
					ViewManager.VM.Loading.SetActive(true);
					change = true;
					StartCoroutine("Add");
					click = true;
				}
			}
		}else
			ViewManager.VM.Alert.addText(LangManager.LM.getLang("needcoin"),3f);
	}


	public void dis(){
		click = false;
		Nick.SetActive (false);
	}

	IEnumerator Add()
	{	
		string url = "http://hide.gameserver.example/hide.php";

		WWWForm sendForm = new WWWForm();
		sendForm.AddField("type","check");
		sendForm.AddField("name",n);
		WWW www = new WWW(url, sendForm);
		yield return www;
		
		if (!www.isDone) {
			yield return null;
		}
		if (www.error != null) {
			if(change)
				GameManager.GM.addGold(-300);
			
			ViewManager.VM.Alert.addText(n + LangManager.LM.getLang("nickcreate"), 3f);
			AvoEx.EncryptPrefs.SetString("Nick", n);
			AvoEx.EncryptPrefs.Save();
			ViewManager.VM.inMenu();
			GameManager.GM.NickName = n;
			Nick.SetActive(false);
			click = false;
		}else if(www.text.Trim().Equals("exist")){
			ViewManager.VM.Alert.addText(LangManager.LM.getLang("nickexist"),3f);
			click = false;
		}else{
			if(change)
				GameManager.GM.addGold(-300);
			
			WWWForm s = new WWWForm();
			s.AddField("type","add");
			s.AddField("name",n);
			WWW w = new WWW(url, s);
			yield return w;
			w.Dispose();
			
			ViewManager.VM.Alert.addText(n + LangManager.LM.getLang("nickcreate"), 3f);
			AvoEx.EncryptPrefs.SetString("Nick", n);
			AvoEx.EncryptPrefs.Save();
			ViewManager.VM.inMenu();
			GameManager.GM.NickName = n;
			Nick.SetActive(false);
			click = false;
		}
		
		// Reached on every path, so the loading overlay is always hidden.
		ViewManager.VM.Loading.SetActive(false);
		www.Dispose ();
	}
}
