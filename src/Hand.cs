/*
 * Drives one hand of a multi-stage boss: its health, health bar, hit flash, and the damage it
 * takes and deals. Players hurt it through OnTriggerEnter only while CanTakeDamages is true, which
 * the stun particles mirror. TakeDamages lowers health and, at zero, moves the GestionBoss on the
 * grandparent one stage on before destroying the hand's parent. FixedUpdate uses a dirty flag set
 * by TakeDamages to redraw the bar, and clears the red tint after DelayHit; the hand also hurts
 * players on contact while its side's GestionBoss flag allows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hand : MonoBehaviour {

    public float MaxHealth;
    public float CurrentHealth;
    /// <summary>
    /// Chooses which side flag, MainDroiteCanDeal or MainGaucheCanDeal, lets this hand hurt
    /// players.
    /// </summary>
    [SerializeField] bool isMainDroite;

    /// <summary>
    /// The grandparent of this object, read for its GestionBoss stage.
    /// </summary>
    GameObject Boss;

    bool AlreadyDone;
    public bool CanTakeDamages;
    

    [SerializeField]GameObject ShadowHand;

    [SerializeField]GameObject ParticuleMort, m_ParticuleStun;

    [SerializeField] Image m_imgLife;
    [SerializeField] GameObject m_goLife;

    /// <summary>
    /// Dirty flag: TakeDamages sets it, FixedUpdate redraws the bar once and clears it; it starts
    /// true so the bar is drawn on the first step.
    /// </summary>
    bool m_bModificationViePlayer;

    /// <summary>
    /// Seconds the red tint lasts after a hit, measured by curentHit.
    /// </summary>
    [SerializeField] float DelayHit;
    float curentHit;
    Color colorred, colorwhite;

    [SerializeField]GameObject SoundHit;

    /// <summary>
    /// Limits each hand to a single stage advance even if TakeDamages runs again before the destroy
    /// completes.
    /// </summary>
    bool mort;



    // Use this for initialization
    void Start () {
        CurrentHealth = MaxHealth;
        Boss = transform.parent.parent.gameObject;
        AlreadyDone = false;
        CanTakeDamages = false;
        m_bModificationViePlayer = true;
        m_goLife.SetActive(false);
        // Starting high means the tint check already treats the last hit as long past, as long as
        // DelayHit is under 10.
        curentHit = 10;
        colorred = Color.red;
        colorwhite = Color.white;
        mort = false;
    }
	
	void FixedUpdate () {
        curentHit += Time.deltaTime;

        // Stun particles follow CanTakeDamages; SetActive is called only on a mismatch, not every
        // step.
        if (m_ParticuleStun.activeInHierarchy && !CanTakeDamages)
        {
            m_ParticuleStun.SetActive(false);
        }
        else if (!m_ParticuleStun.activeInHierarchy && CanTakeDamages)
        {
            m_ParticuleStun.SetActive(true);
        }

        // The bar appears once the boss is active and in its first two stages; TakeDamages hides
        // it again on death.
        if (GestionBoss.m_bBossActif && !m_goLife.activeInHierarchy)
        {
            if (Boss.GetComponent<GestionBoss>().m_EtapeBoss == GestionBoss.Etape.Etape1 || Boss.GetComponent<GestionBoss>().m_EtapeBoss == GestionBoss.Etape.Etape2)
            {
                m_goLife.SetActive(true);
            }
        }
        if (m_bModificationViePlayer)
        {
            // The colour runs green to yellow to red with the health ratio while keeping the
            // current blue: at 0.75 it is (0.5, 1), at 0.5 (1, 1), at 0.25 (1, 0.5).
            m_imgLife.fillAmount = CurrentHealth / MaxHealth;

            if (m_imgLife.fillAmount > 0.5)
            {
                m_imgLife.color = new Color((1 - m_imgLife.fillAmount) * 2, 1, m_imgLife.color.b, 1);
            }
            else
            {
                m_imgLife.color = new Color(1, (m_imgLife.fillAmount * 2), m_imgLife.color.b, 1);
            }
            m_bModificationViePlayer = false;
        }

        // Renderer.material gives this renderer its own material instance, so the red tint and its
        // reset affect only this hand.
        if (gameObject.GetComponent<Renderer>().material.color != colorwhite && curentHit > DelayHit)
        {
            gameObject.GetComponent<Renderer>().material.color = colorwhite;
        }
    }

    public void TakeDamages(float _damages)
    {
        m_bModificationViePlayer = true;
        // No lower bound and no immunity window: every hit subtracts in full, and overkill leaves
        // health negative.
        CurrentHealth -= _damages;
        gameObject.GetComponent<Renderer>().material.color = colorred;
        Instantiate(SoundHit);
        curentHit = 0;
        
        if (CurrentHealth <= 0)
        {
            // The Etape2 test runs first, so a hand killed in Etape1 advances the boss just one
            // stage; mort keeps a repeated call from advancing it again.
            if(Boss.GetComponent<GestionBoss>().m_EtapeBoss == GestionBoss.Etape.Etape2 && !mort)
            {
                Boss.GetComponent<GestionBoss>().m_EtapeBoss = GestionBoss.Etape.Etape3;
                mort = true;
            }
            if(Boss.GetComponent<GestionBoss>().m_EtapeBoss == GestionBoss.Etape.Etape1 && !mort)
            {
                Boss.GetComponent<GestionBoss>().m_EtapeBoss = GestionBoss.Etape.Etape2;
                mort = true;
            }

            m_goLife.SetActive(false);
            ShadowHand.SetActive(false);
            GameObject ParticulesMorts = Instantiate(ParticuleMort);
            ParticulesMorts.transform.position = transform.parent.position;
            // Destroys the parent, and this hand with it, at the end of the frame.
            Destroy(gameObject.transform.parent.gameObject);
        }
    }

    private void OnTriggerEnter(Collider Other)
    {
        // Contact damage to players: a collider tagged TrapsActivator or TrapsActivator2 under a
        // player controller costs that player 50 HP while this side's flag is on. This runs
        // independently of the CanTakeDamages part below.
        if(isMainDroite && GestionBoss.MainDroiteCanDeal)
        {
            if ((Other.gameObject.tag == "TrapsActivator" || Other.gameObject.tag == "TrapsActivator2"))
            {
                if(Other.GetComponentInParent<ControllerJ1>() != null)
                {
                    Other.GetComponentInParent<ControllerJ1>().Decrease_HP(50f);
                }
                else if (Other.GetComponentInParent<ControllerJ2>() != null)
                {
                    Other.GetComponentInParent<ControllerJ2>().Decrease_HP(50f);
                }
            }
        }

        else if (!isMainDroite && GestionBoss.MainGaucheCanDeal)
        {

            if ((Other.tag == "TrapsActivator" || Other.tag == "TrapsActivator2"))
            {
                if (Other.GetComponentInParent<ControllerJ1>() != null)
                {
                    Other.GetComponentInParent<ControllerJ1>().Decrease_HP(50f);
                }
                else if (Other.GetComponentInParent<ControllerJ2>() != null)
                {
                    Other.GetComponentInParent<ControllerJ2>().Decrease_HP(50f);
                }
            }
        }



        if (CanTakeDamages)
        {
            // Helice and Pieux pass this test but have no branch below, so they do the hand no
            // damage.
            if (Other.gameObject.tag == "Sword" || Other.gameObject.tag == "Helice" || Other.gameObject.tag == "Carreau" || Other.gameObject.tag == "Pieux")
            {
                // Unlike skeletons there is no immunity window here: each trigger entry by a sword
                // deals AttaqueCac times 15.
                if (Other.gameObject.tag == "Sword")
                {
                    if (Other.gameObject.GetComponentInParent<ControllerJ1>() != null)
                    {
                        if (!ControllerJ1.CameraShaking)
                        {
                            ControllerJ1.CameraShaking = true;
                            for (float Timer = 0; Timer < 0.1f; Timer += Time.deltaTime)
                            {
                                ControllerJ1.CameraShake(0.2f);
                            }
                        }
                        if (ControllerJ1.CameraShaking)
                        {
                            ControllerJ1.CameraShaking = false;
                        }
                        TakeDamages(PlayerManager.Player1.AttaqueCac*15f);//on déduit les dégâts de mélée reçus à la vitalité de l'ennemi
                    }
                    else if (Other.gameObject.GetComponentInParent<ControllerJ2>() != null)
                    {
                        if (!ControllerJ2.CameraShaking)
                        {
                            ControllerJ2.CameraShaking = true;
                            for (float Timer = 0; Timer < 0.1f; Timer += Time.deltaTime)
                            {
                                ControllerJ2.CameraShake(0.2f);
                            }
                        }
                        if (ControllerJ2.CameraShaking)
                        {
                            ControllerJ2.CameraShaking = false;
                        }
                        TakeDamages(PlayerManager.Player2.AttaqueCac * 15f);
                    }
                }

                if (Other.gameObject.tag == "Carreau")
                {
                    // Bolts from either player deal AttaqueDistance times 10, e.g. AttaqueDistance
                    // 3 removes 30 health, and their shakes ignore the shared cooldown that
                    // skeletons use.
                    if (Other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 1)
                    {
                        if (!ControllerJ1.CameraShaking)
                        {
                            ControllerJ1.CameraShaking = true;
                            for (float Timer = 0; Timer < 0.1f; Timer += Time.deltaTime)
                            {
                                ControllerJ1.CameraShake(0.2f);
                            }
                        }
                        if (ControllerJ1.CameraShaking)
                        {
                            ControllerJ1.CameraShaking = false;
                        }
                            TakeDamages(PlayerManager.Player1.AttaqueDistance * 10f);//on déduit les dégâts de distance reçus à la vitalité de l'ennemi
                    }
                    else if(Other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 2)
                    {
                        if (!ControllerJ2.CameraShaking)
                        {
                            ControllerJ2.CameraShaking = true;
                            for (float Timer = 0; Timer < 0.1f; Timer += Time.deltaTime)
                            {
                                ControllerJ2.CameraShake(0.2f);
                            }
                        }
                        if (ControllerJ2.CameraShaking)
                        {
                            ControllerJ2.CameraShaking = false;
                        }
                        TakeDamages(PlayerManager.Player2.AttaqueDistance * 10f);//on déduit les dégâts de distance reçus à la vitalité de l'ennemi

                    }
                }

            }
        }
    }


}
