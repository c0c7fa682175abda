/*
 * Holds two serialized GameObject references and an Orientation string, with no methods.
 */
using UnityEngine;

public class GestionPont : MonoBehaviour
{
    [SerializeField]
    private GameObject m_PontGaucheHaut;
    [SerializeField]
    private GameObject m_PontDroiteBas;
    [SerializeField]
    private string Orientation;
}
