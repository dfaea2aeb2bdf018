/*
 * On each enable, hides the first child when Random.Range returns 1 of the values 0, 1 and 2, and
 * shows it otherwise.
 */
using UnityEngine;

public class TransDynamicDelete : MonoBehaviour
{
    private void OnEnable()
    {
        if(Random.Range(0, 3) == 1)
        {
            transform.GetChild(0).gameObject.SetActive(false);

        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }
}
