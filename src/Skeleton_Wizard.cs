/*
 * Drives a ranged skeleton enemy as a state machine stepped in FixedUpdate. Each state (Wander,
 * Idle, Chase, Attack, Goback, Flee) has an Update method that steers a NavMeshAgent and may
 * change currentState. Attack holds position facing the target and casts on a DelaySpell timer;
 * getting too close switches to Flee, while getting too far away or a dead player switches to
 * Goback. Idle and Goback return to Attack once bTargetting is set, so Target must already be
 * assigned by then. GetVita and ModifyVita read and change vitality.
 */
using UnityEngine;
using UnityEngine.AI;

public class Skeleton_Wizard : MonoBehaviour, Skeletons_Abstract
{

    private NavMeshAgent agent;
    private Animator anim;
    /// <summary>
    /// Seconds accumulated toward the next cast. It resets on each cast and whenever Attack
    /// switches to Flee or to Goback by distance.
    /// </summary>
    private float fActualDelaySpell;

    public GameObject TargetLookAt;

    [HideInInspector]
    public bool bTargetting;
    public GameObject Target;

    [SerializeField]
    private float DelaySpell = 6f;
    [SerializeField]
    private float m_fVitaSkeleton = 100f;
    [SerializeField]
    public State currentState = State.Idle;
    [SerializeField]
    private float SpeedRota = 0.2f;
    [SerializeField]
    private float DistanceAgro = 10f;
    
    /// <summary>
    /// Position captured in Start; Goback walks back here.
    /// </summary>
    private Vector3 MySpawn;
    [SerializeField]
    private float DistanceWizardFear = 5f;

    [SerializeField]
    private GameObject FXSPell;
    [SerializeField]
    private GameObject FireBall;

    public enum State
    {
        Wander, Idle, Chase, Attack, Goback, Flee 
    }

    /// <summary>
    /// Spawns FireBall at this transform facing the same way, with its velocity set to the unit
    /// forward vector (1 unit per second).
    /// </summary>
    public void LancerSpell()
    {
        GameObject fireball = Instantiate(FireBall);
        fireball.transform.position = transform.position;
        fireball.transform.rotation = transform.rotation;
        fireball.GetComponent<Rigidbody>().velocity = fireball.transform.forward;
    }

    public void UpdateAttack()
    {
        // The branch depends on whether Target carries ControllerJ1 or ControllerJ2. The alive
        // check reads that controller's static CurrentState, not a value on the target object.
        if (Target.GetComponent<ControllerJ1>() != null)
        {
            if (ControllerJ1.CurrentState == ControllerJ1.PlayerState.Alive)
            {
                float distance = Vector3.Distance(transform.position, Target.transform.position);
                TargetLookAt.transform.LookAt(Target.transform.position);
                // A Lerp factor of SpeedRota 0.2 turns a fifth of the remaining angle per physics
                // step, easing the wizard toward the target.
                transform.rotation = Quaternion.Lerp(transform.rotation, TargetLookAt.transform.rotation, SpeedRota);

                // Within DistanceWizardFear (5 by default) the wizard flees. UpdateFlee returns to
                // Attack only beyond 1.2 times that distance (6 units), so the two states do not
                // flip every step.
                if (distance < DistanceWizardFear)
                {
                    anim.SetBool("Attack", false);
                    FXSPell.SetActive(false);
                    currentState = State.Flee;
                    fActualDelaySpell = 0;
                    agent.speed = 3.5f;
                }
                else
                {
                    agent.destination = Target.transform.position;
                    // Speed 0 keeps the agent in place while its destination still tracks the
                    // target.
                    agent.speed = 0;
                    fActualDelaySpell += 1 * Time.deltaTime;
                    if (fActualDelaySpell > DelaySpell)
                    {
                        // Against player one the cast only raises the Attack animator flag.
                        // FixedUpdate clears the flag once the timer passes 2.9 seconds.
                        anim.SetBool("Attack", true);
                        fActualDelaySpell = 0;
                    }

                    // Beyond DistanceAgro (10 by default) the target is dropped and the wizard
                    // heads back to its spawn.
                    if (Vector3.Distance(transform.position, Target.transform.position) > DistanceAgro)
                    {
                        FXSPell.SetActive(false);
                        currentState = State.Goback;
                        Target = null;
                        bTargetting = false;
                        fActualDelaySpell = 0;
                        agent.speed = 3.5f;
                    }
                }
            }
            else
            {
                currentState = State.Goback;
                bTargetting = false;
                Target = null;
                agent.speed = 3.5f;
            }
        }
        else if (Target.GetComponent<ControllerJ2>() != null)
        {
            if (ControllerJ2.CurrentState == ControllerJ2.PlayerState.Alive)
            {
                float distance = Vector3.Distance(transform.position, Target.transform.position);
                TargetLookAt.transform.LookAt(Target.transform.position);
                transform.rotation = Quaternion.Lerp(transform.rotation, TargetLookAt.transform.rotation, SpeedRota);

                if (distance < DistanceWizardFear)
                {
                    anim.SetBool("Attack", false);
                    FXSPell.SetActive(false);
                    currentState = State.Flee;
                    fActualDelaySpell = 0;
                    agent.speed = 3.5f;
                }
                else
                {
                    agent.destination = Target.transform.position;
                    agent.speed = 0;
                    fActualDelaySpell += 1 * Time.deltaTime;
                    if (fActualDelaySpell > DelaySpell)
                    {
                        fActualDelaySpell = 0;
                        // Against player two the fireball is spawned directly here, set up the
                        // same way as in LancerSpell.
                        GameObject fireball = Instantiate(FireBall);
                        fireball.transform.position = transform.position;
                        fireball.transform.rotation = transform.rotation;
                        fireball.GetComponent<Rigidbody>().velocity = fireball.transform.forward;
                    }

                    if (Vector3.Distance(transform.position, Target.transform.position) > DistanceAgro)
                    {
                        FXSPell.SetActive(false);
                        currentState = State.Goback;
                        Target = null;
                        bTargetting = false;
                        fActualDelaySpell = 0;
                        agent.speed = 3.5f;
                    }
                }
            }
            else
            {
                currentState = State.Goback;
                bTargetting = false;
                Target = null;
                agent.speed = 3.5f;
            }
        }
        else
        {
            // When the target has neither controller, the wizard returns to spawn but keeps the
            // Target reference.
            currentState = State.Goback;
            bTargetting = false;
            agent.speed = 3.5f;
        }

    }

