using UnityEngine;

public class MakeMeDisapearUnlit : MonoBehaviour
{
    public Material Mymat; //Notre matériel
    public bool bDisapearing;  //Si on disparait pas
    private float Opacity = 1f;  //Transparence
    private int AccountDisapear = 0; //Combien d'objet autour font disparaitre automatiquement ?
    public float DisparingVelocity = 0.01f; //Vitesse de disparition
    public float MinValue = 0.15f; //Valeur minimal avt de dispa, pas trop mdfier que il se cache à 100% si vous voulez

    void Start()
    {
        // The renderer's own material takes the DisapearingUnlit shader once, here.
        Mymat = GetComponent<MeshRenderer>().material; //On assigne notre matériel
        Mymat.shader = Shader.Find("DisapearingUnlit");
    }

    /// <summary>
    /// Opacity moves by DisparingVelocity per frame between MinValue and 1.
    /// </summary>
    void Update()
    {
        if (bDisapearing == true && Opacity > this.MinValue)
        {
            Opacity -= this.DisparingVelocity;
        }
        else if (bDisapearing == false && Opacity < 1.0f) //Si l'objet cherché ne touche plus le box collider, on le fait réapparaitre
        {
            Opacity += this.DisparingVelocity;
        }

        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();

        // The material taken in Start is reused every frame, and its _Opacity takes Opacity.
        meshRenderer.material = Mymat;
        meshRenderer.material.SetFloat("_Opacity", Opacity);

        GetComponent<MeshRenderer>().material = meshRenderer.material;
    }

    /// <summary>
    /// Only "Disapear" triggers count, and fading lasts while at least one of them overlaps.
    /// </summary>
    void OnTriggerEnter(Collider Other)//Si on toucher un objet pour faire disparaitre
    {
        if (Other.gameObject.tag == "Disapear")
        {
            AccountDisapear++;
            bDisapearing = true;
        }
    }

    void OnTriggerExit(Collider Other)//Si on arrete de toucher
    {
        if (Other.gameObject.tag == "Disapear")
        {
            AccountDisapear--;
            bDisapearing = AccountDisapear > 0;
        }
    }
}
