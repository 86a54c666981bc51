/*
 * On Start, sends a "Hit" message carrying demage to every Enemy-tagged collider within range and
 * to its children.
 */
using UnityEngine;


public class Broad : MonoBehaviour 
{

public float range;

public float demage;

// Use this for initialization
void Start () 
{
	Collider[] hitColliders = Physics.OverlapSphere(transform.position,range);
	foreach (  var i in hitColliders) 
	{
		if(i.tag == "Enemy")
		{
			i.BroadcastMessage("Hit",demage);
		}
	}
		
}
}
