/*
 * Fires a hitscan shot from ra and shows its flash, light and laser. Fire checks the cooldown, the
 * ammo and the flashShown latch, then casts a 100-unit ray opposite ra's up axis. It spawns blood
 * and sends Hit to Enemy-tagged targets or spawns a spark elsewhere, then shows a randomly sized
 * and turned muzzle flash. Update hides the flash and charges the ammo afterwards. While LaserR is
 * true, Update also redraws the line every frame, replacing Fire's endpoints; while LaserR is
 * false it keeps the line hidden.
 */
using UnityEngine;

public class MissleR : MonoBehaviour
{

    public float demage;

    public GameObject spark;

    public GameObject blood;

    public Animation anim;

    public GameObject ani;

    
    private float lastShot = 0.001f;

    public float initialSpeed = 20.0f;

    public float reloadTime = 0.05f;

    public float ammoCount = 20f;         // Used for ammo count left



    public GameObject muz;

    public Renderer muzle;

    public GameObject li;

    float TimeShot;
    public float FlashSize;

    private bool flashShown;

    public AudioSource audio;
    public GameObject aubi;
    public Transform point1;
    public AudioClip clip1;

    public Transform ra;

    public LineRenderer laserLineRenderer;
    public bool LaserR;

    // Use this for initialization
    void Start()
    {

        muzle = muz.GetComponent<Renderer>();

        muzle.enabled = false;
        anim = ani.GetComponent<Animation>();

        audio = GetComponent<AudioSource>();

        li.SetActive(false);
        
    }

    public void Fire()
    {

        // flashShown blocks new shots until Update hides the flash. lastShot and ammo are updated
        // there, not here.
        if ((Time.time > reloadTime + lastShot) && ammoCount > 0 && flashShown==false)
        {
            anim.Play("Idle", PlayMode.StopAll);
            

            Vector3 fwd = ra.TransformDirection(Vector3.up);
            Debug.DrawRay(ra.position, -fwd * 100, Color.green);
            RaycastHit hit;

            if (Physics.Raycast(ra.position, -fwd, out hit, 100))
            {

                if (hit.collider.tag == "Enemy")
                {
                    Instantiate(blood, hit.point, Quaternion.identity);
                    // Every Hit(float) method on the hit object or its children, such as
                    // PlayHeal.Hit, receives demage.
                    hit.collider.BroadcastMessage("Hit", demage);
                    print("distance: " + hit.distance);
                }
                else
                {
                    Instantiate(spark, hit.point, Quaternion.identity);
                }


                
            }
            laserLineRenderer.SetPosition(0, ra.position);
            // A miss draws the ray's full 100 units.
            laserLineRenderer.SetPosition(1, hit.collider ? hit.point : ra.position - fwd * 100);

            // With FlashSize 2 the flash gets a uniform scale between 1 and 2.
            float flashScale = Random.Range(FlashSize / 2f, FlashSize);
            muz.transform.localScale = new Vector3(flashScale, flashScale, flashScale);

            muz.transform.Rotate(Vector3.forward, Random.Range(0, 360));
            li.SetActive(true);
            muzle.enabled = true;
            anim.Play("Shoot", PlayMode.StopAll);

            // The spawned sound object is destroyed one second later.
            Destroy(Instantiate(aubi, point1.transform.position, Quaternion.identity), 1f);

            flashShown = true;

            TimeShot = Time.time;
            
        }


    }

    // Update is called once per frame
    void Update()
    {

        if(LaserR == true)
        {
            laserLineRenderer.enabled = true;

            RaycastHit hit;
            Vector3 position;
            // Unlike Fire's ray, this one has no distance limit; on a miss the line ends at ra's
            // first child, so ra needs one.
            if (Physics.Raycast(ra.position, -ra.up, out hit))
            {
                position = hit.point;

            }
            else
            {
                position = ra.GetChild(0).position;
            }
                laserLineRenderer.SetPosition(0, ra.position);
                laserLineRenderer.SetPosition(1, position);
        }

        if (LaserR == false)
        {
            laserLineRenderer.enabled = false;
        }

        
        // About 0.02 seconds after a shot, hides the flash and light, frees flashShown, and spends
        // one ammo. The reloadTime cooldown counts from this moment.
        if ((Time.time > TimeShot + 0.02f) && muzle.enabled == true && flashShown==true)
        {
            flashShown = false;
            li.SetActive(false);
            muzle.enabled = false;
            // Example with reloadTime 0.05: a shot at 1.00 s is cleared by the first Update after
            // 1.02 s, so the next shot is allowed after about 1.07 s.
            lastShot = Time.time;
            ammoCount--;
        }

    }
}
