/*
 * Each frame, finds a random point near the object that lies on the navigation mesh and marks it
 * with a blue debug ray lasting one second.
 */
using UnityEngine;
using UnityEngine.AI;

public class TestNavMesh : MonoBehaviour
{
	// Range for wandering
	public float range = 10;
	bool RandomPoint(Vector3 center, float range, out Vector3 result)
	{
		for (int i = 0; i < 30; i++)
		{
			Vector3 randomPoint = center + Random.insideUnitSphere * range;
			NavMeshHit hit;
			// A try succeeds only if the mesh lies within 1 unit of the sample; after 30 misses,
			// nothing is drawn that frame.
			if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, 1))
			{
				result = hit.position;
				return true;
			}
		}
		result = Vector3.zero;
		return false;
	}
	// Update is called once per frame
	void Update()
	{
		Vector3 point;
		if (RandomPoint(transform.position, range, out point))
		{
			Debug.DrawRay(point, Vector3.up, Color.blue, 1.0f); 
		}
	}
}
