/*
 * Shows the current nickname on a label and tints the label and its button with a color kept in
 * encrypted prefs under "r", "g" and "b", white by default. getColor spends 50 gold on a new
 * random color, plays a particle effect and reapplies it.
 */
using UnityEngine;

public class NickLoad : MonoBehaviour {
	UILabel UL;
	UIButton UB;
	public ParticleSystem PS;

	void OnEnable(){

		if(GameManager.GM != null){
			if(UL == null){
				UL = GetComponent<UILabel> ();
			}
			
			if(UB == null){
				UB = GetComponent<UIButton> ();
			}
		
			UL.text = GameManager.GM.NickName;
			setColor();
		}
	}

	void Start(){
		// OnEnable does nothing while GameManager is missing, so it runs again after one second.
		Invoke ("OnEnable", 1f);
	}
	void setColor(){
		if(UL == null){
			UL = GetComponent<UILabel> ();
		}
		
		if(UB == null){
			UB = GetComponent<UIButton> ();
		}


		Color color = new Color(AvoEx.EncryptPrefs.GetFloat("r",1f),AvoEx.EncryptPrefs.GetFloat("g",1f),AvoEx.EncryptPrefs.GetFloat("b",1f));
		UB.defaultColor = color;
		UL.color = color;
	}

	public void getColor(){
		if (GameManager.GM.getGold () >= 50) {
			GameManager.GM.addGold (-50);
			AvoEx.EncryptPrefs.SetFloat("r", Random.Range(0f,1f));
			AvoEx.EncryptPrefs.SetFloat("g", Random.Range(0f,1f));
			AvoEx.EncryptPrefs.SetFloat("b", Random.Range(0f,1f));
			AvoEx.EncryptPrefs.Save ();

			if (PS.isPlaying) {
				PS.Stop ();
			}
			PS.Play ();

			setColor ();
		}else{
			ViewManager.VM.Info.addText(LangManager.LM.getLang("needcoin"), 3f);
		}
	}
}
