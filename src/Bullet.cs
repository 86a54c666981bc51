/*
 * A projectile that damages the first EnemyAI, KamikadzeAI or ShooterAI trigger it enters, spawns
 * a hit effect, then destroys itself. For TimeActiveAudio seconds after spawning, its sound is
 * spared on impact and lives one more second on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    // Start is called before the first frame update

    public int Damage=100;

    public GameObject thisbody;

    public GameObject diefx;

    public AudioSource Audio;

    public float TimeActiveAudio = 1.2f;


    /// <summary>
    /// Set by WaitPlayingAudio once TimeActiveAudio seconds have passed; after that the sound is
    /// not detached on impact.
    /// </summary>
    public bool AudioFinish;

    void Start()
    {
   
        StartCoroutine(WaitPlayingAudio());

    }

    // Update is called once per frame
    void Update()
    {
       
    }
    private void OnTriggerEnter(Collider other)
    {
        // Checks run in this order and only the first matching component is damaged, so a collider
        // carrying several AI types is hit only as EnemyAI.
        if(other.GetComponent<EnemyAI>())
        {
            SetDamage(other.GetComponent<EnemyAI>());
        }else if (other.GetComponent<KamikadzeAI>())
        {
            SetDamage(other.GetComponent<KamikadzeAI>());
        }else if (other.GetComponent<ShooterAI>())
        {
            SetDamage(other.GetComponent<ShooterAI>());
        }

    }

    void SetDamage(EnemyAI Enemy)
    {
        Enemy.TakeDamage(Damage);

        // The copy is spawned 1.2 below the bullet; the prefab itself stays where it is.
        Vector3 fxPosition = new Vector3(thisbody.transform.position.x, thisbody.transform.position.y - 1.2f, thisbody.transform.position.z);
        Instantiate(diefx, fxPosition, Quaternion.identity);

        // While the sound may still be playing, it is unparented so that destroying the bullet
        // does not take it along, and it is removed one second later.
        if (!AudioFinish)
        {
            Audio.transform.parent = null;
            Destroy(Audio.gameObject, 1);
        }

        // The bullet is destroyed on the first hit, so it never damages more than one target.
        Destroy(gameObject); 
    }


    void SetDamage(KamikadzeAI Enemy)
    {
        // Same steps as the EnemyAI overload: damage, effect below the bullet, sound handling,
        // self-destruction.
        Enemy.TakeDamage(Damage);

        Vector3 fxPosition = new Vector3(thisbody.transform.position.x, thisbody.transform.position.y - 1.2f, thisbody.transform.position.z);
        Instantiate(diefx, fxPosition, Quaternion.identity);

        if (!AudioFinish)
        {
            Audio.transform.parent = null;
            Destroy(Audio.gameObject, 1);
        }

        Destroy(gameObject);
    }

    void SetDamage(ShooterAI Enemy)
    {
        // Same steps as the EnemyAI overload, applied to a ShooterAI.
        Enemy.TakeDamage(Damage);

        Vector3 fxPosition = new Vector3(thisbody.transform.position.x, thisbody.transform.position.y - 1.2f, thisbody.transform.position.z);
        Instantiate(diefx, fxPosition, Quaternion.identity);

        if(!AudioFinish)
        {
            Audio.transform.parent = null;
            Destroy(Audio.gameObject, 1);
        }

        Destroy(gameObject);
    }

    IEnumerator WaitPlayingAudio()
    {
        yield return new WaitForSeconds(TimeActiveAudio);
        AudioFinish = true;
    }

}
