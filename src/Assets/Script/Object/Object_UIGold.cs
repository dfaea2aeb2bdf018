/*
 * Animates a gold reward: Setting shows the amount, and 0.5 s later StartGOLD starts a looping
 * sound and the countdown coroutine. After another 0.5 s the full amount is credited once, then
 * the label drops by one per physics step until zero stops the sound.
 */
using UnityEngine;
using System.Collections;

public class Object_UIGold : MonoBehaviour {
	float time = 0.5f;
	public UILabel UL;
	int gold;
	bool gets;
	bool goldgo;
	public AudioSource AS;
	IEnumerator Startthread(){
	   while (gets) {
			
			if(time > 0){
				time -= Time.fixedDeltaTime;
			}else{
				if(!goldgo){
					transform.localPosition = Vector3.zero;
					GameManager.GM.addGold(gold);
					goldgo = true;
				}
				gold--;
		
				UL.text = gold.ToString();
			}

			if(gold <= 0){
			

				AS.Stop();
				gets = false;
			}
		
			yield return new WaitForFixedUpdate ();
		}
	}

	void des(){
		UL.text = GameManager.GM.getGold ().ToString ();
		Destroy (gameObject);
	}

	public void Setting(int g){
		gold = g;

		UL.text = gold.ToString();
	
		Invoke("StartGOLD",0.5f);

	}

	void StartGOLD(){
		gets = true;
		// Lifetime grows with the amount, capped at 6 s; 40 gold gives 40 / 20 + 1 = 3 s before
		// des.
		float delay = gold/20f +1f;
		if (delay > 6f) {
			delay = 6f;
		}
		Invoke("des",delay);
		AS.loop = true;
		AS.Play ();
		StartCoroutine ("Startthread");
	}
}
