using UnityEngine;

public class StatTree : MonoBehaviour
{
    public int MaxOuvrier;
    public int Ouvrier;
    public Transform[] ZoneFarm;

    public int LifeRessource = 10;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Once any script brings LifeRessource to zero or below, the object removes itself on its
        // next Update.
        if (LifeRessource <= 0)
            Destroy(this.gameObject);
    }
}
