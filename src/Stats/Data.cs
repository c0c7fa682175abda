/*
 * Keeps HP, speed and attack for four players in a private static array; InitializePlayers sets
 * them to 3, 1.0 and 1, and the other methods lower or read HP by index.
 */
using UnityEngine;

namespace Stats
{
    public static class Data
    {
        private struct Player
        {
            public int iHP ;
            public float fSpeed;
            public int iAttack;
        };

        const int m_Numberofplayers = 4;

        static Player[] m_Myplayers = new Player[m_Numberofplayers];

        public static void InitializePlayers()
        {
            for (int i = 0; i < m_Numberofplayers; i++)
            {
                m_Myplayers[i].iHP = 3;
            }

            for (int i = 0; i < m_Numberofplayers; i++)
            {
                m_Myplayers[i].iAttack = 1;
            }

            for (int i = 0; i < m_Numberofplayers; i++)
            {
                m_Myplayers[i].fSpeed = 1.0f;
            }
        }

        public static void DecreasePlayerHP(int iWho, int iDamages)
        {
            // Only the upper bound is checked, and HP is not clamped, so it can go below zero.
            if (iWho < m_Numberofplayers)
            {
                m_Myplayers[iWho].iHP -= iDamages;
            }
        }

        public static int GetHP(int iWho)
        {
            if (iWho < m_Numberofplayers)
            {
                return m_Myplayers[iWho].iHP;
            }

            // Any index of 4 or more reads as 0 HP.
            return 0;
        }
    }
}
