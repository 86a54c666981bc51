// Stand-in for the Oculus headset's controller input (OVRInput).
// The host feeds the buttons, axes and connected controllers; the scripts read them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    public enum Button
    {
        PrimaryIndexTrigger,
        SecondaryIndexTrigger,
        DpadUp,
        DpadDown,
        DpadLeft,
        DpadRight,
        Back
    }

    public enum Axis2D
    {
        PrimaryTouchpad,
        SecondaryThumbstick
    }

    [Flags]
    public enum Controller
    {
        None = 0,
        LTrackedRemote = 1 << 0,
        RTrackedRemote = 1 << 1,
        Touch = 1 << 2,
        Active = 1 << 30
    }

    static readonly HashSet<Button> pressed = new HashSet<Button>();
    static readonly HashSet<Button> pressedLastFrame = new HashSet<Button>();
    static readonly Dictionary<Axis2D, Vector2> axes = new Dictionary<Axis2D, Vector2>();

    // True while the button is held.
    public static bool Get(Button button)
    {
        return pressed.Contains(button);
    }

    // True from the press until the end of that frame.
    public static bool GetDown(Button button)
    {
        return pressed.Contains(button) && !pressedLastFrame.Contains(button);
    }

    // True from the release until the end of that frame.
    public static bool GetUp(Button button)
    {
        return !pressed.Contains(button) && pressedLastFrame.Contains(button);
    }

    // The fed value of the axis, whichever controller is asked.
    public static Vector2 Get(Axis2D axis, Controller controller)
    {
        Vector2 value;
        return axes.TryGetValue(axis, out value) ? value : Vector2.zero;
    }

    public static Controller GetActiveController()
    {
        return ActiveController;
    }

    public static Controller GetConnectedControllers()
    {
        return Connected;
    }

    public static bool IsControllerConnected(Controller controller)
    {
        return controller != Controller.None && (Connected & controller) == controller;
    }

    // Host's side: feeds the controller's state.
    public static Controller Connected { get; set; }
    public static Controller ActiveController { get; set; }

    public static void SetButton(Button button, bool isPressed)
    {
        if (isPressed)
        {
            pressed.Add(button);
        }
        else
        {
            pressed.Remove(button);
        }
    }

    public static void SetAxis(Axis2D axis, Vector2 value)
    {
        axes[axis] = value;
    }

    // Host's side: called at the end of each frame, so Down/Up hold for one frame.
    internal static void EndFrame()
    {
        pressedLastFrame.Clear();
        pressedLastFrame.UnionWith(pressed);
    }

    // Host's side: no buttons, no axes, no controllers.
    internal static void Reset()
    {
        pressed.Clear();
        pressedLastFrame.Clear();
        axes.Clear();
        Connected = Controller.None;
        ActiveController = Controller.None;
    }
}
