using UnityEngine;

public class Tween : MonoBehaviour
{
    Vector3 v = new Vector3(0,2,0);
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Rotates 2 degrees about Y per physics step, so speed follows fixedDeltaTime.
        transform.Rotate(v);
    }
}
