/*
 * On hitting anything but the player given to Setting, spawns an Explosion with that player and
 * destroys itself; Setting must come first.
 */
using UnityEngine;

public class Object_Boom : MonoBehaviour {
	Player_Controller PC;

	public void Setting(Player_Controller p){
		PC = p;
	}

	public void OnCollisionEnter(Collision coll){
		if (coll.transform != PC.transform) {
			GameObject boom = Instantiate (Resources.Load("Object/Explosion"), transform.position, Quaternion.identity) as GameObject;
			boom.GetComponent<Explosion>().Setting(PC);
			Destroy(gameObject);
		}
	}

}
