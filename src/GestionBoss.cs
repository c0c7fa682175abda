/*
 * Runs a boss fight as a frame-by-frame state machine in FixedUpdate, which does nothing until a
 * trigger sets the shared m_bBossActif flag. m_EtapeBoss picks the stage: a camera intro and body
 * rise, hand slams aimed at a player, skeleton summoning between slams, charges by the two side
 * heads, and then a middle head that alternates a laser sweep with a charge. Each attack is a
 * timer-driven sub-state held in fields that persist across steps. Public static flags tell when a
 * hand or head is dealing damage. The only stage switches made here are Spawn to Etape1 and Etape3
 * to Etape4; m_EtapeBoss is public.
 */
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

/// <summary>
/// Every timer here advances by Time.deltaTime inside FixedUpdate, where Unity returns the fixed
/// step, so the phase lengths below are in scaled game seconds.
/// </summary>
public class GestionBoss : MonoBehaviour
{
    #region Vars

    #region Counter
    /// <summary>
    /// Intro camera sequence used only in the Spawn stage: move up to NextCam, hold, come back
    /// down, then Empty, which does nothing.
    /// </summary>
    public enum EtapeCamera
    {
        Montee, Stable, Descente, Empty
    }

    /// <summary>
    /// Top-level boss stage that FixedUpdate switches on; Death has no case and falls to default.
    /// </summary>
    public enum Etape
    {
        Spawn, Etape1, Etape2, Etape3, Etape4, Death
    }

    /// <summary>
    /// Sub-state of Etape4: Laser runs FonctionLaser and then sets Charge; Charge runs
    /// FonctionChargeM and then sets Laser again.
    /// </summary>
    public enum EtapeFinal
    {
        Laser, Charge, retour
    }

    /// <summary>
    /// Records which attack the boss is running; it is written as stages change.
    /// </summary>
    enum Action
    {
        Taper, Invoc, Follow, Laser
    }

    /// <summary>
    /// Cycle of one hand slam: Monter rises, Deplacement tracks the target in the air, Descendre
    /// falls, Repos waits on the ground, then back to Monter.
    /// </summary>
    enum Taper
    {
        Monter, Deplacement, Descendre, Repos
    }

    /// <summary>
    /// Boss parts by index: 0 middle head, 1 head sent to PosTeteD, 2 head sent to PosTeteG, 3 the
    /// part whose height ends the rise, 4 the hand with ShadowHandD, 5 the hand with ShadowHandG. A
    /// destroyed entry compares equal to null, and the code uses that to tell which parts remain.
    /// </summary>
    [SerializeField] GameObject[] m_GoTSkeleton;
    /// <summary>
    /// Target number of summoned skeletons alive at once; FonctionInvoc tops the count up to this
    /// value.
    /// </summary>
    [SerializeField] int m_iNumSkeletonSpawn = 10;
    /// <summary>
    /// Static, so all instances share it: set by OnTriggerEnter, and FixedUpdate skips all logic
    /// while it is false.
    /// </summary>
    [SerializeField] public static bool m_bBossActif;
    /// <summary>
    /// Stage clock. It drives the Spawn timeline, staggers the second hand in Etape1, and is reset
    /// to 0 or 2 when a hand finishes a slam.
    /// </summary>
    [SerializeField] float m_fCurrentTimerBoss;
    [SerializeField] float m_fTimerInvoc;
    [SerializeField] float m_fTimerTaper;
    [SerializeField] float m_fTimerMainSol;
    [SerializeField] float m_fHpMax;
    float m_fCurrentHp;
    #endregion

    #region Etape
    public EtapeCamera EtapeCameraBoss;
    public EtapeFinal EtapeFinalBoss;
    [SerializeField] public Etape m_EtapeBoss;
    [SerializeField] Action m_ActionBoss;
    [SerializeField] Taper m_TaperBossD;
    /// <summary>
    /// Slam state of hand 5, kept apart from m_TaperBossD so both hands can be in different phases.
    /// </summary>
    Taper m_TaperBossG;


    #endregion

    #region Positionnement Joueur
    /// <summary>
    /// Drop points for the hands during Spawn: entry 0 for hand 4, entry 1 for hand 5.
    /// </summary>
    [SerializeField] Transform[] m_tPosMain;
    [SerializeField] GameObject m_GoTargetJ1;
    [SerializeField] GameObject m_GoTargetJ2;
    #endregion

    #region Faire layer Position
    /// <summary>
    /// Lerp factor for hand 4's horizontal tracking; it wraps to 0 past 1, so it cycles once per
    /// second.
    /// </summary>
    float LerpTimerD;
    float LerpTimerG;
    /// <summary>
    /// Four aim points that the laser head sweeps through in order 0, 1, 2, 3 and back to 0.
    /// </summary>
    [SerializeField] Transform[] PosRotLaser;
    /// <summary>
    /// Shared aim point. Each attack rewrites it from its chosen player before reading it, so the
    /// hands and heads can share one field.
    /// </summary>
    [SerializeField] Vector3 TargetPos;
    int DireLazer;
    #endregion

    #region TimeManagement
    float TargetRefreshTimer;

    float bossTimerD;
    float bossTimerG;
    float TimerPieux;
    float TimerBetPieux;
    float TimerInvoc;
    float TimerStateInvoc;
    #endregion

    #region Etape3
    float TimerTeteG;
    float TimerTeteD;
    /// <summary>
    /// Charge clock of head 2; Start sets it to -1 so head 2 runs one second behind head 1.
    /// </summary>
    float TimerChargementTeteG;
    float TimerChargementTeteD;
    float TimerChargementTeteM;
    float TimerLerpChargeD;
    float TimerLerpChargeG;
    float TimerLerpPosTete;
    float TimerLerpPosTeteM;
    bool ChoixCharge;
    /// <summary>
    /// Charge direction of head 1 (and of the middle head in FonctionChargeM). It is refreshed
    /// while aiming and frozen during the dash, so the dash goes straight.
    /// </summary>
    Vector3 DirPos1;
    Vector3 DirPos2;
    /// <summary>
    /// True while hand 4 is falling in Descendre, cleared at the first Repos step; exposed as a
    /// public static flag.
    /// </summary>
    public static bool MainDroiteCanDeal;
    public static bool MainGaucheCanDeal;
    [SerializeField] GameObject Center;
    bool AlreadyDonePieux;
    bool AlreadyDoneMontee;
    bool HasToLerp1;
    bool HasToLerp2;
    [SerializeField] GameObject PosTeteG;
    [SerializeField] GameObject PosTeteD;
    [SerializeField] GameObject PosTeteM;
    /// <summary>
    /// True while a side head dashes toward its target and stays inside the arena radius.
    /// </summary>
    public static bool RightHeadCanDeal;
    public static bool LeftHeadCanDeal;
    public static bool MidleHeadCanDeal;

    [SerializeField] float TimerChargementLaser;
    float LerpTeteLaser;
    [SerializeField] GameObject Laser;
    /// <summary>
    /// Middle head's forward, which FonctionLaser uses as the start of its turn toward the first
    /// sweep point.
    /// </summary>
    Vector3 TeteMInitialForward;
    #endregion

    #region Alive Head & hand
    [SerializeField] private GameObject m_GoSpawnSkeleton;
    [SerializeField] private GameObject SkeletonInvoc;
    [SerializeField] private GameObject ShadowHandG;
    [SerializeField] private GameObject ShadowHandD;
    [SerializeField] private GameObject UI;
    [SerializeField] private GameObject m_GoParticuleLaser;
    [SerializeField] private GameObject laserG;
    [SerializeField] private GameObject laserD;

    #endregion

    #region Target
    GameObject m_GoTarget;
    #endregion

    #region MultijoueurCondition
    /// <summary>
    /// Chosen once in Start from the presence of an object named TrapsActivator2. It enables random
    /// targeting of player two, second-pad effects and the split-screen camera rect.
    /// </summary>
    public static bool m_bMultijoueur;
    /// <summary>
    /// One-shot guard so the impact effect of hand 4 spawns only on the first Repos step of each
    /// slam.
    /// </summary>
    bool m_bFxHandD;
    bool m_bFxHandG;
    #endregion


