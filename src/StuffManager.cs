using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the shared health counter and the weapon comparison used for loot.
/// </summary>
public class StuffManager : MonoBehaviour
{
    public static StuffManager PStuffManager                   = null;
    [SerializeField]
    private Text        m_txtHealth                            = null;
    [SerializeField]
    public int          m_iNbsHealth;
    public static Text        stm_txtHealth                     ;
    public static int          stm_iNbsHealth                   ;
    public GameObject   part_Mediocre;
    public GameObject   part_Superieure;
    public GameObject   part_Epique;
    public GameObject   part_Legendaire;
    public Transform    ParticleLoot;

    // Use this for initialization
    void Start()
    {
        // Static handle set in Start, so it is null for any script reading it before this Start
        // has run.
        PStuffManager               = gameObject.GetComponent<StuffManager>();
        m_txtHealth.text            = m_iNbsHealth + string.Empty;
        // Health is copied into statics so ChangementVie can be static; later changes to
        // m_iNbsHealth are not seen.
        stm_iNbsHealth              = m_iNbsHealth;
        stm_txtHealth               = m_txtHealth;
    }

    /// <summary>
    /// 1 when the current value is at least the item's, else 2; ties give 1.
    /// </summary>
    int GetValue(float valuePlayer, float valueItem)
    {
        if (valuePlayer >= valueItem)
            return 1;
        else return 2;
    }

    /// <summary>
    /// Returns attaque*attaqueSpeed; dps only holds the result, so the caller's value stays unchanged.
    /// </summary>
    float SetDPS(float dps, float attaque, float attaqueSpeed)
    {
        dps = attaque * attaqueSpeed;
        return dps;
    }

	/// <summary>
	/// temp_ItemType 0 is melee, 1 is ranged; temp_iNumJoueur is 1 or 2. Any other value returns 0.
	/// </summary>
	public int AfficheStatsItem(int temp_ItemType, int temp_iNumJoueur, PlayerManager.Item _item)
    {
        int NbValue = 0;
		// temp_ItemType = Arme de corps à corps (0) OU Arme à distance(1)
		// temp_iNumJoueur = Joueur 1 OU Joueur 2

		if (temp_ItemType == 0){

			if (temp_iNumJoueur == 1) {

			// What SetDPS returns is kept as the player's and the item's DPS before comparing.
			PlayerManager.Player1.DPS = SetDPS (PlayerManager.Player1.DPS,PlayerManager.Player1.AttaqueCac
				,//Dégat attaque, égale les dégâts en dur de l'arme de corps à corps du joueur
				PlayerManager.Player1.AttaqueSpeed);// Vitesse d'attaque du joueur
			
				_item.DPS = SetDPS(_item.DPS,_item.AttaqueCac//Dégat attaque, égale les dégâts en dur de l'arme de corps à corps
					,_item.AttaqueSpeed);
				// Returns 1 when the player's stored DPS is at least the item's, 2 when the item
				// is higher.
				NbValue = GetValue (PlayerManager.Player1.DPS,_item.DPS);

			} else if (temp_iNumJoueur == 2) {

				PlayerManager.Player2.DPS = SetDPS (PlayerManager.Player2.DPS,PlayerManager.Player2.AttaqueCac
					,//Dégat attaque, égale les dégâts en dur de l'arme de corps à corps du joueur
					PlayerManager.Player2.AttaqueSpeed);// Vitesse d'attaque du joueur

				_item.DPS = SetDPS(_item.DPS,_item.AttaqueCac//Dégat attaque, égale les dégâts en dur de l'arme de corps à corps
					,_item.AttaqueSpeed);

				NbValue = GetValue (PlayerManager.Player2.DPS,_item.DPS);

			}
		}
        else if (temp_ItemType == 1){

            if (temp_iNumJoueur == 1) {
                PlayerManager.Player1.DPS = SetDPS (PlayerManager.Player1.DPS,PlayerManager.Player1.AttaqueDistance
                    ,//Dégat attaque, égale les dégâts en dur de l'arme de distance du joueur
                    PlayerManager.Player1.AttaqueSpeed);// Vitesse d'attaque du joueur

                _item.DPS = SetDPS(_item.DPS,_item.AttaqueDistance//Dégat attaque, égale les dégâts en dur de l'arme de distance
                    ,_item.AttaqueSpeed);

                NbValue = GetValue (PlayerManager.Player1.DPS,_item.DPS);

            } else if (temp_iNumJoueur == 2) {

                PlayerManager.Player2.DPS = SetDPS (PlayerManager.Player2.DPS,PlayerManager.Player2.AttaqueDistance
                    ,//Dégat attaque, égale les dégâts en dur de l'arme de distance du joueur
                    PlayerManager.Player2.AttaqueSpeed);// Vitesse d'attaque du joueur

                _item.DPS = SetDPS(_item.DPS,_item.AttaqueDistance//Dégat attaque, égale les dégâts en dur de l'arme de distance
                    ,_item.AttaqueSpeed);

                NbValue = GetValue (PlayerManager.Player2.DPS,_item.DPS);

            }
		}
        print(NbValue);
        return NbValue;
    }

    /// <summary>
    /// Each hit takes one off the counter; at 0 the hit sets Defaite instead, so 3 health ends the
    /// game on the fourth hit.
    /// </summary>
    public static void ChangementVie()
    {

        if (stm_iNbsHealth > 0)
            stm_iNbsHealth--;
        else
            Statics.Defaite = true;

        // Needs Start to have run first, otherwise stm_txtHealth is null.
        stm_txtHealth.text = stm_iNbsHealth + string.Empty;
    }

}
