using UnityEngine;

public class MakeMeDisapearUnlit : MonoBehaviour
{
    public Material Mymat; //Notre matériel
    public bool bDisapearing;  //Si on disparait pas
    private float i = 1f;  //Transparence
    public float DisparingVelocity = 0.01f; //Vitesse de disparition
    public float MinValue = 0.15f; //Valeur minimal avt de dispa, pas trop mdfier que il se cache à 100% si vous voulez

    void Start()
    {
        // GetComponent does not return materials, so Mymat is not set here.
        Mymat = GetComponent<Material>(); //On assigne notre matériel
    }

    /// <summary>
    /// Opacity moves by DisparingVelocity per frame between MinValue and 1.
    /// </summary>
    void Update()
    {
        if (bDisapearing == true && i > this.MinValue)
        {
            i -= this.DisparingVelocity;
        }
        else if (bDisapearing == false && i < 1.0f) //Si l'objet cherché ne touche plus le box collider, on le fait réapparaitre
        {
            i += this.DisparingVelocity;
        }

        MeshRenderer Temp = GetComponent<MeshRenderer>();

        // A new material from the DisapearingUnlit shader is made every frame, and its _Opacity
        // takes i.
        Temp.material = new Material(Shader.Find("DisapearingUnlit"));
        Temp.material.SetFloat("_Opacity", i);

        GetComponent<MeshRenderer>().material = Temp.material;
    }

    /// <summary>
    /// Any trigger toggles fading, and leaving one ends it even if others still overlap.
    /// </summary>
    void OnTriggerEnter(Collider Other)//Si on toucher un objet pour faire disparaitre
    {
        bDisapearing = true;
    }

    void OnTriggerExit(Collider Other)//Si on arrete de toucher
    {
        bDisapearing = false;
    }
}
