/*
 * Reads one pad each FixedUpdate, player two's if m_bPlayer2 is set and player one's otherwise. A
 * activates the lever currently stored in ObjectAction, which ScriptsLevier's triggers set and
 * clear. Back switches between the mini map and the full map.
 */
using UnityEngine;
using XInputDotNetPure;

public class ScriptsAction : MonoBehaviour
{

    public GameObject ObjectAction                  = null;
    [SerializeField]
    private GameObject  MiniMap                     = null;
    [SerializeField]
    private GameObject  MaxiMap                     = null;
    private bool        m_bMaxiMap                  = false;
    /// <summary>
    /// These are static, so every instance reading the same pad shares one previous-frame Back
    /// state.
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
        GamePadState pad = GamePad.GetState(m_bPlayer2 ? PlayerIndex.Two : PlayerIndex.One);

        //A : on active le levier à portée
        if (pad.Buttons.A == ButtonState.Pressed && ObjectAction != null)
        {
            ObjectAction.GetComponent<ScriptsLevier>().ActiveLeveier();
        }

        //Back : on passe de la mini map à la grande map, une fois par appui
        bool bBack = pad.Buttons.Back == ButtonState.Pressed;
        // Edge detection: the map toggles only when Back is down now and was up on the previous
        // step. Holding Back for five steps toggles once.
        if (bBack && !(m_bPlayer2 ? m_bBackTwoPressed : m_bBackOnePressed))
        {
            m_bMaxiMap = !m_bMaxiMap;
            MiniMap.SetActive(!m_bMaxiMap);
            MaxiMap.SetActive(m_bMaxiMap);
        }
        // The current state is stored after the check so the next step can compare against it.
        if (m_bPlayer2)
        {
            m_bBackTwoPressed = bBack;
        }
        else
        {
            m_bBackOnePressed = bBack;
        }
    }
}
