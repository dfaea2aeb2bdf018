/*
 * The first OnChange call only arms the component. Each later call copies the flag into
 * GameManager.GM.Secret and shows t, then hides t eight seconds after the most recent call.
 */
using UnityEngine;

public class Secret : MonoBehaviour
{
    public GameObject t;

    bool start;

    public void OnChange(bool b)
    {
        // The first call is skipped and only sets start.
        if(start)
        {
            if(b)
            {
                GameManager.GM.Secret = true;
            }
            else
            {
                GameManager.GM.Secret = false;
            }
            t.SetActive(true);

            // Cancelling first restarts the eight-second timer, so quick repeated calls keep t
            // visible.
            CancelInvoke("bb");
            Invoke("bb", 8);
        }
        else
        {
            start = true;
        }
    }

    void bb()
    {
        t.SetActive(false);
    }
}
