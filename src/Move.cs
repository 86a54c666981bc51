/*
 * Moves this object across the ground along the camera's view, reading a 2D axis each frame. The
 * axis comes from the touchpad, or from the secondary thumbstick when OculusController is set and
 * the active controller is not Touch.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    public Transform Cam;
    Vector2 ControllerAxisInput;
    public float Speed = 0.1f;

    public bool OculusController;

    void Start()
    {
           
    }
    
    // Update is called once per frame
    void Update()
    {
        

        if (OculusController == true)
        {

            if (OVRInput.GetActiveController() == OVRInput.Controller.Touch)
            {
                ControllerAxisInput = OVRInput.Get(OVRInput.Axis2D.PrimaryTouchpad,
                                                     OVRInput.Controller.Active);
            }
            else
            {
                ControllerAxisInput = OVRInput.Get(OVRInput.Axis2D.SecondaryThumbstick,
                                                     OVRInput.Controller.Active);
            }
          


        }

        if(OculusController == false)
        {
            ControllerAxisInput = OVRInput.Get(OVRInput.Axis2D.PrimaryTouchpad,
                                                    OVRInput.Controller.Active);
        }
        

        Vector3 controllerForwardToPlayer = (Cam.forward * ControllerAxisInput.y + Cam.right * ControllerAxisInput.x) * Speed;

        // The vertical part is dropped and no deltaTime is used: input (0, 1) with the camera
        // facing world +z and Speed 0.1 moves 0.1 units along z per frame.
        transform.Translate(controllerForwardToPlayer.x, 0, controllerForwardToPlayer.z, Space.World);

    }
}
