using UnityEngine;

public class SoundOpen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Syncs the slider with the global listener volume that setSoundVolume sets.
        GetComponent<UISlider>().value = AudioListener.volume;
    }
}
