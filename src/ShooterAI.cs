using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Ranged enemy. It walks to the nearest free point of its CheckPointTarget, then turns to the
/// player and shoots at intervals with a ray. On death it awards score, gives its point back and
/// returns to its pool.
/// </summary>
public class ShooterAI : MonoBehaviour
{
    public Transform Player;
    private PlayerController m_PlayerController;

    public int MaxHealth;
    private int CurrentHealth;
    public int Damage;
    public int CountScoreForMurder;

    public NavMeshAgent Agent;
    public CheckPointTarget m_CheckPointTarget;
    public PoolSpawnSystem m_PoolSpawnSystem;

    // where the shot ray starts; it should sit outside the enemy's own collider
    public Transform PointShoot;
    public float RangeShoot = 50;
    public float TimeBetweenShots = 1.5f;
    public float SpeedRotate = 5;
    public float StopDistance = 0.5f;

    private Transform TargetPoint;
    private bool OnPoint;
    private float TimeNextShot;

    void Start()
    {
        if (Player)
        {
            m_PlayerController = Player.GetComponent<PlayerController>();
        }
        CurrentHealth = MaxHealth;
    }

    void Update()
    {
        if (CurrentHealth <= 0)
        {
            Death();
            return;
        }

        if (!OnPoint)
        {
            WalkToPoint();
        }
        else if (Player)
        {
            // Yaw only, so the enemy does not tilt toward a higher or lower player.
            Vector3 look = Player.position - transform.position;
            look.y = 0;
            if (look.magnitude > 0.01f)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(look), Time.deltaTime * SpeedRotate);
            }

            if (Time.time >= TimeNextShot)
            {
                TimeNextShot = Time.time + TimeBetweenShots;
                Shoot();
            }
        }
    }

    private void WalkToPoint()
    {
        if (!TargetPoint)
        {
            TargetPoint = m_CheckPointTarget.GetNearestFreePoint(transform.position);

            // No free point left: it fights from where it stands.
            if (!TargetPoint)
            {
                OnPoint = true;
                // The first shot waits one interval, as on arriving.
                TimeNextShot = Time.time + TimeBetweenShots;
                return;
            }
        }

        // Set every frame, because CheckPointTarget keeps snapping its points to the ground.
        Agent.destination = TargetPoint.position;

        Vector3 gap = TargetPoint.position - transform.position;
        gap.y = 0;
        if (gap.magnitude <= StopDistance)
        {
            OnPoint = true;
            // The first shot waits one interval after arriving.
            TimeNextShot = Time.time + TimeBetweenShots;
        }
    }

    private void Shoot()
    {
        Vector3 origin = PointShoot ? PointShoot.position : transform.position;

        RaycastHit hit;
        if (Physics.Raycast(origin, (Player.position - origin).normalized, out hit, RangeShoot))
        {
            // Cover between the enemy and the player stops the shot.
            if (hit.collider.tag == "Player")
            {
                m_PlayerController.TakeDamage(Damage);
            }
        }
    }

    public void TakeDamage(int ValueDamage)
    {
        // Death is picked up by the next Update.
        CurrentHealth -= ValueDamage;
    }

    private void Death()
    {
        if (m_PlayerController)
        {
            m_PlayerController.TakeScore(CountScoreForMurder);
        }

        // The point is given back, so the next shooter of the pool can take it.
        if (TargetPoint)
        {
            int index = m_CheckPointTarget.ObjectPoints.IndexOf(TargetPoint);
            if (index >= 0)
            {
                m_CheckPointTarget.FreePoint[index] = true;
            }
        }
        TargetPoint = null;
        OnPoint = false;

        if (m_PoolSpawnSystem)
        {
            CurrentHealth = MaxHealth;
            transform.parent = m_PoolSpawnSystem.transform;
            transform.localPosition = Vector3.zero;

            m_PoolSpawnSystem.ReturnEnemy();
        }

        gameObject.SetActive(false);
    }
}
