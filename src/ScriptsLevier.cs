/*
 * A lever that, once activated, tilts -1° about X per frame for 40 frames, stays active for
 * TimerLEvier seconds, then tilts back +1° per frame. While an "Action" collider is inside, the
 * lever registers itself in that collider's ScriptsAction and shows the A prompt if it is not
 * already active.
 */
using UnityEngine;

public class ScriptsLevier : MonoBehaviour
{
    public GameObject     ObjectLieLevier;
    public bool           ObjectActif;
    /// <summary>
    /// Counts tilt steps from 0 to 40, which equals the current tilt in degrees.
    /// </summary>
    int                   TempsAnimation;
    public GameObject A;
    public float TimerLEvier;
    float currentTimerLevier;

    // Use this for initialization
    void Start()
    {
        TempsAnimation = 0;
        A.SetActive (false);
        currentTimerLevier = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (ObjectActif == true)
        {
            A.SetActive (false);
            if (TempsAnimation < 40)
            {
                gameObject.transform.Rotate(-1.0f, 0.0f, 0.0f);
                TempsAnimation++;
            }
           currentTimerLevier += Time.deltaTime;
        }
        // The timer only advances while active and restarts at zero when the lever switches off.
        if (currentTimerLevier >= TimerLEvier)
        {
            ObjectActif = false;
            currentTimerLevier = 0;
        }
        // Unwinds exactly the steps taken, so a lever that switches off mid-swing still returns to
        // its start angle.
        if (ObjectActif == false && TempsAnimation > 0)
        {
            gameObject.transform.Rotate(1.0f, 0.0f, 0.0f);
            TempsAnimation--;
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Action")
        {
            // Requires a ScriptsAction on the entering collider. Exit later sets ObjectAction back
            // to null.
            coll.gameObject.GetComponent<ScriptsAction>().ObjectAction = gameObject;
            if (ObjectActif == false)
            {
                A.SetActive (true);
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.tag == "Action")
        {
            coll.gameObject.GetComponent<ScriptsAction>().ObjectAction = null;
            if (ObjectActif == false)
            {
                A.SetActive (false);
            }
        }
    }

    /// <summary>
    /// Called every fixed step while A is held; this only keeps the flag true and does not restart
    /// the timer.
    /// </summary>
    public void ActiveLeveier()
    {
        ObjectActif = true;
    }
}
