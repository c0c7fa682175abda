/*
 * Runs one head of a multi-head boss: it keeps that head's health and health bar, hurts players
 * who touch it while the matching GestionBoss flag allows, and takes damage from sword and Carreau
 * hits. Health only drops while the boss stage read from the grandparent's GestionBoss is Etape3
 * or Etape4. In Etape3 a non-center head at zero health lowers the shared nbHeadAlive count and
 * destroys its parent. In Etape4 the center head at zero health sets the stage to Death. From then
 * on its FixedUpdate runs FonctionDaedBoss, a timed sequence that ends in victory and destroys the
 * boss.
 */
using UnityEngine;
using UnityEngine.UI;

public class Head : MonoBehaviour {

    /// <summary>
    /// Divisor for the bar fill (CurrentHealth / MaxHealth), so keep it above zero.
    /// </summary>
    public float MaxHealth;
    public float CurrentHealth;

    /// <summary>
    /// The center head's bar appears in Etape4 and its death ends the boss; the other heads use
    /// Etape3.
    /// </summary>
    [SerializeField]
    bool isCenterHead;

    /// <summary>
    /// Only read when isCenterHead is false; it picks RightHeadCanDeal or LeftHeadCanDeal as the
    /// contact-damage gate.
    /// </summary>
    [SerializeField]
    bool isRightHead;

    GameObject Boss;
    /// <summary>
    /// Static, so all heads share it; every head's Start sets it back to 3, and each side head
    /// killed in Etape3 lowers it by one.
    /// </summary>
    public static int nbHeadAlive;

    /// <summary>
    /// Gates sword and Carreau damage and is mirrored onto the stun particle each step; nothing in
    /// this class sets it to true.
    /// </summary>
    public bool CanTakeDamages = false;
    [SerializeField]
    GameObject m_ParticuleStun = null;

    [SerializeField]
    Image m_imgLife = null;
    [SerializeField]
    GameObject m_goLife = null;
    /// <summary>
    /// Dirty flag, set in Start and on each hit, so the bar fill and color are recomputed once on
    /// the next FixedUpdate.
    /// </summary>
    bool m_bModificationViePlayer;

    /// <summary>
    /// Seconds the red hit tint stays; curentHit counts the time since the last hit.
    /// </summary>
    [SerializeField]
    float DelayHit;
    float curentHit;

    Color colorred;
    Color colorwhite;

    /// <summary>
    /// Once true, FixedUpdate skips all normal updates and OnTriggerEnter ignores every contact.
    /// </summary>
    bool m_bBossDeath = false;
    float TimerDead = 0;

    [SerializeField]
    GameObject ParticuleDead = null;

    [SerializeField]
    GameObject ExplosionBoss = null;

    [SerializeField]
    GameObject SoundHit = null;
    /// <summary>
    /// Latches so the death particles and the explosion are each spawned only once during
    /// FonctionDaedBoss.
    /// </summary>
    bool m_bInstantiaParticule;
    bool m_binstantiaExplosion;

    void Start()
    {
        CurrentHealth = MaxHealth;
        // Needs the head to sit two levels below the object that carries GestionBoss.
        Boss = transform.parent.parent.gameObject;
        nbHeadAlive = 3;
        CanTakeDamages = false;
        m_bModificationViePlayer = true;
        // The bar stays hidden until this head's stage is reached.
        m_goLife.SetActive(false);
        // Starting above DelayHit (when DelayHit is below 10) lets the white reset apply right
        // away.
        curentHit = 10f;
        colorred = Color.red;
        colorwhite = Color.white;
    }

    void FixedUpdate () {
        if(!m_bBossDeath)
        {
            curentHit += Time.deltaTime;
            // The particle only toggles when it differs from CanTakeDamages, so it shows exactly
            // while the head is vulnerable.
            if (m_ParticuleStun.activeInHierarchy && CanTakeDamages == false)
            {
                m_ParticuleStun.SetActive(false);
            }
            else if (!m_ParticuleStun.activeInHierarchy && CanTakeDamages)
            {
                m_ParticuleStun.SetActive(true);
            }

            // Side heads show their bar in Etape3 and the center head in Etape4, only while the
            // boss is active; TakeDamages hides it again on death.
            if (GestionBoss.m_bBossActif && !m_goLife.activeInHierarchy && Boss.GetComponent<GestionBoss>().m_EtapeBoss == GestionBoss.Etape.Etape3 && isCenterHead == false)
            {
                m_goLife.SetActive(true);
            }
            else if(GestionBoss.m_bBossActif && !m_goLife.activeInHierarchy && Boss.GetComponent<GestionBoss>().m_EtapeBoss == GestionBoss.Etape.Etape4 && isCenterHead)
            {
                m_goLife.SetActive(true);
            }

            if (m_bModificationViePlayer)
            {
                // Color goes from green to yellow to red. At fill 0.75, red = 1 - 0.25*2 = 0.5 and
                // green = 1; at fill 0.25, red = 1 and green = 0.5. Blue is kept.
                m_imgLife.fillAmount = CurrentHealth / MaxHealth;
                if (m_imgLife.fillAmount > 0.5)
                {
                    m_imgLife.color = new Color(1 - (m_imgLife.fillAmount - 0.5f) * 2, 1, m_imgLife.color.b, 1f);
                }
                else
                {
                    m_imgLife.color = new Color(1, m_imgLife.fillAmount * 2, m_imgLife.color.b, 1);
                }
                m_bModificationViePlayer = false;
            }
            // Restores white once more than DelayHit seconds have passed since the last hit.
            if (gameObject.GetComponent<Renderer>().material.color != colorwhite && curentHit > DelayHit)
            {
                gameObject.GetComponent<Renderer>().material.color = colorwhite;
            }
        }
        else if(m_bBossDeath)
        {
            // Only the center head runs the death sequence; the other heads wait to be destroyed
            // with the boss.
            if (isCenterHead)
            {
                FonctionDaedBoss();
            }
        }
    }

