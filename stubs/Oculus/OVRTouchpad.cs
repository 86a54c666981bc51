// Stand-in for the Oculus headset's touchpad (OVRTouchpad).
// The host raises a touch; the scripts' handlers receive it.
using System;

public static class OVRTouchpad
{
    public enum TouchEvent
    {
        SingleTap,
        Left,
        Right,
        Up,
        Down
    }

    public class TouchArgs : EventArgs
    {
        public TouchEvent TouchType;
    }

    public static event EventHandler TouchHandler;

    // Nothing to set up here.
    public static void Create()
    {
    }

    // Host's side: a touch on the pad.
    public static void Raise(TouchEvent touch)
    {
        EventHandler handler = TouchHandler;
        if (handler != null)
        {
            handler(null, new TouchArgs { TouchType = touch });
        }
    }

    // Host's side: forgets the handlers.
    internal static void Reset()
    {
        TouchHandler = null;
    }
}
