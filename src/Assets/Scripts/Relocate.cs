/*
 * Holds three scene object references for other scripts and has no behaviour of its own.
 */
using UnityEngine;

public class Relocate : MonoBehaviour
{
    public GameObject DynamicItem;
    public GameObject DynamicETC;
    public GameObject HidePoint;

}
