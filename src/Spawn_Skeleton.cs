/*
 * Switches the scene between one and two player skeletons. Set_Skeleton(1) hides Skeleton2 and
 * puts Skeleton at spawn 1. Set_Skeleton(2) puts Skeleton at spawn 1 and activates Skeleton2 at
 * spawn 2. Any other value does nothing.
 */
using UnityEngine;

public class Spawn_Skeleton : MonoBehaviour
{
    public GameObject Skeleton;
    public GameObject Skeleton2;
    public GameObject RagSkeleton;
    public Transform spawnJoueur1;
    public Transform spawnJoueur2;
    public Transform spawnRagSkeleton;

    private bool isInstanciated = true;

    public void Set_Skeleton(int nbr)
    {
        // If Skeleton is null, mode 1 does nothing at all: it neither hides Skeleton2 nor spawns a
        // ragdoll.
        if(nbr == 1)
        {
            if (Skeleton != null)
            {
                if (Skeleton2 != null)
                {
                    Skeleton2.SetActive(false);
                }
                // The ragdoll is spawned only on the first mode-1 call after a mode-2 call. For
                // example, the calls 2, 1, 1 create exactly one RagSkeleton, because the flag
                // starts true.
                if (!isInstanciated)
                {
                    GameObject Rag = Instantiate(RagSkeleton, spawnRagSkeleton.position, spawnRagSkeleton.rotation);
                    Rag.GetComponent<EnableFalling>().DestructionsSkeleton();
                    isInstanciated = true;
                }

                Skeleton.transform.position = spawnJoueur1.position;
                Skeleton.transform.rotation = spawnJoueur1.rotation;
            }
        }
        else if(nbr == 2)
        {
            // The flag is cleared even when Skeleton2 is null.
            isInstanciated = false;
            if (Skeleton != null)
            {
                Skeleton.transform.position = spawnJoueur1.position;
                Skeleton.transform.rotation = spawnJoueur1.rotation;
            }
            if (Skeleton2 != null)
            {
                Skeleton2.SetActive(true);
                Skeleton2.transform.position = spawnJoueur2.position;
                Skeleton2.transform.rotation = spawnJoueur2.rotation;
            }
        }
    }
}