    public void UpdateChase()
    {
        if (Target != null)
        {
            agent.destination = Target.transform.position;

            if (Vector3.Distance(transform.position, Target.transform.position) > DistanceAgro)
            {
                currentState = State.Goback;
                bTargetting = false;
            }
        }
    }

    public void UpdateFlee()
    {
        if (Target != null)
        {
            float distance = Vector3.Distance(transform.position, Target.transform.position);

            // The flee point is 3 units straight away from the target and is recomputed every
            // step. Example: wizard at (0,0,0) and target at (2,0,0) give (-3,0,0).
            Vector3 FleeTarget = transform.position - Target.transform.position;
            FleeTarget = Vector3.Normalize(FleeTarget);
            FleeTarget = transform.position + (FleeTarget *3);

            agent.SetDestination(FleeTarget);
            agent.speed = 3.5f;
            if (distance > DistanceWizardFear*1.2)
            {
                currentState = State.Attack;
                FXSPell.SetActive(false);
            }
        }
    }

    public void UpdateGoBack()
    {
        agent.destination = MySpawn;
        if (bTargetting)
        {
            currentState = State.Attack;
            FXSPell.SetActive(false);
        }
    }

    public void UpdateIdle()
    {
        if (bTargetting)
        {
            currentState = State.Attack;
            FXSPell.SetActive(false);
        }
    }

    public void UpdateWander()
    {
        // Each step aims one unit ahead with a random sideways offset of up to 2.8 units, moving
        // at speed 1.
        agent.SetDestination(transform.position + (transform.forward * 1 + transform.right * Random.Range(-2.8f, 2.8f)));
        agent.speed = 1;
        // Range(0, 10000) yields 0 to 9999, and only the 9 values above 9990 pass. That is about a
        // 0.09% chance per physics step to stop and idle.
        int roll = Random.Range(0, 10000);

        if (roll > 9990)
        {
            currentState = State.Idle;
            agent.destination = transform.position;
            return;
        }
    }

    void Start ()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();
        MySpawn = transform.position;

    }

    void FixedUpdate ()
    {
        // Animator Velocity only ever takes 8.8 or 8, depending on whether the agent moves faster
        // than 1 unit per second.
        if (agent.velocity.magnitude > 1f)
        {
            anim.SetFloat("Velocity", 8.8f);
        }
        else
        {
            anim.SetFloat("Velocity", 8f);
        }

        if(fActualDelaySpell > 2.9)
        {
            anim.SetBool("Attack", false);
        }

        switch (currentState)
        {
            case State.Idle:
                UpdateIdle();
                break;

            case State.Chase:
                UpdateChase();
                break;

            case State.Attack:
                UpdateAttack();
                break;
            case State.Wander:
                UpdateWander();
                break;
            case State.Goback:
                UpdateGoBack();
                break;
            case State.Flee:
                UpdateFlee();
                break;
        }
    }

    public float GetVita()
    {
        return m_fVitaSkeleton;
    }

    /// <summary>
    /// The value is added, so damage is passed as a negative number.
    /// </summary>
    public void ModifyVita(float Value)
    {
        m_fVitaSkeleton += Value;
    }
}
