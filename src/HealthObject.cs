using System.Collections;
using UnityEngine;

/// <summary>
/// Health pickup, AmmoObject's twin: once grabbed it flies toward the player and hands over its
/// health on arrival.
/// </summary>
public class HealthObject : MonoBehaviour
{
    private bool MoveObject;

    public int CountHealth;

    private Transform Player;

    private float SpeedMove = 7;

    public float DistanceTake = 2;

    private PlayerController m_PlayerController;

    void Update()
    {
        if (MoveObject)
        {
            transform.position = Vector3.Lerp(transform.position, Player.position, Time.deltaTime * SpeedMove);

            if (Vector3.Distance(transform.position, Player.position) <= DistanceTake)
            {
                Apply();
            }
        }
    }

    public void Grab(Transform player, PlayerController scr)
    {
        m_PlayerController = scr;
        Player = player;
        MoveObject = true;

        // No second grab while in flight.
        GetComponent<BoxCollider>().enabled = false;
    }

    private void Apply()
    {
        MoveObject = false;

        m_PlayerController.TakeHealth(CountHealth);
        StartCoroutine(WaitDestroy());
    }

    IEnumerator WaitDestroy()
    {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }
}
