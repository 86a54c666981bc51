using UnityEngine;


public class Key : MonoBehaviour
{
	public int NumberKey;
	public Renderer Rend; 

	public bool InZone { get; set; }

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// While inside a ZoneAllow trigger the key reports InZone and turns green; on leaving it turns
	/// red.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (other.tag == "ZoneAllow")
		{
			InZone = true;
			Rend.material.color = Color.green;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "ZoneAllow")
		{
			InZone = false;
			Rend.material.color = Color.red;
		}
	}
}
