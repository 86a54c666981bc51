/*
 * Drives a boss fight as a state machine that Update polls each frame: CurrentState selects idle,
 * a right or left cannon sweep, a rocket volley or a fatality (Death) state. Coroutines supply the
 * timing; each attack ends by setting Idle and starting WaitToActivateNextAttack, which shows the
 * bars of surviving weapons and then picks the next attack from TypeCycleAttack and NumberAttack.
 * Other scripts report destroyed weapons through DisableWeapon. Once all four are gone, every
 * coroutine is stopped and the boss falls into Death, reviving after TimeActiveFatality seconds
 * unless DeathBoss runs first. Both cannon attacks share the offset field and two phase flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossAssault : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Update has no case for StartState, so nothing happens in it until WaitStart sets the first
    /// attack; an attack state is left only by the attack itself or by the manual toggles.
    /// </summary>
    public enum StateBoss
    {
        StartState,
        Idle,
        CannonsAttackRight,
        CannonsAttackLeft,
        RocketAttack,
        Death,
    }

    /// <summary>
    /// Passed to DisableWeapon to clear the matching enable flag.
    /// </summary>
    public enum TypeWeapon
    {
        LeftCannon,
        RightCannon,
        LeftRocket,
        RightRocket,
    }

    //AssaultBoss - animations
    private Animation m_Animation;

    public AudioSource cann;
    public AudioSource cannfin;
    public AudioSource Rot;
    public AudioSource Star;

    /// <summary>
    /// Each entry must carry a PointDamageBoss; its WeaponDestroy flag decides whether the bar is
    /// shown between attacks and whether its destroy particles are kept playing.
    /// </summary>
    public GameObject[] UiHealthWeapons;

    /// <summary>
    /// Every object here is destroyed 0.1 seconds after DeathBoss, together with hiding
    /// MeshRendereBoss.
    /// </summary>
    public GameObject[] boss;

    /// <summary>
    /// Origins of the cannon damage rays; each ray is cast along its transform's forward axis.
    /// </summary>
    public Transform ObjectRaycastLeftCannon;
    public Transform ObjectRaycastRightCannon;

    //State boss
    public StateBoss CurrentState;

    //rotate object
    public Transform ObjectRotate;
    /// <summary>
    /// End poses of the sweep as Euler angles: a right attack sweeps from StartRotate to
    /// FinishRotate, and a left attack the other way.
    /// </summary>
    public Vector3 StartRotate; //up - positive
    public Vector3 FinishRotate; //down - negative

    public GameObject LeftFireSystem;
    public GameObject RightFireSystem;
    public Transform[] LeftRockets;
    public Transform[] RightRockets;

    /// <summary>
    /// Set when the firing sweep reaches its end; while it is true, CannonsAtack turns the cannons
    /// back to the rest pose.
    /// </summary>
    public bool RotateFinishFire { get; private set; } = false; //"complete"
    /// <summary>
    /// Progress from 0 to 1 through the current cannon phase, reset to 0 at every phase change.
    /// </summary>
    private float offset;
    /// <summary>
    /// Rest pose of ObjectRotate, captured in Start; every cannon attack turns away from it and
    /// back to it.
    /// </summary>
    private Quaternion StartRotationObject;

    /// <summary>
    /// Indices 0, 1 and 2 are read as the left, centre and right points, and each must carry a
    /// CheckPlayerStayTrigger.
    /// </summary>
    public Transform[] PointsAttackRocket;

    //next = cann right first attack
    public float TimeWaitBeforeFirstAttack = 3;

    //time active health enemy
    public float TimeActiveHealthBoss = 5;

    //time fire fire rocket ON
    public float TimeActiveRocketAttack = 3;

    //current point on player
    private Transform CurrentPointPlayer;
    /// <summary>
    /// Rocket aim points set by ChoiseRocketFireToPlyer and read when each rocket launches.
    /// </summary>
    private Transform TargetLeftRocket;
    private Transform TargetRightRocket;

    //Interaval between damage
    public float InteravalCannonDamage = 0.1f;

    //damage cannon
    public int DamageCannon = 2;

    /// <summary>
    /// Inspector toggles: Update switches to the matching attack state and clears the toggle in the
    /// same frame, so each tick forces one attack.
    /// </summary>
    public bool ManualPlayCannonAttackRight;
    public bool ManualPlayCannonAttackLeft;
    public bool ManualPlayRocketAttack;

    //Enable weapon===============================================================
    public bool LeftCannonEnable = true;
    /// <summary>
    /// The four enable flags are cleared only through DisableWeapon; when all are false, Update
    /// enters Death.
    /// </summary>
    public bool RightCannonEnable = true;
    public bool LeftRocketEnable = true;
    public bool RightRocketEnable = true;
    //=================================================================================


    //round robbin attack - WaitStart == "Cannon right attack" - active "0"
    // 0 - RC attack - 1 LC attack - 2 rocket attack - 3 
    // 1 - LC attack - 1 rocket attack - 2 RC attack 
    public int TypeCycleAttack;
    /// <summary>
    /// Position within the current attack cycle; WaitStart raises it to 1 after the opening right
    /// cannon attack.
    /// </summary>
    public int NumberAttack;
    //===========================================================================

    bool AttackRocketActive;

    //false - attack active
    private bool RotateStartFire = true; //start point (up or down)//false - in motion
    /// <summary>
    /// offset grows by this amount per second during the turn to and from the sweep, so 1 gives a
    /// one-second turn.
    /// </summary>
    public float SpeedRotateToStartFire = 1; //Rotate cannon to start fire

    //Cannon attack
    public float SpeedCannonsFire = 0.3f; //Fire cannon in motion
    /// <summary>
    /// Delay between starting the rocket animation and the first launch on each side.
    /// </summary>
    public float WaitToFireRockets = 0.3f;

    //if all weapon boss destroy, all == false - final attack
    private bool AllWeaponDestroy;


    //===============================
    //Text Fatality
    public GameObject TextFatality;
    /// <summary>
    /// Seconds the boss stays down in Death before it stands up again, unless DeathBoss runs first.
    /// </summary>
    public float TimeActiveFatality;
    private bool ActiveFatalityState;
    private float TimeStartFatality;

    //Death Boss
    public GameObject MeshRendereBoss;

    //Particle death effect
    public GameObject DeathParticle;

    /// <summary>
    /// Set by DeathBoss; it blocks the revival branch of the Death state.
    /// </summary>
    private bool BossDead;

    //Questions
    public GameObject QuestionAnalytics;
    //Question timer
    public float EnabledQuestionAfterTime = 3;

    //Audio OUT
    public Animation sound;
    public AudioSource music;
    #endregion

    /// <summary>
    /// The cannon rays hit every layer except layer 8.
    /// </summary>
    private int layerMask = ~(1 << 8);


    /// <summary>
    /// Keeps the ActiveDamageCannon loop running; the loop ends at its next check after this is
    /// cleared.
    /// </summary>
    private bool AllowDamageCannons;
    // Start is called before the first frame update
    void Start()
    {
       

        m_Animation = GetComponent<Animation>();

        // Captured before any attack can run, since every cannon phase lerps from or to this pose.
        StartRotationObject = ObjectRotate.localRotation;

        // Both timers run in parallel: the rise animation starts at 2 seconds, and the first
        // attack after TimeWaitBeforeFirstAttack.
        StartCoroutine(WaitStart());
        StartCoroutine(AnimStart());
    }

    /// <summary>
    /// Plays the stand-up clip at 0.3 speed, so the opening rise lasts more than three times as
    /// long as the revival in WaitStandUpBoos.
    /// </summary>
    IEnumerator AnimStart()
    {
        yield return new WaitForSeconds(2);
        Star.Play();

	
        m_Animation["assault_mech_Redeath"].speed = 0.3f;
        m_Animation.Play("assault_mech_Redeath");

    }

    IEnumerator WaitStart()
    {
        yield return new WaitForSeconds(TimeWaitBeforeFirstAttack);

        // Music plays only when the sound Animation is assigned.
        if(sound)
        {
           
                music.Play();
                sound.Play("in");
        }
     
      
        Rot.Play();
    
        //start attack CannRight
        CurrentState = StateBoss.CannonsAttackRight;


        // With NumberAttack starting at 0 this makes it 1, so under TypeCycleAttack 0 the next
        // attack is the left cannon rather than a second right one.
        NumberAttack++;
    }

    /// <summary>
    /// Runs between attacks: it shows the bars of surviving weapons for TimeActiveHealthBoss
    /// seconds, hides them all, then sets the next attack. Starting from WaitStart the order is RC,
    /// LC, rockets, then cycle 1 gives LC, rockets, RC, after which cycle 0 resumes at NumberAttack
    /// 0 with RC again. A TypeCycleAttack other than 0 or 1 matches no case and leaves the boss
    /// Idle.
    /// </summary>
    IEnumerator WaitToActivateNextAttack()
    {

        //Enable enemy health to active weapons
        foreach (var h in UiHealthWeapons)
        {
            // Destroyed weapons keep their bars hidden.
            if(!h.GetComponent<PointDamageBoss>().WeaponDestroy)
            {
                h.SetActive(true);
            }
        }

        yield return new WaitForSeconds(TimeActiveHealthBoss);


        // Every bar is hidden here, destroyed or not, before the next attack starts.
        foreach (var h in UiHealthWeapons)
        {
            h.SetActive(false);
        }


        switch (TypeCycleAttack)
        {
            case 0: //0 - RC attack - 1 LC attack - 2 rocket attack - 3 repeat

                if (NumberAttack == 0)
                {
                    Rot.Play();

                    CurrentState = StateBoss.CannonsAttackRight; //Cannon right fire
                    NumberAttack++;
                }
                else if (NumberAttack == 1)
                {
                    Rot.Play();

                    CurrentState = StateBoss.CannonsAttackLeft; //Cannon left fire
                    NumberAttack++;

                }
                else
                    {
                    Rot.Play();

                    CurrentState = StateBoss.RocketAttack; //Fire rockets
                    NumberAttack = 0;
                    TypeCycleAttack = 1;
                }


                break;

            case 1: // 0 - LC attack - 1 rocket attack - 2 RC attack repeat


                if (NumberAttack == 0)
                {
                    Rot.Play();

                    CurrentState = StateBoss.CannonsAttackLeft; //Cannon left fire
                    NumberAttack++;

                }

                else if (NumberAttack == 1)
                {
                    Rot.Play();

                    CurrentState = StateBoss.RocketAttack; //Fire rockets
                    NumberAttack++;

                }
                else
                    {
                    Rot.Play();

                    CurrentState = StateBoss.CannonsAttackRight; //Cannon right fire
                    NumberAttack = 0;
                    TypeCycleAttack = 0;
                }

                break;
        }









    }

    // Update is called once per frame
    void Update()
    {


        // Keeps each destroyed weapon's destroy particles going, restarting them whenever they
        // stop emitting.
        foreach (var H in UiHealthWeapons)
        {
            if(H.GetComponent<PointDamageBoss>().WeaponDestroy)
            {
                if(!H.GetComponent<PointDamageBoss>().ParticleDestroy.isEmitting)
                {
                    H.GetComponent<PointDamageBoss>().ParticleDestroy.Play();
                }      
            }
        }
   

         //Developer manual controll attacks
        if (ManualPlayCannonAttackRight)
        {
            ManualPlayCannonAttackRight = false;

            CurrentState = StateBoss.CannonsAttackRight;
        }

        if (ManualPlayCannonAttackLeft)
        {
            ManualPlayCannonAttackLeft = false;

            CurrentState = StateBoss.CannonsAttackLeft;
        }

        if (ManualPlayRocketAttack)
        {
            ManualPlayRocketAttack = false;

            CurrentState = StateBoss.RocketAttack;
        }

        //check all weapon destroy
        if (!AllWeaponDestroy && !LeftCannonEnable && !RightCannonEnable && !LeftRocketEnable && !RightRocketEnable)
        {
            // One-shot guard, so this block runs only on the first frame where all four flags are
            // clear.
            AllWeaponDestroy = true;

            //stop attacking and waiting when some weapon was destroy (Exampel -> current attack = "RC" ON - Left weapon destroy)
            //attack isnt chang but destroy
            //not possible transition to next attack, because it destroy =)
            StopAllCoroutines();
            // A stopped WaitEndRocketAttack no longer ends the rocket attack, so it ends here.
            AttackRocketActive = false;

            CurrentState = StateBoss.Death;
        }


        // Cannon states call CannonsAtack every frame until the sweep finishes; the rocket state
        // starts its volley once and then waits.
        switch (CurrentState)
        {
            case StateBoss.Idle:

                break;

            case StateBoss.CannonsAttackRight:


                CannonsAtack(StartRotate, FinishRotate);

                break;

            case StateBoss.CannonsAttackLeft:

                // A left attack passes the poses in reverse, so it first turns to FinishRotate and
                // then sweeps to StartRotate.
                CannonsAtack(FinishRotate, StartRotate);


                break;

            case StateBoss.RocketAttack:

                // AttackRocketActive stays true until WaitEndRocketAttack or the all-weapons block
                // clears it, so later frames do not restart the volley.
                if (!AttackRocketActive)
                {
                    AttackRocketActive = true;

                    RocketAttack();

                    StartCoroutine(WaitEndRocketAttack());
                }


                break;

            case StateBoss.Death:



                //active finality
                if (!ActiveFatalityState)
                {
                    // Entering Death for the first time lays the boss down, shows the fatality
                    // text and starts the timer that the next branch checks.
                    GetComponent<CapsuleCollider>().enabled = false;

                    ActiveFatalityState = true;

                    //start death animation
                    m_Animation.Play("assault_mech_death");

                    Rot.Play();

                    //active text
                    TextFatality.SetActive(true);
                    TimeStartFatality = Time.time;
                }//wait end fatality
                else if (!BossDead && Time.time >= TimeStartFatality + TimeActiveFatality)
                {
                    CurrentState = StateBoss.Idle;

                    ActiveFatalityState = false;

                    //disable text
                    TextFatality.SetActive(false);
                    // The text object must carry a FatalityController, since ResetCountPess is
                    // called on it before the text is shown again.
                    TextFatality.GetComponent<FatalityController>().ResetCountPess();
                    GetComponent<CapsuleCollider>().enabled = true;
                    //stand up
                    StartCoroutine(WaitStandUpBoos());
                }


                break;
        }


    }

    /// <summary>
    /// Plays the stand-up clip at full speed and, 1.6 seconds later, goes straight to a rocket
    /// attack without touching the cycle counters.
    /// </summary>
    IEnumerator WaitStandUpBoos()
    {
        Rot.Play();


        m_Animation["assault_mech_Redeath"].speed = 1;
        m_Animation.Play("assault_mech_Redeath");
        yield return new WaitForSeconds(1.6f);
        CurrentState = StateBoss.RocketAttack;
    }

    /// <summary>
    /// Returns the last point in PointsAttackRocket whose trigger reports the player, or null when
    /// none does.
    /// </summary>
    Transform FindPointPlayer()
    {
        Transform currnetPoint = null;

        foreach (var point in PointsAttackRocket)
        {
            if (point.GetComponent<CheckPlayerStayTrigger>().isPlayerOnTrigger)
            {
                currnetPoint = point;
            }
        }



        return currnetPoint;

    }
    //Random rocket fire system
    void ChoiseRocketFireToPlyer(Transform point)
    {

        // One rocket set always aims at the player's point, and the other takes a random other
        // point: from an edge point, Random.Range(0, 2) yields 0 or 1 and picks the centre or the
        // far edge. A null point matches no branch, so both targets keep their previous values.
        if (point == PointsAttackRocket[0]) //left point
        {
            TargetLeftRocket = point;

            int rand = Random.Range(0, 2);
            if (rand == 0)
            {
                TargetRightRocket = PointsAttackRocket[1];
            }
            else
            {
                TargetRightRocket = PointsAttackRocket[2];
            }
        }
        else if (point == PointsAttackRocket[2]) //right point
        {
            TargetRightRocket = point;
            int rand = Random.Range(0, 2);

            if (rand == 0)
            {
                TargetLeftRocket = PointsAttackRocket[0];
            }
            else
            {
                TargetLeftRocket = PointsAttackRocket[1];
            }
        }
        else if (point == PointsAttackRocket[1]) //center point
        {

            // Range(0, 4) yields 0 to 3, choosing which side aims at the centre and which outer
            // point the other side takes, each combination equally likely.
            int rand = Random.Range(0, 4);

            if (rand == 0)
            {
                TargetLeftRocket = point;
                TargetRightRocket = PointsAttackRocket[2];
            }
            else if (rand == 1)
            {
                TargetRightRocket = point;
                TargetLeftRocket = PointsAttackRocket[2];
            }
            else if (rand == 2)
            {
                TargetLeftRocket = point;
                TargetRightRocket = PointsAttackRocket[0];
            }
            else
            {
                TargetRightRocket = point;
                TargetLeftRocket = PointsAttackRocket[0];
            }

        }
    }

    /// <summary>
    /// After WaitToFireRockets, launches each left rocket in turn, 0.5 seconds apart, toward
    /// TargetLeftRocket; for example, with three rockets and the 0.3 default, the last one leaves
    /// 1.3 seconds after the start.
    /// </summary>
    IEnumerator FireLeftRocket()
    {
        yield return new WaitForSeconds(WaitToFireRockets);
        for (int i = 0; i < LeftRockets.Length; i++)
        {
            LeftRockets[i].GetComponent<RocketAssault>().SetFinshPoint(TargetLeftRocket);
            LeftRockets[i].GetComponent<RocketAssault>().PlayRocket();
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Mirrors FireLeftRocket for the right set, and runs at the same time as it.
    /// </summary>
    IEnumerator FireRightRocket()
    {
        yield return new WaitForSeconds(WaitToFireRockets);
        for (int i = 0; i < RightRockets.Length; i++)
        {
            RightRockets[i].GetComponent<RocketAssault>().SetFinshPoint(TargetRightRocket);
            RightRockets[i].GetComponent<RocketAssault>().PlayRocket();
            yield return new WaitForSeconds(0.5f);
        }
    }

    void RocketAttack()
    {
        // Targets are chosen once per volley, from where the player stands when the volley starts.
        CurrentPointPlayer = FindPointPlayer();
        ChoiseRocketFireToPlyer(CurrentPointPlayer);


        m_Animation.Play("assault_mech_shoot_rockets");
        StartCoroutine(FireLeftRocket());
        StartCoroutine(FireRightRocket());

    }

    /// <summary>
    /// Ends the volley after TimeActiveRocketAttack seconds; launch coroutines still running are
    /// not stopped here.
    /// </summary>
    IEnumerator WaitEndRocketAttack()
    {
        yield return new WaitForSeconds(TimeActiveRocketAttack);
        CurrentState = StateBoss.Idle;

        //Enable next attack
        AttackRocketActive = false;


        // The else branch is reached when the volley followed a revival after all weapons were
        // gone, so the boss keeps falling and standing up until DeathBoss sets BossDead.
        if (!AllWeaponDestroy)
        {
            StartCoroutine(WaitToActivateNextAttack());
        }
        else
        {
            // The Death state's first frame sets this again, because ActiveFatalityState was
            // cleared at revival.
            TimeStartFatality = Time.time;
            //start fatality state
            CurrentState = StateBoss.Death;
        }

    }

    /// <summary>
    /// Called every frame in a cannon state, it runs three phases chosen by RotateStartFire and
    /// RotateFinishFire: a turn from rest to StartRot, a sweep from StartRot to FinishRot while
    /// firing, then a turn from FinishRot back to rest. With the defaults, each turn takes 1 second
    /// and the sweep 1 / 0.3 ≈ 3.3 seconds.
    /// </summary>
    void CannonsAtack(Vector3 StartRot, Vector3 FinishRot)
    {
        //Point switch
        if (RotateStartFire)
        {

            offset += Time.deltaTime * SpeedRotateToStartFire;
            // Clamping lands offset exactly on 1, so the phase test below passes even when a long
            // frame overshoots.
            offset = Mathf.Clamp01(offset);

            ObjectRotate.localRotation = Quaternion.Lerp(StartRotationObject, Quaternion.Euler(StartRot), offset);

            //Start point == active
            if (offset >= 1)
            {
                cann.Play();
                // Switches to the sweep phase; offset restarts at 0 so the sweep begins exactly at
                // StartRot.
                RotateStartFire = false;
                offset = 0;

                //start animation fire
                m_Animation.Play("assault_mech_shoot_cannons");

                LeftFireSystem.GetComponent<ParticleSystem>().Play();
                RightFireSystem.GetComponent<ParticleSystem>().Play();

                AllowDamageCannons = true;
                // Damage runs in its own coroutine at fixed intervals, independent of frame rate,
                // until AllowDamageCannons is cleared.
                StartCoroutine(ActiveDamageCannon());
            }
        }
        else if (RotateFinishFire)
        {
            offset += Time.deltaTime * SpeedRotateToStartFire;
            offset = Mathf.Clamp01(offset);

            ObjectRotate.localRotation = Quaternion.Lerp(Quaternion.Euler(FinishRot), StartRotationObject, offset);
            // The fire particles are restarted if they stop while the cannons are still turning
            // back.
            if (!LeftFireSystem.GetComponent<ParticleSystem>().isEmitting)
            {
                LeftFireSystem.GetComponent<ParticleSystem>().Play();
            }
            if (!RightFireSystem.GetComponent<ParticleSystem>().isEmitting)
            {
                RightFireSystem.GetComponent<ParticleSystem>().Play();
            }

            //Finish Point
            if (offset >= 1)
            {
                cann.Stop();
                cannfin.Play();

                // Clearing the flag ends ActiveDamageCannon at its next loop check.
                AllowDamageCannons = false;
                StopCoroutine(ActiveDamageCannon());

                LeftFireSystem.GetComponent<ParticleSystem>().Stop();
                RightFireSystem.GetComponent<ParticleSystem>().Stop();

                RotateFinishFire = false;
                offset = 0;

                //stop animation fire
                m_Animation.Play("assault_mech_idle");

                //enable next stage
                CurrentState = StateBoss.Idle;

                // Reset so that the next cannon attack begins with the turn-to-start phase.
                RotateStartFire = true;

                StartCoroutine(WaitToActivateNextAttack());
            }

        }
        else
        {
            if (!LeftFireSystem.GetComponent<ParticleSystem>().isEmitting)
            {
                LeftFireSystem.GetComponent<ParticleSystem>().Play();
            }
            if (!RightFireSystem.GetComponent<ParticleSystem>().isEmitting)
            {
                RightFireSystem.GetComponent<ParticleSystem>().Play();
            }

            offset += Time.deltaTime * SpeedCannonsFire;
            offset = Mathf.Clamp01(offset);

            // The sweep lerps between the two Euler poses and ignores the rest pose.
            ObjectRotate.localRotation = Quaternion.Lerp(Quaternion.Euler(StartRot), Quaternion.Euler(FinishRot), offset);

            if (offset >= 1)
            {
                RotateFinishFire = true;
                offset = 0;
            }
        }
    }

    /// <summary>
    /// Each pass casts a ray of up to 100 units from each cannon and damages a Player-tagged hit,
    /// which must carry a PlayerController; with the defaults that is 2 per ray every 0.1 seconds,
    /// so up to 40 per second when both rays hit.
    /// </summary>
    IEnumerator ActiveDamageCannon()
    {

       


        while (AllowDamageCannons)
        {
            Debug.Log("FireCannons");
            //point one
            RaycastHit leftHit;
            if (Physics.Raycast(ObjectRaycastLeftCannon.position, ObjectRaycastLeftCannon.forward, out leftHit, 100, layerMask))
            {
                if (leftHit.collider.tag == "Player")
                {
                    leftHit.collider.GetComponent<PlayerController>().TakeDamage(DamageCannon);
                }
            }
            //point two
            RaycastHit rightHit;
            if (Physics.Raycast(ObjectRaycastRightCannon.position, ObjectRaycastRightCannon.forward, out rightHit, 100, layerMask))
            {
                if (rightHit.collider.tag == "Player")
                {
                    rightHit.collider.GetComponent<PlayerController>().TakeDamage(DamageCannon);
                }
            }

            yield return new WaitForSeconds(InteravalCannonDamage);
        }
    }

    /// <summary>
    /// Only clears a flag; Update notices when the fourth one goes and enters Death.
    /// </summary>
    public void DisableWeapon(TypeWeapon weaponType)
    {
        switch (weaponType)
        {
            case TypeWeapon.LeftCannon:
                LeftCannonEnable = false;
                break;

            case TypeWeapon.RightCannon:
                RightCannonEnable = false;
                break;

            case TypeWeapon.LeftRocket:
                LeftRocketEnable = false;
                break;

            case TypeWeapon.RightRocket:
                RightRocketEnable = false;
                break;
        }
    }

    /// <summary>
    /// Final kill: sets BossDead so the Death state no longer revives, and schedules hiding the
    /// body and showing the question object.
    /// </summary>
    public void DeathBoss()
    {
        GetComponent<CapsuleCollider>().enabled = false;

        //disable fatality
        BossDead = true;
        TextFatality.SetActive(false);

        // Unparenting DeathParticle keeps it alive when the boss objects are destroyed.
        DeathParticle.transform.parent = null;
        DeathParticle.SetActive(true);

        StartCoroutine(WaitDisableMesh());

        StartCoroutine(WaitEnabledQuestion());
        if (sound)
        {
            sound.Play("out");
        }
    }

    /// <summary>
    /// Hides MeshRendereBoss and destroys every object in boss 0.1 seconds after DeathBoss.
    /// </summary>
    IEnumerator WaitDisableMesh()
    {
        yield return new WaitForSeconds(0.1f);
        MeshRendereBoss.SetActive(false);

        for(int i=0;i< boss.Length;i++)
        {
            Destroy(boss[i]);
        }
       
    }

    /// <summary>
    /// Shows QuestionAnalytics EnabledQuestionAfterTime seconds after the boss dies.
    /// </summary>
    IEnumerator WaitEnabledQuestion()
    {
        yield return new WaitForSeconds(EnabledQuestionAfterTime);
        QuestionAnalytics.SetActive(true);
    }

}
