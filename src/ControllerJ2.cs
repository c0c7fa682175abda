/*
 * Drives the second player's character each physics step. It reads gamepad Two through XInput,
 * moves the Rigidbody toward a target object, turns it, and starts sword or crossbow attacks and
 * the Roulade through animator bools. Counters advanced in FixedUpdate time those actions.
 * FixedUpdate is the hub. While Alive it advances the timers, swaps weapons, runs either
 * JoystickControllers (which ends by calling ButtonsControllers) or the scripted Bouge path armed
 * by DeplacementPont, and drops a dead target skeleton. Separately it handles death and
 * resurrection and redraws the health bar. Many flags are public statics that other code can read,
 * so Start resets them. Damage enters through Decrease_HP.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;


public class ControllerJ2 : MonoBehaviour
{
    /// <summary>
    /// Used as the Lerp fraction per physics step, not per second: 0.7 closes 70% of the remaining
    /// angle each step.
    /// </summary>
    public float RotationSpeed = 0.7f;
    public float RotationSpeedClik = 0.7f;
    public float SpeedMovement = 1f;
    /// <summary>
    /// Multiplies velocity every step while the left stick is idle; 0.951 leaves about 0.605 of the
    /// speed after 10 steps. Only x and z are affected, because FixedUpdate restores the vertical
    /// speed afterwards.
    /// </summary>
    public float SpeedBraking = 0.951f;
    public float SpeedLookBack = 0.2f;
    /// <summary>
    /// Point the character turns toward when only the left stick is moving.
    /// </summary>
    public GameObject GoTarget;
    /// <summary>
    /// Helper transform: LookAt is applied to it, and its rotation becomes the Lerp goal for this
    /// transform.
    /// </summary>
    public GameObject HowShouldIBeLookingAt;
    /// <summary>
    /// Aim point for crossbow bolts; FixedUpdate sets it to null once the skeleton's GetVita
    /// reaches 0 or less.
    /// </summary>
    public GameObject TargetSkeleton;
    public GameObject TargetCenter;
    public float DelayPopSmoke = 0.8f;
    public float DelayFootSteps = 0.8f;
    public float DistanceTolerance = 11;
    /// <summary>
    /// Roulade cooldown in seconds; while the Roulade counter is below it, EsquiveEntraveRota is
    /// nonzero and stick-driven turning is suppressed.
    /// </summary>
    public float DelaiRoulade = 1.5f;
    /// <summary>
    /// A new sword attack needs the counter above this; FixedUpdate already ends the previous swing
    /// at 0.375 s.
    /// </summary>
    public float DelaiAttack   = 0.5f;
    public float DelaiAttackArbalete = 0.5f;
    /// <summary>
    /// Only the direction from this object to TargetMovement is used (normalized), so its distance
    /// does not change speed.
    /// </summary>
    public GameObject TargetMovement;
    /// <summary>
    /// Point the character turns toward whenever the right stick is moving.
    /// </summary>
    public GameObject TargetLooking;
    [SerializeField]private GameObject Player1;
    public  float m_fHPInitial = 100f;
    [HideInInspector] public   float m_fHPCurrent;
    public GameObject AttackTrigger;
    public GameObject SmokeFeet;
    /// <summary>
    /// Seconds since the last foot smoke spawn; compared with DelayPopSmoke.
    /// </summary>
    private float fActualDelayPopSmoke ;
    private float  FootStepsTimer;
    private RaycastHit hit;
    /// <summary>
    /// Vertical velocity saved before the movement code and written back after it, so horizontal
    /// velocity assignments do not cancel falling.
    /// </summary>
    private float FallSpeed;
    private float fActualDelaiRoulade;
    private float fActualDelaiAttack;
    /// <summary>
    /// Holds ValueEntrave during the Roulade cooldown and 0 otherwise; it is only ever compared
    /// with 0.
    /// </summary>
    private float EsquiveEntraveRota;
    /// <summary>
    /// Roulade speed multiplier: with SpeedMovement 1 and this at 3, the roll moves at 3 units per
    /// second.
    /// </summary>
    [SerializeField] private float PuissanceEsquive = 3f;
    [SerializeField] private float ValueEntrave = 0.2f;
    [SerializeField] private GameObject CarreauPref;
    /// <summary>
    /// Last normalized walking direction, reused as the Roulade direction. It starts as the zero
    /// vector, so a roll before any walking has no speed.
    /// </summary>
    private Vector3 DestinationBeforeRoulade;
    public GameObject Epee;
    public GameObject Crossbow;
    public static GameObject m_stgEpee;
    public static GameObject m_stgCrossbow;
    [HideInInspector] public static Animator m_aanime;
    public static bool m_bBuffeurTouche;
    private bool m_bButtonEpee;
    public float fActualDelaiAttackArbalete;
    [SerializeField] private Image m_imgHealt;

    /// <summary>
    /// After a hit, m_fDelaiActualImunity is set to this. It drops by m_SpeedImuDicrease per
    /// second, so 0.5 and 1 give half a second without damage. It only drops while Alive.
    /// </summary>
    [SerializeField] private float m_fDelaiImunity = 0.5f;
    public float m_fDelaiActualImunity;
    [SerializeField] private float m_SpeedImuDicrease = 1f;
    private bool ShouldShake;
    public static bool CameraShaking;
    [SerializeField] private GameObject SkeletonSetUp;
    [SerializeField] private GameObject SkeletonSpawExplosion;
    private float ResurrectionTimer = 0;
    /// <summary>
    /// One-shot guard so the death effects in FixedUpdate run once per death.
    /// </summary>
    private bool AlreadyDone = false;
    /// <summary>
    /// Set in Start: 0 when IsMouseActive.MouseActive is true, otherwise 1.
    /// </summary>
    public static int J2PlayerIndex = 1;

    /// <summary>
    /// Counts the extra bolts fired in a three-bolt burst.
    /// </summary>
    private int NbShots = 0;

    /// <summary>
    /// Resurrection refills health toward this value, copied from m_fHPInitial in Start.
    /// </summary>
    private float HPMax;

    public static bool RightStickMoving;

    /// <summary>
    /// Surface under the player, set from collision tags and used to choose the footstep sound
    /// array. It starts at DIRT, the first member.
    /// </summary>
    private enum ColliderType { DIRT, GRASS, WOOD, PAVEMENT };

    /// <summary>
    /// When true, FixedUpdate runs the scripted Bouge motion instead of stick input.
    /// </summary>
    [SerializeField] public static bool m_bBloquerDeplacement = false;
    private  bool m_bRouladeActif;
    /// <summary>
    /// When true, FixedUpdate redraws the health bar; this class sets it but never clears it, so
    /// the bar is refreshed every step.
    /// </summary>
    public static bool m_bModificationViePlayer = false;
    /// <summary>
    /// True for the Roulade's duration; Decrease_HP ignores damage while it is set.
    /// </summary>
    public static bool m_bInvuRoulade = false;

    public enum PlayerState { Alive, Dead, Resurrecting };
    public static PlayerState CurrentState;
    /// <summary>
    /// Spacing timer for burst bolts; one extra bolt every 0.2 s.
    /// </summary>
    private float TimerShoot = 0f;


    [SerializeField] private GameObject m_GoPartiResu;
    [SerializeField] private GameObject m_GoPartiDead;

    private ZoneDetectionHerse.Direction m_Direction;
    private ZoneDetectionHerse.Orientation m_Orientation;
    private GameObject m_GoTargetPont;
    /// <summary>
    /// Reset by DeplacementPont and advanced in FixedUpdate; Bouge moves the player while it is
    /// between 1 and m_fDelayPont.
    /// </summary>
    [SerializeField] private float m_fTimerPont;
    [SerializeField] private float m_fDelayPont;
    /// <summary>
    /// While true, JoystickControllers skips both movement and buttons. The crossbow sets it; the
    /// sword end, the crossbow end or FocusRoulade clears it.
    /// </summary>
    private bool m_bBloquerPlayerTir =false;
    /// <summary>
    /// Last weapon index applied, compared with PlayerManager.Player2.IdWeapon to spot a change.
    /// </summary>
    private int IdWeapon;
    [SerializeField] private GameObject[] TabWeapon;

    /// <summary>
    /// Once m_fTimerPont passes this, m_bPassagePont becomes true again.
    /// </summary>
    [SerializeField] private float DelayPont;
    public bool m_bPassagePont = false;

    /// <summary>
    /// Crossbow modifiers: together they choose the FX in FixedUpdate and the bolt pattern in
    /// ShootCarreau.
    /// </summary>
    public static bool is3Carreaux = false;
    public static bool isCone = false;

    [SerializeField] private GameObject[] FXCrossbow;

    /// <summary>
    /// Set true to have FixedUpdate pick the crossbow FX once, after which it clears itself.
    /// </summary>
    public static bool ShouldUpdateFX = true;

    private bool ShouldFireAgain = false;

    private ColliderType CurrentColType;

    private bool AlreadyDoneAvantRez = false;

    private bool AlreadyDoneInvul = false;

    /// <summary>
    /// Quarter-turn offset from the left stick's direction to the right stick's, 0 to 3, sent to
    /// the animator.
    /// </summary>
    private int DirMarche = 0;

    /// <summary>
    /// Statics keep their values for the life of the application, so every shared flag is reset
    /// here when the object starts.
    /// </summary>
    void Start()
    {
        DirMarche = 0;
        is3Carreaux = false;
        isCone = false;
        ShouldUpdateFX = true ;
        NbShots = 0;
        ShouldFireAgain = false;
        AlreadyDoneInvul = false;
        AlreadyDoneAvantRez = false;
        RightStickMoving = false;
        HPMax = m_fHPInitial;
        AlreadyDone = false;
        ResurrectionTimer = 0f;
        CurrentState = PlayerState.Alive;

        if(IsMouseActive.MouseActive)
        {
            J2PlayerIndex = 0;
        }
        else
        {
            J2PlayerIndex = 1;
        }
        
        Stats.Data.InitializePlayers();
        m_fHPCurrent = m_fHPInitial;
        m_stgEpee = Epee;
        m_stgCrossbow = Crossbow;
        m_aanime = GetComponentInChildren<Animator>();
        m_bBuffeurTouche = false;
        m_bButtonEpee = false;
        // Resets the second player's multipliers to 1 and the weapon index to 0 each time the
        // scene starts.
        PlayerManager.Player2.AttaqueCac = 1f;
        PlayerManager.Player2.AttaqueDistance = 1f;
        PlayerManager.Player2.AttaqueSpeed = 1f;
        PlayerManager.Player2.IdWeapon = 0;
        CameraShaking = false;
        m_bBloquerDeplacement = false;
        m_bRouladeActif = false;
        m_bModificationViePlayer = true;
        m_bInvuRoulade = false;
        m_bBloquerPlayerTir = false;
        m_fTimerPont = 0;
        IdWeapon = PlayerManager.Player2.IdWeapon;
        Epee = TabWeapon[IdWeapon];
        m_bPassagePont = true;
    }

    /// <summary>
    /// Moves the second player's camera by a random x and y offset within ±_power. CameraShaking
    /// stays set, which keeps FixedUpdate from calling the camera's ShouldUpdate; only Start resets
    /// it here.
    /// </summary>
    static public void CameraShake(float _power)
    {
        CameraShaking = true;
        ControllerJ1.static_MainCameJ2.transform.position = ControllerJ1.static_MainCameJ2.transform.position + new Vector3(Random.Range(-_power, _power), Random.Range(-_power, _power), 0);
    }

    private void ButtonsControllers()
    {
        // B starts a Roulade only when none is running and the cooldown has passed. Velocity is
        // zeroed here; the roll speed is applied on the next step by JoystickControllers.
        if(GamePad.GetState(PlayerIndex.Two).Buttons.B==ButtonState.Pressed)
        {
            if(!m_aanime.GetBool("Roulade")&&fActualDelaiRoulade>DelaiRoulade)
            {
                // Cancels any attack in progress first, so the roll always overrides it.
                FocusRoulade();
                fActualDelaiRoulade = 0f;
                m_aanime.SetBool("Roulade", true);
                gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                m_bRouladeActif = true;
                m_bInvuRoulade = true;
            }
        }
        if (PlayerManager.Player2.SwordInHand)
        {
            // Any right trigger pressure counts as a press.
            if (GamePad.GetState(PlayerIndex.Two).Triggers.Right > 0)
            {
                if (!m_aanime.GetBool("Attack")&&fActualDelaiAttack>DelaiAttack)
                {
                    m_aanime.SetBool("Attack", true);
                    fActualDelaiAttack = 0f;
                }
            }
        }
        else if(PlayerManager.Player2.BowInHand)
        {
            if (GamePad.GetState(PlayerIndex.Two).Triggers.Right > 0)
            {
                if (!m_aanime.GetBool("Attack") && fActualDelaiAttackArbalete > DelaiAttackArbalete)
                {
                    m_aanime.SetBool("Attack", true);
                    fActualDelaiAttackArbalete = 0f;
                    // Freezes movement and buttons until FixedUpdate releases it at 0.8 s. Because
                    // of this, DelaiAttackArbalete (0.5) cannot allow an earlier shot.
                    m_bBloquerPlayerTir = true;
                }
            }
        }
    }

    private void JoystickControllers()
    {
        if(!m_bBloquerPlayerTir )
        {
            if (m_bRouladeActif)
            {      

                Vector3 direction = TargetMovement.transform.position - transform.position;
                direction.Normalize();
                direction = DestinationBeforeRoulade;
                // Roll velocity follows the last walking direction, not the current stick.
                GetComponent<Rigidbody>().velocity = direction * SpeedMovement * PuissanceEsquive;

            }
            else
            {
                RightStickMoving = Statics.IsRightStick2Moving;
                // Turning by the right stick only happens once the Roulade cooldown is over.
                if (Statics.IsRightStick2Moving && EsquiveEntraveRota==0f)
                {
                    HowShouldIBeLookingAt.transform.LookAt(TargetLooking.transform.position);
                    transform.rotation = Quaternion.Lerp(transform.rotation, HowShouldIBeLookingAt.transform.rotation, RotationSpeed);
                }
                 ///--------------MOVEMENT--------///
                if (Statics.IsLeftStick2Moving)
                {
                    // Left stick alone: face GoTarget and play the plain forward walk (DirMarche
                    // 0). With both sticks, the walk animation is picked from their relative
                    // direction.
                    if(!Statics.IsRightStick2Moving)
                    {
                        if(EsquiveEntraveRota==0f)
                        {
                            HowShouldIBeLookingAt.transform.LookAt(GoTarget.transform.position);
                            transform.rotation = Quaternion.Lerp(transform.rotation, HowShouldIBeLookingAt.transform.rotation, RotationSpeed);
                        }
                        m_aanime.SetFloat("DirMarche", 0);
                    }
                    else
                    {
                        TestDirectionMarhce();   
                    }
                    if (fActualDelayPopSmoke > DelayPopSmoke)
                    {
                        GameObject TemporarySmokeParticule = Instantiate(SmokeFeet);
                        TemporarySmokeParticule.transform.position = new Vector3(transform.position.x, transform.position.y - 1, transform.position.z);
                        fActualDelayPopSmoke = 0;
                    }
                    // Footstep sound is picked at random from the array for the last surface
                    // touched. It is parented at local zero so it follows the player.
                    if (FootStepsTimer >= DelayFootSteps)
                    {
                        if (CurrentColType == ColliderType.DIRT)
                        {
                            GameObject TemporarySand = Instantiate(Camera.main.GetComponent<SoundsInGame>().DirtSounds[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().DirtSounds.Length)], this.transform);
                            TemporarySand.transform.localPosition = Vector3.zero;
                        }
                        else if (CurrentColType == ColliderType.GRASS)
                        {
                            GameObject TemporaryGrass = Instantiate(Camera.main.GetComponent<SoundsInGame>().GrassSounds[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().GrassSounds.Length)], this.transform);
                            TemporaryGrass.transform.localPosition = Vector3.zero;
                        }
                        else if (CurrentColType == ColliderType.WOOD)
                        {
                            GameObject TemporaryWood = Instantiate(Camera.main.GetComponent<SoundsInGame>().WoodSounds[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().WoodSounds.Length)], this.transform);
                            TemporaryWood.transform.localPosition = Vector3.zero;
                        }
                        else if (CurrentColType == ColliderType.PAVEMENT)
                        {
                            GameObject TemporaryPavement = Instantiate(Camera.main.GetComponent<SoundsInGame>().PavementSounds[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().PavementSounds.Length)], this.transform);
                            TemporaryPavement.transform.localPosition = Vector3.zero;
                        }
                            FootStepsTimer = 0;
                        
                    }
                    // Saved as DestinationBeforeRoulade so a roll started later keeps this
                    // heading.
                    Vector3 direction = TargetMovement.transform.position - transform.position;
                    direction.Normalize();
                    DestinationBeforeRoulade = direction;
                    GetComponent<Rigidbody>().velocity = direction * SpeedMovement;
                }
                else
                {
                    GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity * SpeedBraking;
                }
            }
            ButtonsControllers();
        }
    }

    /// <summary>
    /// Snaps each stick to the nearest of up (0), right (1), down (2) or left (3). Ties keep the
    /// earlier index because the comparisons are strict, so a centred stick gives 0.
    /// </summary>
    void TestDirectionMarhce()
    {
        float distanceUpL = Vector2.Distance(new Vector2(0, 1), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y));
        int iL = 0;
        float distanceUpR = Vector2.Distance(new Vector2(0, 1), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y));
        int iR = 0;

        float minDistanceL = distanceUpL;
        if (Vector2.Distance(new Vector2(1, 0), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y)) < distanceUpL)
        {
            minDistanceL = Vector2.Distance(new Vector2(1, 0), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y));
            iL = 1;
        }
        if (Vector2.Distance(new Vector2(0, -1), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y)) < minDistanceL)
        {
            minDistanceL = Vector2.Distance(new Vector2(0, -1), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y));
            iL = 2;
        }
        if (Vector2.Distance(new Vector2(-1, 0), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y)) < minDistanceL)
        {
            minDistanceL = Vector2.Distance(new Vector2(-1, 0), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y));
            iL = 3;
        }

        float minDistanceR = distanceUpR;
        if (Vector2.Distance(new Vector2(1, 0), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y)) < distanceUpR)
        {
            minDistanceR = Vector2.Distance(new Vector2(1, 0), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y));
            iR = 1;
        }
        if (Vector2.Distance(new Vector2(0, -1), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y)) < minDistanceR)
        {
            minDistanceR = Vector2.Distance(new Vector2(0, -1), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y));
            iR = 2;
        }
        if (Vector2.Distance(new Vector2(-1, 0), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y)) < minDistanceR)
        {
            minDistanceR = Vector2.Distance(new Vector2(-1, 0), new Vector2(GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y));
            iR = 3;
        }

       
        // The four branches give DirMarche = (iR − iL) mod 4. Example: left stick at (0.9, 0.1)
        // gives iL 1, right stick at (0, −1) gives iR 2, so DirMarche is 1.
        if (iR == iL)
        {
            DirMarche = 0;
            m_aanime.SetFloat("DirMarche", DirMarche);
        }
        else if(((iL == 0 && iR == 1) || (iL == 1 && iR == 2) || (iL == 2 && iR == 3) || (iL == 3 && iR == 0)))
        {
            DirMarche = 1;
            m_aanime.SetFloat("DirMarche", DirMarche);
        }
        else if (((iL == 0 && iR == 2) || (iL == 1 && iR == 3) || (iL == 2 && iR == 0) || (iL == 3 && iR == 1)))
        {
            DirMarche = 2;
            m_aanime.SetFloat("DirMarche", DirMarche);
        }
        else if (((iL == 0 && iR == 3) || (iL == 1 && iR == 0) || (iL == 2 && iR == 1) || (iL == 3 && iR == 2)))
        {
            DirMarche = 3;
            m_aanime.SetFloat("DirMarche", DirMarche);
        }
        Debug.Log("Direction Droite : " + iR + "Direction Gauche : " + iL + "Direction Generale : " + DirMarche);
    }

    void FixedUpdate()
    {
        if (CurrentState == PlayerState.Alive)
        {
            if (ShouldUpdateFX)
            {
                // Both modifiers show FX 2, three-bolt only shows FX 1, cone only shows FX 0, and
                // neither hides all three.
                if (is3Carreaux && isCone)
                {
                    FXCrossbow[0].SetActive(false);
                    FXCrossbow[1].SetActive(false);
                    FXCrossbow[2].SetActive(true);
                }
                else if (is3Carreaux)
                {
                    FXCrossbow[0].SetActive(false);
                    FXCrossbow[1].SetActive(true);
                    FXCrossbow[2].SetActive(false);
                }
                else if (isCone)
                {
                    FXCrossbow[0].SetActive(true);
                    FXCrossbow[1].SetActive(false);
                    FXCrossbow[2].SetActive(false);
                }
                else
                {
                    FXCrossbow[0].SetActive(false);
                    FXCrossbow[1].SetActive(false);
                    FXCrossbow[2].SetActive(false);
                }

                ShouldUpdateFX = false;
            }
            // Time.deltaTime here is the fixed step, so these counters measure seconds of physics
            // time.
            fActualDelaiRoulade += 1f * Time.deltaTime;
            fActualDelaiAttack += 1f * Time.deltaTime;
            fActualDelaiAttackArbalete += 1f * Time.deltaTime;
            m_fDelaiActualImunity -= m_SpeedImuDicrease * Time.deltaTime;
            m_fTimerPont += Time.deltaTime;

            // ShootCarreau arms the burst. Every 0.2 s one more bolt fires, and the count check
            // stops it after two extras, giving 3 shots. The check follows the shot because that
            // ShootCarreau call sets ShouldFireAgain again. With the cone too, that is 9 bolts.
            if (ShouldFireAgain)
            {
                TimerShoot += Time.deltaTime;
                if (TimerShoot >= 0.2f)
                {
                    TimerShoot = 0;
                    NbShots++;
                    ShootCarreau();
                }
                
                if(NbShots == 2)
                {
                    NbShots = 0;
                    ShouldFireAgain = false;
                }
            }

            if (m_fTimerPont > DelayPont)
            {
                m_bPassagePont = true;
            }

            // With the sword drawn, the old object is hidden and the new one shown at once.
            // Otherwise only the reference and index are updated.
            if(IdWeapon!=PlayerManager.Player2.IdWeapon)
            {
                if(PlayerManager.Player2.SwordInHand)
                {
                    Epee.SetActive(false);
                    m_stgEpee.SetActive(false);
                    m_stgEpee = TabWeapon[PlayerManager.Player2.IdWeapon];
                    IdWeapon = PlayerManager.Player2.IdWeapon;
                    m_stgEpee.SetActive(true);
                }
                else
                {
                    m_stgEpee = TabWeapon[PlayerManager.Player2.IdWeapon];
                    IdWeapon = PlayerManager.Player2.IdWeapon;
                }
            }

            if (PlayerManager.Player2.SwordInHand)
            {
                // Hit window from 0.275 to 0.3 s into the swing, one or two steps with a 0.02 s
                // fixed step. The Roulade check matters because FocusRoulade zeroes this counter
                // and the roll lasts past 0.3 s.
                if (fActualDelaiAttack >= 0.275f && fActualDelaiAttack <= 0.3f && !m_aanime.GetBool("Roulade"))
                {
                    AttackTrigger.SetActive(true);
                }
                if (fActualDelaiAttack >= 0.375f)
                {
                    AttackTrigger.SetActive(false);
                    m_aanime.SetBool("Attack", false);
                    m_bBloquerPlayerTir = false;
                }
            }

            if(PlayerManager.Player2.BowInHand)
            {
                if(fActualDelaiAttackArbalete>=0.8f)
                {                  
                    m_aanime.SetBool("Attack", false);
                    m_bBloquerPlayerTir = false;
                }
            }

            // The roll and its invulnerability last 0.75 s from the press.
            if (fActualDelaiRoulade >= 0.75f)
            {
                m_aanime.SetBool("Roulade", false);
                m_bRouladeActif = false;
                m_bInvuRoulade = false;
            }

            if (!CameraShaking)
            {
                ControllerJ1.static_MainCameJ2.GetComponent<CameraMovement>().ShouldUpdate();
                ControllerJ1.static_MainCameJ2.GetComponent<CameraTargetting>().ShouldUpdate();
            }
            FallSpeed = GetComponent<Rigidbody>().velocity.y;
            float distance_min = Vector3.Distance(transform.position, TargetCenter.transform.position);
            fActualDelayPopSmoke += 1f * Time.deltaTime;
            FootStepsTimer += Time.deltaTime;

            if (fActualDelaiRoulade < DelaiRoulade)
            {
                EsquiveEntraveRota = ValueEntrave;
            }
            else
            {
                EsquiveEntraveRota = 0f;
            }

            // The scripted Bouge motion clears the lock itself when it ends.
            if (!m_bBloquerDeplacement)
            {
                JoystickControllers();
            }
            else
            {
                if (m_bBloquerDeplacement)
                {
                    Bouge();
                }
            }
            GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, FallSpeed, GetComponent<Rigidbody>().velocity.z);
            m_aanime.SetFloat("velocity", gameObject.GetComponent<Rigidbody>().velocity.magnitude);

            if (TargetSkeleton != null)
            {
                if (TargetSkeleton.GetComponent<Skeleton_Soldier>() != null)
                {
                    if (TargetSkeleton.GetComponent<Skeleton_Soldier>().GetVita() <= 0)
                    {
                        TargetSkeleton = null;
                    }
                }
                else if (TargetSkeleton.GetComponent<Skeleton_Wizard>() != null)
                {
                    if (TargetSkeleton.GetComponent<Skeleton_Wizard>().GetVita() <= 0)
                    {
                        TargetSkeleton = null;
                    }
                }
            }
        }

        // Runs outside the Alive block, because a Resurrecting player already has health above 0
        // and must still reach the end of the timer.
        if(m_fHPCurrent <= 0 || CurrentState == PlayerState.Resurrecting)
        {

            // In pvp, the second player's death sets victory for player one.
            if (Statics.pvp)
            {
                Statics.Victoire = true;
                Statics.victoirej1 = true;
            }

            m_bModificationViePlayer = true;
            if (!AlreadyDone)
            {
                StuffManager.ChangementVie();

                AlreadyDone = true;
                m_fHPCurrent = 0;
                CurrentState = PlayerState.Dead;

                SkeletonSetUp.SetActive(false);

                GameObject particuleDead = Instantiate(m_GoPartiDead);
                particuleDead.transform.position = transform.position;

                GameObject SkelExplosion = Instantiate(SkeletonSpawExplosion, SkeletonSetUp.transform.position, SkeletonSetUp.transform.rotation);
                SkelExplosion.GetComponent<EnableFalling>().DestructionsSkeleton();

                // Kinematic freezes the body where it fell for the whole death.
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }

            ResurrectionTimer += Time.deltaTime;

            // From 2 s, health refills at HPMax/3 per second. By 5 s that adds up to a full bar:
            // with HPMax 100, about 33.3 per second for 3 s.
            if(ResurrectionTimer > 2f)
            {
                CurrentState = PlayerState.Resurrecting;
                m_fHPCurrent += (Time.deltaTime*HPMax) / 3;
            }

            // Skipped in pvp, so there the player stays in the Resurrecting state.
            if(ResurrectionTimer > 5f && !Statics.pvp)
            {
                m_fHPCurrent = HPMax;
                AlreadyDone = false;
                CurrentState = PlayerState.Alive;
                SkeletonSetUp.SetActive(true);

                GameObject particuleResu = Instantiate(m_GoPartiResu);
                particuleResu.transform.position = gameObject.transform.position;

                ResurrectionTimer = 0;

                if (PlayerManager.Player2.BowInHand)
                {
                    m_aanime.SetBool("Crossbow", true);
                }
                else
                {
                    m_aanime.SetBool("Crossbow", false);
                }
                // Clears every action timer and animator flag so the revived player starts idle,
                // with cooldowns counting from zero.
                fActualDelaiAttackArbalete = 0;
                fActualDelaiAttack = 0; fActualDelaiRoulade = 0;
                m_aanime.SetBool("Attack", false);
                m_aanime.SetBool("Roulade", false);
                m_bRouladeActif = false;
                m_bInvuRoulade = false;
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
            }
        }

        if(m_bModificationViePlayer)
        {
            // The colour fades from green to yellow to red. Fill 1 gives (0, 1), 0.75 gives (0.5,
            // 1), 0.5 gives (1, 1) and 0.25 gives (1, 0.5); blue is kept.
            m_imgHealt.fillAmount = m_fHPCurrent / m_fHPInitial; ;
            if (m_imgHealt.fillAmount > 0.5)
            {
                m_imgHealt.color = new Color((1 - (m_imgHealt.fillAmount)) * 2, 1, m_imgHealt.color.b, 1);
            }
            else
            {
                m_imgHealt.color = new Color(1, (m_imgHealt.fillAmount) * 2, m_imgHealt.color.b, 1);
            }
        }
    }

    /// <summary>
    /// Aims at TargetSkeleton, including any height difference, or along the player's facing when
    /// there is none. Bolts spawn at the static crossbow object's position.
    /// </summary>
    public void ShootCarreau()
    {
        GameObject Shoot = Instantiate(CarreauPref);
        if(TargetSkeleton!=null)
        {
            Shoot.transform.forward = (TargetSkeleton.transform.position - transform.position).normalized;
        }
        else
        {
            Shoot.transform.rotation = transform.rotation;
        }
        Shoot.transform.position = m_stgCrossbow.transform.position;
        if (is3Carreaux)
        {
            ShouldFireAgain = true;
        }

        // The cone adds two bolts turned −30° and +30° about their own up axis from the main
        // bolt's heading.
        if(isCone)
        {
            GameObject _AddedShoot1 = Instantiate(CarreauPref); 
            GameObject _AddedShoot2 = Instantiate(CarreauPref);
            _AddedShoot1.transform.position = m_stgCrossbow.transform.position;
            _AddedShoot2.transform.position = m_stgCrossbow.transform.position;
            _AddedShoot1.transform.forward = Shoot.transform.forward;
            _AddedShoot2.transform.forward = Shoot.transform.forward;

            _AddedShoot1.transform.Rotate(Vector3.up, -30);
            _AddedShoot2.transform.Rotate(Vector3.up, 30);

        }
    }

    /// <summary>
    /// A hit lands only outside a Roulade and once the immunity timer is at or below 0. A second
    /// hit in the same step is ignored because immunity is then 0.5.
    /// </summary>
    public void Decrease_HP(float HP)
    {
        if (!m_bInvuRoulade && m_fDelaiActualImunity <= 0)
        {
            m_fHPCurrent -= HP;
            GetComponentInChildren<DegatPlayer>().shouldIncrease = true;
            GetComponentInChildren<DegatPlayer>().numFB += 1;
            GetComponentInChildren<DegatPlayer>().TimerFeedBack = 2;
            m_bModificationViePlayer = true;
            m_fDelaiActualImunity = m_fDelaiImunity;
        }
    }

    /// <summary>
    /// Heals, capped at m_fHPInitial.
    /// </summary>
    public void Uncrease_HP(float HP)
    {
        m_fHPCurrent += HP;
        m_bModificationViePlayer = true;
        if(m_fHPCurrent > m_fHPInitial)
        {
            m_fHPCurrent = m_fHPInitial;
        }
    }

    /// <summary>
    /// Scripted motion at speed 9 along a world axis. Horizontal Gauche is −x and Droite is +x;
    /// Vertical Gauche is +z and Droite is −z. Nothing moves during the first second. Past
    /// m_fDelayPont the input lock is released.
    /// </summary>
    void Bouge()
    {

        if (m_Orientation == ZoneDetectionHerse.Orientation.Horizontal)
        {
            if (m_Direction == ZoneDetectionHerse.Direction.Gauche)
            {
                if (m_fTimerPont > 1 && m_fTimerPont < m_fDelayPont)
                {
                    GetComponent<Rigidbody>().velocity = new Vector3(-9, 0, 0);
                }
                else if (m_fTimerPont > 1)
                {
                    m_bBloquerDeplacement = false;
                }
            }
            else if (m_Direction == ZoneDetectionHerse.Direction.Droite)
            {
                if (m_fTimerPont > 1 && m_fTimerPont < m_fDelayPont)
                {
                    GetComponent<Rigidbody>().velocity = new Vector3(9, 0, 0);
                }
                else if (m_fTimerPont > 1)
                {
                    m_bBloquerDeplacement = false;
                }
            }

        }
        else if (m_Orientation == ZoneDetectionHerse.Orientation.Vertical)
        {
            if (m_Direction == ZoneDetectionHerse.Direction.Gauche)
            {
                if (m_fTimerPont > 1 && m_fTimerPont < m_fDelayPont)
                {
                    GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 9);
                }
                else if (m_fTimerPont > 1)
                {
                    m_bBloquerDeplacement = false;
                }
            }
            else if (m_Direction == ZoneDetectionHerse.Direction.Droite)
            {
                if (m_fTimerPont > 1 && m_fTimerPont < m_fDelayPont)
                {
                    GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -9);
                }
                else if (m_fTimerPont > 1)
                {
                    m_bBloquerDeplacement = false;
                }
            }

        }
    }

    /// <summary>
    /// Arms the Bouge motion: restarts its timer, locks stick input, clears m_bPassagePont until
    /// DelayPont passes, turns toward Temp_targetRot and stops the body.
    /// </summary>
    public void DeplacementPont(ZoneDetectionHerse.Direction temp_Direction, ZoneDetectionHerse.Orientation Temp_Orientation, Transform Temp_targetRot, GameObject Temp_target)
    {
        m_fTimerPont = 0f;
        m_bBloquerDeplacement = true;
        m_bPassagePont = false;
        Vector3 relativePos = Temp_targetRot.position - transform.position;
        transform.rotation = Quaternion.LookRotation(relativePos);

        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        m_GoTargetPont = Temp_target;
        m_Direction = temp_Direction;
        m_Orientation = Temp_Orientation;

    }

    /// <summary>
    /// Ends any attack in progress: hides the hit trigger, clears the Attack bool and the crossbow
    /// lock, and restarts the sword counter.
    /// </summary>
    void FocusRoulade()
    {
        m_bBloquerPlayerTir = false;
        fActualDelaiAttack = 0;
        AttackTrigger.SetActive(false);
        m_aanime.SetBool("Attack", false);
    }

    /// <summary>
    /// Only these four tags change the surface; any other collision keeps the previous one.
    /// </summary>
    private void OnCollisionEnter(Collision _col)
    {
        if(_col.collider.tag == "Dirt")
        {
            CurrentColType = ColliderType.DIRT;
        }
        else if(_col.collider.tag == "Grass")
        {
            CurrentColType = ColliderType.GRASS;
        }
        else if(_col.collider.tag == "Wood")
        {
            CurrentColType = ColliderType.WOOD;
        }
        else if (_col.collider.tag == "Pavement")
        {
            CurrentColType = ColliderType.PAVEMENT;
        }
    }
}
