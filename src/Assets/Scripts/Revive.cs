/*
 * Adds up fixed time and, about once a second, deactivates its own object while
 * GameManager.GM.GameTimes is below 144.
 */
using UnityEngine;

public class Revive : MonoBehaviour
{
    float time;

    void FixedUpdate()
    {
        if(time < 1)
        {
            time += Time.fixedDeltaTime;
        }
        else
        {
            time = 0;
            if(GameManager.GM.GameTimes<144)
            {
                gameObject.SetActive(false);
            } 
        }
    }
}
