/*
 * Relays attack and roll steps for a player's model: fires a Carreau through whichever controller
 * sits above, turns on the attack trigger object and clears the Attack and Roulade animator flags.
 */
using UnityEngine;

public class ScriptsAnimSkeleton : MonoBehaviour
{
    [SerializeField]
    private int m_iNumJoueur;
    [SerializeField]
    private GameObject m_GoTriggerAttack;
    private float Timer = 0;

    void Start ()
    {
        Timer = 0;
    }
	
	void Update ()
    {
        Timer += Time.deltaTime;
    }

    public void AttackBow()
    {
        // With no ControllerJ1 above, ControllerJ2 is used, so the object must sit under one of
        // them.
        if ((gameObject.GetComponentInParent<ControllerJ1>() != null))
        {
            gameObject.GetComponentInParent<ControllerJ1>().ShootCarreau();
        }
        else
        {
            gameObject.GetComponentInParent<ControllerJ2>().ShootCarreau();
        }
    }

    public void TriggerAttack()
    {
        m_GoTriggerAttack.SetActive(true);
    }

    public void FinAttack()
    {
        if (gameObject.GetComponent<Animator>() != null)
            gameObject.GetComponent<Animator>().SetBool("Attack", false);
    }

    public void FinRoulade()
    {
        if (gameObject.GetComponent<Animator>() != null)
            gameObject.GetComponent<Animator>().SetBool("Roulade", false);
    }
}
