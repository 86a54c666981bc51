/*
 * Places the camera each frame at the position of the object named "CamF", pulled back along z by
 * cameraDistOffset; the camera's rotation is never changed.
 */
using UnityEngine;


public class CamFollow : MonoBehaviour
{
	public GameObject MainCamera;

	private GameObject player;
	public float cameraDistOffset = 10.0f;
	void Start()

	{
		// The lookup by name happens only once, so an object named "CamF" must exist when Start
		// runs.
		player = GameObject.Find ("CamF");
	}
	// Update is called once per frame
	void Update()
	{
		var temp = player.transform.position;
		MainCamera.transform.position = new Vector3(temp.x, temp.y, temp.z - cameraDistOffset);
	}
}
