/*
 * Tests touchpad input by recoloring a cube, which Start sets to white. Start also creates the
 * OVRTouchpad and subscribes to its TouchHandler event, and each touch event logs a message and
 * sets the cube's material color.
 */
using System;
using UnityEngine;

public class Detect : MonoBehaviour
{
    public GameObject cube;
    // Use this for initialization
    void Start()
    {
        OVRTouchpad.Create();
        OVRTouchpad.TouchHandler += HandleTouchHandler;
        cube.GetComponent<Renderer>().material.color = Color.white;
    }

    // The touchpad event is static, so the handler goes with this object.
    void OnDestroy()
    {
        OVRTouchpad.TouchHandler -= HandleTouchHandler;
    }
    void HandleTouchHandler(object sender, EventArgs e)
    {
        // The cast assumes every event from this source carries OVRTouchpad.TouchArgs; any other
        // EventArgs would throw InvalidCastException.
        OVRTouchpad.TouchArgs touchArgs = (OVRTouchpad.TouchArgs)e;
        // Each event has one TouchType, so at most one of these separate checks changes the color.
        if (touchArgs.TouchType == OVRTouchpad.TouchEvent.SingleTap)
        {
            Debug.Log("TAP!");
            cube.GetComponent<Renderer>().material.color = Color.green;
        }
        if (touchArgs.TouchType == OVRTouchpad.TouchEvent.Down)
        {
            Debug.Log("down!");
            cube.GetComponent<Renderer>().material.color = Color.red;
        }
        if (touchArgs.TouchType == OVRTouchpad.TouchEvent.Up)
        {
            Debug.Log("up!");
            cube.GetComponent<Renderer>().material.color = Color.blue;
        }
        if (touchArgs.TouchType == OVRTouchpad.TouchEvent.Right)
        {
            Debug.Log("right!");
            cube.GetComponent<Renderer>().material.color = Color.yellow;
        }
        if (touchArgs.TouchType == OVRTouchpad.TouchEvent.Left)
        {
            Debug.Log("left!");
            cube.GetComponent<Renderer>().material.color = Color.black;
        }
    }
    
}
