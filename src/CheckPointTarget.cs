using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds ground-snapped target points and hands each one out once through the FreePoint flags.
/// </summary>
public class CheckPointTarget : MonoBehaviour
{

    //Position check target point

    public List<Transform> ObjectPoints;
    /// <summary>
    /// Must line up index for index with ObjectPoints.
    /// </summary>
    public List<bool> FreePoint;
    // Start is called before the first frame update
    void Start()
    {
  
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < ObjectPoints.Count; i++)
        {
            RaycastHit rhit;
            // Bit shift the index of the layer (2) to get a bit mask
            int layerMask = 1 << 2;

            // Does the ray hit a collider on layer 2 below the point
            if (Physics.Raycast(ObjectPoints[i].position + new Vector3(0, 3, 0), -Vector3.up, out rhit, 10, layerMask))
            {
                ObjectPoints[i].position = rhit.point;
            }
        }
    }

    /// <summary>
    /// Returns the nearest free point and marks it taken, or null when none is free. Points farther
    /// than 100000 are never chosen.
    /// </summary>
    public Transform GetNearestFreePoint(Vector3 PosEnemy)
    {
        Transform CurrentPoint;
        float NearestDistance = 100000;
        int ObjectFinderPoint = -1;

        //Get free point for this Pool GameObject

        for (int i = 0; i < ObjectPoints.Count; i++)
        {
            if (FreePoint[i])
            {
                float Distance = Vector3.Distance(PosEnemy, ObjectPoints[i].position);

                if (Distance < NearestDistance)
                {
                    NearestDistance = Distance;
                    ObjectFinderPoint = i;
                }
            }
        }


        if (ObjectFinderPoint != -1)
        {
            CurrentPoint = ObjectPoints[ObjectFinderPoint];
            FreePoint[ObjectFinderPoint] = false;
        }
        else
        {
            CurrentPoint = null;
        }
      

        return CurrentPoint;

    }
}
