using UnityEngine;

/// <summary>
/// Only stores the active flag that TrapAction sets; nothing reads it here.
/// </summary>
public class ScriptTrape : MonoBehaviour {

    private bool        Actif;

    public bool pActif
    {
        set { Actif = value; }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
