using UnityEngine;


public class Line : MonoBehaviour
{
    public GameObject first;
    public GameObject last;
    public GameObject FX;
    public GameObject Li;
    // Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
    {
        // Casts a ray of up to 20 units. On a hit, the line runs from first to the hit point and
        // FX moves there; on a miss, the line runs from first to last and FX moves to last.
        RaycastHit hit;
        Physics.Raycast(transform.position, transform.forward, out hit, 20);
        LineRenderer LL = Li.GetComponent<LineRenderer>();

        if (hit.collider)
        {
            FX.transform.position = hit.point;
            LL.SetPosition(0, first.transform.position);
            LL.SetPosition(1, FX.transform.position);


        }if (hit.collider == null)
        {
            FX.transform.position = last.transform.position;
            LL.SetPosition(0, first.transform.position);
            LL.SetPosition(1, last.transform.position);
        }
      
    }
}