    #region Fx Boss

    [SerializeField] GameObject ParticuleFrapeMain;
    [SerializeField] GameObject ParticuleCharge;
    [SerializeField] GameObject ParticuleDegat;
    [SerializeField] GameObject ParticuleMort;
    [SerializeField] GameObject ParticuleFinBoss;
    /// <summary>
    /// One-shot guards so each head's charge-up effect spawns once per charge cycle; each is
    /// cleared when that head's cycle resets.
    /// </summary>
    [SerializeField] private bool m_bPresChargeG;
    [SerializeField] private bool m_bPresChargeD;
    [SerializeField] private bool m_bPresChargeM;
    #endregion

    /// <summary>
    /// Written to Time.timeScale in Start, so it scales all game time, not just this boss; 0 would
    /// stop FixedUpdate entirely.
    /// </summary>
    [SerializeField] private float speed;

    /// <summary>
    /// One-shot guard so the laser smoke spawns once per sweep; cleared when the sweep resets.
    /// </summary>
    bool m_bFumeLazer;
    [SerializeField] private GameObject m_GoFume;
    /// <summary>
    /// Per-attacker target choice: 0 means not chosen yet, 1 player one, 2 player two; reset to 0
    /// at the end of each slam or charge so the next one picks again.
    /// </summary>
    int TargetMaing;
    int TargetMainD;
    int TargetCraneM;
    int TargetCraneG;
    int TargetCraneD;
    /// <summary>
    /// Ensures the camera position, rotation and full-screen rect are captured once at the start of
    /// the intro.
    /// </summary>
    bool AlreadyDoneCam;
    Vector3 CamPos;
    Quaternion CamRot;
    float TimerCam;
    [SerializeField] GameObject NextCam;
    /// <summary>
    /// Static count of summoned skeletons, incremented per spawn here and reset to 0 only in Start.
    /// </summary>
    public static int SkeletonPresent;
    /// <summary>
    /// Drives the fade of gamepad vibration from 35 to 0 during the Stable camera hold.
    /// </summary>
    float TimerVibration;

    #endregion

    /// <summary>
    /// Puts every phase machine at its first state and clears the shared static flags. Statics
    /// outlive the object, so without these resets a reloaded scene would start with old values.
    /// </summary>
    private void Start()
    {
        TimerVibration = 0;
        TimerCam = 0;
        EtapeCameraBoss = EtapeCamera.Montee;
        m_bFumeLazer = false;
        AlreadyDoneCam = false;
        LerpTimerD = 0;
        LerpTimerG = 0;
        bossTimerD = 0;
        bossTimerG = 0;
        TimerStateInvoc = 0;
        m_bBossActif = false;
        m_EtapeBoss = Etape.Spawn;
        m_TaperBossD = Taper.Monter;
        m_TaperBossG = Taper.Monter;
        m_ActionBoss = Action.Taper;
        m_fCurrentHp = m_fHpMax;
        MainDroiteCanDeal = false;
        MainGaucheCanDeal = false;
        AlreadyDonePieux = false;
        AlreadyDoneMontee = false;
        TimerPieux = 0;
        TimerBetPieux = 0;
        TimerInvoc = 0;
        TimerTeteG = 0;
        TimerTeteD = 0;
        // The -1 start delays head 2 by one second against head 1's timer, which defaults to 0, so
        // the two heads do not dash at the same moment.
        TimerChargementTeteG = -1;
        TimerLerpChargeD = 0;
        TimerLerpChargeG = 0;
        TimerChargementTeteM = 0;
        TimerLerpPosTete = 0;
        HasToLerp1 = true;
        DirPos1 = Vector3.zero;
        DirPos2 = Vector3.zero;
        RightHeadCanDeal = false;
        LeftHeadCanDeal = false;
        MidleHeadCanDeal = false;
        // Overrides the serialized value: FonctionLaser spawns its emitter particles only when
        // this is exactly 0.
        TimerChargementLaser = 0;
        LerpTeteLaser = 0;
        TimerLerpPosTeteM = 0;
        HasToLerp2 = true;
        TeteMInitialForward = Vector3.zero;
        m_bBossActif = false;
        SkeletonPresent = 0;
        // Shadows and laser start hidden and appear only inside their attack phases.
        ShadowHandD.SetActive(false);
        ShadowHandG.SetActive(false);
        Laser.SetActive(false);
        ChoixCharge = false;
        m_bFxHandD = false;
        m_bFxHandG = false;
        m_bPresChargeG = false;
        m_bPresChargeD = false;
        m_bPresChargeM = false;



        // GameObject.Find returns only active objects, so single-player versus multiplayer depends
        // on TrapsActivator2 being active at this moment.
        if (GameObject.Find("TrapsActivator2") != null)
        {
            m_bMultijoueur = true;
        }
        else
        {
            m_bMultijoueur = false;
        }

        // Global time scale. With speed 2, every timer below fills twice as fast in real time;
        // with 0, FixedUpdate stops running.
        Time.timeScale = speed;
    }

