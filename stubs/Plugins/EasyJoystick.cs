// Stand-in for the EasyTouch plugin's EasyJoystick (no touch input here: the host's finger sets JoystickTouch).
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public Vector2 JoystickPositionOffset;

    // Where the finger holds the thumb, from the pad's centre, in pad radii.
    public Vector2 JoystickTouch;

    // The pad's direction: the touch, at most one radius long.
    public Vector2 JoystickAxis
    {
        get { return JoystickTouch.magnitude > 1 ? JoystickTouch / JoystickTouch.magnitude : JoystickTouch; }
    }
}
