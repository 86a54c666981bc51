/*
 * Dest activates the on object, then destroys the of object.
 */
using UnityEngine;

public class DestroyAnal : MonoBehaviour
{
    public GameObject of;
    public GameObject on;

    public void Dest()
    {
        on.SetActive(true);
        Destroy(of);
    }
}
