/*
 * Shows queued messages one at a time on a UILabel. A coroutine steps once per fixed update: it
 * fades a message in, holds it, then fades it out. Each entry is {text, seconds, flag}; flagged
 * entries end once fully faded in and stay visible until the next message or DisAlret. A longer
 * queue speeds everything up: boost is 1 plus 0.1 per queued item, capped at 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_AlertText : MonoBehaviour
{
	public bool AlretSound = false;
	public bool InfoSound = false;
    UILabel UL;
	private float alerttime = 2f;
	bool alertstart = false;
	bool dont = false;
	bool view = false;

	/// <summary>
	/// Computed before the entry is removed, so it counts the message being shown; e.g. three
	/// queued gives 1.3, and ten or more give 2.
	/// </summary>
	float boost = 1f;

	ArrayList Q = new ArrayList();

	bool ss = false;

	// Use this for initialization
	void Start () {
		UL = GetComponent<UILabel> ();
        UL.text = " ";
	}

	/// <summary>
	/// Restarting the coroutine does not reset alertstart, so a message already on screen carries
	/// on from where it was.
	/// </summary>
	public void addText(string s, float t)
	{
		Q.Add (new object[3]{s, t, false});
		ss = true;
		StopCoroutine("AlertThread");
		StartCoroutine("AlertThread");
	}

	/// <summary>
	/// Adds only when at most one message is waiting, so repeated calls don't pile up.
	/// </summary>
	public void addTextDonstart(string s, float t)
	{
		if (Q.Count <= 1) {
			Q.Add (new object[3]{s, t, false});
			ss = true;
			StopCoroutine("AlertThread");
			StartCoroutine("AlertThread");
		}
	}

	public void addDontVisibleText(string s, float t)
	{
		Q.Add (new object[3]{s, t, true});
		ss = true;
		StopCoroutine("AlertThread");
		StartCoroutine("AlertThread");
	}

	/// <summary>
	/// Clears the queue and hides the label at once, cutting off any message in progress.
	/// </summary>
	public void DisAlret()
	{
		Q.Clear ();
		alertstart = false;
		UL.alpha = 0f;
		ss = false;
		StopCoroutine ("AlertThread");
	}

	IEnumerator AlertThread()
	{
		while (ss) {
			if (!alertstart) {
				if (Q.Count > 0) {
					boost = 1f + Q.Count * 0.1f;
					if (boost > 2f) {
						boost = 2f;
					}
					object[] o = Q [0] as object[];
					alerttime = (float)o [1];
					UL.text = o [0] as string;
					dont = (bool)o [2];
					Q.RemoveAt (0);
					alertstart = true;
					view = false;
					UL.alpha = 0f;
					if (AlretSound) {
						SoundManager.SM.AlretSound ();
					} else if (InfoSound) {
						SoundManager.SM.InfoSound ();
					}
				}
			} else if (!view) {
				// At boost 1 the fade-in takes 0.5 seconds.
				UL.alpha += Time.fixedDeltaTime * 2 * boost;
				if (UL.alpha >= 1f && !dont) {
					view = true;
				} else if (UL.alpha >= 1f && dont) {
					alertstart = false;
					if (Q.Count <= 0) {
						ss = false;
					}
				}
			} else {
				// The label stays fully shown while more than a second remains and fades over the
				// last second; e.g. 3 seconds at boost 1 gives 2 seconds full, then 1 second of
				// fading.
				alerttime -= Time.fixedDeltaTime * boost;
				if(alerttime>=1)
                {
                    UL.alpha = 1;
                }
                else
                {
                    UL.alpha = alerttime;
                }
				if (UL.alpha <= 0f) {
					alertstart = false;
					if (Q.Count <= 0) {
						ss = false;
					}
				}
			}

            yield return new WaitForFixedUpdate();
		}
    }
}
