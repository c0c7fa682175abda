/*
 * Drives player one's character from the first XInput gamepad. It handles movement, facing, the
 * dodge roll, sword and crossbow attacks, footstep sounds and smoke, the health bar, death and
 * resurrection, and scripted gate crossings. FixedUpdate is the hub: while the player is Alive it
 * advances every timer, then calls JoystickControllers (which ends by calling ButtonsControllers)
 * or, when movement is locked, Bouge. After that it runs the death cycle and redraws the health
 * bar. Many fields are static and shared with other scripts, so Start must run before the first
 * FixedUpdate to set the Animator, cameras and flags. DeplacementPont must store the gate data
 * before Bouge can use it.
 */
using UnityEngine.UI;
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Debug = UnityEngine.Debug;



public class ControllerJ1 : MonoBehaviour {


    /// <summary>
    /// Point the character turns toward while the left stick moves and the right stick is idle.
    /// </summary>
    public GameObject      GoTarget;
    /// <summary>
    /// Helper object: LookAt is applied to it and its rotation becomes the Lerp target, so the
    /// body's rotation is smoothed instead of snapped.
    /// </summary>
    public GameObject      HowShouldIBeLookingAt;
    public GameObject      TargetCenter;
    /// <summary>
    /// Its position minus the player's position, normalized, gives the walking direction.
    /// </summary>
    public GameObject      TargetMovement;
    /// <summary>
    /// Facing target used whenever the right stick is outside its dead zone.
    /// </summary>
    public GameObject      TargetLooking;

    public GameObject      SmokeFeet;

    /// <summary>
    /// Seconds since the last smoke puff; a new puff spawns once this exceeds DelayPopSmoke.
    /// </summary>
    private float          fActualDelayPopSmoke;
    private float          FootStepsTimer;

    /// <summary>
    /// When set, crossbow bolts aim straight at it; FixedUpdate clears it once its GetVita reaches
    /// 0 or less.
    /// </summary>
    public GameObject      TargetSkeleton;
    private RaycastHit     hit;

    /// <summary>
    /// Fraction passed to Quaternion.Lerp on each physics step, so 0.7 covers 70% of the remaining
    /// angle per step.
    /// </summary>
    public float           RotationSpeed = 0.7f;
    public float           RotationSpeedClik = 0.7f;
    public float           SpeedMovement = 1.0f;
    /// <summary>
    /// Multiplier applied to velocity on each step without left-stick input; with 0.951, ten steps
    /// leave about 0.61 of the starting speed.
    /// </summary>
    public float           SpeedBraking = 0.951f;
    public float           SpeedLookBack = 0.2f;
    public float           DelayPopSmoke = 0.8f;
    public float           DelayFootSteps = 0.8f;
    public float           DistanceTolerance = 11;
    /// <summary>
    /// Vertical velocity saved before input handling and written back afterwards, so stick and gate
    /// velocities never change falling speed.
    /// </summary>
    private float          FallSpeed;

    /// <summary>
    /// Minimum seconds between rolls. While fActualDelaiRoulade is below it, EsquiveEntraveRota
    /// also blocks turning.
    /// </summary>
    public float           DelaiRoulade = 1.5f;
    public float           DelaiAttack = 0.5f;
    public float           DelaiAttackArbalete = 0.5f;
    private float          fActualDelaiRoulade;
    private float          fActualDelaiAttack;
    public float           fActualDelaiAttackArbalete;
    /// <summary>
    /// Also the denominator of the health-bar fill and the cap used by Uncrease_HP.
    /// </summary>
    public float           m_fHPInitial = 100f;
    public float           m_fHPCurrent;

    public GameObject      AttackTrigger;
    /// <summary>
    /// Nonzero blocks all turning, because the rotation code requires it to equal 0. It is set to
    /// ValueEntrave during the roll cooldown, so only whether it is nonzero matters.
    /// </summary>
    private float          EsquiveEntraveRota;
    [SerializeField]
    private float          PuissanceEsquive = 3;
    [SerializeField]
    private float          ValueEntrave = 0.2f;

    [SerializeField]
    private GameObject     CarreauPref;
    /// <summary>
    /// Last normalized walking direction, reused as the roll direction. It stays the zero vector
    /// until the left stick has moved once, so a roll before any walking has no speed.
    /// </summary>
    private Vector3        DestinationBeforeRoulade;

    public GameObject      Epee;
    public GameObject      Crossbow;

    /// <summary>
    /// Static copies shared with other scripts. m_stgEpee is swapped to a TabWeapon entry on weapon
    /// change, and m_stgCrossbow's position is where bolts spawn.
    /// </summary>
    public static GameObject    m_stgEpee;
    public static GameObject    m_stgCrossbow;

    /// <summary>
    /// Static, so it holds the Animator of whichever instance ran Start last.
    /// </summary>
    [HideInInspector]
    public static Animator m_aanime;
    private bool           m_bButtonEpee;

