/*
 * Forwards NGUI press and click events on this object to assignable delegates, passing id to the
 * press and release handlers so that one handler can serve several buttons.
 */
using UnityEngine;

public class GameButton : MonoBehaviour {
    public delegate void Click();
    public delegate void KeyDown(int id);
    public delegate void KeyDownNoParm();
    public delegate void KeyUp();

    public int id; 
    public KeyDown keyDownProc;
    public KeyDownNoParm keyDownNoParmProc;
    public KeyDown keyUpProc;
    public Click clickProc;

    /// <summary>
    /// A press calls both down handlers that are set; a release calls only keyUpProc.
    /// </summary>
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            if (keyDownProc != null)
            {
                keyDownProc(id);
            }
            if (keyDownNoParmProc != null)
            {
                keyDownNoParmProc();
            }
            
        }
        else
        {
            if (keyUpProc != null)
            {
                keyUpProc(id);
            }
        }
    }

    void OnClick()
    {
        if (clickProc != null)
        {
            clickProc();
        }
    }
}
