/*
 * Holds weapon, armour and attack stats for two players in static struct fields, reachable from
 * any code without an instance.
 */
using UnityEngine;

public class PlayerManager
{
    //Liste de struct regroupées dans une seule et même structure

    public struct Item
    {
        public float AttaqueCac;
        public float AttaqueDistance;
        public float AttaqueSpeed;
        public float DPS;
        public int IdWeapon;
        public Vector3 PositionSurLePerso;
        public Vector3 RotationSurLePerso;
    }

    public struct Player
    {
        public float AttaqueCac;
        public float AttaqueDistance;
        public float AttaqueSpeed;
        public float DPS;
        public bool SwordInHand;
        public bool BowInHand;
        public int IdWeapon;
        public bool SpellInHand;
        public Item MySword;
        public Item MyBow;
        public Item MySpell;
        public Item Helmet;
        public Item Gauntlet;
    }

    /// <summary>
    /// Player is a struct, so copying PlayerManager.Player1 into a local and editing it leaves the
    /// static field unchanged.
    /// </summary>
    public static Player Player1;
    public static Player Player2;

}
