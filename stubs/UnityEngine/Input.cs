// Stand-in for the Unity engine (UnityEngine): Input (no device: mouse/touch from settable statics), Touch, Gyroscope, Screen, SystemInfo.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled;
    }

    // There is no mouse or touch screen: every query answers "nothing pressed" unless a host or test sets these statics.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool[] mouseButton = new bool[3], mouseButtonDown = new bool[3], mouseButtonUp = new bool[3];
        public static Touch[] touches = new Touch[0];
        public static readonly Gyroscope gyro = new Gyroscope();
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return mouseButton[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseButtonDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseButtonUp[button]; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope = false;
        public static bool supportsImageEffects = false;
    }
}