    /// <summary>
    /// One step of the boss. Each stage calls its attack function, which reads and advances shared
    /// timers, and those functions change m_EtapeBoss or EtapeFinalBoss themselves when a phase
    /// ends.
    /// </summary>
    private void FixedUpdate()
    {
        // The boss stays idle until a trigger sets the static flag.
        if (m_bBossActif == true)
        {
            // Counted before the switch so every stage sees the clock including this step.
            m_fCurrentTimerBoss += Time.deltaTime;                
                        
            switch (m_EtapeBoss)
            {
                case Etape.Spawn:

                    // Saves the player-one camera pose once so the Descente phase can return to
                    // it, disables images on the UI and makes the camera full-screen for the
                    // cutscene.
                    if (!AlreadyDoneCam)
                    {
                        CamPos = ControllerJ1.static_MainCameJ1.transform.position;
                        CamRot = ControllerJ1.static_MainCameJ1.transform.rotation;
                        UI.GetComponent<DisableImages>().enabled = true;
                        ControllerJ1.static_MainCameJ1.GetComponent<Camera>().rect = new Rect(0f, 0f, 1f, 1f);
                        AlreadyDoneCam = true;
                    }

                    // Players are locked in place during the rise; movement is unlocked only when
                    // the Spawn timeline passes 12 seconds.
                    if(EtapeCameraBoss == EtapeCamera.Montee)
                    {
                        ControllerJ1.m_bBloquerDeplacement = true;
                        ControllerJ2.m_bBloquerDeplacement = true;

                        // Grows by 0.1 per second. Position uses TimerCam*10, so it arrives in 1
                        // second; rotation uses TimerCam*2, so it arrives at TimerCam 0.5, that is
                        // 5 seconds; the state ends at TimerCam 1, after 10 seconds.
                        TimerCam += 0.1f * Time.deltaTime;

                        // Mathf.Lerp clamps its factor to 1, so the camera holds at NextCam once
                        // TimerCam passes 0.1.
                        ControllerJ1.static_MainCameJ1.transform.position = new Vector3(Mathf.Lerp(CamPos.x, NextCam.transform.position.x, (TimerCam * 10)), Mathf.Lerp(CamPos.y, NextCam.transform.position.y, (TimerCam * 10)), Mathf.Lerp(CamPos.z, NextCam.transform.position.z, (TimerCam *10)));
                        // Quaternion.Slerp clamps its factor too, so the rotation stays at
                        // NextCam's after 5 seconds.
                        ControllerJ1.static_MainCameJ1.transform.rotation = Quaternion.Slerp(CamRot, NextCam.transform.rotation, (TimerCam *2));

                        // CameraShaking is cleared again later in this same case every step, so
                        // this block runs on each Montee step, renewing the vibration and the
                        // shake.
                        if (!ControllerJ1.CameraShaking)
                        {
                            GamePad.SetVibration(PlayerIndex.One, 35, 35);

                            if (m_bMultijoueur)
                            {
                                GamePad.SetVibration(PlayerIndex.Two, 35, 35);
                            }

                            ControllerJ1.CameraShaking = true;

                            // Time.deltaTime does not change inside the loop, so this just calls
                            // CameraShake 0.1/deltaTime times in one step, for example 5 times
                            // with a 0.02 step.
                            for (float i = 0; i < 0.1f; i += Time.deltaTime)
                            {
                                ControllerJ1.CameraShake(0.1f);
                            }
                        }               


                        // Ends the rise after 10 scaled seconds (TimerCam 1 at 0.1 per second).
                        if(TimerCam >= 1)
                        {
                            TimerCam = 0;
                            EtapeCameraBoss = EtapeCamera.Stable;
                        }
                    }
                    else if(EtapeCameraBoss == EtapeCamera.Stable)
                    {

                        // Mathf.Lerp clamps, so vibration drops from 35 to 0 over one second and
                        // then stays at 0.
                        TimerVibration += Time.deltaTime;
                        GamePad.SetVibration(PlayerIndex.One, Mathf.Lerp(35,0,TimerVibration), Mathf.Lerp(35,0,TimerVibration));
                        GamePad.SetVibration(PlayerIndex.Two, Mathf.Lerp(35,0,TimerVibration), Mathf.Lerp(35,0,TimerVibration));

                        TimerCam += Time.deltaTime;
                        // The camera is held exactly on NextCam for one second before coming down.
                        ControllerJ1.static_MainCameJ1.transform.position = NextCam.transform.position;
                        ControllerJ1.static_MainCameJ1.transform.rotation = NextCam.transform.rotation;
                        if (TimerCam > 1)
                        {
                            TimerCam = 0;
                            EtapeCameraBoss = EtapeCamera.Descente;
                        }
                    }
                    else if(EtapeCameraBoss == EtapeCamera.Descente)
                    {
                        // Only the position goes back to CamPos over one second; the rotation
                        // stays at NextCam's.
                        TimerCam += Time.deltaTime;
                        ControllerJ1.static_MainCameJ1.transform.position = Vector3.Lerp(NextCam.transform.position, CamPos, TimerCam);

                        if (TimerCam > 1)
                        {
                            TimerCam = 0;
                            EtapeCameraBoss = EtapeCamera.Empty;
                        }
                    }

                    // Clears the shake flag each step so the next Montee step can shake again.
                    if(ControllerJ1.CameraShaking)
                    {
                        ControllerJ1.CameraShaking = false;
                    }
                    
                    // Spawn timeline on the stage clock: 2-3 s snap hand 4 to its drop point, 3-5
                    // s snap hand 5, then raise parts 0-3. Exactly 3 or 5 seconds match no branch
                    // for that step.
                    if (m_fCurrentTimerBoss > 2 && m_fCurrentTimerBoss < 3)
                    {
                        m_GoTSkeleton[4].transform.position = m_tPosMain[0].transform.position;
                    }
                    else if (m_fCurrentTimerBoss > 3 && m_fCurrentTimerBoss < 5)
                    {
                        m_GoTSkeleton[5].transform.position = m_tPosMain[1].transform.position;
                    }
                    else if (m_fCurrentTimerBoss > 5 && m_GoTSkeleton[3].transform.localPosition.y < -6.25f)
                    {
                        // Parts 0-3 rise 0.1 units per step together until part 3's local height
                        // reaches -6.25. At 50 steps per second that is 5 units per second.
                        m_GoTSkeleton[0].transform.position = new Vector3(m_GoTSkeleton[0].transform.position.x, m_GoTSkeleton[0].transform.position.y + (0.1f), m_GoTSkeleton[0].transform.position.z);
                        m_GoTSkeleton[1].transform.position = new Vector3(m_GoTSkeleton[1].transform.position.x, m_GoTSkeleton[1].transform.position.y + (0.1f), m_GoTSkeleton[1].transform.position.z);
                        m_GoTSkeleton[2].transform.position = new Vector3(m_GoTSkeleton[2].transform.position.x, m_GoTSkeleton[2].transform.position.y + (0.1f), m_GoTSkeleton[2].transform.position.z);
                        m_GoTSkeleton[3].transform.position = new Vector3(m_GoTSkeleton[3].transform.position.x, m_GoTSkeleton[3].transform.position.y + (0.1f), m_GoTSkeleton[3].transform.position.z);
                    }
                    else if (m_fCurrentTimerBoss > 12)
                    {
                        ControllerJ1.m_bBloquerDeplacement = false;
                        ControllerJ2.m_bBloquerDeplacement = false;

                        UI.GetComponent<DisableImages>().enabled = false;
                        // In multiplayer, player one's camera goes back to the left half of the
                        // screen; in single player it stays full-screen.
                        if(m_bMultijoueur)
                        ControllerJ1.static_MainCameJ1.GetComponent<Camera>().rect = new Rect(0f, 0f, 0.5f, 1f);
                        m_EtapeBoss = Etape.Etape1;
                        m_ActionBoss = Action.Taper;
                        m_TaperBossD = Taper.Monter;
                        m_TaperBossG = Taper.Monter;


                        m_fCurrentTimerBoss = 0;
                    }

                    break;

                // Hand 4 slams from the start; hand 5 joins once the stage clock passes 2 seconds.
                // After that bossTimerG stays above 0, so it keeps running even when hand 4's
                // reset sets the clock back to 0.
                case Etape.Etape1:
                    bossTimerD += Time.deltaTime;
                    FonctionTaper(4);

                    if (m_fCurrentTimerBoss > 2 || bossTimerG > 0)
                    {
                        bossTimerG += Time.deltaTime;
                        FonctionTaper(5);
                    }

                    break;

                // Only one hand summons and slams in this stage: hand 4 while it exists, otherwise
                // hand 5. With both destroyed the stage does nothing.
                case Etape.Etape2:
                    m_ActionBoss = Action.Invoc;

                    if (m_GoTSkeleton[4] != null)
                    {
                        FonctionInvoc(4);
                    }
                    else if (m_GoTSkeleton[5] != null)
                    {
                        FonctionInvoc(5);
                    }

                    break;

                // First brings heads 1 and 2 to their charge posts, then runs the charge pattern
                // for as many heads as Head.nbHeadAlive reports.
                case Etape.Etape3:

                    if (HasToLerp1)
                    {
                        // The factor grows each step, and Lerp clamps it, so after one scaled
                        // second both heads are exactly on their posts.
                        TimerLerpPosTete += Time.deltaTime;
                        m_GoTSkeleton[1].transform.position = Vector3.Lerp(m_GoTSkeleton[1].transform.position, PosTeteD.transform.position, TimerLerpPosTete);
                        m_GoTSkeleton[2].transform.position = Vector3.Lerp(m_GoTSkeleton[2].transform.position, PosTeteG.transform.position, TimerLerpPosTete);

                        // Only head 1's distance is tested; head 2 uses the same factor, so it
                        // arrives at its post at the same time.
                        if (Vector3.Distance(m_GoTSkeleton[1].transform.position, PosTeteD.transform.position) <= 0.002f)
                        {
                            HasToLerp1 = false;
                        }

                    }

                    if (HasToLerp1 == false)
                    {
                        m_ActionBoss = Action.Follow;

                        // FonctionCharge also moves the boss to Etape4 once both heads 1 and 2 are
                        // destroyed.
                        FonctionCharge(Head.nbHeadAlive);
                    }

                    break;

                case Etape.Etape4:
                    
                    if (EtapeFinalBoss == EtapeFinal.Laser)
                    {
                        
                        // Brings the middle head back to PosTeteM before each sweep; the factor
                        // grows only 0.05 per second, so the approach is slow and eases as it gets
                        // close.
                        if (HasToLerp2)
                        {
                            Laser.SetActive(false);
                            TimerLerpPosTeteM += Time.deltaTime * 0.05f;
                            m_GoTSkeleton[0].transform.position = Vector3.Lerp(m_GoTSkeleton[0].transform.position, PosTeteM.transform.position, TimerLerpPosTeteM);

                            if (Vector3.Distance(m_GoTSkeleton[0].transform.position, PosTeteM.transform.position) <= 0.002f)
                            {
                                HasToLerp2 = false;
                            }

                        }

                        if (!HasToLerp2)
                        {
                            // GetComponentInChildren checks the object itself first, so this is
                            // the middle head's own transform. The value is refreshed every laser
                            // step, so it holds the head's current forward.
                            TeteMInitialForward = m_GoTSkeleton[0].GetComponentInChildren<Transform>().forward;
                            m_ActionBoss = Action.Laser;
                            TargetPos = m_GoTargetJ1.transform.position;
                            m_GoTarget = m_GoTargetJ1;
                            // Called every step while HasToLerp2 is false; FonctionLaser switches
                            // EtapeFinalBoss to Charge when its sweep ends.
                            FonctionLaser();
                        }
                    }
                    else if (EtapeFinalBoss == EtapeFinal.Charge)
                    {
                        m_ActionBoss = Action.Follow;
                        TargetPos = m_GoTargetJ1.transform.position;
                        // FonctionChargeM sets HasToLerp2 and EtapeFinalBoss back to Laser when
                        // its 8-second cycle ends, so the two attacks alternate.
                        FonctionChargeM();
                    }


                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Either activator tag starts the fight. The flag is static, so it activates every instance,
    /// and nothing here clears it except Start.
    /// </summary>
    private void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "TrapsActivator" || _col.tag == "TrapsActivator2")
        {
            m_bBossActif = true;            
        }
      
    }

    /// <summary>
    /// Runs one step of the slam cycle for hand 4 or 5, chosen by NumMain. Any other value does
    /// nothing. Phase changes depend on bossTimerD or bossTimerG, ticked in Etape1, or on
    /// TimerStateInvoc, ticked in Etape2, so the same code serves both stages.
    /// </summary>
    private void FonctionTaper(int NumMain)
    {
        #region MainD

        if (NumMain == 4)
        {

            // Random.Range with ints excludes the upper bound, so (1, 3) gives 1 or 2: an even
            // pick between the two players, kept until the slam resets.
            if (TargetMainD == 0 && m_bMultijoueur)
            {
                int RandomTarget = Random.Range(1, 3);

                if (RandomTarget == 1)
                {
                    TargetPos = m_GoTargetJ1.transform.position;
                    TargetMainD = 1;
                }
                else
                {
                    TargetPos = m_GoTargetJ2.transform.position;
                    TargetMainD = 2;
                }
            }
            else if (TargetMainD == 0 && !m_bMultijoueur)
            {
                TargetPos = m_GoTargetJ1.transform.position;
                TargetMainD = 1;
            }


            // The position is re-read every step from the chosen player, so the hand keeps
            // tracking a moving target.
            if (TargetMainD == 1)
            {
                TargetPos = m_GoTargetJ1.transform.position;
            }
            else if (TargetMainD == 2)
            {
                TargetPos = m_GoTargetJ2.transform.position;
            }

            // The hand cannot be damaged while it rises.
            if (m_TaperBossD == Taper.Monter)
            {
                m_GoTSkeleton[4].GetComponentInChildren<Hand>().CanTakeDamages = false;

                // Rises at 25 units per second until local height 5. The shadow is then placed
                // under the hand at alpha 50/255 as a telegraph.
                if (m_GoTSkeleton[NumMain].transform.localPosition.y < 5)
                {
                    m_GoTSkeleton[NumMain].transform.position = new Vector3(m_GoTSkeleton[NumMain].transform.position.x, m_GoTSkeleton[NumMain].transform.position.y + 25 * Time.deltaTime, m_GoTSkeleton[NumMain].transform.position.z);
                }
                else
                {
                    m_TaperBossD = Taper.Deplacement;
                    ShadowHandD.transform.position = new Vector3(m_GoTSkeleton[NumMain].transform.position.x, ShadowHandD.transform.position.y, m_GoTSkeleton[NumMain].transform.position.z);
                    Color shadowColor = ShadowHandD.GetComponent<Renderer>().material.color;
                    ShadowHandD.GetComponent<Renderer>().material.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, 50f / 255);
                    ShadowHandD.SetActive(true);
                }
            }
            else if (m_TaperBossD == Taper.Deplacement)
            {
                // The factor wraps each second. Since each step lerps from the current position,
                // the hand closes most of the gap quickly and then follows the player.
                LerpTimerD += Time.deltaTime;
                if (LerpTimerD > 1)
                {
                    LerpTimerD = 0;
                }
                // Only x and z move, so the hand hovers at its raised height while tracking.
                m_GoTSkeleton[NumMain].transform.position = new Vector3(Mathf.Lerp(m_GoTSkeleton[NumMain].transform.position.x, TargetPos.x, LerpTimerD), m_GoTSkeleton[NumMain].transform.position.y, Mathf.Lerp(m_GoTSkeleton[NumMain].transform.position.z, TargetPos.z, LerpTimerD));
                ShadowHandD.transform.position = new Vector3(m_GoTSkeleton[NumMain].transform.position.x - 0.338f, ShadowHandD.transform.position.y, m_GoTSkeleton[NumMain].transform.position.z - 0.313f);

                // In Etape1 the fall starts 5 seconds into bossTimerD; in Etape2 it starts when
                // TimerStateInvoc passes 10, after the 5-second summon window.
                if (bossTimerD > 5 || TimerStateInvoc > 10)
                {
                    m_TaperBossD = Taper.Descendre;
                }
            }
            else if (m_TaperBossD == Taper.Descendre)
            {
                // The hand deals damage throughout the fall, not just on landing.
                MainDroiteCanDeal = true;

                // Falls at 25 units per second to local height -0.4. From 5 that is 5.4 units,
                // about 0.22 s or 11 steps at 0.02, while the shadow darkens by 0.025 alpha per
                // step.
                if (m_GoTSkeleton[NumMain].transform.localPosition.y > -0.4f)
                {
                    m_GoTSkeleton[NumMain].transform.position = new Vector3(m_GoTSkeleton[NumMain].transform.position.x, m_GoTSkeleton[NumMain].transform.position.y - 25 * Time.deltaTime, m_GoTSkeleton[NumMain].transform.position.z);

                    Color shadowColor = ShadowHandD.GetComponent<Renderer>().material.color;
                    ShadowHandD.GetComponent<Renderer>().material.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, shadowColor.a + 0.025f);
                }
                else
                {
                    // On landing, shake is applied in one burst and the flag is cleared right
                    // after, so each landing can shake again; player two's camera shakes only in
                    // multiplayer.
                    if (!ControllerJ1.CameraShaking)
                    {
                        ControllerJ1.CameraShaking = true;

                        for (float i = 0; i < 0.7f; i += Time.deltaTime)
                        {
                            ControllerJ1.CameraShake(0.5f);
                        }
                    }
                    if (ControllerJ1.CameraShaking)
                    {
                        ControllerJ1.CameraShaking = false;
                    }

                    if (m_bMultijoueur)
                    {
                        if (!ControllerJ2.CameraShaking)
                        {
                            ControllerJ2.CameraShaking = true;

                            for (float i = 0; i < 0.7f; i += Time.deltaTime)
                            {
                                ControllerJ2.CameraShake(0.5f);
                            }
                        }
                        if (ControllerJ2.CameraShaking)
                        {
                            ControllerJ2.CameraShaking = false;
                        }
                    }




                    m_TaperBossD = Taper.Repos;
                }
            }
            else if (m_TaperBossD == Taper.Repos)
            {
                // First Repos step: impact effect at an offset from the shadow, shadow hidden,
                // damage off, and the hand becomes damageable until it rises again.
                if (!m_bFxHandD)
                {
                    GameObject fx = Instantiate(ParticuleFrapeMain);
                    fx.transform.position = new Vector3(ShadowHandD.transform.position.x + 1.63f, ShadowHandD.transform.position.y, ShadowHandD.transform.position.z - 0.58f);
                    ShadowHandD.SetActive(false);
                    MainDroiteCanDeal = false;
                    m_GoTSkeleton[4].GetComponentInChildren<Hand>().CanTakeDamages = true;
                    m_bFxHandD = true;
                }


                // Etape1: the slam restarts at 8 seconds of bossTimerD, leaving about 3 seconds on
                // the ground. Etape2: it restarts at 13 seconds of TimerStateInvoc, and the reset
                // to 0 starts a new summon window.
                if (bossTimerD > 8 || TimerStateInvoc > 13)
                {
                    m_fCurrentTimerBoss = 0;
                    bossTimerD = 0;
                    TimerStateInvoc = 0;
                    m_TaperBossD = Taper.Monter;
                    TargetMainD = 0;
                    m_GoTSkeleton[4].GetComponentInChildren<Hand>().CanTakeDamages = false;
                    m_bFxHandD = false;
                }
            }

            #endregion
        }

