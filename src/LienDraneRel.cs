/*
 * CallLink opens a fixed web address with Application.OpenURL, which passes it to the platform's
 * default handler.
 */
using UnityEngine;

public class LienDraneRel : MonoBehaviour {
    public void CallLink()
    {
        Application.OpenURL("http://www.gameschool.example/projets");
    }
}
