/*
 * Handles whatever overlaps a player's trigger collider and fades a hit-feedback image. Start
 * works out whether the player is number 1 or 2 from the controller found among its parents.
 * OnTriggerStay uses that number to choose which controller's state, health and immunity it reads.
 * In that method, skeletons are made to target this player, AI swords and lasers deal damage once
 * immunity has run out, potions heal and are consumed, and in pvp mode the other player's sword
 * and Carreau bolts deal damage. Update moves the image alpha toward numFB * 0.2, capped at 1,
 * through an increase phase and then a stepped decrease phase.
 */
using UnityEngine;
using XInputDotNetPure;
using UnityEngine.UI;

public class DegatPlayer : MonoBehaviour
{
    /// <summary>
    /// Set to 1 or 2 in Start. It stays 0 when neither controller is a parent, and then
    /// OnTriggerStay reacts to nothing.
    /// </summary>
    private int m_iNumPlayer;

    [SerializeField]
    private GameObject m_GoPartiPotion;
    [SerializeField]
    private Image FeedbackHit;

    /// <summary>
    /// The two phase flags: shouldIncrease holds the image toward its target until TimerFeedBack
    /// runs out, then shouldDecrease lowers numFB once per second until the image reaches zero.
    /// </summary>
    private bool shouldDecrease;
    public bool shouldIncrease;

    /// <summary>
    /// Counted down in every Update, and read only during the increase phase.
    /// </summary>
    public float TimerFeedBack;
    private float TimerDecrease;

    /// <summary>
    /// Stacked hit count. The target alpha is numFB * 0.2, so five or more hits give full opacity.
    /// </summary>
    public int numFB;

    /// <summary>
    /// Lerp factor. It is reset to 0 at each phase step and grows by 2 per second while increasing
    /// and by 1 per second while decreasing. Values above 1 act as 1 in Mathf.Lerp.
    /// </summary>
    private float TimerLerpColor;

    // Use this for initialization
    void Start()
    {
        TimerLerpColor = 0;

        shouldDecrease = false;
        shouldIncrease = false;

        TimerDecrease = 0.0f;
        TimerFeedBack = 2.0f;

        // ControllerJ1 is checked first, so it wins if both controllers are parents.
        if (gameObject.GetComponentInParent<ControllerJ1>() != null)
            m_iNumPlayer = 1;
        else if (gameObject.GetComponentInParent<ControllerJ2>() != null)
            m_iNumPlayer = 2;
    }

    // Update is called once per frame
    void Update()
    {
        // This ticks in every phase, so TimerFeedBack is usually already negative when
        // shouldIncrease becomes true. The increase phase then ends on its first frame unless
        // TimerFeedBack is raised again as well.
        TimerFeedBack -= Time.deltaTime;

        // Keeps the public counter from producing a negative target alpha.
        if (numFB < 0)
        {
            numFB = 0;
        }

        if (shouldIncrease)
        {
            // At 2 per second the lerp factor reaches 1 after half a second.
            TimerLerpColor += 2 * Time.deltaTime;
            if (TimerFeedBack <= 0.0f)
            {
                // Switching to the decrease phase, with one second before the first step down.
                TimerDecrease = 1.0f;
                TimerLerpColor = 0;
                shouldIncrease = false;
                shouldDecrease = true;
            }
        }
        else if (shouldDecrease)
        {
            TimerDecrease -= Time.deltaTime;
            TimerLerpColor += Time.deltaTime;
            if (TimerDecrease <= 0.0f)
            {
                // Each second while hits remain, one hit is dropped and the lerp restarts, so
                // alpha steps down by 0.2. For example, numFB 3 goes 0.6, 0.4, 0.2, 0 over about
                // three seconds. Once numFB is 0, the phase ends when the lerp factor has reached
                // 1.
                if (numFB > 0)
                {
                    TimerLerpColor = 0;
                    --numFB;
                    TimerDecrease = 1.0f;
                }
                else if(TimerLerpColor >= 1)
                    shouldDecrease = false;
            }
        }

        // The lerp starts from the current alpha, so each frame closes a share of the remaining
        // gap. For example, with target 0.4 (numFB 2), alpha 0 and factor 0.1, the result is 0.04.
        float alpha = FeedbackHit.color.a;

        FeedbackHit.color = new Color(FeedbackHit.color.r, FeedbackHit.color.g, FeedbackHit.color.b, (Mathf.Lerp(alpha, (numFB * 0.2f >= 1.0f ? 1.0f : numFB * 0.2f), TimerLerpColor)));
    }