    [SerializeField]
    private GameObject     m_cMainCameJ1;
    [SerializeField]
    private GameObject     m_cMainCameJ2;

    public static GameObject static_MainCameJ1;
    public static GameObject static_MainCameJ2;

    [SerializeField]
    private Image          m_imgHealt;

    /// <summary>
    /// Immunity countdown, reduced by m_SpeedImuDicrease per second. Damage applies only at or
    /// below 0, and each hit resets it; with 0.5 and a speed of 1, that gives half a second of
    /// immunity.
    /// </summary>
    public float           m_fDelaiActualImunity;
    [SerializeField]
    private float          m_fDelaiImunity = 0.5f;
    [SerializeField]
    private float          m_SpeedImuDicrease = 1f;

    private bool           ShouldShake;
    /// <summary>
    /// While true, FixedUpdate skips the per-step updates of the camera components.
    /// </summary>
    public static bool     CameraShaking;
    /// <summary>
    /// Seconds spent in the death cycle; drives the 2 s and 5 s thresholds.
    /// </summary>
    private float          ResurrectionTimer;
    /// <summary>
    /// One-shot guard so the death sound, particles and skeleton explosion happen once per death.
    /// </summary>
    private bool           AlreadyDone;
    /// <summary>
    /// Copy of m_fHPInitial taken in Start; target of the resurrection refill.
    /// </summary>
    private float          HPMax;

    [SerializeField]
    private GameObject     SkeletonSetUp;
    [SerializeField]
    private GameObject     SkeletonSpawExplosion;

    /// <summary>
    /// Written by JoystickRightMoved on every call; reflects the right stick on the latest check.
    /// </summary>
    public static bool     RightStickMoving;

    [SerializeField]
    public static bool     m_bBloquerDeplacement;

    private bool           m_bRouladeActif;

    /// <summary>
    /// Dirty flag: the health bar is recomputed only when this is true, then it is cleared.
    /// </summary>
    public static bool     m_bModificationViePlayer;
    /// <summary>
    /// True during a roll; Decrease_HP ignores all damage while it is set.
    /// </summary>
    public static bool     m_bInvuRoulade;

    /// <summary>
    /// Surface under the player, set from collider tags; it selects the footstep sound array. DIRT
    /// is the default before any tagged contact.
    /// </summary>
    private enum ColliderType
    {
        DIRT, GRASS, WOOD, PAVEMENT
    }

    public enum PlayerState
    {
        Alive,
        Dead,
        Resurrecting
    }

    /// <summary>
    /// Static, so other scripts can read the player's life state; the death block in FixedUpdate
    /// moves it through Dead, Resurrecting and back to Alive.
    /// </summary>
    public static PlayerState CurrentState;

    [SerializeField]
    private GameObject              m_GoPartiInvu;
    [SerializeField]
    private GameObject              m_GoPartiAvantRez;
    [SerializeField]
    private GameObject              m_GoPartiResu;
    [SerializeField]
    private GameObject              m_GoPartiDead;

    /// <summary>
    /// Stored by DeplacementPont; Bouge uses the pair to pick one fixed velocity axis and sign.
    /// </summary>
    private ZoneDetectionHerse.Direction m_Direction;
    private ZoneDetectionHerse.Orientation m_Orientation;
    private GameObject              m_GoTargetPont;

    /// <summary>
    /// Seconds since DeplacementPont. Bouge waits until it passes 1, then moves the player until it
    /// reaches m_fDelayPont.
    /// </summary>
    [SerializeField]
    private float                   m_fTimerPont;
    [SerializeField]
    private float                   m_fDelayPont;
    /// <summary>
    /// Once m_fTimerPont exceeds this, m_bPassagePont is set true again.
    /// </summary>
    [SerializeField]
    private float                   DelayPont;

    /// <summary>
    /// Set by a crossbow shot. While true, JoystickControllers applies no movement, rotation or
    /// braking, so velocity is left as it was.
    /// </summary>
    private bool                    m_bBloquerPlayerTir;

    public bool                     m_bPassagePont;

    /// <summary>
    /// One-shot guard for the particle effect spawned at the start of resurrection.
    /// </summary>
    private bool                    AlreadyDoneAvantRez;
    private bool                    AlreadyDoneInvul;

    /// <summary>
    /// Local copy compared each step with PlayerManager.Player1.IdWeapon to detect a weapon change.
    /// </summary>
    private int                     IdWeapon;

    [SerializeField]
    private GameObject[]            TabWeapon;

    /// <summary>
    /// Burst state. ShootCarreau sets it when is3Carreaux is on; FixedUpdate then fires every 0.2
    /// s, counting with NbShots until two extra bolts have left.
    /// </summary>
    private bool                    ShouldFireAgain;
    private float                   TimerShoot;

    private int                     NbShots;

    public static bool              is3Carreaux;
    public static bool              isCone;

    [SerializeField]
    private GameObject[]            FXCrossbow;

