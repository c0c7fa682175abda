/*
 * Randomly swaps bridges for obstacles and rerolls them until the navigation mesh connects a set
 * of points. When RandPont is set, Start rolls every Pont entry, and a hit replaces that bridge
 * with the Obstacle at the same index. Update then calls TestChemins, which checks that the first
 * point reaches the last and each other point, and rerolls the bridges whenever a path is
 * incomplete.
 */
using UnityEngine;
using UnityEngine.AI;

public class GenerateurPonts : MonoBehaviour {
    public GameObject[] Pont;
    public GameObject[] Obstacle;

    public GameObject[] Points;
    public int RandomeObstacle;
    public int ProbaRandome;

    /// <summary>
    /// Reused by every CalculatePath call. It is created in Start only when RandPont is set.
    /// </summary>
    NavMeshPath _path;
    bool GenerationFini;
    

    public bool RandPont;

	// Use this for initialization
	void Start ()
    {
        if (RandPont)
        {
            _path = new NavMeshPath();
            GenerationFini = true;
            CreationPonts();
        }
    }

    void Update ()
    {
        if (RandPont)
        {
            if (GenerationFini == true)
            {
                GenerationFini = TestChemins();
            }

            while (GenerationFini == false)
            {
                GenerationFini = TestChemins();
                GenerationFini = true;
            }
        }
    }


	void CreationPonts ()   
    {
            // Pont and Obstacle are paired by index, so Obstacle must be at least as long as Pont.
            for (int i = 0; i < Pont.Length; i++)
            {
                int val = 0;

                // Example: RandomeObstacle 4 and ProbaRandome 0 give each bridge a one in four
                // chance of becoming an obstacle. A ProbaRandome outside 0 to RandomeObstacle - 1
                // never matches.
                val = Random.Range(0, RandomeObstacle);

                if (val == ProbaRandome)
                {
                    Pont[i].SetActive(false);
                    Obstacle[i].SetActive(true);
                }
                else
                {
                    Pont[i].SetActive(true);
                    Obstacle[i].SetActive(false);
                }
            }
        }


    private bool TestChemins()
    {
        // The first-to-last path is tested first. The loop then checks the first point against
        // every point except the last.
        NavMesh.CalculatePath(Points[0].transform.position, Points[Points.Length-1].transform.position, NavMesh.AllAreas, _path);
        if(_path.status == NavMeshPathStatus.PathComplete)
        {
            for (int i = 0; i < Points.Length-1; i++)
            {
                NavMesh.CalculatePath(Points[0].transform.position, Points[i].transform.position, NavMesh.AllAreas, _path);
                if(_path.status != NavMeshPathStatus.PathComplete)
                {
                    CreationPonts();
                    return false;
                }
            }

            return true;
        }
        CreationPonts();
        return false;
    }

}
