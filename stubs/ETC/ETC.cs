// Stand-in for Easy Touch Controls: the button and joystick types the scripts name. The host turns typed commands
// into their events.
using UnityEngine;

public class ETCBase : MonoBehaviour { }

public class ETCButton : ETCBase
{
    public Sprite normalSprite;
    public Sprite pressedSprite;
}

public class ETCJoystick : ETCBase { }