    /// <summary>
    /// Set true to make FixedUpdate refresh the crossbow effects once; it is cleared right after.
    /// </summary>
    public static bool              ShouldUpdateFX;

    /// <summary>
    /// Strafe blend value 0 to 3 sent to the Animator; computed by TestDirectionMarhce.
    /// </summary>
    private int                     DirMarche;

    private ColliderType            CurrentColType;

    public int                      numRoom;

    //************* START ***************
    void Start () {
        // Resets shared statics and per-life counters, so a reloaded scene starts with no bonuses,
        // full health and the Alive state.
        DirMarche = 0;

        is3Carreaux = false;
        isCone = false;

        ShouldUpdateFX = true;

        NbShots = 0;
        ShouldFireAgain = false;

        AlreadyDoneInvul = false;
        AlreadyDoneAvantRez = false;

        FootStepsTimer = DelayFootSteps;

        HPMax = m_fHPInitial;
        AlreadyDone = false;
        ResurrectionTimer = 0;

        CurrentState = PlayerState.Alive;

        Stats.Data.InitializePlayers();
        m_fHPCurrent = m_fHPInitial;

        m_stgEpee = Epee;
        m_stgCrossbow = Crossbow;

        m_aanime = GetComponentInChildren<Animator>();
        m_bButtonEpee = false;

        // Resets player one's attack multipliers to 1 and the weapon id to 0; IdWeapon and Epee
        // below read that id.
        PlayerManager.Player1.AttaqueCac = 1;
        PlayerManager.Player1.AttaqueDistance = 1;
        PlayerManager.Player1.AttaqueSpeed = 1;

        PlayerManager.Player1.IdWeapon = 0; // reset de l'épée

        static_MainCameJ1 = m_cMainCameJ1;
        static_MainCameJ2 = m_cMainCameJ2;

        m_bBloquerDeplacement = false;
        m_bRouladeActif = false;
        m_bModificationViePlayer = true;
        m_bInvuRoulade = false;
        m_bBloquerPlayerTir = false;

        m_fTimerPont = 0f;

        // Runs after m_stgEpee was copied from the inspector Epee, so m_stgEpee keeps that object
        // while Epee now refers to TabWeapon[0].
        IdWeapon = PlayerManager.Player1.IdWeapon;
        Epee = TabWeapon[IdWeapon];

        m_bPassagePont = true;

        Statics.Defaite = false;
        Statics.Victoire = false;

    }

    /// <summary>
    /// Adds a random offset in [-_power, _power] on x and y to the player-one camera. Each call
    /// adds to the current position, so offsets accumulate.
    /// </summary>
    public static void CameraShake(float _power)
{
    static_MainCameJ1.transform.position += new Vector3(UnityEngine.Random.Range(-_power, _power), UnityEngine.Random.Range(-_power, _power), 0);
}


    /// <summary>
    /// Reads buttons after movement. B starts a roll only if no roll is playing, the cooldown has
    /// passed and the in-game menu timer is at or below 0.
    /// </summary>
    void ButtonsControllers()
    {
        if (GamePad.GetState(PlayerIndex.One).Buttons.B == ButtonState.Pressed && m_aanime.GetBool("Roulade") == false && fActualDelaiRoulade > DelaiRoulade && ActiveMenu_IG.MenuIG.timer <= 0)
        {
            // Cancels any attack in progress before the roll starts.
            FocusRoulade();

            // Picks a random roll sound, parented to the player at local origin so it follows the
            // character.
            GameObject rou = Instantiate(Camera.main.GetComponent<SoundsInGame>().RouladeSounds[UnityEngine.Random.Range(0, Camera.main.GetComponent<SoundsInGame>().RouladeSounds.Length)], transform);
            rou.transform.localPosition = Vector3.zero;

            fActualDelaiRoulade = 0;
            m_aanime.SetBool("Roulade", true);

            // Zeroing velocity drops any walking momentum; JoystickControllers then drives the
            // roll from the next step.
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            m_bRouladeActif = true;
            m_bInvuRoulade = true;
        }

        if (PlayerManager.Player1.SwordInHand)
        {
            // Any positive right-trigger value fires. Setting Attack and zeroing
            // fActualDelaiAttack starts the sword timeline that FixedUpdate uses to open and close
            // AttackTrigger.
            if (GamePad.GetState(PlayerIndex.One).Triggers.Right > 0 && m_aanime.GetBool("Attack") == false && fActualDelaiAttack > DelaiAttack)
            {
                GameObject atk = Instantiate(Camera.main.GetComponent<SoundsInGame>().SwordSwoosh[UnityEngine.Random.Range(0, Camera.main.GetComponent<SoundsInGame>().SwordSwoosh.Length)], transform);
                atk.transform.localPosition = Vector3.zero;

                m_aanime.SetBool("Attack", true);
                fActualDelaiAttack = 0;
            }
        }

        if (PlayerManager.Player1.BowInHand)
        {

            // No bolt is spawned here. This branch starts the shot animation and sets
            // m_bBloquerPlayerTir, which freezes stick handling until FixedUpdate releases it at
            // 0.5 s.
            if (GamePad.GetState(PlayerIndex.One).Triggers.Right > 0 && m_aanime.GetBool("Attack") == false && fActualDelaiAttackArbalete > DelaiAttackArbalete)
            {
                GameObject crossboot = Instantiate(Camera.main.GetComponent<SoundsInGame>().CrossbowShots[UnityEngine.Random.Range(0, Camera.main.GetComponent<SoundsInGame>().CrossbowShots.Length)], transform);
                crossboot.transform.localPosition = Vector3.zero;
                m_aanime.SetBool("Attack", true);
                fActualDelaiAttackArbalete = 0;
                m_bBloquerPlayerTir = true;
            }
        }
    }




