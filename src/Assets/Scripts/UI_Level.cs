/*
 * Sets a slider value and its label text in one call.
 */
using UnityEngine;

public class UI_Level : MonoBehaviour
{
    public UISlider US;
    public UILabel UL;

    public void Setting(float s, string l)
    {
        US.value = s;
        UL.text = l;
    }
}
