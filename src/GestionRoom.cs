using UnityEngine;
using UnityEngine.SceneManagement;

public class GestionRoom : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_goBarricade;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Barricades open once every child of this object is gone, checked each frame.
        if (this.transform.childCount == 0)
        {
            for (int i = 0; i < m_goBarricade.Length; i++)
            {
                m_goBarricade[i].SetActive(false);
            }
        }
    }
}
