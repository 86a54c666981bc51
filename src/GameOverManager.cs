/*
 * Each frame, fires the Animator's GameOver trigger whenever the linked PlayerController's
 * CurrentHealth is zero or below.
 */
using UnityEngine;

public class GameOverManager : MonoBehaviour
{

    public PlayerController playerHealth;

    Animator anim;
    

    void Awake ()
    {
        anim = GetComponent <Animator> ();
    }


		
	
	// Update is called once per frame
	void Update () {
        if (playerHealth.CurrentHealth <= 0)
        {
            anim.SetTrigger("GameOver");
        }
    }
}
