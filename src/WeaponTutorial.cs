/*
 * Once grabbed, pulls the tutorial weapon toward the player. On touching the player, it enables
 * the player's first weapon, advances the tutorial and then removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponTutorial : MonoBehaviour
{
    public TutorialM tutorialM;
    bool MoveObject;
    Transform Player;
    float SpeedMove = 7;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		if (MoveObject)
		{
            // Each frame this closes a fixed share of the remaining gap, about 12% at 60 fps
            // (7/60), so the weapon slows as it nears the player.
            transform.position = Vector3.Lerp(transform.position, Player.position, Time.deltaTime * SpeedMove);
        }
    }
    public void Grab(Transform player)
	{
        Player = player;
        MoveObject = true;
	}
    private void OnTriggerEnter(Collider other)
    {
		if (other.tag == "Player")
		{
            MoveObject = false;
            other.GetComponent<PlayerController>().m_InteractManager.ActivateFirstWeapon();
            StartCoroutine(WaitDestroy());
            tutorialM.WeaponGrab();
        }
    }
    /// <summary>
    /// Destroys the object only after the current frame ends, not on the spot.
    /// </summary>
    IEnumerator WaitDestroy()
	{ 
		  yield return new WaitForEndOfFrame();
          Destroy(gameObject);
    }
}
