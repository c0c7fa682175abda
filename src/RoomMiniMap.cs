using UnityEngine;

public class RoomMiniMap : MonoBehaviour
{
    [SerializeField]
    private GameObject enfant;

    /// <summary>
    /// Shows the child when bAffiche is true and hides it otherwise.
    /// </summary>
    public void AfficheHerse(bool bAffiche)
    {
        if (bAffiche == true)
        {
            enfant.gameObject.SetActive(true);
        }
        else
        {
            enfant.gameObject.SetActive(false);
        }
    }
}
