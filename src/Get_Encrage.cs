/*
 * Holds two public Transform references, Encrage_G and Encrage_D, and has no behaviour of its own.
 */
using UnityEngine;

public class Get_Encrage : MonoBehaviour {

    public Transform Encrage_G, Encrage_D;

}
