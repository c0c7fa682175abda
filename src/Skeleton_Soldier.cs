/*
 * Drives a melee skeleton with a NavMeshAgent and a state machine run from FixedUpdate. Each step
 * advances the attack timer, resets the animator "Attack" bool and "velocity" float, and
 * dispatches on currentState while vita is above zero. Transitions read the public bTargetting,
 * Target and m_bDetectionAttack fields, which this class only clears. Chase follows the player
 * until it is farther than DistanceAgro or its controller's static CurrentState is not Alive.
 * Attack starts when m_bDetectionAttack is set, and GoBack returns to the spawn point and then
 * wanders. GetVita and ModifyVita expose the health. At zero or less the machine stops and the
 * attack trigger is kept off.
 */
using UnityEngine.AI;
using UnityEngine;

/// <summary>
/// Behaviour of the skeleton soldier
/// </summary>
public class Skeleton_Soldier : MonoBehaviour, Skeletons_Abstract
{

    /// <summary>
    /// Differents skeleton's states
    /// </summary>
    public enum State
    {
        Wander = 0,
        Idle = 1,
        Chase = 2,
        Attack = 3,
        Goback = 4,
        Flee = 5
    }

    private NavMeshAgent agent = null;
    /// <summary>
    /// Taken from children in Start, so the Animator can sit on a child model.
    /// </summary>
    private Animator anim = null;

    /// <summary>
    /// It's for see if you can target the player or not
    /// </summary>
    [HideInInspector]
    public bool bTargetting = false;
    /// <summary>
    /// The player
    /// </summary>
    public GameObject Target = null;
    /// <summary>
    /// Captured in Start; UpdateGoBack walks back here.
    /// </summary>
    private Vector3 MySpawn;

    /// <summary>
    /// The range in meters for trigger to chase the player
    /// </summary>
    [SerializeField]
    private float DistanceAgro = 27.5f;

    /// <summary>
    /// Seconds since the last swing began; it grows every FixedUpdate, even after death.
    /// </summary>
    private float fActualDelaiAttack = 0.0f;
    [SerializeField]
    private float DistanceAttack = 10.0f;
    /// <summary>
    /// Delay between 2 attacks
    /// </summary>
    [SerializeField]
    private float DelaiAttack = 0.5f;

    /// <summary>
    /// A detection attack box (an empty  with a box collider trigger)
    /// </summary>
    [SerializeField]
    public GameObject AttackTrigger = null;
    /// <summary>
    /// If we want to activate or not attack of the skeleton
    /// </summary>
    [SerializeField]
    public bool m_bDetectionAttack = false;

    /// <summary>
    /// Base vita of the skeleton
    /// </summary>
    [SerializeField]
    private float m_fVitaSkeleton = 100;
    /// <summary>
    /// Applied in Start and again when leaving Wander for Chase.
    /// </summary>
    [SerializeField]
    private float m_fspeed = 1;
    /// <summary>
    /// Current state of the skeleton, updated in FixUpdate()
    /// </summary>
    [SerializeField]
    public State currentState = State.Idle;



    /// <summary>
    /// The player is identified by which controller Target carries, and that controller's static
    /// CurrentState decides whether to swing or give up.
    /// </summary>
    public void UpdateAttack()//Update of the attack state
    {
        if (this.Target != null)
        {
            if (Target.GetComponent<ControllerJ1>() != null)
            {
                // Starts a swing only when more than DelaiAttack seconds have passed and no swing
                // is running. FixedUpdate clears "Attack" once the timer passes DelaiAttack again,
                // so with 0.5 each swing's bool lasts about 0.5 s.
                if (fActualDelaiAttack > DelaiAttack && ControllerJ1.CurrentState == ControllerJ1.PlayerState.Alive && !anim.GetBool("Attack"))
                {
                    fActualDelaiAttack = 0;
                    anim.SetBool("Attack", true);
                }
                else if (ControllerJ1.CurrentState != ControllerJ1.PlayerState.Alive)
                {
                    anim.SetBool("Attack", false);
                    currentState = State.Goback;
                    bTargetting = false;
                    Target = null;
                    m_bDetectionAttack = false;
                }
            }
            else if (Target.GetComponent<ControllerJ2>() != null)
            {
                if (fActualDelaiAttack > DelaiAttack && ControllerJ2.CurrentState == ControllerJ2.PlayerState.Alive && !anim.GetBool("Attack"))
                {
                    fActualDelaiAttack = 0;
                    anim.SetBool("Attack", true);
                }
                else if (ControllerJ2.CurrentState != ControllerJ2.PlayerState.Alive)
                {
                    anim.SetBool("Attack", false);
                    currentState = State.Goback;
                    bTargetting = false;
                    Target = null;
                    m_bDetectionAttack = false;
                }
            }

            // The Target check keeps a Goback chosen just above from being overwritten by Chase.
            if (m_bDetectionAttack == false && Target != null)
            {
                currentState = State.Chase;
                anim.SetBool("Attack", false);
            }
        }
        else
        {
            // With no target, fall back to walking home.
            currentState = State.Goback;
            bTargetting = false;
            Target = null;
            m_bDetectionAttack = false;
        }
    }