    /// <summary>
    /// Applies stick input to the Rigidbody. During a roll it applies only the roll velocity;
    /// otherwise it handles facing, walking, effects and braking. Buttons are read afterwards even
    /// when a shot has frozen the sticks.
    /// </summary>
    void JoystickControllers()
    {


        if (m_bBloquerPlayerTir == false)
        {
            if (m_bRouladeActif == true)
            {

                Vector3 direction = TargetMovement.transform.position - transform.position;
                direction.Normalize();
                direction = DestinationBeforeRoulade;
                // Roll velocity = stored direction × SpeedMovement × PuissanceEsquive, for example
                // 1 × 3 = 3 units per second along the last walked direction.
                GetComponent<Rigidbody>().velocity = direction * SpeedMovement * PuissanceEsquive;
            }
            else
            {

                // Right-stick aim takes priority for facing, but only outside the roll cooldown.
                if (JoystickRightMoved() == true && EsquiveEntraveRota == 0)
                {
                    HowShouldIBeLookingAt.transform.LookAt(TargetLooking.transform.position);
                    transform.rotation = Quaternion.Lerp(transform.rotation, HowShouldIBeLookingAt.transform.rotation, RotationSpeed);
                }

                // With the left stick idle, the body faces its walking target and the strafe blend
                // is 0. With both sticks moved, TestDirectionMarhce compares them to choose a
                // strafe animation.
                if (JoystickMoved())
                {
                    if (JoystickRightMoved() == false)
                    {
                        if (EsquiveEntraveRota == 0)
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
                        GameObject _Smoke;
                        _Smoke = Instantiate(SmokeFeet);
                        // Smoke spawns 1 unit below the player's pivot, unparented, so it stays
                        // where it was dropped.
                        _Smoke.transform.position = new Vector3(transform.position.x, transform.position.y - 1.0f, transform.position.z);
                        fActualDelayPopSmoke = 0;
                    }

                    // One footstep sound per DelayFootSteps seconds of walking, taken from the
                    // array matching the last touched surface.
                    if (FootStepsTimer >= DelayFootSteps)
                    {
                        if (CurrentColType == ColliderType.DIRT)
                        {
                            GameObject soundFootsteps = Instantiate(Camera.main.GetComponent<SoundsInGame>().DirtSounds[UnityEngine.Random.Range(0, Camera.main.GetComponent<SoundsInGame>().DirtSounds.Length)], transform);
                            soundFootsteps.transform.localPosition = Vector3.zero;
                        }
                        else if (CurrentColType == ColliderType.GRASS)
                        {
                            GameObject soundFootsteps = Instantiate(Camera.main.GetComponent<SoundsInGame>().GrassSounds[UnityEngine.Random.Range(0, Camera.main.GetComponent<SoundsInGame>().GrassSounds.Length)], transform);
                            soundFootsteps.transform.localPosition = Vector3.zero;
                        }
                        else if (CurrentColType == ColliderType.WOOD)
                        {
                            GameObject soundFootsteps = Instantiate(Camera.main.GetComponent<SoundsInGame>().WoodSounds[UnityEngine.Random.Range(0, Camera.main.GetComponent<SoundsInGame>().WoodSounds.Length)], transform);
                            soundFootsteps.transform.localPosition = Vector3.zero;
                        }
                        else if (CurrentColType == ColliderType.PAVEMENT)
                        {
                            GameObject soundFootsteps = Instantiate(Camera.main.GetComponent<SoundsInGame>().PavementSounds[UnityEngine.Random.Range(0, Camera.main.GetComponent<SoundsInGame>().PavementSounds.Length)], transform);
                            soundFootsteps.transform.localPosition = Vector3.zero;
                        }

                        FootStepsTimer = 0f;
                    }

                    // The walk direction is normalized and stored for the next roll. Its y part is
                    // later replaced by FallSpeed in FixedUpdate.
                    Vector3 direction = TargetMovement.transform.position - transform.position;
                    direction.Normalize();
                    DestinationBeforeRoulade = direction;

                    GetComponent<Rigidbody>().velocity = direction * SpeedMovement;
                }
                else
                {
                    // Without left-stick input the velocity decays geometrically instead of
                    // stopping at once.
                    GetComponent<Rigidbody>().velocity *= SpeedBraking;
                }
            }
        }
        ButtonsControllers();
    }

