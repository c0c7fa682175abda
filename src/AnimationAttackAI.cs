/*
 * Two public callbacks for an attack: TriggerAttack switches on the serialized m_GoTriggerAttack
 * object, and FinAttack clears the Animator's Attack bool.
 */
using UnityEngine;
public class AnimationAttackAI : MonoBehaviour
{
    [SerializeField]
    private GameObject m_GoTriggerAttack;
    public void TriggerAttack()
    {
        m_GoTriggerAttack.SetActive(true);
        
    }

    public void FinAttack()
    {
        // With no Animator on this object the call does nothing.
        if (gameObject.GetComponent<Animator>() != null)
        {
            gameObject.GetComponent<Animator>().SetBool("Attack", false);
        }
    }
}
