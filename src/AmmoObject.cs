/*
 * An ammo pickup that, once grabbed, glides toward the player each frame and hands its ammo to the
 * PlayerController on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmmoObject : MonoBehaviour
{
    // Start is called before the first frame update

    private bool MoveObject;

    public int CountAmmo;

    public int NumberWeaponInListWeapons;

    private Transform Player;

    private float SpeedMove = 7;

    public float DistanceTake = 2;

    private PlayerController m_PlayerController;


    void Start()
    {
        
       
    }

    // Update is called once per frame
    void Update()
    {
        if(MoveObject)
        {
            // Each frame the pickup covers the fraction deltaTime × 7 of the remaining gap, so it
            // slows as it nears; at 60 fps that is about 0.117 of the gap per frame.
            transform.position = Vector3.Lerp(transform.position, Player.position, Time.deltaTime * SpeedMove);

            var distance = Vector3.Distance(transform.position, Player.position);
            // The pickup is applied as soon as it is within DistanceTake (2 by default), not when
            // it reaches the player.
            if(distance <= DistanceTake)
            {
                Apply();
            }
        }
    }

    /// <summary>
    /// Must run before the pickup moves, since Update reads Player and Apply reads
    /// m_PlayerController only while MoveObject is set.
    /// </summary>
    public void Grab(Transform player, PlayerController scr)
    {
        m_PlayerController = scr;
        Player = player;
        MoveObject = true;

        // The BoxCollider is disabled at grab time, so the pickup stops registering contacts while
        // it flies.
        GetComponent<BoxCollider>().enabled = false;
    }

    private void Apply()
    {
        // Cleared first so Update cannot call Apply again during the frame before destruction.
        MoveObject = false;

        m_PlayerController.TakeAmmo(CountAmmo, NumberWeaponInListWeapons);
        StartCoroutine(WaitDestroy());
    }

    IEnumerator WaitDestroy()
    {
        yield return new WaitForEndOfFrame();
        Destroy(gameObject);
    }

}
