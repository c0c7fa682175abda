/*
 * Turns trigger contacts on a skeleton enemy's hit volume into damage, feedback and death.
 * OnTriggerEnter finds the skeleton script among the parents (Skeleton_Soldier first, otherwise
 * Skeleton_Wizard), checks the attacker's tag and applies damage through ModifyVita. When GetVita
 * drops to zero or below, it ragdolls the body through EnableFalling on the Papa object and shuts
 * the root's components down. FixedUpdate drains a per-instance immunity countdown that gates
 * hits. It also advances static shake timers, shared by every instance, that decide when a
 * crossbow bolt hit may shake a player's camera; each Start resets those shared timers.
 */
using UnityEngine;


public class ColliderSkeleton : MonoBehaviour
{
    /// <summary>
    /// Root object of the skeleton; on death its colliders, NavMeshAgent, Rigidbody and skeleton
    /// script are switched off and its child EnableFalling is asked to ragdoll.
    /// </summary>
    public GameObject Papa;
    /// <summary>
    /// Seconds of immunity granted after each accepted hit, reloaded into m_fDelaiActualImunity at
    /// the end of the hit handling.
    /// </summary>
    [SerializeField]private float m_fDelaiImunity     = 0.5f;
    /// <summary>
    /// Rate at which the immunity countdown drains per second; with 0.5 and 1 a hit locks out
    /// further hits for 0.5 s, with a rate of 2 only 0.25 s.
    /// </summary>
    [SerializeField]private float m_SpeedImuDicrease  = 1f;
    
    /// <summary>
    /// Prefab spawned at this collider on every accepted hit, rotated like the object that hit.
    /// </summary>
    [SerializeField]private GameObject Hit;      
    /// <summary>
    /// Its CapsuleCollider is disabled on death alongside this object's own.
    /// </summary>
    [SerializeField]private GameObject LookAtTarget;
    [SerializeField]private GameObject PartiMort;

    /// <summary>
    /// Remaining immunity; it starts at 0 so the first hit is taken, and any hit arriving while it
    /// is above 0 is ignored entirely.
    /// </summary>
    float m_fDelaiActualImunity;
    float m_fVitaInitiale;

    private bool bMort;
    
    private float Timer;
    private bool ShouldShake;
    private float DelaiShaking;
    
    /// <summary>
    /// Static, so these timers and flags are shared by every skeleton: one bolt shake by a player
    /// blocks bolt-triggered shakes for that player on all skeletons until the delay runs out
    /// again.
    /// </summary>
    private static float Player1CurrentDelai;
    private static bool Player1CanShake;
    private static float Player2CurrentDelai;
    private static bool Player2CanShake;
    /// <summary>
    /// Holds Time.fixedTime of the step that last advanced the shared timers; compared in
    /// FixedUpdate.
    /// </summary>
    private static float LastShakeStep;

    /// <summary>
    /// When set, the death path decrements GestionBoss.SkeletonPresent, so only skeletons flagged
    /// this way count toward that total.
    /// </summary>
    public bool m_bInvocBoss;

    /// <summary>
    /// Resets the shared shake state each time any skeleton starts, so both players wait
    /// DelaiShaking (0.5 s) again before a bolt hit can shake their camera. Initial vitality comes
    /// from whichever skeleton script sits in the parents, the soldier taking priority.
    /// </summary>
    private void Start()
    {
        Player1CurrentDelai = 0;
        Player2CurrentDelai = 0;
        DelaiShaking = 0.5f;
        Timer = 0;
        Player1CanShake = false;
        Player2CanShake = false;
        if(GetComponentInParent<Skeleton_Soldier>() != null)
        {
            m_fVitaInitiale = GetComponentInParent<Skeleton_Soldier>().GetVita();
        }
        else if(GetComponentInParent<Skeleton_Wizard>() != null)
        {
            m_fVitaInitiale = GetComponentInParent<Skeleton_Wizard>().GetVita();
        }
        bMort = false;
    }

