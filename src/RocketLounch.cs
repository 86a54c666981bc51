using UnityEngine;

/// <summary>
/// The player's gun. Fire is called every frame the trigger is held on a target, so the reload
/// time sets the rate of fire.
/// </summary>
public class RocketLounch : MonoBehaviour
{
    public GameObject BulletPrefab;
    public Transform PointFire;
    public float SpeedBullet = 20;
    public float TimeReload = 0.5f;
    public float TimeLifeBullet = 3;

    public int CurrentAmmo = 10;
    public int MaxAmmo = 30;

    private float TimeNextFire;

    public void Fire()
    {
        if (Time.time < TimeNextFire || CurrentAmmo <= 0)
        {
            return;
        }

        TimeNextFire = Time.time + TimeReload;
        CurrentAmmo--;

        GameObject bullet = Instantiate(BulletPrefab, PointFire.position, PointFire.rotation);
        bullet.GetComponent<Rigidbody>().velocity = PointFire.forward * SpeedBullet;
        Destroy(bullet, TimeLifeBullet);
    }

    public void TakeAmmo(int CountAmmo)
    {
        CurrentAmmo = Mathf.Clamp(CurrentAmmo + CountAmmo, 0, MaxAmmo);
    }

    public void RecoveryAmmo()
    {
        CurrentAmmo = MaxAmmo;
    }
}
