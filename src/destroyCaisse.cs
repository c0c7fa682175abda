/*
 * Breakable crate whose pieces stay frozen until a Sword or Carreau enters its trigger. The hit
 * then plays a random break sound, shakes the hitting player's camera, and has DestructionsCaisse
 * spawn loot and release the pieces. Shaking goes through static ControllerJ1 and ControllerJ2
 * members, guarded by their CameraShaking flag.
 */
using UnityEngine;

public class destroyCaisse : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Every rigidbody in the hierarchy starts kinematic, so the crate holds together until it
        // is broken.
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < bodies.Length; i++)
            bodies[i].isKinematic = true;
    }

    public void DestructionsCaisse(Vector3 pos)
    {
        // pour le loot
        GestionLoot.SpawnLoot(transform);

        //On désactive le BoxCollider * des colliders
        gameObject.GetComponent<BoxCollider>().enabled = false;

        // Every collider is turned off, the crate's own included, so later contacts no longer
        // reach OnTriggerEnter.
        Collider[] cols = GetComponentsInChildren<Collider>();
        for (int j = 0; j < cols.Length; j++) {
            cols[j].enabled = false;
        }
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
        for (int j = 0; j < bodies.Length; j++) {
            bodies[j].isKinematic = false;

            // Integer Random.Range excludes its maximum, so each axis gets -2, -1, 0 or 1 as an
            // instant velocity change, for example (1, -2, 0).
            bodies[j].AddForce(new Vector3(Random.Range(-2, 2), Random.Range(-2, 2), Random.Range(-2, 2)), ForceMode.VelocityChange);

            bodies[j].GetComponent<Transform>().SetParent(null);

            // Each freed piece is detached from the crate and gets a DestroyScalable with Dying
            // set.
            bodies[j].gameObject.AddComponent<DestroyScalable>();
            bodies[j].gameObject.GetComponent<DestroyScalable>().Dying = true;
        }
    }

    void OnTriggerEnter(Collider Other)
    {
        //Si un Carreau ou une épée le touche
        if (Other.gameObject.tag == "Sword" || Other.gameObject.tag == "Carreau")
        {
            GameObject M_BreakCrate;
            // Integer Random.Range excludes the upper bound, so any CrateBreak entry can be
            // picked. The sound spawns as a child at the crate's origin.
            M_BreakCrate = Instantiate((Camera.main.GetComponent<SoundsInGame>().CrateBreak[Random.Range(0, Camera.main.GetComponent<SoundsInGame>().CrateBreak.Length)])
                                       , transform);
            M_BreakCrate.transform.localPosition = new Vector3(0, 0, 0);

            //Si c'est une épée
            if (Other.gameObject.tag == "Sword")
            {
                //On récupère le player associé
                if (Other.transform.parent.GetComponent<ControllerJ1>() != null)
                {
                    if (!ControllerJ1.CameraShaking)
                    {
                        ControllerJ1.CameraShaking = true;
                        // deltaTime does not change within a frame, so the whole loop runs in this
                        // one call. At 0.03 it calls CameraShake four times (i = 0, 0.03, 0.06,
                        // 0.09).
                        for (float i = 0f; i < 0.1f; i += Time.deltaTime)
                        {
                            ControllerJ1.CameraShake(0.2f);
                        }
                    }
                    // Whichever branch ran, the flag is true here, so it is always cleared before
                    // leaving.
                    if (ControllerJ1.CameraShaking)
                        {
                        ControllerJ1.CameraShaking = false;
                    }
                }
                else
                {
                        // Any sword whose parent has no ControllerJ1 is treated as player 2's.
                        if (!ControllerJ2.CameraShaking)
                    {
                        ControllerJ2.CameraShaking = true;

                        for (float i = 0f; i < 0.1f; i += Time.deltaTime)
                        {
                            ControllerJ2.CameraShake(0.2f);
                        }
                    }
                    if (ControllerJ2.CameraShaking)
                        ControllerJ2.CameraShaking = false;
                }
            }
            else
                //Sinon c le carreau
            {
                // A Carreau whose m_iNumJoueur is neither 1 nor 2 shakes no camera, but the crate
                // still breaks below.
                if (Other.GetComponentInParent<Carreau>().m_iNumJoueur == 1) {
                    if (!ControllerJ1.CameraShaking) {
                        ControllerJ1.CameraShaking = true;
                        for (float i = 0f; i < 0.1f; i += Time.deltaTime) {
                            ControllerJ1.CameraShake(0.2f);
                        }
                    }
                    if (ControllerJ1.CameraShaking)
                        ControllerJ1.CameraShaking = false;
                }
                else if (Other.GetComponentInParent<Carreau>().m_iNumJoueur == 2)
                {
                    if (!ControllerJ2.CameraShaking)
                    {
                        ControllerJ2.CameraShaking = true;

                        for (float i = 0f; i < 0.1f; i += Time.deltaTime)
                        {
                            ControllerJ2.CameraShake(0.2f);
                        }
                    }

                    if (ControllerJ2.CameraShaking)
                        ControllerJ2.CameraShaking = false;
                }

            }

            DestructionsCaisse(Other.transform.position);
        }
    }
}
