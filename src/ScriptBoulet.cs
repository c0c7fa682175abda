using UnityEngine;

/// <summary>
/// Swings by subtracting (x,y,z) degrees per frame and reverses direction once the summed step size
/// reaches TimeRotation.
/// </summary>
public class ScriptBoulet : MonoBehaviour
{
    private bool      Actif;
    public float x;
    public float y;
    public float z;
    [SerializeField]
    private float     TimeRotation;
    private float     CurrentTimeRotation;

    public bool pActif
    {
        set { Actif = value; }
    }


    // Use this for initialization
    void Start()
    {
        CurrentTimeRotation = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (Actif == true)
        {
            transform.eulerAngles= new Vector3(transform.eulerAngles.x - x, transform.eulerAngles.y - y, transform.eulerAngles.z - z);

  

                // The sizes of the three steps count the swing per frame, so steps of opposite signs
                // do not cancel.
                float step = Mathf.Abs(x) + Mathf.Abs(y) + Mathf.Abs(z);
                CurrentTimeRotation += step;
            if (CurrentTimeRotation >= TimeRotation)
            {
                x *= -1;
                y *= -1;
                z *= -1;
                CurrentTimeRotation = 0;
            }

        }

    }
}
