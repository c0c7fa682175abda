using UnityEngine;

/// <summary>
/// Holds the lever currently in reach; ScriptsLevier sets and clears ObjectAction when this
/// "Action" object enters or leaves its trigger.
/// </summary>
public class ScriptsAction : MonoBehaviour
{

    public GameObject ObjectAction                  = null;
    [SerializeField]
    private GameObject  MiniMap                     = null;
    [SerializeField]
    private GameObject  MaxiMap                     = null;
    private bool        m_bMaxiMap                  = false;
    /// <summary>
    /// The static flags are shared by every instance, player one's and player two's alike.
    /// </summary>
    private static bool        m_bBackTwoPressed    = false;
    private static bool        m_bBackOnePressed    = false;
    [SerializeField]
    private bool        m_bPlayer2                  = false;
    // Use this for initialization
    void Start()
    {
        m_bMaxiMap      = false;
    }

    void FixedUpdate()
    {

    }
}