    /// <summary>
    /// Every call flashes the head red, resets the hit timer and spawns SoundHit, but health only
    /// drops in Etape3 or Etape4.
    /// </summary>
    public void TakeDamages(float _damages)
    {
        m_bModificationViePlayer = true;
        gameObject.GetComponent<Renderer>().material.color = colorred;
        curentHit = 0;
        Instantiate(SoundHit);
        if (Boss.GetComponent<GestionBoss>().m_EtapeBoss == GestionBoss.Etape.Etape3)
        {
            CurrentHealth -= _damages;
            if (CurrentHealth <= 0f)
            {
                nbHeadAlive--;
                m_goLife.SetActive(false);
                GameObject explosion = Instantiate(ExplosionBoss);
                // The instance has no parent, so localPosition is its world position: the parent's
                // position moved 29.45 down.
                explosion.transform.localPosition = new Vector3(transform.parent.transform.position.x, transform.parent.transform.position.y -29.45f, transform.parent.transform.position.z);

                // Destroying the parent also removes this head.
                Destroy(gameObject.transform.parent.gameObject);
            }
        }
        else if (Boss.GetComponent<GestionBoss>().m_EtapeBoss == GestionBoss.Etape.Etape4)
        {
            CurrentHealth -= _damages;
            if (CurrentHealth <= 0f)
            {
                // Nothing is destroyed here; FonctionDaedBoss does that from FixedUpdate over the
                // next seconds.
                Boss.GetComponent<GestionBoss>().m_EtapeBoss = GestionBoss.Etape.Death;
                m_goLife.SetActive(false);
                m_ParticuleStun.SetActive(false);
                m_bBossDeath = true;
                TimerDead = 0;
            }
        }
    }
    /// <summary>
    /// Handles two separate things: this head hurting a player, then a player's weapon hurting this
    /// head.
    /// </summary>
    void OnTriggerEnter(Collider Other)
    {
        if (!m_bBossDeath)
        {
            if (!isCenterHead)
            {
                if (isRightHead && GestionBoss.RightHeadCanDeal)
                {
                    // A collider with ControllerJ1 in its parents is checked first and loses 50
                    // HP; ControllerJ2 is tried only when there is no ControllerJ1.
                    if (Other.gameObject.tag == "TrapsActivator" || Other.gameObject.tag =="TrapsActivator2")
                    {
                        if (Other.GetComponentInParent<ControllerJ1>() != null)
                        {
                            Other.GetComponentInParent<ControllerJ1>().Decrease_HP(50);
                        }
                        else if (Other.GetComponentInParent<ControllerJ2>() != null)
                        {
                            Other.GetComponentInParent<ControllerJ2>().Decrease_HP(50);
                        }
                    }
                }
                else if (isRightHead == false && GestionBoss.LeftHeadCanDeal)
                {
                    if (Other.gameObject.tag == "TrapsActivator" || Other.gameObject.tag == "TrapsActivator2")
                    {
                        if (Other.GetComponentInParent<ControllerJ1>() != null)
                        {
                            Other.GetComponentInParent<ControllerJ1>().Decrease_HP(50);
                        }
                        else if (Other.GetComponentInParent<ControllerJ2>() != null)
                        {
                            Other.GetComponentInParent<ControllerJ2>().Decrease_HP(50);
                        }
                    }
                }
            }
            else if (isCenterHead && GestionBoss.MidleHeadCanDeal)
            {
                if (Other.gameObject.tag == "TrapsActivator" || Other.gameObject.tag == "TrapsActivator2")
                {
                    if (Other.GetComponentInParent<ControllerJ1>() != null)
                    {
                        Other.GetComponentInParent<ControllerJ1>().Decrease_HP(50);
                    }
                    else if (Other.GetComponentInParent<ControllerJ2>() != null)
                    {
                        Other.GetComponentInParent<ControllerJ2>().Decrease_HP(50);
                    }
                }
            }

            // Sword damage is the owner's AttaqueCac * 15 (AttaqueCac 2 gives 30). Carreau damage
            // is AttaqueDistance * 10 for player 1 or 2 by m_iNumJoueur; other numbers deal
            // nothing.
            if(CanTakeDamages)
            {
                if (Other.tag == "Sword" || Other.tag == "Carreau")
                {
                    if (Other.gameObject.tag == "Sword")
                    {
                        if (Other.gameObject.GetComponentInParent<ControllerJ1>() != null)
                        {
                            if (ControllerJ1.CameraShaking == false)
                            {
                                ControllerJ1.CameraShaking = true;
                                for (float i = 0; i < 0.1f; i += Time.deltaTime)
                                {
                                    ControllerJ1.CameraShake(0.2f);
                                }
                            }
                            if (ControllerJ1.CameraShaking == true)
                            {
                                ControllerJ1.CameraShaking = false;
                            }

                            TakeDamages(PlayerManager.Player1.AttaqueCac * 15);
                        }
                        else if (Other.gameObject.GetComponentInParent<ControllerJ2>() != null)
                        {
                            if (ControllerJ2.CameraShaking == false)
                            {
                                ControllerJ2.CameraShaking = true;
                                for (float i = 0; i < 0.1f; i += Time.deltaTime)
                                {
                                    ControllerJ2.CameraShake(0.2f);
                                }
                            }
                            if (ControllerJ2.CameraShaking == true)
                            {
                                ControllerJ2.CameraShaking = false;
                            }

                            TakeDamages(PlayerManager.Player2.AttaqueCac * 15);
                        }
                    }

                    if (Other.gameObject.tag == "Carreau")
                    {
                        if (Other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 1)
                        {
                            if (ControllerJ1.CameraShaking == false)
                            {
                                ControllerJ1.CameraShaking = true;
                                for (float i = 0; i < 0.1f; i += Time.deltaTime)
                                {
                                    ControllerJ1.CameraShake(0.2f);
                                }
                            }
                            if (ControllerJ1.CameraShaking == true)
                            {
                                ControllerJ1.CameraShaking = false;
                            }
                            TakeDamages(PlayerManager.Player1.AttaqueDistance * 10f);
                        }
                        else if (Other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 2)
                        {
                            if (ControllerJ2.CameraShaking == false)
                            {
                                ControllerJ2.CameraShaking = true;
                                for (float i = 0; i < 0.1f; i += Time.deltaTime)
                                {
                                    ControllerJ2.CameraShake(0.2f);
                                }
                            }
                            if (ControllerJ2.CameraShaking == true)
                            {
                                ControllerJ2.CameraShaking = false;
                            }
                            TakeDamages(PlayerManager.Player2.AttaqueDistance * 10f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called each FixedUpdate of the center head after death. For 0–2 s the parent jitters and
    /// rises and particles spawn once. For 2–5 s an explosion spawns once and the mesh hides.
    /// Nothing happens from 5 to 7 s. After 7 s victory is flagged and the boss is destroyed.
    /// </summary>
    void FonctionDaedBoss()
    {
        TimerDead += Time.deltaTime;
        if (TimerDead < 2f)
        {
            Vector3 positionTransform = transform.parent.transform.position;
            // Jitters ±0.1 on x and z and rises 0.05 per fixed step; at a 0.02 s step that is
            // about 100 steps, or 5 units up, over 2 s.
            transform.parent.transform.position = new Vector3(positionTransform.x + Random.Range(-0.1f, 0.1f), positionTransform.y + 0.05f, positionTransform.z + Random.Range(-0.1f, 0.1f));

            if (!m_bInstantiaParticule)
            {
                GameObject ParticuleDeadInstantiate = Instantiate(ParticuleDead, transform.parent.transform);
                ParticuleDeadInstantiate.transform.localPosition = Vector3.zero;
                m_bInstantiaParticule = true;
            }
        }
        else if (TimerDead < 5f)
        {
            if (!m_binstantiaExplosion)
            {
                GameObject explosion = Instantiate(ExplosionBoss, transform.parent.transform);
                // Parented to the head's parent, so the offset is local: 4.45 below the head's
                // parent.
                explosion.transform.localPosition = new Vector3(0, -4.45f, 0);
                m_binstantiaExplosion = true;
                gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
        else if(TimerDead > 7f)
        {
            // Victory is flagged before DestructionBoss is called and the parent is destroyed.
            Statics.Victoire = true;
            Boss.GetComponent<GestionBoss>().DestructionBoss();
            Destroy(gameObject.transform.parent.gameObject);
        }
    }
}
