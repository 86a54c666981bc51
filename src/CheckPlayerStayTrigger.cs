using UnityEngine;

/// <summary>
/// Flags whether the player is currently inside this trigger; the boss reads it to pick rocket
/// targets.
/// </summary>
public class CheckPlayerStayTrigger : MonoBehaviour
{
    public bool isPlayerOnTrigger;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player")
        {
            isPlayerOnTrigger = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            isPlayerOnTrigger = false;
        }
    }
}
