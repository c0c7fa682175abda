using UnityEngine;

/// <summary>
/// Opens the trapdoor through its Animator's "IsActive" once TrapAction sets the active flag.
/// </summary>
public class ScriptTrape : MonoBehaviour {

    private bool        Actif;
    private Animator    _animTemp;

    public bool pActif
    {
        set { Actif = value; }
    }
    // Use this for initialization
    void Start()
    {
        _animTemp = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Actif && !_animTemp.GetBool("IsActive"))
            _animTemp.SetBool("IsActive", true);
    }
}