    /// <summary>
    /// With Target null nothing happens and the state stays Chase.
    /// </summary>
    public void UpdateChase()//Update of the chase state
    {
        if (this.Target != null)
        {
            if (Target.GetComponent<ControllerJ1>() != null)
            {
                if (ControllerJ1.CurrentState == ControllerJ1.PlayerState.Alive)
                {

                    agent.destination = Target.transform.position;//Chase simply the target (player)
                    // Leash: beyond DistanceAgro the skeleton drops the target and returns to
                    // spawn.
                    if (Vector3.Distance(transform.position, Target.transform.position) > (DistanceAgro))//if too far, go back
                    {
                        currentState = State.Goback;
                        bTargetting = false;
                        Target = null;
                        m_bDetectionAttack = false;

                    }

                    // A stopped agent, for example one held at its stopping distance, no longer
                    // turns toward the player, so the skeleton faces it directly; Target may have
                    // just been cleared above.
                    if (agent.velocity.magnitude == 0 && Target != null)
                    {
                        Vector3 direction = Target.transform.position - transform.position;
                        transform.rotation = Quaternion.LookRotation(direction);
                    }

                    // The attack box reported contact, so switch to attacking.
                    if (m_bDetectionAttack == true && Target != null)
                    {
                        currentState = State.Attack;
                    }
                }
                else if (ControllerJ1.CurrentState != ControllerJ1.PlayerState.Alive)
                {
                    currentState = State.Goback;
                    bTargetting = false;
                    Target = null;
                    m_bDetectionAttack = false;

                }
            }
            else if (Target.GetComponent<ControllerJ2>() != null)
            {
                if (ControllerJ2.CurrentState == ControllerJ2.PlayerState.Alive)
                {

                    agent.destination = Target.transform.position;//Chase simply the target (player)
                    if (Vector3.Distance(transform.position, Target.transform.position) > (DistanceAgro))//if too far, go back
                    {
                        currentState = State.Goback;
                        bTargetting = false;
                        Target = null;
                        m_bDetectionAttack = false;

                    }

                    if (agent.velocity.magnitude == 0 && Target != null)
                    {
                        Vector3 direction = Target.transform.position - transform.position;
                        transform.rotation = Quaternion.LookRotation(direction);
                    }

                    if (m_bDetectionAttack == true && Target != null)
                    {
                        currentState = State.Attack;
                    }
                }
                else if (ControllerJ2.CurrentState != ControllerJ2.PlayerState.Alive)
                {
                    currentState = State.Goback;
                    bTargetting = false;
                    Target = null;
                    m_bDetectionAttack = false;

                }
            }
        }
    }

    public void UpdateFlee()
    {
        
    }

    public void UpdateGoBack()//Update go back for all type of skeleton
    {
        agent.destination = MySpawn;//Go back at the skeleton's spawn position
        // Within 2 units of spawn it switches to Wander, but the bTargetting check below runs
        // later and wins.
        if (Vector3.Distance(transform.position, MySpawn) < 2)
        {
            currentState = State.Wander;
        }

        if (bTargetting)
        {
            currentState = State.Chase;
        }
    }

    public void UpdateIdle()//Wait for player in detection area
    {
        if (bTargetting)
        {
            currentState = State.Chase;
        }
    }

    public void UpdateWander()//Update of the wander state
    {
        if (bTargetting)
        {
            // Resets the agent speed before chasing.
            agent.speed = m_fspeed;
            currentState = State.Chase;
        }
    }
    public float GetVita()
    {
        return m_fVitaSkeleton;
    }
    /// <summary>
    /// Adds Value as given, so damage must be passed as a negative number; there is no clamp.
    /// </summary>
    public void ModifyVita(float Value)
    {
        m_fVitaSkeleton += Value;
    }

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();
        MySpawn = transform.position;
        agent.speed = m_fspeed;
    }
    void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate is the fixed step length.
        fActualDelaiAttack += 1.0f * Time.deltaTime;

        // Ends the swing's animator bool once the attack delay has passed.
        if (fActualDelaiAttack > DelaiAttack)
        {
            anim.SetBool("Attack", false);
        }

        // Two animator values pick the moving or slow pose, with 1 unit per second as the
        // threshold.
        if (agent.velocity.magnitude>1)
        {
            anim.SetFloat("velocity", 8.8f);
        }
        else
        {
            anim.SetFloat("velocity", 8f);
        }
        // At zero or below, no state handler runs, so the skeleton no longer changes state or sets
        // new destinations.
        if (m_fVitaSkeleton > 0)
        {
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
            // The attack box is only disabled here, after the attack delay or on death.
            if (fActualDelaiAttack > DelaiAttack)
            {
                AttackTrigger.SetActive(false);
            }
        }
        else
        {
            AttackTrigger.SetActive(false);

        }
    }
}