    // ----------------------------- LES COLLISIONS ---------------------------------- //
    private void OnTriggerStay(Collider other)
    {
        if (m_iNumPlayer == 1)
        {
            // No collision reacts while this player's state is not Alive.
            if (ControllerJ1.CurrentState == ControllerJ1.PlayerState.Alive)
            {
                // A soldier or wizard is retargeted to this player's parent object, with
                // bTargetting set, when it has no target or when this collider is nearer to it
                // than its current target. A Skeleton-tagged object with neither component is
                // ignored.
                if (other.tag == "Skeleton")
                {
                    if (other.GetComponent<Skeleton_Soldier>() != null)
                    {
                        if (other.GetComponent<Skeleton_Soldier>().Target != null)
                        {
                            // Example: a skeleton 3 units from this collider and 5 from its
                            // current target switches targets. At equal distance it keeps its
                            // current target.
                            if (Vector3.Distance(this.transform.position, other.transform.position) < Vector3.Distance(other.GetComponent<Skeleton_Soldier>().Target.transform.position, other.transform.position))
                            {
                                other.GetComponent<Skeleton_Soldier>().bTargetting = true;
                                other.GetComponent<Skeleton_Soldier>().Target = this.transform.parent.gameObject;
                            }
                        }
                        else
                        {
                            other.GetComponent<Skeleton_Soldier>().Target = this.transform.parent.gameObject;
                            other.GetComponent<Skeleton_Soldier>().bTargetting = true;
                        }
                    }
                    else if (other.GetComponent<Skeleton_Wizard>() != null)
                    {
                        if (other.GetComponent<Skeleton_Wizard>().Target != null)
                        {
                            if (Vector3.Distance(this.transform.position, other.transform.position) < Vector3.Distance(other.GetComponent<Skeleton_Wizard>().Target.transform.position, other.transform.position))
                            {
                                other.GetComponent<Skeleton_Wizard>().bTargetting = true;
                                other.GetComponent<Skeleton_Wizard>().Target = this.transform.parent.gameObject;
                            }
                        }
                        else
                        {
                            other.GetComponent<Skeleton_Wizard>().Target = this.transform.parent.gameObject;
                            other.GetComponent<Skeleton_Wizard>().bTargetting = true;
                        }
                    }
                }

                if (other.tag == "SwordAI")
                {
                    // OnTriggerStay runs on every physics step of the overlap, so the sword is
                    // deactivated to count one hit per swing. If the player is still immune, the
                    // sword stays active and can hit once immunity ends.
                    if (gameObject.GetComponentInParent<ControllerJ1>().m_fDelaiActualImunity <= 0)
                    {
                        gameObject.GetComponentInParent<ControllerJ1>().Decrease_HP(10.0f);
                        other.gameObject.SetActive(false);
                    }
                }

                // Heals 50. The heal sound is a random entry of the main camera's
                // SoundsInGame.HealSounds, parented here at local zero so it follows the player.
                // The particle is placed in world space and is not parented. Destroy_UI runs
                // before the potion is destroyed.
                if (other.tag == "Potion")
                {
                    gameObject.GetComponentInParent<ControllerJ1>().Uncrease_HP(50.0f);
                    GameObject Partic = Instantiate(m_GoPartiPotion);
                    GameObject Sound = Instantiate(Camera.main.GetComponent<SoundsInGame>().HealSounds[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().HealSounds.Length)], transform);
                    Sound.transform.localPosition = Vector3.zero;
                    Partic.transform.position = gameObject.transform.position;
                    other.GetComponent<Gestion_Stuff>().Destroy_UI();
                    Destroy(other.gameObject);
                }

                // The laser is left active, so a continued overlap deals 50 on every step in which
                // immunity has expired.
                if (other.tag == "Laser")
                {
                    if (gameObject.GetComponentInParent<ControllerJ1>().m_fDelaiActualImunity <= 0)
                    {
                        gameObject.GetComponentInParent<ControllerJ1>().Decrease_HP(50.0f);
                    }
                }

                // Pvp hits skip the immunity check. A sword counts only when the other player's
                // controller is its parent, and a bolt counts only when its m_iNumJoueur is the
                // other player's number.
                if (Statics.pvp)
                {
                    if (other.tag == "Sword")
                    {
                        if (other.gameObject.GetComponentInParent<ControllerJ2>() != null)
                        {
                            gameObject.GetComponentInParent<ControllerJ1>().Decrease_HP(10.0f);
                            other.gameObject.SetActive(false);
                        }
                    }
                    if (other.tag == "Carreau")
                    {
                        if (other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 2)
                        {
                            gameObject.GetComponentInParent<ControllerJ1>().Decrease_HP(20.0f);
                            Destroy(other.gameObject);
                        }
                    }
                    // For player 1 this flag is raised only in pvp mode, on every overlap step
                    // whatever the tag.
                    ControllerJ1.m_bModificationViePlayer = true;
                }
            }
        }
        else if (m_iNumPlayer == 2)
        {
            if (ControllerJ2.CurrentState == ControllerJ2.PlayerState.Alive)
            {
                if (other.tag == "Skeleton")
                {
                    if (other.GetComponent<Skeleton_Soldier>() != null)
                    {
                        if (other.GetComponent<Skeleton_Soldier>().Target != null)
                        {
                            if (Vector3.Distance(this.transform.position, other.transform.position) < Vector3.Distance(other.GetComponent<Skeleton_Soldier>().Target.transform.position, other.transform.position))
                            {
                                other.GetComponent<Skeleton_Soldier>().bTargetting = true;
                                other.GetComponent<Skeleton_Soldier>().Target = this.transform.parent.gameObject;
                            }
                        }
                        else
                        {
                            other.GetComponent<Skeleton_Soldier>().Target = this.transform.parent.gameObject;
                            other.GetComponent<Skeleton_Soldier>().bTargetting = true;
                        }
                    }
                    else if (other.GetComponent<Skeleton_Wizard>() != null)
                    {
                        if (other.GetComponent<Skeleton_Wizard>().Target != null)
                        {
                            if (Vector3.Distance(this.transform.position, other.transform.position) < Vector3.Distance(other.GetComponent<Skeleton_Wizard>().Target.transform.position, other.transform.position))
                            {
                                other.GetComponent<Skeleton_Wizard>().bTargetting = true;
                                other.GetComponent<Skeleton_Wizard>().Target = this.transform.parent.gameObject;
                            }
                        }
                        else
                        {
                            other.GetComponent<Skeleton_Wizard>().Target = this.transform.parent.gameObject;
                            other.GetComponent<Skeleton_Wizard>().bTargetting = true;
                        }
                    }
                }

                if (other.tag == "SwordAI")
                {
                    if (gameObject.GetComponentInParent<ControllerJ2>().m_fDelaiActualImunity <= 0)
                    {
                        gameObject.GetComponentInParent<ControllerJ2>().Decrease_HP(10.0f);
                        other.gameObject.SetActive(false);
                    }
                }

                if (other.tag == "Potion")
                {
                    gameObject.GetComponentInParent<ControllerJ2>().Uncrease_HP(50.0f);
                    GameObject Partic = Instantiate(m_GoPartiPotion);
                    GameObject Sound = Instantiate(Camera.main.GetComponent<SoundsInGame>().HealSounds[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().HealSounds.Length)], transform);
                    Sound.transform.localPosition = Vector3.zero;
                    Partic.transform.position = gameObject.transform.position;
                    other.GetComponent<Gestion_Stuff>().Destroy_UI();
                    Destroy(other.gameObject);
                }

                if (other.tag == "Laser")
                {
                    if (gameObject.GetComponentInParent<ControllerJ2>().m_fDelaiActualImunity <= 0)
                    {
                        gameObject.GetComponentInParent<ControllerJ2>().Decrease_HP(50.0f);
                    }
                }

                if (Statics.pvp)
                {
                    if (other.tag == "Sword")
                    {
                        if (other.gameObject.GetComponentInParent<ControllerJ1>() != null)
                        {
                            gameObject.GetComponentInParent<ControllerJ2>().Decrease_HP(10.0f);
                            other.gameObject.SetActive(false);
                        }
                    }
                    if (other.tag == "Carreau")
                    {
                        if (other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 1)
                        {
                            gameObject.GetComponentInParent<ControllerJ2>().Decrease_HP(20.0f);
                            Destroy(other.gameObject);
                        }
                    }
                }
                // For player 2 this flag is raised on every overlap step while alive, whether or
                // not pvp is on.
                ControllerJ2.m_bModificationViePlayer = true;
            }
        }
    }
}
