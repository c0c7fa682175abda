/*
 * Makes a Light flicker and jitter around where it started, working once per physics step.
 * Intensity falls from its starting value until it drops below a lower bound, then rises until it
 * passes an upper bound, and so on back and forth. Each time it turns, it picks a new random bound
 * offset and speed. Separately, a timer moves the light partway toward a random point inside
 * per-axis limits around its start position. Start must run first so the base intensity and
 * position are captured.
 */
using UnityEngine;

public class LightShaking : MonoBehaviour
{
    private float Intensity;
    /// <summary>
    /// True while intensity is rising; it starts false, so the light dims first.
    /// </summary>
    private bool bUping;
    [SerializeField]
    private float MagnitudeIntensity = 1;
    [SerializeField]
    private float SpeedIntensity = 0.05f;
    private float RandomMagnitude = 0;
    private float RandomSpeed = 0;

    private Vector3 PositionInitiale;
    [SerializeField]
    private float DelaiMoveLight = 0.08f;
    private float ActualDelaiMove = 0;
    [SerializeField]
    private float MovementAutorizedx = 0;
    [SerializeField]
    private float MovementAutorizedy = 0;
    [SerializeField]
    private float MovementAutorizedz = 0;
    float LerpFactor;

    // Use this for initialization
    void Start()
    {
        Intensity = GetComponent<Light>().intensity;
        PositionInitiale = transform.position;
        LerpFactor = 0;
    }

    void FixedUpdate()
    {
        ActualDelaiMove += Time.deltaTime;
        // LerpFactor grows by half the step time and wraps at 1, so the lerp factor cycles every two
        // seconds; after 1.2 s it is 0.6.
        LerpFactor += Time.deltaTime * 0.5f;
        if (LerpFactor > 1)
            LerpFactor = 0;
        // The move happens only about every DelaiMoveLight seconds, not on every physics step.
        if (ActualDelaiMove > DelaiMoveLight)
        {
            ActualDelaiMove = 0;
            Vector3 newpos = new Vector3(PositionInitiale.x + Random.Range(-(MovementAutorizedx), MovementAutorizedx), PositionInitiale.y + Random.Range(-(MovementAutorizedy), MovementAutorizedy), PositionInitiale.z + Random.Range(-(MovementAutorizedz), MovementAutorizedz));
            transform.position = Vector3.Lerp(transform.position, newpos, LerpFactor);

        }


        if (!bUping)
        {
            // The change is a fixed amount per physics step, not scaled by time.
            GetComponent<Light>().intensity -= (SpeedIntensity + RandomSpeed);
            if (GetComponent<Light>().intensity < Intensity - ((MagnitudeIntensity + RandomMagnitude)))
            {
                // A negative offset lowers the next peak: with Intensity 2, MagnitudeIntensity 1
                // and RandomMagnitude -0.2, the rise stops once intensity passes 2.8.
                RandomMagnitude = Random.Range(-0.05f, -0.3f);
                RandomSpeed = Random.Range(0.01f, 0.04f);
                bUping = true;
            }
        }

        if (bUping)
        {
            GetComponent<Light>().intensity += (SpeedIntensity + RandomSpeed);
            if (GetComponent<Light>().intensity > Intensity + (((MagnitudeIntensity + RandomMagnitude))))
            {
                // A positive offset deepens the next dip: with 0.2, the fall stops below 2 - 1.2 =
                // 0.8.
                RandomMagnitude = Random.Range(0.05f, 0.3f);
                RandomSpeed = Random.Range(0.01f, 0.04f);
                bUping = false;
            }
        }
    }
}
