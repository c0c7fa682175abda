using UnityEngine;

/// <summary>
/// Sits on the main camera, where TrapsManager reads PieuxSounds through Camera.main.
/// </summary>
public class SoundsInGame : MonoBehaviour 
{
    //Sons différents d'impacts d'épées (sur pierre, ennemi...)
    public GameObject[] SwordsImpacts;
    //Sons différents de swoosh (quand on roule, qu'on attaque etc.)
    public GameObject[] SwordSwoosh;
    //Sons différents lorsqu'on brise des tonneaux, caisses etc.
    public GameObject[] CrateBreak;
    //Sons différents au tir des arbs à l'arbalète
    public GameObject[] CrossbowShots;
    //Sons différents lorsqu'on marche sur l'herbe
    public GameObject[] GrassSounds;
    //Sons différents lorsqu'on marche sur la terre
    public GameObject[] DirtSounds;
    //Sons différents sur le bois
    public GameObject[] WoodSounds;
    //Sons différents sur le pavé
    public GameObject[] PavementSounds;
    //Sons différents lors du fait de rouler
    public GameObject[] RouladeSounds;
    //Sons différents lors du fait de boire une potion de vie
    public GameObject[] HealSounds;
    //Musique du combat avec la grande chimère
    public AudioClip MusiqueBoss;
    //Sons de piques dans la trap
    public GameObject [] PieuxSounds;
    //Sons de début du jeu
    public GameObject[] BeginSounds;
    //Sons de mort des joueurs
    public GameObject[] DeathSounds;

    /// <summary>
    /// Plays one random start sound; an empty BeginSounds array throws.
    /// </summary>
    void Start ()
    {
        GameObject BeginTemp = Instantiate(BeginSounds[(Random.Range(0, BeginSounds.Length))], transform);
        BeginTemp.transform.localPosition = Vector3.zero;
    }
}
