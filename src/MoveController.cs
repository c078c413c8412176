using UnityEngine;

/// <summary>
/// The battle's move pad: shows, hides and enables the joystick; absPosX is the pad's horizontal
/// position, -1 (left) to 1 (right), that the player's moves read. Every frame it reads the
/// EasyJoystick beside it and posts the pad's direction as "eventMoveJoystick" (x across, y up
/// and down the floor); letting go posts -9, -9 once, as the moves read a release.
/// </summary>
public class MoveController : MonoBehaviour
{
    public static float absPosX;

    private GameObject _joystick;
    private CommandChannel _channel;
    private EasyJoystick _easyJoystick;
    private bool _moving;

    public void Init(CommandChannel channel, GameObject joystick)
    {
        _channel = channel;
        _joystick = joystick;
        _easyJoystick = GetComponent<EasyJoystick>();
    }

    void Update()
    {
        Vector2 axis = _easyJoystick.JoystickAxis;
        absPosX = axis.x;
        if (axis != Vector2.zero)
        {
            _moving = true;
            _channel.Notify("eventMoveJoystick", axis.x, axis.y);
        }
        else
        {
            Release();
        }
    }

    private void Release()
    {
        absPosX = 0;
        if (_moving)
        {
            _moving = false;
            _channel.Notify("eventMoveJoystick", -9f, -9f);
        }
    }

    public void Show()
    {
        NGUITools.SetActive(_joystick, true);
    }

    public void Hide()
    {
        Release();
        NGUITools.SetActive(_joystick, false);
    }

    public void SetEnabled(bool isEnabled)
    {
        if (!isEnabled)
        {
            Release();
        }
        enabled = isEnabled;
    }
}
