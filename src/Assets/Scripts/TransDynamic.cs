/*
 * On each enable, deactivates every child, then activates one chosen at random; with no children,
 * GetChild throws.
 */
using UnityEngine;

public class TransDynamic : MonoBehaviour
{
    private void OnEnable()
    {
        for(int i=0; i<transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        transform.GetChild(Random.Range(0, transform.childCount)).gameObject.SetActive(true);
    }
}