    /// <summary>
    /// Snaps each stick to the nearest of four directions: 0 up, 1 right, 2 down, 3 left. Strict
    /// less-than keeps the earlier index on ties. Example: left (0, 0.9) is nearest up, giving 0;
    /// right (0.8, 0.1) is 0.22 from (1,0) against 1.20 from (0,1), giving 1.
    /// </summary>
    private void TestDirectionMarhce()
    {
        float dist = Vector2.Distance(new Vector2(0, 1), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y));
        int idleftcol = 0;

        float distR = Vector2.Distance(new Vector2(0, 1), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y));
        int idrightcol = 0;

        if (Vector2.Distance(new Vector2(1, 0), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y)) < dist)
        {
            dist = Vector2.Distance(new Vector2(1, 0), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y));
            idleftcol = 1;
        }
        if (Vector2.Distance(new Vector2(0, -1), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y)) < dist)
        {
            dist = Vector2.Distance(new Vector2(0, -1), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y));
            idleftcol = 2;
        }
        if (Vector2.Distance(new Vector2(-1, 0), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y)) < dist)
        {
            dist = Vector2.Distance(new Vector2(-1, 0), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y));
            idleftcol = 3;
        }



        if (Vector2.Distance(new Vector2(1, 0), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y)) < distR)
        {
            distR = Vector2.Distance(new Vector2(1, 0), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y));
            idrightcol = 1;
        }
        if (Vector2.Distance(new Vector2(0, -1), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y)) < distR)
        {
            distR = Vector2.Distance(new Vector2(0, -1), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y));
            idrightcol = 2;
        }
        if (Vector2.Distance(new Vector2(-1, 0), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y)) < distR)
        {
            distR = Vector2.Distance(new Vector2(-1, 0), new Vector2(GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X, GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y));
            idrightcol = 3;
        }

        // The four tests cover (right − left) mod 4 equal to 0, 1, 2 and 3, so exactly one sets
        // DirMarche; the example above gives offset 1, so DirMarche becomes 1.
        if (idrightcol == idleftcol)
        {
            DirMarche = 0;
            m_aanime.SetFloat("DirMarche", DirMarche);
        }
        if (idleftcol == 0 && idrightcol == 1 || idleftcol == 1 && idrightcol == 2 || idleftcol == 2 && idrightcol == 3 || idleftcol == 3 && idrightcol == 0)
        {
            DirMarche = 1;//left case
            m_aanime.SetFloat("DirMarche", DirMarche);

        }
        if (idleftcol == 0 && idrightcol == 2 || idleftcol == 1 && idrightcol == 3 || idleftcol == 2 && idrightcol == 0 || idleftcol == 3 && idrightcol == 1)
        {
            DirMarche = 2;//reverse case
            m_aanime.SetFloat("DirMarche", DirMarche);
        }
        if (idleftcol == 0 && idrightcol == 3 || idleftcol == 1 && idrightcol == 0 || idleftcol == 2 && idrightcol == 1 || idleftcol == 3 && idrightcol == 2)
        {
            DirMarche = 3;//right case
            m_aanime.SetFloat("DirMarche", DirMarche);
        }

    }

    /// <summary>
    /// All timers advance only while Alive. The death and health-bar blocks below run in every
    /// state.
    /// </summary>
    void FixedUpdate()
    {
        if (CurrentState == PlayerState.Alive)
        {
            // Crossbow effect index 2 shows both upgrades, 1 shows triple bolts only, 0 shows the
            // cone only; none are shown otherwise.
            if (ShouldUpdateFX)
            {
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
            // Called from FixedUpdate, Time.deltaTime here is the fixed step, so these counters
            // track game seconds.
            fActualDelaiRoulade += 1 * Time.deltaTime;
            fActualDelaiAttack += 1 * Time.deltaTime;
            fActualDelaiAttackArbalete += 1 * Time.deltaTime;

            // Keeps falling below 0 with no floor; Decrease_HP only checks for 0 or less.
            m_fDelaiActualImunity -= m_SpeedImuDicrease * Time.deltaTime;

            m_fTimerPont += Time.deltaTime;

            // Burst trace: after the first ShootCarreau, a bolt fires at 0.2 s (NbShots 1) and at
            // 0.4 s (NbShots 2), then the burst stops, giving three volleys in total.
            if (ShouldFireAgain)
            {
                TimerShoot += Time.deltaTime;

                if (TimerShoot >= 0.2f)
                {
                    TimerShoot = 0;
                    NbShots++;
                    ShootCarreau();
                }

                if (NbShots == 2)
                {
                    NbShots = 0;
                    ShouldFireAgain = false;
                }
            }




            if (m_fTimerPont > DelayPont)
            {
                m_bPassagePont = true;
            }

            // With the sword drawn, the old model is hidden and the new TabWeapon entry is shown
            // at once. Otherwise only the reference and id are updated.
            if (IdWeapon != PlayerManager.Player1.IdWeapon)
            {

                if (PlayerManager.Player1.SwordInHand)
                {
                    Epee.SetActive(false);
                    m_stgEpee.SetActive(false);
                    m_stgEpee = TabWeapon[PlayerManager.Player1.IdWeapon];
                    IdWeapon = PlayerManager.Player1.IdWeapon;
                    m_stgEpee.SetActive(true);

                }
                else
                {
                    m_stgEpee = TabWeapon[PlayerManager.Player1.IdWeapon];
                    IdWeapon = PlayerManager.Player1.IdWeapon;
                }
            }


            if (PlayerManager.Player1.SwordInHand)
            {
                // The hitbox opens only between 0.275 s and 0.3 s after a swing. With a 0.02 s
                // step at least one step lands in this 0.025 s window; a longer step could miss
                // it. The Roulade check keeps FocusRoulade's timer reset from opening it during a
                // roll.
                if (fActualDelaiAttack >= 0.275f && fActualDelaiAttack <= 0.3f && m_aanime.GetBool("Roulade") == false)
                {
                    AttackTrigger.SetActive(true);
                }

                // At 0.375 s the swing ends: hitbox off, Attack cleared and sticks released.
                if (fActualDelaiAttack >= 0.375f)
                {
                    AttackTrigger.SetActive(false);
                    m_aanime.SetBool("Attack", false);
                    m_bBloquerPlayerTir = false;
                }
            }

            if (PlayerManager.Player1.BowInHand)
            {
                if (fActualDelaiAttackArbalete >= 0.5f)
                {
                    m_aanime.SetBool("Attack", false);
                    m_bBloquerPlayerTir = false;
                }
            }


            // The roll lasts 0.75 s of the 1.5 s cooldown; the remaining 0.75 s still blocks
            // turning through EsquiveEntraveRota.
            if (fActualDelaiRoulade >= 0.75f)
            {
                m_aanime.SetBool("Roulade", false);
                m_bRouladeActif = false;
                m_bInvuRoulade = false;
            }


            if (CameraShaking == false)
            {
                static_MainCameJ1.GetComponent<CameraMovement>().ShouldUpdate();
                static_MainCameJ1.GetComponent<CameraTargetting>().ShouldUpdate();
            }
            // Saved before any input code writes velocity and restored after it.
            FallSpeed = GetComponent<Rigidbody>().velocity.y;
            float distance = Vector3.Distance(transform.position, TargetCenter.transform.position);
            fActualDelayPopSmoke += 1 * Time.deltaTime;
            FootStepsTimer += Time.deltaTime;

            if (fActualDelaiRoulade < DelaiRoulade)
            {
                EsquiveEntraveRota = ValueEntrave;
            }
            else
            {
                EsquiveEntraveRota = 0;
            }

            // During a gate crossing, Bouge replaces all stick and button handling.
            if (!m_bBloquerDeplacement)
            {
                JoystickControllers();
            }
            else if (m_bBloquerDeplacement == true)
            {
                Bouge();
            }


            GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x, FallSpeed, GetComponent<Rigidbody>().velocity.z);

            m_aanime.SetFloat("velocity", this.gameObject.GetComponent<Rigidbody>().velocity.magnitude);

            // Soldier is checked before Wizard; a target with neither component is kept.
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

        // Once CurrentState is Resurrecting this stays true even after HP rises above 0, so the
        // cycle continues until the restore below. The bar flag is raised every step so the refill
        // stays visible.
        if (m_fHPCurrent <= 0 || CurrentState == PlayerState.Resurrecting)
        {
            m_bModificationViePlayer = true;

            // In pvp, player one's death records a victory for player two.
            if (Statics.pvp == true)
            {
                Statics.Victoire = true;
                Statics.victoirej2 = true;
            }


            // Runs once per death. It plays a random death sound, zeroes HP, hides the skeleton
            // and swaps in an exploding copy, and makes the Rigidbody kinematic so physics no
            // longer moves the body.
            if (AlreadyDone == false)
            {
                StuffManager.ChangementVie();
                GameObject deathSound = Instantiate(Camera.main.GetComponent<SoundsInGame>().DeathSounds[UnityEngine.Random.Range(0, Camera.main.GetComponent<SoundsInGame>().DeathSounds.Length)], transform);
                deathSound.transform.localPosition = Vector3.zero;
                AlreadyDone = true;
                m_fHPCurrent = 0;
                CurrentState = PlayerState.Dead;

                SkeletonSetUp.SetActive(false);
                GameObject particuleDead = Instantiate(m_GoPartiDead);
                particuleDead.transform.position = transform.position;

                GameObject newSKexplosion = Instantiate(SkeletonSpawExplosion, SkeletonSetUp.transform.position, SkeletonSetUp.transform.rotation);

                newSKexplosion.GetComponent<EnableFalling>().DestructionsSkeleton();
                this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            }

            ResurrectionTimer += Time.deltaTime;

            // After 2 s, HP refills at HPMax/3 per second; with 100 HP that is about 33.3 per
            // second, close to full by the 5 s mark.
            if (ResurrectionTimer > 2)
            {
                if (AlreadyDoneAvantRez == false)
                {
                    GameObject _RessurectGO;

                    _RessurectGO = Instantiate(m_GoPartiAvantRez, transform);
                    _RessurectGO.transform.localPosition = new Vector3(0, 3.1f, 0);
                    AlreadyDoneAvantRez = true;
                }
                CurrentState = PlayerState.Resurrecting;
                m_fHPCurrent += Time.deltaTime * HPMax / 3;


            }

            if (ResurrectionTimer > 5)
            {
              
                // In pvp this block is skipped, so the player is not returned to Alive here.
                if (Statics.pvp == false)
                {

                    m_fHPCurrent = HPMax;
                    AlreadyDone = false;
                    AlreadyDoneAvantRez = false;
                    CurrentState = PlayerState.Alive;

                    SkeletonSetUp.SetActive(true);
                    GameObject particuleResu = Instantiate(m_GoPartiResu);
                    particuleResu.transform.position = transform.position;

                    ResurrectionTimer = 0;
                    if (PlayerManager.Player1.BowInHand)
                    {
                        m_aanime.SetBool("Crossbow", true);
                    }
                    else
                    {
                        m_aanime.SetBool("Crossbow", false);
                    }

                    // Zeroed cooldowns mean no roll or attack right after revival. The immunity
                    // timer gives m_fDelaiImunity seconds of protection.
                    fActualDelaiAttackArbalete = 0;
                    fActualDelaiAttack = 0;
                    fActualDelaiRoulade = 0;
                    m_aanime.SetBool("Attack", false);
                    m_aanime.SetBool("Roulade", false);
                    m_bRouladeActif = false;
                    m_bInvuRoulade = false;
                    m_fDelaiActualImunity = m_fDelaiImunity;

                    this.gameObject.GetComponent<Rigidbody>().isKinematic = false;

                    GameObject _InvuGO;
                    _InvuGO = Instantiate(m_GoPartiInvu, transform);
                    _InvuGO.transform.localPosition = new Vector3(0, -2, 0);
                }
            }

        }

        if (m_bModificationViePlayer == true)
        {
            // Fill is current over initial HP. Above half, red rises as health drops: 1.0 gives
            // green, 0.75 gives (0.5, 1). At half or below, green falls: 0.25 gives (1, 0.5), 0
            // gives red. Blue keeps its previous value.
            m_imgHealt.fillAmount = m_fHPCurrent / m_fHPInitial;

            if (m_imgHealt.fillAmount > 0.5)
            {
                m_imgHealt.color = new Color((1 - m_imgHealt.fillAmount) * 2, 1, m_imgHealt.color.b, 1);
            }
            else
            {
                m_imgHealt.color = new Color(1, m_imgHealt.fillAmount * 2, m_imgHealt.color.b, 1);
            }

            m_bModificationViePlayer = false;
        }

    }

    /// <summary>
    /// Spawns one bolt at the crossbow. It aims at TargetSkeleton, including any height difference,
    /// or else along the player's facing. With both upgrades, each of the three burst volleys fires
    /// three bolts, nine in all.
    /// </summary>
    public void ShootCarreau()
    {
        GameObject Shoot = Instantiate(CarreauPref);

        if (TargetSkeleton != null)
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
        if (isCone)
        {
            GameObject _AddedShoot1 = Instantiate(CarreauPref);
            GameObject _AddedShoot2 = Instantiate(CarreauPref);

            _AddedShoot1.transform.position = m_stgCrossbow.transform.position;
            _AddedShoot2.transform.position = m_stgCrossbow.transform.position;

            _AddedShoot1.transform.forward = Shoot.transform.forward;
            _AddedShoot2.transform.forward = Shoot.transform.forward;

            // The two extra bolts copy the main bolt's direction, then turn 30° either way around
            // world up, forming a cone.
            _AddedShoot1.transform.Rotate(Vector3.up, -30);
            _AddedShoot2.transform.Rotate(Vector3.up, 30);
        }
    }

    /// <summary>
    /// Square dead zone checked per axis: (0.15, 0.15) counts as idle even though its length is
    /// about 0.21.
    /// </summary>
    private bool JoystickMoved()
    {
        if (GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X > 0.2f || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X < -0.2f || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y > 0.2f || GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y < -0.2f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same dead zone as the left stick. It also updates the static RightStickMoving on every call,
    /// and JoystickControllers may call it twice per step.
    /// </summary>
    private bool JoystickRightMoved()
    {
        if (GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X > 0.2f || GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X < -0.2f || GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y > 0.2f || GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y < -0.2f)
        {
            RightStickMoving = true;
            return true;
        }
        RightStickMoving = false;
        return false;
    }

    /// <summary>
    /// Ignored during a roll or while immunity remains. Each hit triggers the DegatPlayer feedback
    /// in a child and restarts immunity. HP is not floored here; FixedUpdate zeroes it on death.
    /// </summary>
    public void Decrease_HP(float HP)
    {
        if (m_bInvuRoulade == false && m_fDelaiActualImunity <= 0)
        {
            m_fHPCurrent -= HP;
            gameObject.GetComponentInChildren<DegatPlayer>().shouldIncrease = true;
            gameObject.GetComponentInChildren<DegatPlayer>().numFB++;
            gameObject.GetComponentInChildren<DegatPlayer>().TimerFeedBack = 2f;
            m_bModificationViePlayer = true;
            m_fDelaiActualImunity = m_fDelaiImunity;
        }
    }

    /// <summary>
    /// Healing is capped at m_fHPInitial.
    /// </summary>
    public void Uncrease_HP(float HP)
    {
        m_fHPCurrent += HP;
        m_bModificationViePlayer = true;
        if (m_fHPCurrent > m_fHPInitial)
        {
            m_fHPCurrent = m_fHPInitial;
        }
    }

    /// <summary>
    /// Scripted gate crossing. For the first second velocity is untouched, so the player stays
    /// still after DeplacementPont zeroed it. Until m_fDelayPont, a fixed 9 units/s applies:
    /// Horizontal uses −x for Gauche and +x for Droite, Vertical uses +z for Gauche and −z for
    /// Droite. With m_fDelayPont 3 that covers about 18 units.
    /// </summary>
    private void Bouge()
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
                    // Ending the crossing returns control, so Bouge is not called again. The gate
                    // animator closes, its collider becomes solid and both pillar colliders are
                    // enabled.
                    m_bBloquerDeplacement = false;

                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoHerse.GetComponent<Animator>().SetBool("open", false);
                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoHerse.GetComponent<BoxCollider>().isTrigger = false;

                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoPilierD.GetComponent<BoxCollider>().enabled = true;
                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoPilierG.GetComponent<BoxCollider>().enabled = true;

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

                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoHerse.GetComponent<Animator>().SetBool("open", false);
                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoHerse.GetComponent<BoxCollider>().isTrigger = false;

                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoPilierD.GetComponent<BoxCollider>().enabled = true;
                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoPilierG.GetComponent<BoxCollider>().enabled = true;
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

                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoHerse.GetComponent<Animator>().SetBool("open", false);
                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoHerse.GetComponent<BoxCollider>().isTrigger = false;

                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoPilierD.GetComponent<BoxCollider>().enabled = true;
                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoPilierG.GetComponent<BoxCollider>().enabled = true;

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

                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoHerse.GetComponent<Animator>().SetBool("open", false);
                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoHerse.GetComponent<BoxCollider>().isTrigger = false;

                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoPilierD.GetComponent<BoxCollider>().enabled = true;
                    m_GoTargetPont.GetComponent<ZoneDetectionHerse>().m_GoPilierG.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }


    /// <summary>
    /// Starts a crossing: resets the timer, locks stick control, clears m_bPassagePont until
    /// DelayPont passes, turns the player to face Temp_targetRot and stops it. It stores the gate
    /// object and direction for Bouge.
    /// </summary>
    public void DeplacementPont(ZoneDetectionHerse.Direction temp_Direction, ZoneDetectionHerse.Orientation Temp_Orientation, Transform Temp_targetRot,GameObject Temp_target)
    {
        m_fTimerPont = 0;
        m_bBloquerDeplacement = true;

        m_bPassagePont = false;

        Vector3 relativePos = Temp_targetRot.position - this.transform.position;

        transform.rotation = Quaternion.LookRotation(relativePos);
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);

        m_GoTargetPont = Temp_target;
        m_Direction = temp_Direction;
        m_Orientation = Temp_Orientation;
    }


    /// <summary>
    /// Cancels an attack for a roll: releases the shot freeze, closes the hitbox and clears Attack.
    /// Zeroing fActualDelaiAttack also delays the next sword swing by DelaiAttack.
    /// </summary>
    void FocusRoulade()
    {
        m_bBloquerPlayerTir = false;
        fActualDelaiAttack = 0;
        AttackTrigger.SetActive(false);
        m_aanime.SetBool("Attack", false);
    }

    /// <summary>
    /// Updates the surface on each new contact; tags outside the four known ones leave the previous
    /// surface in place.
    /// </summary>
    void OnCollisionEnter(Collision _col)
    {
        if (_col.collider.tag == "Dirt")
        {
            CurrentColType = ColliderType.DIRT;
        }
        else if (_col.collider.tag == "Grass")
        {
            CurrentColType = ColliderType.GRASS;
        }
        else if (_col.collider.tag == "Wood")
        {
            CurrentColType = ColliderType.WOOD;
        }
        else if (_col.collider.tag == "Pavement")
        {
            CurrentColType = ColliderType.PAVEMENT;
        }
    }
}
