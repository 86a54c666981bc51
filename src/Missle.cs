using UnityEngine;
using System.Collections;

public class Missle : MonoBehaviour
{

    public Animation anim;

    public GameObject ani;

    private float lastShot = 0.001f;

    public float initialSpeed = 20.0f;

    public float reloadTime = 0.05f;

    public float ammoCount = 20f;         // Used for ammo count left



    public GameObject muz;

    public Renderer muzle;

    // Use this for initialization
    void Start()
    {

        muzle = muz.GetComponent<Renderer>();

        muzle.enabled = false;
        anim = ani.GetComponent<Animation>();

    }



    public void Fire()
    {
        // A shot is allowed only after more than reloadTime seconds since the last one and while
        // ammo remains. With reloadTime 0.05 and a shot at 2.00, the next is allowed after 2.05.
        if ((Time.time > reloadTime + lastShot) && ammoCount > 0)
        {
            muzle.enabled = true;
            StartCoroutine(WaitMuz(reloadTime));
            lastShot = Time.time;
            ammoCount--;
           
        }


    }



    /// <summary>
    /// Once per shot: plays Idle, waits waitTime, then plays Shoot and hides the muzzle flash.
    /// </summary>
    IEnumerator WaitMuz(float waitTime)
    {
        anim.Play("Idle", PlayMode.StopAll);
        yield return new WaitForSeconds(waitTime);
        anim.Play("Shoot", PlayMode.StopAll);
        muzle.enabled = false;
    }

}
