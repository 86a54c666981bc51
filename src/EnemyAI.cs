/*
 * Drives a melee enemy that chases Player over the NavMesh. Each Update measures the distance to
 * Player and re-targets the agent. It parks the enemy in the None state when the path is partial,
 * the remaining distance is Infinity, a NavMesh raycast is blocked and the player is more than 4
 * units away. CheckState then picks Attack inside StopDistance and Walk beyond it, and triggers
 * Death once health is 0 or less. Walk and Attack swap the NavMeshAgent and NavMeshObstacle so an
 * attacking enemy stands as an obstacle; Death pays out score, releases drops and effects, and
 * returns the enemy to its pool when one is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour
{
    /// <summary>
    /// None is entered only by the blocked-path check. It is left to Idle by its own case, or to
    /// Attack when the player comes within StopDistance.
    /// </summary>
    public enum StateEnemy
    {
        Idle = 0,
        Walk = 1,
        Attack = 2,
        None = 3,
    }

    public Transform Player;
    private PlayerController m_PlayerController;

    public int MaxHealth;
    private int CurrentHealth;
    public int Damage;
    private float CurrentSpeed;
    public StateEnemy CurrentState;
    public Animator AnimatorEnemy;
    public NavMeshAgent Agent;
    public NavMeshObstacle Obstacle;
    public float Distance;
    public bool HasPath;
    public float RemainingDistanceToTarget;
    public Vector3 DestinationForAgent;
    public PoolSpawnSystem m_PoolSpawnSystem;
    public GameObject FxDeath;
    public float TimeWaitToReturnFxDeath;
    private Vector3 LocalPositionFxDeath;

    public float SpeedMove = 5;
    public float SpeedChange = 5;
    public float StopDistance = 2.8f;
    public float Velocity;
    private NavMeshHit hit;
    bool blocked;

    private GameObject DropHealth;
    private GameObject DropAmmo;

    public int CountScoreForMurder;

    public GameObject ObjectRenderer;

    // Use this for initialization
    void Start()
    {
        if (Player)
        {
            m_PlayerController = Player.GetComponent<PlayerController>();
            Agent.destination = Player.position;
        }
        else
        {
            Agent.enabled = false;
        }
        CurrentHealth = MaxHealth;
        LocalPositionFxDeath = FxDeath.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (Player)
        {
            Distance = Vector3.Distance(transform.position, Player.position);
        }

        if (Agent.enabled)
        {
            //если зрима€ часть сетки блокированна то состо€ние будет none п которой враги отключ€тьс€
            DestinationForAgent = Player.position;
            Agent.destination = DestinationForAgent;
            RemainingDistanceToTarget = Agent.remainingDistance;
            Agent.speed = CurrentSpeed;
            if (Agent.pathStatus == NavMeshPathStatus.PathPartial)
            {
                blocked = NavMesh.Raycast(transform.position, Player.position, out hit, NavMesh.AllAreas);

                if (RemainingDistanceToTarget == Mathf.Infinity)
                {
                    if (blocked)
                    {
                        // For example, a blocked enemy 6 units away is parked in None, while one 3
                        // units away keeps its state.
                        if (Distance > 4)
                        {
                            CurrentState = StateEnemy.None;
                            CurrentSpeed = 0;
                            Agent.speed = 0;
                            Velocity = 0;
                            AnimatorEnemy.SetFloat("Blend", 0);
                            AnimatorEnemy.SetBool("Attack", false);
                        }
                    }
                }
            }
        }
        CheckState();
        switch (CurrentState)
        {
            case StateEnemy.Idle:
                {
                    // Idle lasts one frame while Player is set, since CheckState next moves it to
                    // Walk or Attack.
                    Agent.speed = 0;
                    break;
                }
            case StateEnemy.Walk:
                {
                    CheckStateObstacle(false);
                    // With deltaTime 0.02 and SpeedChange 5, t is 0.1, so CurrentSpeed goes 0,
                    // 0.5, 0.95 toward a SpeedMove of 5.
                    CurrentSpeed = Mathf.Lerp(CurrentSpeed, SpeedMove, Time.deltaTime * SpeedChange);
                    Velocity = Mathf.Lerp(Velocity, Agent.velocity.magnitude, Time.deltaTime * 4);
                    // Blend is the smoothed real velocity as a fraction of SpeedMove, about 1 at
                    // full speed.
                    AnimatorEnemy.SetFloat("Blend", Velocity / SpeedMove);
                    break;
                }
            case StateEnemy.Attack:
                {
                    CheckStateObstacle(true);
                    CurrentSpeed = 0;
                    Quaternion QuaternionAttack = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(Player.position - transform.position), Time.deltaTime * 6);
                    // Zeroing X drops pitch, so the enemy turns toward the player without tilting.
                    QuaternionAttack = Quaternion.Euler(0, QuaternionAttack.eulerAngles.y, QuaternionAttack.eulerAngles.z);
                    transform.rotation = QuaternionAttack;
                    break;
                }
            case StateEnemy.None:
                {
                    if (!NavMesh.Raycast(transform.position, Player.position, out hit, NavMesh.AllAreas))
                    {
                        CurrentState = StateEnemy.Idle;
                    }
                    else
                    {
                        if (Agent.pathStatus == NavMeshPathStatus.PathComplete)
                        {
                            if (RemainingDistanceToTarget > 2)
                            {
                                CurrentState = StateEnemy.Idle;
                            }
                        }
                    }
                    break;
                }
        }
    }

    private void CheckState()
    {
        if (Player)
        {
            // Attack is tested first; in None only the Attack check can fire, because the Walk
            // check excludes None.
            if (Distance <= StopDistance && CurrentState != StateEnemy.Attack)
            {
                CurrentState = StateEnemy.Attack;
                AnimatorEnemy.SetBool("Attack", true);
            }

            if (Distance > StopDistance && CurrentState != StateEnemy.Walk && CurrentState != StateEnemy.None)
            {
                CurrentState = StateEnemy.Walk;
                AnimatorEnemy.SetBool("Attack", false);
            }
        }

        if (CurrentHealth <= 0)
        {
            Death();
        }
    }

    private void Death()
    {
        //«аписыаю очки за убийства
        m_PlayerController.TakeScore(CountScoreForMurder);

        //≈фект смерти
        FxDeath.transform.parent = null;
        // The effect is unparented so it stays visible after this object deactivates, and
        // ReturnFxToParent gets the wait and the original local position to put it back.
        FxDeath.SetActive(true);

        if (DropHealth)
        {
            DropHealth.transform.parent = null;
            DropHealth.SetActive(true);
            // References are cleared so a later death cannot release the same drop again.
            DropHealth = null;
        }

        if (DropAmmo)
        {
            DropAmmo.transform.parent = null;
            DropAmmo.SetActive(true);
            DropAmmo = null;
        }

        FxDeath.GetComponent<ReturnFxToParent>().ReturnToParent(TimeWaitToReturnFxDeath, LocalPositionFxDeath);
        
        //“ут возвращаем врага в пул враго, если есть пул
        if (m_PoolSpawnSystem)
        {
            // Health is reset only when a pool exists, so a pooled enemy comes back at MaxHealth.
            CurrentHealth = MaxHealth;
            transform.parent = m_PoolSpawnSystem.transform;
            transform.localPosition = Vector3.zero;

            m_PoolSpawnSystem.ReturnEnemy();
        }

        CurrentState = StateEnemy.Idle;

        if (GetComponent<EventDeath>())
        {
            GetComponent<EventDeath>().EnemeDeath();
        }

        // Deactivation comes last so the calls above run while the object is still active.
        gameObject.SetActive(false);
    }

    private void CheckStateObstacle(bool NeedState)
    {
        // Returning early when already in the wanted state keeps Walk from restarting the
        // coroutine every frame.
        if (Obstacle.enabled == NeedState)
        {
            return;
        }

        if (NeedState)
        {
            // The agent is switched off before the obstacle comes on, so this method never leaves
            // both enabled.
            Agent.enabled = false;
            Obstacle.enabled = true;
        }
        else
        {
            Obstacle.enabled = false;
            StartCoroutine(WaitForEnabledAgent());
        }
    }

    IEnumerator WaitForEnabledAgent()
    {
        // Four end-of-frame waits put a gap of frames between the obstacle going off and the agent
        // coming back.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // An obstacle switched back on meanwhile keeps the agent off.
        Agent.enabled = !Obstacle.enabled;
    }

    public void DealDamage()
    {
        m_PlayerController.TakeDamage(Damage);
    }

    public void TakeDamage(int ValueDamage)
    {
        // Health is not clamped; any value of 0 or less triggers Death in the next CheckState.
        CurrentHealth -= ValueDamage;
    }

    public void SetDropHealth(GameObject dropHealth)
    {
        DropHealth = dropHealth;
        DropHealth.transform.parent = transform;
        // Drops are parented to the enemy so they travel with it until Death releases them; health
        // sits at local (0,1,1) and ammo at (0,1,-1).
        DropHealth.transform.localPosition = new Vector3(0, 1, 1);
    }

    public void SetDropAmmo(GameObject dropAmmo)
    {
        DropAmmo = dropAmmo;
        DropAmmo.transform.parent = transform;
        DropAmmo.transform.localPosition = new Vector3(0, 1, -1);
    }
}
