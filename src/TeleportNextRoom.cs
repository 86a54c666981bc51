using UnityEngine;

/// <summary>
/// Teleport to the next room. Closed until ActivateTeleport; then the player entering its trigger
/// is sent once to PointTeleport.
/// </summary>
public class TeleportNextRoom : MonoBehaviour
{
    public Transform PointTeleport;
    public GameObject NextRoom;
    public GameObject ThisRoom;
    public GameObject EffectNextTeleport;

    public bool TeleportActive;
    private bool PlayerSent;

    public void ActivateTeleport()
    {
        TeleportActive = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (TeleportActive && !PlayerSent && other.tag == "Player")
        {
            PlayerSent = true;
            other.GetComponent<PlayerController>().TeleportNextRoom(PointTeleport, NextRoom, ThisRoom, EffectNextTeleport);
        }
    }
}
