/*
 * Drives a loot item from spawn to pickup. In Start it copies its serialized weapon stats into
 * PItem according to ItemIs and spawns a particle effect chosen by quality. RecupStuff applies
 * those stats to player 1 or 2 through the static PlayerManager and ControllerJ1/ControllerJ2
 * fields, sets the inventory sprite and stores the target. Once btargetting is true, Update hides
 * the item's UI, pulls the item toward the target, shrinks it each frame and finally raises
 * RemoveListe. NearInstanciateUI and Destroy_UI show and hide the first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gestion_Stuff : MonoBehaviour
{
    /// <summary>
    /// Start uses this to decide which stats to copy, and GetNewItem uses it to decide which player
    /// stats to overwrite; DPS and Consomable copy nothing.
    /// </summary>
    [SerializeField]
    public TypeItem ItemIs = TypeItem.Cac;
    /// <summary>
    /// InstanciateParts uses this to pick the particle prefab.
    /// </summary>
    [SerializeField]
    public QualiteItem SetQualiteItem = QualiteItem.Mediocre;
    public Sprite Img_Inventaire;
    [HideInInspector]
    public GameObject target;
    [HideInInspector]
    public bool btargetting;
    /// <summary>
    /// The value starts at -1 and only changes for Cac or Distance; GetTypeItem returns it.
    /// </summary>
    private int _typeItem = -1;
    /// <summary>
    /// This guards InstanciateParts, so the loot particle is spawned at most once.
    /// </summary>
    private bool isInstanciate = false;
    private bool isInstanciate2 = false;
    private bool isDestroy = false;
    /// <summary>
    /// Set when the first child is shown and cleared by Destroy_UI, so NearInstanciateUI acts once
    /// per show.
    /// </summary>
    private bool isInstanciateNear = false;
    [SerializeField]
    private GameObject m_GoPartiLoot = null;
    [HideInInspector]
    public bool RemoveListe = false;
    /// <summary>
    /// Filled in Start and read by GetNewItem when a player picks the item up.
    /// </summary>
    private PlayerManager.Item PItem;
    /// <summary>
    /// The particle spawned by InstanciateParts, which Destroy_UI destroys.
    /// </summary>
    private GameObject part;
    private GameObject part2;                                 
    public float m_fTauxDrops;

    [SerializeField] private int IdWeapon;
    [SerializeField] private float AttaqueCac;
    [SerializeField] private float AttaqueSpeed;
    [SerializeField] private float AttaqueDistance;

    /// <summary>
    /// Copied onto the picking player's controller for Distance items; whenever the two differ,
    /// only the true one is set on the controller.
    /// </summary>
    public bool is3Carreaux = false;
    public bool isCone = false;

    /// <summary>
    /// The share of the remaining distance covered per frame while flying: a 10 unit gap becomes 9
    /// after one frame.
    /// </summary>
    float speed_lerp = 0.1f;
    void Start()
    {
        if (ItemIs == TypeItem.Cac)
        {
            // Cac copies melee damage, speed and weapon id; Distance copies range damage and speed
            // but leaves PItem.IdWeapon untouched.
            PItem.AttaqueCac = AttaqueCac;
            PItem.AttaqueSpeed = AttaqueSpeed;
            PItem.IdWeapon = IdWeapon;
        }

        else if (ItemIs == TypeItem.Distance)
        {
            PItem.AttaqueDistance = AttaqueDistance;
            PItem.AttaqueSpeed = AttaqueSpeed;
        }
        // Spawns the particle immediately, so StuffManager.PStuffManager must already be reachable
        // when Start runs.
        InstanciateParts();
        
    }


    /// <summary>
    /// Cac gives 0, Distance gives 1 and the other types -1. GetNewItem acts only on 0 and 1.
    /// </summary>
    int GetTypeItem()
    {
        if (ItemIs == TypeItem.Cac)
        {
            _typeItem = 0;
        }
        else if (ItemIs == TypeItem.Distance)
        {
            _typeItem = 1;
        }
        return _typeItem;
    }
    
    /// <summary>
    /// A player number other than 1 or 2 applies no stats but still sets target, btargetting and
    /// the sprite; passing true for _targetting starts the flight in Update.
    /// </summary>
    public void RecupStuff(int temp_iNumJoueur, GameObject _target, Image _image, bool _targetting)
    {
       if (temp_iNumJoueur == 1)
        {
            GetNewItem(1);
       }
       else if (temp_iNumJoueur == 2)
        {
            GetNewItem(2);
        }
        target = _target;
        btargetting = _targetting;
        _image.sprite = Img_Inventaire;
    }
  
    /// <summary>
    /// Overwrites the chosen player's stats with PItem's values; within a branch, GetTypeItem may
    /// be called twice and gives the same answer both times.
    /// </summary>
    void GetNewItem(int temp_iNumJoueur)
    {
        if(temp_iNumJoueur == 1)
        {
            if (GetTypeItem() == 0)
            {
                PlayerManager.Player1.AttaqueCac = PItem.AttaqueCac;
                PlayerManager.Player1.AttaqueSpeed = PItem.AttaqueSpeed;
                PlayerManager.Player1.IdWeapon = PItem.IdWeapon;
            }
            else if (GetTypeItem() == 1)
            {
                PlayerManager.Player1.AttaqueDistance = PItem.AttaqueDistance;
                // Exactly one flag set keeps that shot mode alone; otherwise, including when both
                // are false, the controller gets both modes turned on.
                if (is3Carreaux && !isCone)
                {
                    ControllerJ1.is3Carreaux = true;
                    ControllerJ1.isCone = false;
                }else if(isCone && !is3Carreaux)
                {
                    ControllerJ1.isCone = true;
                    ControllerJ1.is3Carreaux = false;
                }
                else
                {
                    ControllerJ1.isCone = true;
                    ControllerJ1.is3Carreaux = true;
                }
                PlayerManager.Player1.AttaqueSpeed = PItem.AttaqueSpeed;
            }
        }
        else if (temp_iNumJoueur == 2)
        {
            if (GetTypeItem() == 0)
            {
                PlayerManager.Player2.AttaqueCac = PItem.AttaqueCac;
                PlayerManager.Player2.AttaqueSpeed = PItem.AttaqueSpeed;
                PlayerManager.Player2.IdWeapon = PItem.IdWeapon;
            }
            else if (GetTypeItem() == 1)
            {
                PlayerManager.Player2.AttaqueDistance = PItem.AttaqueDistance;
                if (is3Carreaux && !isCone)
                {
                    ControllerJ2.is3Carreaux = true;
                    ControllerJ2.isCone = false;
                }
                else if (isCone && !is3Carreaux)
                {
                    ControllerJ2.isCone = true;
                    ControllerJ2.is3Carreaux = false;
                }
                else
                {
                    ControllerJ2.isCone = true;
                    ControllerJ2.is3Carreaux = true;
                }
                PlayerManager.Player2.AttaqueSpeed = PItem.AttaqueSpeed;
            }
        }
    }
    /// <summary>
    /// The first child must exist; repeat calls do nothing until Destroy_UI resets the flag.
    /// </summary>
    public void NearInstanciateUI()
    {
        if (!isInstanciateNear)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            isInstanciateNear = true;
        }               
    }
  
    public void InstanciateParts()
    {

        // The guard stays set after Destroy_UI removes the particle, so the particle is never
        // spawned again.
        if (!isInstanciate)
        {
            if (SetQualiteItem == QualiteItem.Mediocre)
            {
                // The particle is parented under the shared ParticleLoot container, then moved to
                // this item's X and Z at a fixed height of -5.
                part = Instantiate(StuffManager.PStuffManager.part_Mediocre, StuffManager.PStuffManager.ParticleLoot.transform);
                part.transform.position = new Vector3(this.gameObject.transform.position.x, -5, this.gameObject.transform.position.z);

            }
            else if (SetQualiteItem == QualiteItem.Superieure)
            {
                part = Instantiate(StuffManager.PStuffManager.part_Superieure, StuffManager.PStuffManager.ParticleLoot.transform);
                part.transform.position = new Vector3(this.gameObject.transform.position.x, -5, this.gameObject.transform.position.z); 

            }
            else if (SetQualiteItem == QualiteItem.Epique)
            {
                part = Instantiate(StuffManager.PStuffManager.part_Epique, StuffManager.PStuffManager.ParticleLoot.transform);
                part.transform.position = new Vector3(this.gameObject.transform.position.x, -5, this.gameObject.transform.position.z); 

            }
            else if (SetQualiteItem == QualiteItem.Legendaire)
            {
                part = Instantiate(StuffManager.PStuffManager.part_Legendaire, StuffManager.PStuffManager.ParticleLoot.transform);
                part.transform.position = new Vector3(this.gameObject.transform.position.x, -5, this.gameObject.transform.position.z); 

            }

            
            isInstanciate = true;

        }

    }

    /// <summary>
    /// Update calls this every frame once btargetting is set, so the child stays hidden and
    /// isInstanciateNear stays false.
    /// </summary>
    public void Destroy_UI()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        Destroy(part);
        Destroy(part2);
        isInstanciateNear = false;
    }
    void Update()
    {

        // The target must already be set here; RecupStuff sets it together with btargetting.
        if (btargetting)
        {
            isDestroy = true;
            GetComponent<SphereCollider>().enabled = false;
            Destroy_UI();
            transform.position = Vector3.Lerp(transform.position, target.transform.position,speed_lerp);
            // Each frame the scale loses 10% of its current size, so a scale of 1 takes 22 steps
            // to drop below 0.1, and RemoveListe is set on the next frame.
            if(transform.localScale.x > 0.1f && transform.localScale.y > 0.1f && transform.localScale.z > 0.1f)
            {
                transform.localScale -= transform.localScale * 0.1f;
            }
            else
            {
                // Nothing in this class reads this flag or destroys the object, so Update keeps
                // running every frame after this.
                RemoveListe = true;
            }
        }
    }
    public enum QualiteItem
    {
        Mediocre,
        Superieure,
        Epique,
        Legendaire

    }
    public enum TypeItem
    {
        Cac,
        Distance,
        DPS,
        Consomable
    }
}
