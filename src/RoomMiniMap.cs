using UnityEngine;

public class RoomMiniMap : MonoBehaviour
{
    [SerializeField]
    private GameObject enfant;

    /// <summary>
    /// Shows the child when a is true and hides it otherwise.
    /// </summary>
    public void AfficheHerse(bool a)
    {
        if (a == true)
        {
            enfant.gameObject.SetActive(true);
        }
        else
        {
            enfant.gameObject.SetActive(false);
        }
    }
}
