using UnityEngine;

/// <summary>
/// Moves the object up and down between its start height and ecart above it, and spins it by (x, y,
/// z) every step.
/// </summary>
public class UpDown : MonoBehaviour
{
    private float Myy; //Hauteur 
    private bool bDown; //Descend ou pas
    public float ecart = 1; //Amplitude des descentes
    public float Mydecallage = 0.01f;
    public float x = 0.5f;
    public float y = 2;
    public float z = 0.5f;
    void Start ()
    {
        Myy = transform.position.y; 
    }
  
  	/// <summary>
  	/// Turning happens only after crossing a bound, so the object slightly overshoots each end by
  	/// up to one Mydecallage step.
  	/// </summary>
  	void FixedUpdate ()
    {
        if (transform.position.y > Myy + ecart && bDown == false)//Si on dépasse cette hauteur-çi, on arrete de monter
        {
            bDown = true;//Descend
        }
        else if (transform.position.y < Myy && bDown == true)//Si on dépasse cette hauteur-çi, on arrete de descendre
        {
            bDown = false; //Monte
        }
        if (bDown == true)//Deplacement pour descendre
        {
            // Scaling by Time.timeScale stops the motion when the game is paused at timeScale 0.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - Mydecallage * Time.timeScale, transform.localPosition.z); //Descendre
        }
        else if (bDown == false)//Deplacement pour monter
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + Mydecallage * Time.timeScale, transform.localPosition.z); 
        }
        transform.Rotate(x, y, z);
	}
}
