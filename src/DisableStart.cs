/*
 * In Start, deactivates every GameObject in room, in array order.
 */
using UnityEngine;


public class DisableStart : MonoBehaviour
{
    public GameObject[] room;

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < room.Length; i++)
        {
            room[i].SetActive(false);
        }
    }

}