    private void FixedUpdate()
    {
        // Counts below zero without limit; only whether it is at or below zero matters to
        // OnTriggerEnter. Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
        m_fDelaiActualImunity -= m_SpeedImuDicrease * Time.deltaTime;
		// The shared timers advance once per physics step, however many skeletons are alive.
		if (LastShakeStep != Time.fixedTime)
		{
			LastShakeStep = Time.fixedTime;
			Player1CurrentDelai += Time.deltaTime;
			Player2CurrentDelai += Time.deltaTime;
		}
        // A player's flag rises once more than 0.5 s has built up since that player's last bolt
        // shake, and it stays up until a bolt hit consumes it; with a 0.02 s step that takes
        // roughly 25 steps.
        if(Player1CurrentDelai > DelaiShaking)
        {
            Player1CanShake = true;
        }
        if(Player2CurrentDelai > DelaiShaking)
        {
            Player2CanShake = true;
        }
    }

    /// <summary>
    /// A hit counts only while the skeleton is alive and immunity has run out. The soldier and
    /// wizard branches match, except that only the soldier's AttackTrigger is deactivated on death
    /// and player 2 bolts use the same factor in both.
    /// </summary>
    void OnTriggerEnter(Collider Other)//s'active si il y a un autre collider
    {
        if(!bMort)
        {
            if (m_fDelaiActualImunity <= 0)
            {
                // GetComponentInParent checks this object first and then its ancestors, so the
                // soldier branch wins if both scripts are present.
                if(GetComponentInParent<Skeleton_Soldier>() != null)
                {
                    // Only these four tags count; any other contact leaves immunity untouched, so
                    // harmless contacts don't start the lockout.
                    if (Other.gameObject.tag == "Sword" || Other.gameObject.tag == "Helice" || Other.gameObject.tag == "Carreau" || Other.gameObject.tag == "Pieux")
                    {
                        if (Other.gameObject.tag == "Sword")
                        {
                            // The integer Random.Range excludes its upper bound, so any sound
                            // index from 0 to Length - 1 can come out; the sound is parented here
                            // and zeroed so it plays at this collider.
                            GameObject Son = Instantiate(Camera.main.GetComponent<SoundsInGame>().SwordsImpacts[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().SwordsImpacts.Length)], transform);
                            Son.transform.localPosition = Vector3.zero;
                            // The attacker is found by which player controller sits above the
                            // sword collider. A sword under neither controller still plays the
                            // sound, spawns loot and Hit, and resets immunity, but deals no
                            // damage.
                            if (Other.gameObject.GetComponentInParent<ControllerJ1>() != null)
                            {
                                if (!ControllerJ1.CameraShaking)
                                {
                                    ControllerJ1.CameraShaking = true;
                                    // The loop runs wholly within this call, invoking
                                    // CameraShake(0.2f) about 0.1 / Time.deltaTime times, e.g.
                                    // around 5 times with a 0.02 s step; CameraShaking is cleared
                                    // right after, before damage is applied.
                                    for (float Timer = 0; Timer < 0.1f; Timer += Time.deltaTime)
                                    {
                                        ControllerJ1.CameraShake(0.2f);
                                    }
                                }
                                if (ControllerJ1.CameraShaking)
                                {
                                    ControllerJ1.CameraShaking = false;
                                }
                                // Melee damage is the player's AttaqueCac times 15, e.g.
                                // AttaqueCac 2 removes 30 vitality.
                                GetComponentInParent<Skeleton_Soldier>().ModifyVita(-PlayerManager.Player1.AttaqueCac * 15f);//on déduit les dégâts de mélée reçus à la vitalité de l'ennemi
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
                                    GetComponentInParent<Skeleton_Soldier>().ModifyVita(-PlayerManager.Player2.AttaqueCac * 15f);//on déduit les dégâts de mélée reçus à la vitalité de l'ennemi
                            }
                        }

                        if (Other.gameObject.tag == "Carreau")
                        {
                            GameObject Son = Instantiate(Camera.main.GetComponent<SoundsInGame>().SwordsImpacts[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().SwordsImpacts.Length)], transform);
                            Son.transform.localPosition = Vector3.zero;
                            // The shooter comes from the bolt's m_iNumJoueur; any value other than
                            // 1 or 2 gives sound, loot and Hit but no damage.
                            if (Other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 1)
                            {
                                // Unlike sword hits, bolt hits shake only once the shared cooldown
                                // has reopened, and consuming it restarts the wait on every
                                // skeleton.
                                if (!ControllerJ1.CameraShaking && Player1CanShake)
                                {
                                    Player1CurrentDelai = 0;
                                    Player1CanShake = false;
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
                                // Player 1 bolts scale AttaqueDistance by 15 while player 2 bolts
                                // below scale it by 10, e.g. AttaqueDistance 2 gives 30 against
                                // 20.
                                GetComponentInParent<Skeleton_Soldier>().ModifyVita(-PlayerManager.Player1.AttaqueDistance * 15f);//on déduit les dégâts de distance reçus à la vitalité de l'ennemi
                            }
                            else if (Other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 2)
                            {
                                if (!ControllerJ2.CameraShaking && Player2CanShake)
                                {
                                    Player2CanShake = false;
                                    Player2CurrentDelai = 0;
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
                                    GetComponentInParent<Skeleton_Soldier>().ModifyVita(-PlayerManager.Player2.AttaqueDistance * 10f);//on déduit les dégâts de distance reçus à la vitalité de l'ennemi

                            }
                        }

                        // Helice and Pieux hits remove a flat 25 vitality, independent of player
                        // stats, with no sound and no camera shake.
                        if (Other.gameObject.tag == "Helice")
                        {
                            GetComponentInParent<Skeleton_Soldier>().ModifyVita(-25f);
                        }

                        if (Other.gameObject.tag == "Pieux")
                        {
                            GetComponentInParent<Skeleton_Soldier>().ModifyVita(-25f);
                        }

                        

                        // bMort is raised first, so any later trigger on this object takes only
                        // the else branch at the bottom.
                        if (GetComponentInParent<Skeleton_Soldier>().GetVita() <= 0)
                        {
                            bMort = true;
                            ControllerJ1.CameraShaking = false;
                            ControllerJ2.CameraShaking = false;
                            if(m_bInvocBoss)
                            {
                                // Runs once per skeleton because bMort blocks re-entry, keeping
                                // the boss's count of flagged skeletons in step.
                                GestionBoss.SkeletonPresent--;
                            }
                            // The bones are scattered first; then the root's Rigidbody turns
                            // kinematic and its NavMeshAgent is disabled, so physics and
                            // navigation stop moving it.
                            Papa.GetComponentInChildren<EnableFalling>().DestructionsSkeleton();
                            Papa.GetComponent<CapsuleCollider>().enabled = false;
                            Papa.GetComponent<SphereCollider>().enabled = false;
                            Papa.GetComponent<Skeleton_Soldier>().enabled = false;
                            Papa.GetComponent<Rigidbody>().isKinematic = true;
                            Papa.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                            Papa.GetComponent<DestroyScalable>().Dying = true;
                            // The death particles are spawned without a parent and moved to this
                            // collider's position.
                            GameObject PartiMortGO = Instantiate(PartiMort);
                            PartiMortGO.transform.position = this.transform.position;
                            Papa.GetComponent<Skeleton_Soldier>().AttackTrigger.SetActive(false);
                            this.gameObject.GetComponent<CapsuleCollider>().enabled = false;
                            LookAtTarget.GetComponent<CapsuleCollider>().enabled = false;
                            
                        }

                        // Loot is requested on every accepted hit, including the killing one, not
                        // only on death.
                        GestionLoot.SpawnLoot(transform);//gestion loot
                        
                        // Runs after the death block, so the killing hit also gets its Hit object.
                        GameObject goHit = Instantiate(Hit, transform.position, Other.transform.rotation);//on instancie un objet qui va aller afficher le "Hit"

                        m_fDelaiActualImunity = m_fDelaiImunity;//différé entre chaque coup
                    }
                }
                else if(GetComponentInParent<Skeleton_Wizard>() != null)
                {
                    // Same flow as the soldier branch, acting on Skeleton_Wizard.
                    if (Other.gameObject.tag == "Sword" || Other.gameObject.tag == "Helice" || Other.gameObject.tag == "Carreau" || Other.gameObject.tag == "Pieux")
                    {
                        if (Other.gameObject.tag == "Sword")
                        {
                            GameObject Son = Instantiate(Camera.main.GetComponent<SoundsInGame>().SwordsImpacts[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().SwordsImpacts.Length)], transform);
                            Son.transform.localPosition = Vector3.zero;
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
                                GetComponentInParent<Skeleton_Wizard>().ModifyVita(-PlayerManager.Player1.AttaqueCac * 15f);//on déduit les dégâts de mélée reçus à la vitalité de l'ennemi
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
                                    GetComponentInParent<Skeleton_Wizard>().ModifyVita(-PlayerManager.Player2.AttaqueCac * 15f);//on déduit les dégâts de mélée reçus à la vitalité de l'ennemi
                            }
                        }

                        if (Other.gameObject.tag == "Carreau")
                        {
                            GameObject Son = Instantiate(Camera.main.GetComponent<SoundsInGame>().SwordsImpacts[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().SwordsImpacts.Length)], transform);
                            Son.transform.localPosition = Vector3.zero;
                            if (Other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 1)
                            {

                                if (!ControllerJ1.CameraShaking && Player1CanShake)
                                {
                                    Player1CanShake = false;
                                    Player1CurrentDelai = 0;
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
                                GetComponentInParent<Skeleton_Wizard>().ModifyVita(-PlayerManager.Player1.AttaqueDistance * 15f);//on déduit les dégâts de distance reçus à la vitalité de l'ennemi
                            }
                            else if (Other.gameObject.GetComponentInParent<Carreau>().m_iNumJoueur == 2)
                            {
                                if (!ControllerJ2.CameraShaking && Player2CanShake)
                                {
                                    Player2CanShake = false;
                                    Player2CurrentDelai = 0;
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
                                    GetComponentInParent<Skeleton_Wizard>().ModifyVita(-PlayerManager.Player2.AttaqueDistance * 10f);//on déduit les dégâts de distance reçus à la vitalité de l'ennemi

                            }

                        }

                        if (Other.gameObject.tag == "Helice")
                        {
                            GetComponentInParent<Skeleton_Wizard>().ModifyVita(-25f);
                        }

                        if (Other.gameObject.tag == "Pieux")
                        {
                            GetComponentInParent<Skeleton_Wizard>().ModifyVita(-25f);
                        }


                        
                        if (GetComponentInParent<Skeleton_Wizard>().GetVita() <= 0)
                        {
                            bMort = true;
                            ControllerJ1.CameraShaking = false;
                            ControllerJ2.CameraShaking = false;
                            if(m_bInvocBoss)
                            {
                                GestionBoss.SkeletonPresent--;
                            }
                            Papa.GetComponentInChildren<EnableFalling>().DestructionsSkeleton();
                            Papa.GetComponent<CapsuleCollider>().enabled = false;
                            Papa.GetComponent<SphereCollider>().enabled = false;
                            Papa.GetComponent<Skeleton_Wizard>().enabled = false;
                            Papa.GetComponent<Rigidbody>().isKinematic = true;
                            Papa.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                            Papa.GetComponent<DestroyScalable>().Dying = true;
                            GameObject PartiMortGO = Instantiate(PartiMort);
                            PartiMortGO.transform.position = this.transform.position;
                            this.gameObject.GetComponent<CapsuleCollider>().enabled = false;
                            LookAtTarget.GetComponent<CapsuleCollider>().enabled = false;                            
                        }

                        // Loot and Hit follow the death block here as well, so the killing hit
                        // gets both.
                        GestionLoot.SpawnLoot(transform);//gestion loot
                        
                        GameObject goHit = Instantiate(Hit, transform.position, Other.transform.rotation);//on instancie un objet qui va aller afficher le "Hit"

                        m_fDelaiActualImunity = m_fDelaiImunity;//différé entre chaque coup
                    }
                }
                
            }
        }
        else
        {
            // A dead skeleton can still receive contacts before its colliders are off; each one
            // just clears both players' shake flags.
            ControllerJ1.CameraShaking = false;
            ControllerJ2.CameraShaking = false;
        }
    }
}
