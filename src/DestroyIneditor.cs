using UnityEngine;

// Exemple de script permettant de se détruire dans éditeur avec le mot clé ExecuteInEditMode

[ExecuteInEditMode]
public class DestroyIneditor : MonoBehaviour
{
	/// <summary>
	/// ExecuteInEditMode runs this outside Play mode too, so the object deletes itself at once.
	/// </summary>
	void Start () {
        DestroyImmediate(gameObject);
	}

    void Update()
    {
        DestroyImmediate(gameObject);	
	}
}
