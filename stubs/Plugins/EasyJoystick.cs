// Stand-in for the EasyTouch plugin's EasyJoystick (no touch input here: it only keeps its settings).
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public Vector2 JoystickPositionOffset;
}
