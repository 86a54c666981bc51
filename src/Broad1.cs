/*
 * Like Broad, but the "Hit" message also reaches Player and Enemy1 tagged colliders, so the blast
 * can hurt the player.
 */
using UnityEngine;


public class Broad1 : MonoBehaviour 
{

public float range; 

public float demage;

// Use this for initialization
void Start () 
{
	Collider[] hitColliders = Physics.OverlapSphere(transform.position,range);
	foreach (  var i in hitColliders) 
	{
		if(i.tag == "Player" || i.tag == "Enemy1" || i.tag == "Enemy" )
		{
			i.BroadcastMessage("Hit",demage);
		}
	}
		
}
}