        #region MainG
        else if (NumMain == 5)
        {
            // Same target pick as hand 4 but stored in TargetMaing, so each hand may chase a
            // different player.
            if (TargetMaing == 0 && m_bMultijoueur)
            {
                int RandomTarget = Random.Range(1, 3);

                if (RandomTarget == 1)
                {
                    TargetPos = m_GoTargetJ1.transform.position;
                    TargetMaing = 1;
                }
                else
                {
                    TargetPos = m_GoTargetJ2.transform.position;
                    TargetMaing = 2;
                }
            }
            else if (TargetMaing == 0 && !m_bMultijoueur)
            {
                TargetPos = m_GoTargetJ1.transform.position;
                TargetMaing = 1;
            }


            if (TargetMaing == 1)
            {
                TargetPos = m_GoTargetJ1.transform.position;
            }
            else if (TargetMaing == 2)
            {
                TargetPos = m_GoTargetJ2.transform.position;
            }

            if (m_TaperBossG == Taper.Monter)
            {
                // Unlike hand 4, the damage immunity is set only while the hand is still below
                // height 5.
                if (m_GoTSkeleton[NumMain].transform.localPosition.y < 5)
                {
                    m_GoTSkeleton[5].GetComponentInChildren<Hand>().CanTakeDamages = false;
                    m_GoTSkeleton[NumMain].transform.position = new Vector3(m_GoTSkeleton[NumMain].transform.position.x, m_GoTSkeleton[NumMain].transform.position.y + 25 * Time.deltaTime, m_GoTSkeleton[NumMain].transform.position.z);
                }
                else
                {
                    m_TaperBossG = Taper.Deplacement;
                    ShadowHandG.transform.position = new Vector3(m_GoTSkeleton[NumMain].transform.position.x, ShadowHandG.transform.position.y, m_GoTSkeleton[NumMain].transform.position.z);
                    Color shadowColor = ShadowHandG.GetComponent<Renderer>().material.color;
                    ShadowHandG.GetComponent<Renderer>().material.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, 50f / 255);
                    ShadowHandG.SetActive(true);
                }
            }
            else if (m_TaperBossG == Taper.Deplacement)
            {
                LerpTimerG += Time.deltaTime;
                if (LerpTimerG > 1)
                {
                    LerpTimerG = 0;
                }
                m_GoTSkeleton[NumMain].transform.position = new Vector3(Mathf.Lerp(m_GoTSkeleton[NumMain].transform.position.x, TargetPos.x, LerpTimerG), m_GoTSkeleton[NumMain].transform.position.y, Mathf.Lerp(m_GoTSkeleton[NumMain].transform.position.z, TargetPos.z, LerpTimerG));
                // The shadow offset differs from hand 4's because each shadow is placed relative
                // to its own hand.
                ShadowHandG.transform.position = new Vector3(m_GoTSkeleton[NumMain].transform.position.x - 0.784f, ShadowHandG.transform.position.y, m_GoTSkeleton[NumMain].transform.position.z + 1.084f);

                if (bossTimerG > 5 || TimerStateInvoc > 10)
                {
                    m_TaperBossG = Taper.Descendre;
                }
            }
            else if (m_TaperBossG == Taper.Descendre)
            {
                MainGaucheCanDeal = true;

                if (m_GoTSkeleton[NumMain].transform.localPosition.y > -0.4f)
                {
                    m_GoTSkeleton[NumMain].transform.position = new Vector3(m_GoTSkeleton[NumMain].transform.position.x, m_GoTSkeleton[NumMain].transform.position.y - 25 * Time.deltaTime, m_GoTSkeleton[NumMain].transform.position.z);

                    Color shadowColor = ShadowHandG.GetComponent<Renderer>().material.color;
                    ShadowHandG.GetComponent<Renderer>().material.color = new Color(shadowColor.r, shadowColor.g, shadowColor.b, shadowColor.a + 0.025f);
                }
                else
                {
                    if (!ControllerJ1.CameraShaking)
                    {
                        ControllerJ1.CameraShaking = true;

                        for (float i = 0; i < 0.7f; i += Time.deltaTime)
                        {
                            ControllerJ1.CameraShake(0.5f);
                        }
                    }
                    if (ControllerJ1.CameraShaking)
                    {
                        ControllerJ1.CameraShaking = false;
                        
                    }

                    if (m_bMultijoueur)
                    {
                        if (!ControllerJ2.CameraShaking)
                        {
                            ControllerJ2.CameraShaking = true;

                            for (float i = 0; i < 0.7f; i += Time.deltaTime)
                            {
                                ControllerJ2.CameraShake(0.5f);
                            }
                        }
                        if (ControllerJ2.CameraShaking)
                        {
                            ControllerJ2.CameraShaking = false;
                        }
                    }
                    m_TaperBossG = Taper.Repos;
                }
            }
            else if (m_TaperBossG == Taper.Repos)
            {
                if (!m_bFxHandG)
                {
                    GameObject fx = Instantiate(ParticuleFrapeMain);
                    fx.transform.position = new Vector3(ShadowHandG.transform.position.x + 0.28f, ShadowHandG.transform.position.y, ShadowHandG.transform.position.z - 2.28f);
                    ShadowHandG.SetActive(false);
                    MainGaucheCanDeal = false;
                    m_GoTSkeleton[5].GetComponentInChildren<Hand>().CanTakeDamages = true;
                    m_bFxHandG = true;
                }

                // Resetting the stage clock to 2, not 0, keeps the Etape1 start condition for this
                // hand already satisfied.
                if (bossTimerG > 8 || TimerStateInvoc > 13)
                {
                    TimerStateInvoc = 0;
                    m_fCurrentTimerBoss = 2;
                    bossTimerG = 0;
                    m_TaperBossG = Taper.Monter;
                    TargetMaing = 0;
                    m_GoTSkeleton[5].GetComponentInChildren<Hand>().CanTakeDamages = false;
                    m_bFxHandG = false;
                }
            }
        }

        #endregion
    }


    /// <summary>
    /// Destroys the GameObject this component is on, which stops all of the phase logic above.
    /// </summary>
    public void DestructionBoss()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// One step of the Etape2 cycle on TimerStateInvoc: 0-5 s the hand rises and skeletons are
    /// topped up; after that FonctionTaper runs the slam, which falls past 10 s and resets
    /// everything past 13 s.
    /// </summary>
    void FonctionInvoc(int NumMain)
    {
        TimerStateInvoc += Time.deltaTime;

        if (TimerStateInvoc < 5)
        {
            AlreadyDoneMontee = false;

            TimerInvoc += Time.deltaTime;

            TimerPieux += Time.deltaTime;
            TimerBetPieux += Time.deltaTime;

            // Hides any shadow left from the previous slam once per cycle; the flag is cleared
            // again when TimerPieux passes 5.
            if (!AlreadyDonePieux)
            {
                ShadowHandD.SetActive(false);
                ShadowHandG.SetActive(false);
                AlreadyDonePieux = true;
            }

            // Same 25 units per second rise as in FonctionTaper, up to local height 5.
            if (m_GoTSkeleton[NumMain].transform.localPosition.y < 5)
            {
                m_GoTSkeleton[NumMain].transform.position = new Vector3(m_GoTSkeleton[NumMain].transform.position.x, m_GoTSkeleton[NumMain].transform.position.y + 25 * Time.deltaTime, m_GoTSkeleton[NumMain].transform.position.z);
            }
            else if (TimerPieux < 3)
            {
                if (TimerBetPieux > 0.5f)
                {

                    TimerBetPieux = 0;
                }
            }
            else if (TimerPieux > 5)
            {
                TimerPieux = 0;
                AlreadyDonePieux = false;
            }

            // Tops up once per second of TimerInvoc, so about four times in the 5-second window.
            if (TimerInvoc > 1)
            {
                // Spawns only the shortfall: with 10 wanted and 7 present, 3 spawn. If
                // SkeletonPresent is already at or above the target, the loop runs zero times.
                int NumToSpawn = m_iNumSkeletonSpawn - SkeletonPresent;
                for (int i = 0; i < NumToSpawn; i++)
                {
                    // Integer Random.Range gives offsets from -15 to 14 on x and z around the
                    // spawn point; the m_bInvocBoss flag marks each one as summoned by the boss.
                    GameObject go = Instantiate(SkeletonInvoc, m_GoSpawnSkeleton.transform.position + new Vector3(Random.Range(-15, 15), 0, Random.Range(-15, 15)), m_GoSpawnSkeleton.transform.rotation);
                    go.GetComponentInChildren<ColliderSkeleton>().m_bInvocBoss = true;
                    SkeletonPresent += 1;
                }
                TimerInvoc = 0;
            }
        }
        else
        {
            // Forces both hands to Monter once when the summon window closes, so the slam starts
            // from a clean rise.
            if (!AlreadyDoneMontee)
            {
                m_TaperBossD = Taper.Monter;
                m_TaperBossG = Taper.Monter;
                AlreadyDoneMontee = true;
            }
            FonctionTaper(NumMain);
        }
    }

    /// <summary>
    /// Side-head charges. Each head runs an 8-second cycle on its own timer: aim 0-3 s, dash 3-4 s,
    /// vulnerable from 4 s, reset at 8 s. NumTeteAlive 3 runs both heads, 2 runs whichever of heads
    /// 1 and 2 remains, and other counts do nothing.
    /// </summary>
    void FonctionCharge(int NumTeteAlive)
    {

        // With both side heads destroyed, the fight moves on to the middle head's laser.
        if (m_GoTSkeleton[1] == null && m_GoTSkeleton[2] == null)
        {

            m_EtapeBoss = Etape.Etape4;
            EtapeFinalBoss = EtapeFinal.Laser;
        }
        else if (NumTeteAlive == 3)
        {

            #region TeteChargeD
            // Both timers advance together, but head 2 began at -1, so its phases run one second
            // behind head 1's.
            TimerChargementTeteD += Time.deltaTime;
            TimerChargementTeteG += Time.deltaTime;

            // While aiming, the direction and a level LookAt (target raised or lowered to the
            // head's own height) are refreshed every step, and the charge effect spawns once.
            if (TimerChargementTeteD < 3)
            {
                if (TargetCraneD == 0 && m_bMultijoueur)
                {
                    int RandomTarget = Random.Range(1, 3);

                    if (RandomTarget == 1)
                    {
                        TargetPos = m_GoTargetJ1.transform.position;
                        m_GoTarget = m_GoTargetJ1;
                        TargetCraneD = 1;
                    }
                    else
                    {
                        TargetPos = m_GoTargetJ2.transform.position;
                        m_GoTarget = m_GoTargetJ2;
                        TargetCraneD = 2;
                    }
                }
                else if (TargetCraneD == 0 && !m_bMultijoueur)
                {
                    TargetPos = m_GoTargetJ1.transform.position;
                    m_GoTarget = m_GoTargetJ1;
                    TargetCraneD = 1;
                }


                if (TargetCraneD == 1)
                {
                    TargetPos = m_GoTargetJ1.transform.position;
                    m_GoTarget = m_GoTargetJ1;
                }
                else if (TargetCraneD == 2)
                {
                    TargetPos = m_GoTargetJ2.transform.position;
                    m_GoTarget = m_GoTargetJ2;
                }

                if (m_bPresChargeD == false)
                {
                    GameObject fx = Instantiate(ParticuleCharge);
                    fx.transform.position = m_GoTSkeleton[1].transform.position;
                    m_bPresChargeD = true;
                }

                // The direction keeps its vertical part, while the LookAt ignores height; the dash
                // uses this vector as it stands at the 3-second mark.
                DirPos1 = (TargetPos - m_GoTSkeleton[1].transform.position).normalized;
                Vector3 lookTarget = new Vector3(m_GoTarget.transform.position.x, m_GoTSkeleton[1].transform.position.y, m_GoTarget.transform.position.z);
                m_GoTSkeleton[1].transform.LookAt(lookTarget);
            }
            else if (TimerChargementTeteD >= 3 && TimerChargementTeteD < 4)
            {
                // The dash runs at 25 units per second, up to 25 units in its one second, but only
                // while within 21.5 units of Center.
                if (Vector3.Distance(Center.transform.position, m_GoTSkeleton[1].transform.position) < 21.5f)
                {
                    RightHeadCanDeal = true;
                    m_GoTSkeleton[1].transform.position += DirPos1 * Time.deltaTime * 25;
                }
                else
                {
                    // On leaving the radius, the head steps back one step and its timer jumps to
                    // 4, ending the dash early and starting the vulnerable window.
                    m_GoTSkeleton[1].transform.position += -DirPos1 * Time.deltaTime * 25;
                    TimerChargementTeteD = 4;
                }
            }
            else if (TimerChargementTeteD >= 4 && TimerChargementTeteD <= 5)
            {
                // From 4 s the head stops dealing damage and can be hit; it stays damageable until
                // the 8-second reset turns it off.
                RightHeadCanDeal = false;
                m_GoTSkeleton[1].GetComponentInChildren<Head>().CanTakeDamages = true;
            }

            // End of cycle: the timer goes to 0, not -1, so from the second cycle on the heads no
            // longer keep the one-second offset in this branch.
            if (TimerChargementTeteD >= 8)
            {
                ChoixCharge = false;
                m_GoTSkeleton[1].GetComponentInChildren<Head>().CanTakeDamages = false;
                TimerChargementTeteD = 0;
                TargetCraneD = 0;
                m_bPresChargeD = false;
            }

            #endregion


            #region TeteChargeG
            // Same cycle for head 2. It writes TargetPos and m_GoTarget after head 1's block, and
            // each block reads only values it has just written.
            if (TimerChargementTeteG < 3)
            {
                if (TargetCraneG == 0 && m_bMultijoueur)
                {
                    int RandomTarget = Random.Range(1, 3);

                    if (RandomTarget == 1)
                    {
                        TargetPos = m_GoTargetJ1.transform.position;
                        m_GoTarget = m_GoTargetJ1;
                        TargetCraneG = 1;
                    }
                    else
                    {
                        TargetPos = m_GoTargetJ2.transform.position;
                        m_GoTarget = m_GoTargetJ2;
                        TargetCraneG = 2;
                    }
                }
                else if (TargetCraneG == 0 && !m_bMultijoueur)
                {
                    TargetPos = m_GoTargetJ1.transform.position;
                    m_GoTarget = m_GoTargetJ1;
                    TargetCraneG = 1;
                }


                if (TargetCraneG == 1)
                {
                    TargetPos = m_GoTargetJ1.transform.position;
                    m_GoTarget = m_GoTargetJ1;
                }
                else if (TargetCraneG == 2)
                {
                    TargetPos = m_GoTargetJ2.transform.position;
                    m_GoTarget = m_GoTargetJ2;
                }

                if (m_bPresChargeG == false)
                {
                    GameObject fx = Instantiate(ParticuleCharge);
                    fx.transform.position = m_GoTSkeleton[2].transform.position;
                    m_bPresChargeG = true;
                }

                DirPos2 = (TargetPos - m_GoTSkeleton[2].transform.position).normalized;
                Vector3 lookTarget = new Vector3(m_GoTarget.transform.position.x, m_GoTSkeleton[2].transform.position.y, m_GoTarget.transform.position.z);
                m_GoTSkeleton[2].transform.LookAt(lookTarget);
            }
            else if (TimerChargementTeteG >= 3 && TimerChargementTeteG <= 4)
            {
                // Same radius check as head 1, with its own dealing flag and direction.
                if (Vector3.Distance(Center.transform.position, m_GoTSkeleton[2].transform.position) < 21.5f)
                {
                    LeftHeadCanDeal = true;
                    m_GoTSkeleton[2].transform.position += DirPos2 * Time.deltaTime * 25;
                }
                else
                {
                    m_GoTSkeleton[2].transform.position += -DirPos2 * Time.deltaTime * 25;
                    TimerChargementTeteG = 4;
                }
            }
            else if (TimerChargementTeteG >= 4 && TimerChargementTeteG <= 5)
            {
                LeftHeadCanDeal = false;
                m_GoTSkeleton[2].GetComponentInChildren<Head>().CanTakeDamages = true;
            }
            if (TimerChargementTeteG >= 8)
            {
                ChoixCharge = false;
                m_GoTSkeleton[2].GetComponentInChildren<Head>().CanTakeDamages = false;
                TimerChargementTeteG = 0;
                TargetCraneG = 0;
                m_bPresChargeG = false;
            }


            #endregion
        }
        else if (NumTeteAlive == 2)
        {
            // With one side head left, head 1 is preferred if it still exists; only the remaining
            // head's timer advances.
            if (m_GoTSkeleton[1] != null)
            {
                TimerChargementTeteD += Time.deltaTime;

                if (TimerChargementTeteD < 3)
                {
                    if (TargetCraneD == 0 && m_bMultijoueur)
                    {
                        int RandomTarget = Random.Range(1, 3);

                        if (RandomTarget == 1)
                        {
                            TargetPos = m_GoTargetJ1.transform.position;
                            m_GoTarget = m_GoTargetJ1;
                            TargetCraneD = 1;
                        }
                        else
                        {
                            TargetPos = m_GoTargetJ2.transform.position;
                            m_GoTarget = m_GoTargetJ2;
                            TargetCraneD = 2;
                        }
                    }
                    else if (TargetCraneD == 0 && !m_bMultijoueur)
                    {
                        TargetPos = m_GoTargetJ1.transform.position;
                        m_GoTarget = m_GoTargetJ1;
                        TargetCraneD = 1;
                    }

                    if (TargetCraneD == 1)
                    {
                        TargetPos = m_GoTargetJ1.transform.position;
                        m_GoTarget = m_GoTargetJ1;
                    }
                    else if (TargetCraneD == 2)
                    {
                        TargetPos = m_GoTargetJ2.transform.position;
                        m_GoTarget = m_GoTargetJ2;
                    }

                    if (m_bPresChargeD == false)
                    {
                        GameObject fx = Instantiate(ParticuleCharge);
                        fx.transform.position = m_GoTSkeleton[1].transform.position;
                        m_bPresChargeD = true;
                    }

                    DirPos1 = (TargetPos - m_GoTSkeleton[1].transform.position).normalized;
                    Vector3 lookTarget = new Vector3(m_GoTarget.transform.position.x, m_GoTSkeleton[1].transform.position.y, m_GoTarget.transform.position.z);
                    m_GoTSkeleton[1].transform.LookAt(lookTarget);
                }
                else if (TimerChargementTeteD >= 3 && TimerChargementTeteD < 4)
                {
                    if (Vector3.Distance(Center.transform.position, m_GoTSkeleton[1].transform.position) < 21.5f)
                    {
                        RightHeadCanDeal = true;
                        m_GoTSkeleton[1].transform.position += DirPos1 * Time.deltaTime * 25;
                    }
                    else
                    {
                        m_GoTSkeleton[1].transform.position += -DirPos1 * Time.deltaTime * 25;
                        TimerChargementTeteD = 4;
                    }
                }
                else if (TimerChargementTeteD >= 4 && TimerChargementTeteD < 5)
                {
                    RightHeadCanDeal = false;
                    m_GoTSkeleton[1].GetComponentInChildren<Head>().CanTakeDamages = true;
                }

                if (TimerChargementTeteD >= 8)
                {
                    ChoixCharge = false;
                    m_GoTSkeleton[1].GetComponentInChildren<Head>().CanTakeDamages = false;
                    TimerChargementTeteD = 0;
                    TargetCraneD = 0;
                    m_bPresChargeD = false;
                }
            }
            else if (m_GoTSkeleton[2] != null)
            {
                // Head 2's timer resumes from wherever it stopped, so its first cycle here may
                // start mid-phase.
                TimerChargementTeteG += Time.deltaTime;
                if (TimerChargementTeteG < 3)
                {
                    if (TargetCraneG == 0 && m_bMultijoueur)
                    {
                        int RandomTarget = Random.Range(1, 3);

                        if (RandomTarget == 1)
                        {
                            TargetPos = m_GoTargetJ1.transform.position;
                            m_GoTarget = m_GoTargetJ1;
                            TargetCraneG = 1;
                        }
                        else
                        {
                            TargetPos = m_GoTargetJ2.transform.position;
                            m_GoTarget = m_GoTargetJ2;
                            TargetCraneG = 2;
                        }
                    }
                    else if (TargetCraneG == 0 && !m_bMultijoueur)
                    {
                        TargetPos = m_GoTargetJ1.transform.position;
                        m_GoTarget = m_GoTargetJ1;
                        TargetCraneG = 1;
                    }                    

                    if (TargetCraneG == 1)
                    {
                        TargetPos = m_GoTargetJ1.transform.position;
                        m_GoTarget = m_GoTargetJ1;
                        
                    }
                    else if (TargetCraneG == 2)
                    {
                        TargetPos = m_GoTargetJ2.transform.position;
                        m_GoTarget = m_GoTargetJ2;
                    }

                    if (m_bPresChargeG == false)
                    {
                        GameObject fx = Instantiate(ParticuleCharge);
                        fx.transform.position = m_GoTSkeleton[2].transform.position;
                        m_bPresChargeG = true;
                    }


                    DirPos2 = (TargetPos - m_GoTSkeleton[2].transform.position).normalized;
                    Vector3 lookTarget = new Vector3(m_GoTarget.transform.position.x, m_GoTSkeleton[2].transform.position.y, m_GoTarget.transform.position.z);
                    m_GoTSkeleton[2].transform.LookAt(lookTarget);
                }
                else if (TimerChargementTeteG >= 3 && TimerChargementTeteG < 4)
                {
                    if (Vector3.Distance(Center.transform.position, m_GoTSkeleton[2].transform.position) < 21.5f)
                    {
                        LeftHeadCanDeal = true;
                        m_GoTSkeleton[2].transform.position += DirPos2 * Time.deltaTime * 25;
                    }
                    else
                    {
                        m_GoTSkeleton[2].transform.position += -DirPos2 * Time.deltaTime * 25;
                        TimerChargementTeteG = 4;
                    }
                }
                else if (TimerChargementTeteG >= 4 && TimerChargementTeteG < 5)
                {
                    LeftHeadCanDeal = false;
                    m_GoTSkeleton[2].GetComponentInChildren<Head>().CanTakeDamages = true;
                }
                if (TimerChargementTeteG >= 8)
                {
                    ChoixCharge = false;
                    m_GoTSkeleton[2].GetComponentInChildren<Head>().CanTakeDamages = false;
                    TimerChargementTeteG = 0;
                    TargetCraneG = 0;
                    m_bPresChargeG = false;
                }
            }
        }
    }

    /// <summary>
    /// Middle-head charge used in Etape4 after each laser sweep. It uses the same 3-second aim,
    /// 1-second dash and vulnerable window as the side heads, then at 8 seconds hands control back
    /// to the laser.
    /// </summary>
    void FonctionChargeM()
    {
        // Once the middle head is destroyed this does nothing and the boss stays in the Charge
        // sub-state.
        if (m_GoTSkeleton[0] != null)
        {
            if (TargetCraneM == 0 && m_bMultijoueur)
            {
                int RandomTarget = Random.Range(1, 3);

                if (RandomTarget == 1)
                {
                    TargetPos = m_GoTargetJ1.transform.position;
                    m_GoTarget = m_GoTargetJ1;
                    TargetCraneM = 1;
                }
                else
                {
                    TargetPos = m_GoTargetJ2.transform.position;
                    m_GoTarget = m_GoTargetJ2;
                    TargetCraneM = 2;
                }
            }
            else if (TargetCraneM == 0 && !m_bMultijoueur)
            {
                TargetPos = m_GoTargetJ1.transform.position;
                m_GoTarget = m_GoTargetJ1;
                TargetCraneM = 1;
            }

            if (TargetCraneM == 1)
            {
                TargetPos = m_GoTargetJ1.transform.position;
                m_GoTarget = m_GoTargetJ1;
            }
            else if (TargetCraneM == 2)
            {
                TargetPos = m_GoTargetJ2.transform.position;
                m_GoTarget = m_GoTargetJ2;
            }

            // The target is chosen before the timer advances, so the pick happens on the first
            // step of each cycle.
            TimerChargementTeteM += Time.deltaTime;
            if (TimerChargementTeteM < 3)
            {
                if (m_bPresChargeM == false)
                {
                    GameObject fx = Instantiate(ParticuleCharge);
                    fx.transform.position = m_GoTSkeleton[0].transform.position;
                    m_bPresChargeM = true;
                }

                DirPos1 = (TargetPos - m_GoTSkeleton[0].transform.position).normalized;
                Vector3 lookTarget = new Vector3(m_GoTarget.transform.position.x, m_GoTSkeleton[0].transform.position.y, m_GoTarget.transform.position.z);
                m_GoTSkeleton[0].transform.LookAt(lookTarget);
            }
            else if (TimerChargementTeteM >= 3 && TimerChargementTeteM <= 4)
            {
                // The middle head borrows DirPos1; that is not a conflict here, since this runs
                // only after the side heads are gone.
                if (Vector3.Distance(Center.transform.position, m_GoTSkeleton[0].transform.position) < 21.5f)
                {
                    MidleHeadCanDeal = true;
                    m_GoTSkeleton[0].transform.position += DirPos1 * Time.deltaTime * 25;
                }
                else
                {
                    // Unlike the side heads, the middle head does not step back when it leaves the
                    // radius; it just stops where it is.
                    TimerChargementTeteM = 4;
                }
            }
            else if (TimerChargementTeteM >= 4 && TimerChargementTeteM < 5)
            {
                MidleHeadCanDeal = false;
                m_GoTSkeleton[0].GetComponentInChildren<Head>().CanTakeDamages = true;
            }
            // HasToLerp2 makes Etape4 glide the head back to PosTeteM before the next sweep.
            if (TimerChargementTeteM >= 8)
            {
                m_GoTSkeleton[0].GetComponentInChildren<Head>().CanTakeDamages = false;
                HasToLerp2 = true;
                TimerChargementTeteM = 0;
                EtapeFinalBoss = EtapeFinal.Laser;
                ChoixCharge = false;
                TargetCraneM = 0;
                m_bPresChargeM = false;
            }
        }
    }

    /// <summary>
    /// Laser sweep on TimerChargementLaser: 0-2 s the head turns to sweep point 0, 2-6 s the beam
    /// is on through points 0, 1, 2, 3, 0, 6-6.5 s the beam is off and smoke spawns, then at 8.25 s
    /// it resets and switches to Charge.
    /// </summary>
    void FonctionLaser()
    {
        // Spawns the charge particles on both emitters on the first step of each sweep only, since
        // the timer is exactly 0 only after Start or the reset below.
        if (TimerChargementLaser == 0)
        {
            GameObject Particule1 = Instantiate(m_GoParticuleLaser, laserG.transform.position, laserG.transform.rotation);
            GameObject Particule2 = Instantiate(m_GoParticuleLaser, laserD.transform.position, laserD.transform.rotation);

            Particule1.transform.parent = laserG.transform;
            Particule2.transform.parent = laserD.transform;
        }

        // Both counters advance and reset together, so LerpTeteLaser minus a segment's start runs
        // 0 to 1 within each one-second segment.
        TimerChargementLaser += Time.deltaTime;
        LerpTeteLaser += Time.deltaTime;

        // The head turns from its current forward toward point 0 over two seconds: factor
        // LerpTeteLaser/2 reaches 1 at 2 s.
        if (TimerChargementLaser <= 2)
        {
            m_GoTSkeleton[0].transform.GetComponentInChildren<Transform>().LookAt(Vector3.Lerp(m_GoTSkeleton[0].transform.GetComponentInChildren<Transform>().position + TeteMInitialForward, PosRotLaser[0].position, (LerpTeteLaser / 2)));
            Laser.SetActive(false);
        }
        else if (TimerChargementLaser > 2 && TimerChargementLaser <= 3)
        {
            // Beam on for the four one-second legs. At 3.5 s, for example, the next branch uses
            // 3.5 - 3 = 0.5, so the aim is halfway between points 1 and 2.
            Laser.SetActive(true);
            m_GoTSkeleton[0].transform.GetComponentInChildren<Transform>().LookAt(Vector3.Lerp(PosRotLaser[0].position, PosRotLaser[1].position, LerpTeteLaser - 2));
        }
        else if (TimerChargementLaser > 3 && TimerChargementLaser <= 4)
        {
            m_GoTSkeleton[0].transform.GetComponentInChildren<Transform>().LookAt(Vector3.Lerp(PosRotLaser[1].position, PosRotLaser[2].position, LerpTeteLaser - 3));
        }
        else if (TimerChargementLaser > 4 && TimerChargementLaser <= 5)
        {
            m_GoTSkeleton[0].transform.GetComponentInChildren<Transform>().LookAt(Vector3.Lerp(PosRotLaser[2].position, PosRotLaser[3].position, LerpTeteLaser - 4));
        }
        else if (TimerChargementLaser > 5 && TimerChargementLaser <= 6)
        {

            m_GoTSkeleton[0].transform.GetComponentInChildren<Transform>().LookAt(Vector3.Lerp(PosRotLaser[3].position, PosRotLaser[0].position, LerpTeteLaser - 5));
        }
        else if (TimerChargementLaser > 6 && TimerChargementLaser <= 6.5f)
        {
            
            // Between 6.5 and 8.25 s no branch matches, so the head rests with the beam off.
            Laser.SetActive(false);


            // Smoke is parented to each emitter at local z 1.5, once per sweep.
            if (!m_bFumeLazer)
            {
                GameObject Fume1 = Instantiate(m_GoFume, laserG.transform);
                GameObject Fume2 = Instantiate(m_GoFume, laserD.transform);
                Fume1.transform.localPosition = new Vector3(0, 0, 1.5f);
                Fume2.transform.localPosition = new Vector3(0, 0, 1.5f);
                m_bFumeLazer = true;
            }
        }
        else if (TimerChargementLaser > 8.25f)
        {
            // Clears the sweep state so the next Laser phase starts from 0 and respawns its
            // particles.
            m_bFumeLazer = false;
            TimerChargementLaser = 0;
            LerpTeteLaser = 0;
            EtapeFinalBoss = EtapeFinal.Charge;
        }
    }

}
