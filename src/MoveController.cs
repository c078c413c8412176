using UnityEngine;

/// <summary>
/// The battle's move pad: shows, hides and enables the joystick; absPosX is the pad's horizontal
/// position, -1 (left) to 1 (right), that the player's moves read.
/// </summary>
public class MoveController : MonoBehaviour
{
    public static float absPosX;

    private GameObject _joystick;

    public void Init(CommandChannel channel, GameObject joystick)
    {
        _joystick = joystick;
    }

    public void Show()
    {
        NGUITools.SetActive(_joystick, true);
    }

    public void Hide()
    {
        absPosX = 0;
        NGUITools.SetActive(_joystick, false);
    }

    public void SetEnabled(bool isEnabled)
    {
        if (!isEnabled)
        {
            absPosX = 0;
        }
        enabled = isEnabled;
    }
}
