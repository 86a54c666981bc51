using UnityEngine;


/// <summary>
/// Like Broad, but on start it also hits "Player" and "Enemy1" tags within range.
/// </summary>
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
		// GetComponent here returns a collider on the same object, so the tag checked is that
		// object's tag.
		var j = i.GetComponent<Collider>();

		if(j.tag == "Player" || j.tag == "Enemy1" || j.tag == "Enemy" )
		{
			i.BroadcastMessage("Hit",demage);
		}
	}
		
}
}
