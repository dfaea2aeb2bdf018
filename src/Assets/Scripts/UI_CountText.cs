/*
 * Shows a once-a-second countdown on a UILabel. CountThread calls pcount every real-time second;
 * pcount lowers the count, plays the count sound, shows the number and blanks the label at zero.
 * setCount ignores calls while a count is running, and dontCount stops the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_CountText : MonoBehaviour
{
    UILabel UL;

    int count = 0;
    bool countstart = false;
    // Start is called before the first frame update
    void Start()
    {
		UL = GetComponent<UILabel> ();
        UL.text = " ";
    }

    public void setCount(int t)
    {
        if(count<=0)
        {
            StopCoroutine("CountThread");
            count = t;
            countstart = true;
            StartCoroutine("CountThread");
        }
    }

    public void dontCount()
    {
        count = 0;
        StopCoroutine("CountThread");
        UL.text = " ";
    }

    /// <summary>
    /// Decrements before showing, so setCount(5) shows 4, 3, 2 and 1, then a blank label.
    /// </summary>
    void pcount()
    {
        count--;
        SoundManager.SM.CountSoundSound();
        UL.text = count.ToString();
        if (count <= 0)
        {
            countstart = false;
            UL.text = " ";
        }
    }

    IEnumerator CountThread()
    {
        while (countstart)
        {
            pcount();
            // Real-time waiting keeps the pace when Time.timeScale changes.
            yield return new WaitForSecondsRealtime(1);
        }
    }

    /// <summary>
    /// Counts the seconds left until Photon server time t, truncated; e.g. t 1000 at time 990.4
    /// gives 9, and the first tick shows 8. Only values from 2 to 99 start the countdown.
    /// </summary>
    public void setCountTimestamp(int t)
    {
        count = (int)(t - PhotonNetwork.time);
        if (count < 100 && count > 1)
        {
            StopCoroutine("CountThread");
            countstart = true;
            StartCoroutine("CountThread");
        }
    }
}
