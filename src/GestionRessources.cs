using UnityEngine;

public class GestionRessources : MonoBehaviour
{
    public int Stone = 1000;
    public int Food = 1000;
    public int wood = 1000;

    /// <summary>
    /// Static values shared by all instances; each Start overwrites them, so the last instance to
    /// start sets them.
    /// </summary>
    static public int iStone;
    static public int iFood;
    static public int iWood;

    // Use this for initialization
    void Start()
    {
        iStone = Stone;
        iFood = Food;
        iWood = wood;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
