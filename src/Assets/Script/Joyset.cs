/*
 * Shows and cycles the saved joystick layout. The setting is stored under the PlayerPrefs key
 * "Joy", which defaults to 2. Each press of JoyStick moves it through 0→1→2→3→0, updates the
 * texture and the localized label, and resets the connected controller.
 */
using UnityEngine;

public class Joyset : MonoBehaviour {

	public UITexture UT;
	public UILabel UL;
	public Texture j1;
	public Texture j2;
	public Texture j3;
	public Texture j4;
	public JoystickConnecter JC;
	void Start () {
		// Any stored value outside 0–2 is shown as the fourth layout.
		if(PlayerPrefs.GetInt("Joy",2)==0){
			UT.mainTexture = j1;
			UL.text = LangManager.LM.getLang("joy1");
		}else if(PlayerPrefs.GetInt("Joy",2)==1){
			UT.mainTexture = j2;
			UL.text = LangManager.LM.getLang("joy2");
		}else if(PlayerPrefs.GetInt("Joy",2)==2){
			UT.mainTexture = j3;
			UL.text = LangManager.LM.getLang("joy3");
		}else{
			UT.mainTexture = j4;
			UL.text = LangManager.LM.getLang("joy4");
		}
	}
	/// <summary>
	/// The step is chosen from the stored value: 0 becomes 1, 1 becomes 2, 2 becomes 3, and
	/// anything else wraps to 0. The value is saved at once, and setController(0) is called on JC
	/// when it is assigned.
	/// </summary>
	public void JoyStick(){
		if(PlayerPrefs.GetInt("Joy",2)==0){
			PlayerPrefs.SetInt("Joy",1);
			PlayerPrefs.Save();
			UT.mainTexture = j2;
			UL.text = LangManager.LM.getLang("joy2");
			if(JC!=null){
				JC.setController(0);
			}
		}else if(PlayerPrefs.GetInt("Joy",2)==1){
			PlayerPrefs.SetInt("Joy",2);
			PlayerPrefs.Save();
			UT.mainTexture = j3;
			UL.text = LangManager.LM.getLang("joy3");
			if(JC!=null){
				JC.setController(0);
			}
		}else if(PlayerPrefs.GetInt("Joy",2)==2){
			PlayerPrefs.SetInt("Joy",3);
			PlayerPrefs.Save();
			UT.mainTexture = j4;
			UL.text = LangManager.LM.getLang("joy4");
			if(JC!=null){
				JC.setController(0);
			}
		}
		else{
			PlayerPrefs.SetInt("Joy",0);
			PlayerPrefs.Save();
			UT.mainTexture = j1;
			UL.text = LangManager.LM.getLang("joy1");
			if(JC!=null){
				JC.setController(0);
			}
		}	
	}
}
