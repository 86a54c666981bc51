/*
 * Controls a pooled suicide enemy that chases the player on a NavMeshAgent and switches to Attack
 * when close. After WaitToExplo seconds in Attack, it damages the player if the player is still
 * within DistanceDamage, and then dies. Update refreshes Distance and the agent's destination and
 * falls back to the last corner of a partial path as AlternativeVector. CheckState then picks the
 * state, and the switch applies speed, animation blend and facing. Death pays score and releases
 * the death effect and any held drops, and it resets a pooled enemy before deactivating it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class KamikadzeAI : MonoBehaviour
{
    public Transform Player;
    // для доступа к функциям
    private PlayerController m_PlayerController;

    /// <summary>
    /// Radius within which the explosion damages the player when DealDamage fires.
    /// </summary>
    public float DistanceDamage = 3;

    // здоровье
    public int MaxHealth;
    /// <summary>
    /// Reset to MaxHealth in Start and again when the enemy is returned to the pool.
    /// </summary>
    int CurrentHealth;
    public int Damage;
    public float SpeedMove = 5.0f;
    /// <summary>
    /// Rate at which CurrentSpeed eases toward SpeedMove while walking; e.g. 5 at 60 fps closes
    /// about 8% of the gap per frame.
    /// </summary>
    public float SpeedChange = 5.0f;
    /// <summary>
    /// Distance at or under which CheckState switches to Attack.
    /// </summary>
    public float StopDistance = 2.8f;
    public float WaitToExplo = 0.5f;
    /// <summary>
    /// Eased walking speed; copied to Agent.speed each frame while the agent is enabled.
    /// </summary>
    private float CurrentSpeed;

    // доступные состояния
    public enum StateEnemy { Idle, Walk, Attack, None };
    public StateEnemy CurrentState;

    public Animator AnimatorEnemy;
    public NavMeshAgent Agent;
    public float Distance;

    // звук атаки
    public AudioSource audiattack;

    public bool HasPath;

    public float RemainingDistanceToTarget;
    public Vector3 DestinationForAgent;

    // чтобы знать родителя
    public PoolSpawnSystem m_PoolSpawnSystem;

    // эффект смерти, возвращается на место после проигрывания
    public GameObject FxDeath;
    public float TimeWaitToReturnFxDeath;
    private Vector3 LocalPositionFxDeath;


    // для анимации
    public float Velocity;


    // альтернативный путь
    public bool AlternativePath;
    /// <summary>
    /// Last reachable corner of a partial path, chased instead of the player while AlternativePath
    /// is true.
    /// </summary>
    public Vector3 AlternativeVector;


    // Corners
    public Vector3[] CornersPathPartial;

    // объявляем Raycast
    NavMeshHit NavHit;
    RaycastHit PhisHit;
    /// <summary>
    /// Whether the NavMesh line from this enemy to the player is interrupted; CheckState reads it
    /// to keep an early attack going.
    /// </summary>
    bool blocked;



    // drop
    private GameObject DropHealth;
    /// <summary>
    /// Set by SetDropHealth and SetDropAmmo and released on death.
    /// </summary>
    private GameObject DropAmmo;



    public int CountScoreForMurder;



    // renderer
    public GameObject ObjectRenderer;
    // Use this for initialization
    void Start()
    {

        // Without a Player the agent is switched off, so the chase block in Update does not run.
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


        // запоминаем позицию эффекта смерти
        LocalPositionFxDeath = FxDeath.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Distance is measured to whatever the agent is heading for, so during a detour the state
        // thresholds apply to the detour point.
        if (Player)
        {
            if (!AlternativePath)
            {
                Distance = Vector3.Distance(transform.position, Player.position);
            }
            else
            {
                Distance = Vector3.Distance(transform.position, AlternativeVector);
            }
        }

        if (Agent.enabled)
        {
            // если не нашли побежали за плэером
            if (!AlternativePath)
            {
                DestinationForAgent = Player.position;
                Agent.destination = DestinationForAgent;
            }
            else
            {
                DestinationForAgent = AlternativeVector;
                Agent.destination = DestinationForAgent;
            }

            RemainingDistanceToTarget = Agent.remainingDistance;
            Agent.speed = CurrentSpeed;

            // путь неполный - идем к последней доступной точке
            if (Agent.pathStatus == NavMeshPathStatus.PathPartial)
            {
                // A partial path with infinite remaining distance switches to a detour toward the
                // path's last corner.
                if (RemainingDistanceToTarget == Mathf.Infinity)
                {
                    CornersPathPartial = Agent.path.corners;
                    AlternativePath = true;
                    AlternativeVector = CornersPathPartial[CornersPathPartial.Length - 1];
                }
            }




            // если расстояние до плэера меньше 4, путь перекрыт и впереди другой враг

            // атака бега
            blocked = NavMesh.Raycast(transform.position, Player.position, out NavHit, NavMesh.AllAreas);

            // Within 4 units, with the NavMesh line to the player blocked and another enemy
            // straight ahead, the attack starts early, once.
            if (Distance < 4 && blocked)
            {
                if (Physics.Raycast(transform.position, transform.forward, out PhisHit))
                {
                    if (PhisHit.collider.tag == "Enemy" && CurrentState != StateEnemy.Attack)
                    {
                        AnimatorEnemy.SetBool("Attack", true);
                        CurrentState = StateEnemy.Attack;
                        audiattack.Play();
                    }
                }
            }
        }


        // проверить состояние
        CheckState();


        switch (CurrentState)
        {

            // стоим на месте
            case StateEnemy.Idle:


                // Idle holds the agent still; this overrides the Agent.speed set earlier in this
                // frame.
                Agent.speed = 0;
                break;

            // бежим за игроком
            case StateEnemy.Walk:
                // Example: with CurrentSpeed 0, SpeedMove 5 and SpeedChange 5 at 60 fps,
                // CurrentSpeed is about 0.42 after one frame.
                CurrentSpeed = Mathf.Lerp(CurrentSpeed, SpeedMove, Time.deltaTime * SpeedChange);
                Velocity = Mathf.Lerp(Velocity, Agent.velocity.magnitude, Time.deltaTime * 4);
                // Blend is the smoothed agent speed as a fraction of SpeedMove: 0 when standing
                // and about 1 at full speed.
                AnimatorEnemy.SetFloat("Blend", Velocity / SpeedMove);
                break;

            // атакуем
            case StateEnemy.Attack:
                CurrentSpeed = 0;
                Agent.speed = 0;
                Velocity = 0;


                AnimatorEnemy.SetFloat("Blend", 0);
                // Turns toward the player while the explosion is pending.
                transform.rotation = Quaternion.Lerp(transform.rotation,
                    Quaternion.LookRotation(Player.position - transform.position), Time.deltaTime * 5.0f);

                StartCoroutine(DealDamage());
                break;
        }
    }

    /// <summary>
    /// проверка состояний
    /// находится ли он в сфере действия, статус агента.
    /// </summary>
    private void CheckState()
    {
        // если дистанция не больше StopDistance атакуем, передаем параметр аниматору


        if (Player)
        {
            // The state check stops repeats, so the animator flag and the attack sound fire once
            // on entering Attack.
            if (Distance <= StopDistance && CurrentState != StateEnemy.Attack)
            {
                CurrentState = StateEnemy.Attack;
                AnimatorEnemy.SetBool("Attack", true);
                audiattack.Play();
            }

            // нужно следовать на растсояние
            // An early attack (see Update) holds while it is within 4 units with the way blocked.
            if (Distance > StopDistance && CurrentState != StateEnemy.Walk && !(CurrentState == StateEnemy.Attack && Distance < 4 && blocked))
            {
                CurrentState = StateEnemy.Walk;
                AnimatorEnemy.SetBool("Attack", false);
            }
        }


        

        if (AlternativePath)
        {
            NavMeshPath path = new NavMeshPath();
            // The detour ends once a complete path to the player exists and the agent still has
            // distance left.
            if (Agent.CalculatePath(Player.position, path) && path.status == NavMeshPathStatus.PathComplete && Agent.remainingDistance != 0)
            {
                AlternativePath = false;
            }
        }



        // если был убит нанесен к нему урон
        if (CurrentHealth <= 0)
        {
            Death();
        }
    }

    /// <summary>
    /// Смерть противника
    /// </summary>
    private void Death()
    {
        // Score is paid only for a kill, not when DealDamage ends the enemy with health left.
        if (CurrentHealth <= 0)
        {
            m_PlayerController.TakeScore(CountScoreForMurder);
        }

        // эффект смерти
        if (FxDeath)
        {
            // Unparented so the effect stays visible after this object is deactivated;
            // ReturnFxToParent, if present, puts it back after TimeWaitToReturnFxDeath.
            FxDeath.transform.parent = null;
            FxDeath.SetActive(true);

            if (FxDeath.GetComponent<ReturnFxToParent>())
            {
                FxDeath.GetComponent<ReturnFxToParent>().ReturnToParent(TimeWaitToReturnFxDeath, LocalPositionFxDeath);
            }
        }


        // дроп 
        if (DropHealth)
        {
            DropHealth.transform.parent = null;
            DropHealth.SetActive(true);

            // Clearing the reference after release keeps a later death from releasing this drop
            // again.
            DropHealth = null;
        }

        // дроп 
        if (DropAmmo)
        {
            DropAmmo.transform.parent = null;
            DropAmmo.SetActive(true);

            DropAmmo = null;
        }


        // A pooled enemy goes back under the spawner at its origin, with full health and in the
        // Idle state; without a pool, the object is only deactivated.
        if (m_PoolSpawnSystem)
        {
            transform.parent = m_PoolSpawnSystem.transform;

            transform.localPosition = Vector3.zero;

            CurrentHealth = MaxHealth;
            m_PoolSpawnSystem.ReturnEnemy();
            CurrentState = StateEnemy.Idle;
        }

        gameObject.SetActive(false);
    }

    IEnumerator WaitForEnabledAgent()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Agent.enabled = true;
    }

    /// <summary>
    /// Waits WaitToExplo seconds, damages the player only if the player is still within
    /// DistanceDamage, then always dies.
    /// </summary>
    IEnumerator DealDamage()
    {
        yield return new WaitForSeconds(WaitToExplo);
        if (Vector3.Distance(Player.position, transform.position) <= DistanceDamage)
        {
            m_PlayerController.TakeDamage(Damage);
        }
        Death();
    }


    // входят от других объектов
    public void TakeDamage(int ValueDamage)
    {
        // Death is not triggered here; CheckState notices health at or below zero on the next
        // Update.
        CurrentHealth -= ValueDamage;

    }


    #region Drop




    /// <summary>
    /// The drop rides as a child, one unit up and one forward, until Death releases it; SetDropAmmo
    /// places its drop one unit behind instead.
    /// </summary>
    public void SetDropHealth(GameObject dropHealth)
    {
        DropHealth = dropHealth;
        DropHealth.transform.parent = this.transform;
        DropHealth.transform.localPosition = new Vector3(0, 1, 1);
    }

    public void SetDropAmmo(GameObject dropAmmo)
    {
        DropAmmo = dropAmmo;
        DropAmmo.transform.parent = this.transform;
        DropAmmo.transform.localPosition = new Vector3(0, 1, -1);
    }


    #endregion


}
