// Stand-in for Easy Touch Controls: the button type the scripts name. The host turns typed commands into the
// events of its joysticks and buttons.
using UnityEngine;

public class ETCButton : MonoBehaviour
{
    public Sprite normalSprite;
    public Sprite pressedSprite;
}
