/*
 * Once pActif is set, for example by ScriptsFile, each frame runs every enabled behaviour. A rock
 * (roche) stops being kinematic so physics moves it, and it is destroyed after DelayDestroy
 * seconds. The arrow (fleche), ball (boulet) and trapdoor (trape) flags pass activation to a
 * TrapWallArrow, ScriptBoulet or ScriptTrape in this object or its children. The flags are
 * independent and can be combined.
 */
using UnityEngine;

public class TrapAction : MonoBehaviour
{
    private bool        Actif;

    [SerializeField]
    private bool        roche;
    [SerializeField]
    private bool        fleche;
    [SerializeField]
    private bool        boulet;
    [SerializeField]
    private bool        trape;

    [SerializeField]
    private float       DelayDestroy;
    private float       currentDelayDestroy;
    public bool pActif
    {
        set { Actif = value; }
    }
    // Use this for initialization
    void Start ()
    {
        // Start runs before the first Update, so a pActif set before Start would be cleared here.
        Actif = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if (Actif == true)
        {
            if (roche == true)
            {
                if (gameObject.GetComponent<Rigidbody>().isKinematic)
                {
                    gameObject.GetComponent<Rigidbody>().isKinematic = false;
                }
                // Time counts only while active, and destruction happens once the total strictly
                // exceeds DelayDestroy.
                currentDelayDestroy += Time.deltaTime;
                if (currentDelayDestroy > DelayDestroy)
                {
                    Destroy(gameObject);
                }
            }
            if (fleche == true)
            {
                // Re-sent every frame; the child's setter just stores true again.
                if (gameObject.GetComponentInChildren<TrapWallArrow>() != null)
                    gameObject.GetComponentInChildren<TrapWallArrow>().pActif = true;
            }
            if (boulet == true)
            {
                if (gameObject.GetComponentInChildren<ScriptBoulet>() != null)
                gameObject.GetComponentInChildren<ScriptBoulet>().pActif = true;

            }
            if (trape == true)
            {

                if (gameObject.GetComponentInChildren<ScriptTrape>() != null)
                    gameObject.GetComponentInChildren<ScriptTrape>().pActif = true;
            }
        }
	}
}
