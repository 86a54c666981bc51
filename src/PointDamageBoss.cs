/*
 * A destructible weapon point on a boss. Bullets entering its trigger deal CountDameBullet through
 * TakeDamage, which clamps health and tints the material by the share lost. At zero, it tells
 * BossAssault to disable WeaponType, plays the destroy effect and explosion, and deactivates this
 * object.
 */
using UnityEngine;

public class PointDamageBoss : MonoBehaviour
{
    public BossAssault m_MainScript;

    public BossAssault.TypeWeapon WeaponType;

    public int MaxHealth = 100;
    public int CurrentHealth = 100;
           Renderer UiHealth;
    public int CountDameBullet = 5;

    public ParticleSystem ParticleDestroy;

    public AudioSource Explo;

    public bool WeaponDestroy;

    void Start()
    {
        UiHealth = GetComponent<Renderer>();
        CurrentHealth = MaxHealth;
    }


    void Update()
    {
        if(WeaponDestroy && !ParticleDestroy.isEmitting)
        {
            ParticleDestroy.Play();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Bullet>())
        {
            TakeDamage(CountDameBullet);
        }
    }

    public void TakeDamage(int CountDamage)
    {
        CurrentHealth = Mathf.Clamp(CurrentHealth - CountDamage, 0, MaxHealth);

        if(CurrentHealth <= 0)
        {
            WeaponDestroy = true;
            m_MainScript.DisableWeapon(WeaponType);
            if (ParticleDestroy)
            {
                ParticleDestroy.Play();
            }
            Explo.Play();
            gameObject.SetActive(false);
        }

        // Example: MaxHealth 100 and CurrentHealth 75 give an offset of 0.25; 0 health gives 1.
        UiHealth.material.SetFloat("_ColorRampOffset", 1.0f - ((float)CurrentHealth / MaxHealth));
    }
}
