/*
 * A pickup that reacts when the local player's own living, non-AI character enters its trigger. It
 * applies the effect chosen by Type (heal one heart, speed, a hint about a hider, the bomb
 * buttons, or an arrow above the player), plays a sound and destroys itself.
 */
using UnityEngine;

public class Object_Item : MonoBehaviour {
	// 0 : Heal, 1 : Speed, 2 : Hint, 3 : Boom, 4 : Search
	public int Type;

	public void OnTriggerEnter(Collider coll){
		Rigidbody rb = coll.attachedRigidbody;
		if(rb == null)
			return;
		Player_Controller pc = rb.GetComponent<Player_Controller>();
		// Other players' copies, AI and dead characters are ignored, so only the owning client
		// applies the pickup.
		if(pc == null || !pc.pv.isMine || pc.AI || !pc.Alive)
			return;
		if(Type == 0){
			GameManager.GM.HM.healHP(1);
			ViewManager.VM.Info.addText(LangManager.LM.getLang("heal"), 3f);
			SoundManager.SM.PlayAudio(SoundManager.SM.Heal);
		}else if(Type == 1){
			pc.addSpeed = 10f;
			SoundManager.SM.PlayAudio(SoundManager.SM.Speed);
		}else if(Type == 2){
			if(GameManager.GM.Hider.childCount > 0){
				Player_Controller h = GameManager.GM.Hider.GetChild(Random.Range(0, GameManager.GM.Hider.childCount)).GetComponent<Player_Controller>();
				ViewManager.VM.Info.addText(LangManager.LM.getLang("hint") + LangManager.LM.getLang(h.SkinItemLang.ToString()) + LangManager.LM.getLang("hintget"), 4f);
				GameManager.GM.MyJoin.pv.RPC("Infohint", PhotonTargets.All, new object[]{ pc.PlayerName, h.SkinItemLang });
			}
			SoundManager.SM.PlayAudio(SoundManager.SM.Get);
		}else if(Type == 3){
			GameManager.GM.JC.BoomButton1.SetActive(true);
			GameManager.GM.JC.BoomButton2.SetActive(true);
			SoundManager.SM.PlayAudio(SoundManager.SM.Pick);
		}else{
			GameObject arrow = Instantiate(Resources.Load("Object/Arrow"), pc.transform) as GameObject;
			arrow.transform.localPosition = new Vector3(0f, 3f, 0f);
			SoundManager.SM.PlayAudio(SoundManager.SM.Trigger);
		}
		// Reached for every type, including a hint when no hider exists, so the pickup is used up
		// either way.
		Destroy(gameObject);
	}
}
