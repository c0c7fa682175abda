using UnityEngine.AI;
using UnityEngine;

/// <summary>
/// Behaviour of the skeleton
/// </summary>
public class Skeleton : MonoBehaviour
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
    /// <summary>
    /// Type of skeleton
    /// </summary>
    public enum KindMob
    {
        Knight=0,
        Wizard=1,
    }
    NavMeshAgent agent;
    Animator anim;
    public bool bTargetting = false;
    public GameObject Target = null;
    Vector3 MySpawn;
    /// <summary>
    /// The range in meters for trigger to chase the player
    /// </summary>
    public float DistanceAgro = 10.0f;
    /// <summary>
    /// The range for trigger when the wizard will fleeing 
    /// </summary>
    public float DistanceWizardFear = 5.0f;

    /// <summary>
    /// Delay between 2 spells instantiate
    /// </summary>
    public float DelaySpell = 3.0f;
    float fActualDelaySpell = 0.0f;
    /// <summary>
    /// Speed of rotation in attack phase
    /// </summary>
    public float SpeedRota = 0.2f;
    /// <summary>
    /// The spell to instantiate
    /// </summary>
    public GameObject FireBall;
    /// <summary>
    /// Only for computation direction when rotation in attack state
    /// </summary>
    public GameObject TargetLookAt;

    /// <summary>
    /// Base vita of the skeleton
    /// </summary>
    public float m_fVitaSkeleton = 100;

    /// <summary>
    /// Effect for the wizard
    /// </summary>
    [SerializeField]
    private GameObject FXSPell = null;


    /// <summary>
    /// Current state of the skeleton, updated in FixUpdate()
    /// </summary>
    [SerializeField]
    public State currentState = State.Idle;
    /// <summary>
    /// current type of skeleton
    /// </summary>
    [SerializeField]
    KindMob Type = KindMob.Knight;
    
    // Use this for initialization
    void Start()
    {
        // Start requires a NavMeshAgent and an Animator on the same object.
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        MySpawn = transform.position;
        if (Type == KindMob.Knight)
        {
            // Each knight gets a random speed between 2.3 and 3.9, so a group does not move in
            // lockstep.
            agent.speed= Random.Range(2.3f, 3.9f);
        }
    }

    /// <summary>
    /// Idle leaves as soon as bTargetting is set. Knights move to Chase, and wizards move to Attack
    /// and turn on the casting effect.
    /// </summary>
    void UpdateIdle()//Wait for player in detection area
    {
        if(Type == KindMob.Knight)//If knight ,he will chase directly the target
        {
            if (bTargetting)
            {
                currentState = State.Chase;
            }
        }
        else if(Type==KindMob.Wizard)//Instead If the Wizard, he will go in attack state instead
        {
            if (bTargetting)
            {
                currentState = State.Attack;
                FXSPell.SetActive(true);
            }
        }
    }
    void UpdateFlee()//Update of the wizard's flee state
    {
        // Flee and Attack both dereference Target, so Target must be non-null while in these
        // states.
        float distanceToTarget = Vector3.Distance(transform.position, Target.transform.position);

        // Each step the wizard aims 3 m directly away from the target.
        Vector3 FleeTarget = transform.position-Target.transform.position;
        FleeTarget = Vector3.Normalize(FleeTarget);
        FleeTarget = transform.position + FleeTarget * 3;

        agent.SetDestination(FleeTarget);
        agent.speed = 3.5f;
        
        // The wizard only returns to attacking once it is past 1.2 times the fear distance. With
        // the default of 5, that means beyond 6 m. The gap keeps it from switching between attack
        // and flee every step.
        if(distanceToTarget>DistanceWizardFear*1.2)
        {
            currentState = State.Attack;
            FXSPell.SetActive(true);
        }
    }
    void UpdateWander()//Update of the knight wander state
    {
        agent.SetDestination(transform.position + (this.transform.forward* 1f + this.transform.right * UnityEngine.Random.Range(-2.8f, 2.8f)));
        agent.speed = 1.0f;
        // Each step has an 9 in 10000 chance of dropping to Idle, since values 9991 to 9999 pass.
        // At the usual 50 physics steps per second, that averages about 22 s of wandering.
        int roll = Random.Range(0, 10000);
        if (roll > 9990)
        {
            currentState = State.Idle;
            agent.destination=transform.position;
            return;
        }
    }

    void UpdateChase()//Update of the knight chase state
    {
        agent.destination=Target.transform.position;//Chase simply the target (player)
        // Leaving aggro range clears bTargetting but keeps Target.
        if (Vector3.Distance(transform.position, Target.transform.position) > (DistanceAgro))//if too far, go back
        {
            currentState = State.Goback;
            bTargetting = false;
        }
    }

    void UpdateAttack()//Update of the attack state, differents behaviour depending on the type of the skeleton
    {
        if (Type == KindMob.Wizard)//If it's a wizard
        {
            float distanceToTarget = Vector3.Distance(transform.position, Target.transform.position);//Take the distance between the wizard and the target

            TargetLookAt.transform.LookAt(Target.transform.position);//Take the direction of the target
            // The wizard turns a fixed fraction (SpeedRota) of the remaining angle each step, so
            // the turn slows as it nears facing the target.
            transform.rotation = Quaternion.Lerp(transform.rotation, TargetLookAt.transform.rotation, SpeedRota);//Rotate smoothly the wizard to his target

            if (distanceToTarget < DistanceWizardFear)//If too close, flee
            {
                FXSPell.SetActive(false);
                currentState = State.Flee;
                fActualDelaySpell = 0.0f;
                agent.speed = 3.5f;
            }
            else
            {
                agent.destination = Target.transform.position;
                // With speed 0 the wizard stays put while casting, even though its destination
                // follows the target.
                agent.speed = 0;

                fActualDelaySpell += 1.0f * Time.deltaTime;//Increase remain time to shoot a spell
                if (fActualDelaySpell> DelaySpell)
                {
                    fActualDelaySpell = 0;
                    GameObject FireballExtra=Instantiate(FireBall);
                    FireballExtra.transform.position = transform.position;
                    FireballExtra.transform.rotation = transform.rotation;
                    // The fireball is launched at speed 1 along the wizard's facing.
                    FireballExtra.GetComponent<Rigidbody>().velocity = FireballExtra.transform.forward;
                }
                
                if(Vector3.Distance(transform.position, Target.transform.position) > (DistanceAgro))//if too far, go back
                {

                    FXSPell.SetActive(false);
                    currentState = State.Goback;
                    // Going back from Attack clears Target. Going back from Chase does not.
                    Target = null;
                    bTargetting = false;
                    fActualDelaySpell = 0.0f;
                    agent.speed = 3.5f;
                }
            }
        }
        else if (Type== KindMob.Knight)//If it's a knight
        {

        }
    }
    void UpdateGoBack()//Update go back for all type of skeleton
    {
        // The skeleton keeps heading to its spawn until bTargetting is set again.
        agent.destination = MySpawn;//Go back at the skeleton's spawn position
        if (Type == KindMob.Knight)//If it's a knight
        {
            if (bTargetting)
            {
                currentState = State.Chase;
            }
        }
        else if (Type == KindMob.Wizard)//If it's a wizard
        {
            if (bTargetting)
            {
                currentState = State.Attack;
                FXSPell.SetActive(true);
            }
        }
    }

    void FixedUpdate()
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
    }
}
