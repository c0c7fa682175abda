using UnityEngine;

public class MakeMeDisapear : MonoBehaviour
{
    public Material Mymat; //Notre matériel
   
    public bool bDisapearing;  //Si on disparait pas
    private float Opacity = 1f;  //Transparence
    /// <summary>
    /// Counts overlapping "Disapear" triggers, so the object stays faded while at least one is
    /// still inside.
    /// </summary>
    private int AccountDisapear = 0; //Combien d'objet autour font disparaitre automatiquement ?
    public float DisparingVelocity = 0.01f; //Vitesse de disparition
    public float MinValue = 0.15f; //Valeur minimal avt de dispa, pas trop mdfier que il se cache à 100% si vous voulez

	void Start ()
    {
        Mymat = GetComponent<MeshRenderer>().material; //On assigne notre matériel au matériel du mesh renderer
    }
	
	/// <summary>
	/// Fades the material alpha while counted triggers overlap and snaps it back to opaque white
	/// when none are left.
	/// </summary>
	void Update ()
    {
        if (AccountDisapear > 0)
        {
            bDisapearing = true; //On disparait si il y a un objet à disparition à coté
        }
        else if (AccountDisapear <= 0)
        {
            bDisapearing  = false; //Si il y en a pas, on ne disparait plus
        }

        // Opacity moves between MinValue and 1, but only the material alpha is drawn here.
        if (bDisapearing == true && Opacity > this.MinValue)
        {
            Opacity -= this.DisparingVelocity;
        }
        else if (bDisapearing == false && Opacity < 1.0f) //Si l'objet cherché ne touche plus le box collider, on le fait réapparaitre
        {
            Opacity += this.DisparingVelocity;
        }

        if(bDisapearing == true)
        {
            // Alpha falls by 0.025 per frame and stops once it is no longer above this threshold.
            if(this.GetComponent<Renderer>().material.color.a > 0.2941176f)
            {
                Color currentColor = this.GetComponent<Renderer>().material.color;
                this.GetComponent<Renderer>().material.color = new Color(currentColor.r, currentColor.g, currentColor.b, currentColor.a - 0.025f);
            }
        }
        else if (bDisapearing == false)
        {
            // Resetting the colour to white also removes any tint the material had before.
            this.GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    void OnTriggerEnter(Collider Other)//Si on toucher un objet pour faire disparaitre
    {
        if (Other.gameObject.tag == "Disapear")
        {
            AccountDisapear++;
        }
    }

    void OnTriggerExit(Collider Other)//Si on arrete de toucher
    {
        if (Other.gameObject.tag == "Disapear")
        {
            AccountDisapear--;
        }
    }
}
