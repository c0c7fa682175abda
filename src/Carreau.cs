/*
 * Moves a projectile forward along its own facing at m_Velocity units per second and destroys it
 * once LaunchTime seconds have passed since Start.
 */
using UnityEngine;



public class Carreau : MonoBehaviour
{
    public int m_iNumJoueur; 
    [SerializeField]
    private float m_Velocity = 1.0f;
    public float LaunchTime = 5;
    private float creationTime = 0;

    void Start()
    {
        creationTime = Time.time;
    }

    void Update()
    {
        transform.position += transform.forward * Time.deltaTime * m_Velocity;

        if (Time.time > creationTime + LaunchTime)
        {
            Destroy(gameObject);
        }
    }
   

}
