/*
 * Runs one unit's selection, job and gathering loop from LateUpdate. A left click or a drag
 * rectangle selects units, and a right click on a Tree, a Rock or anything else gives a selected
 * unit a NavMeshAgent target. It also sets the Bucheron, Mineur and CabanneRessource flags that
 * choose which routine runs. The gathering routines pick the resource nearest ZoneFarm, take 10
 * every 5 seconds and, at 20 carried, hand off to FonctionCabanne. That routine walks to the
 * nearest Cabanne or Forum, adds the load to the static GestionRessources totals and returns to
 * the saved spot. Rock worker slots live in StatTree.Ouvrier.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class SelectionUnite : MonoBehaviour
{
    /// <summary>
    /// True from a left press above the bottom band until release; it drives the drawn rectangle
    /// and IsWithinSelectionBounds.
    /// </summary>
    bool isSelecting = false;
    /// <summary>
    /// Screen position where the drag started, the fixed corner of the selection rectangle.
    /// </summary>
    Vector3 mousePosition1;

    public static bool bCanIClik = true;
    /// <summary>
    /// Per-unit selection flag; only selected units react to right clicks.
    /// </summary>
    bool bChosen = false;
    /// <summary>
    /// Written by OnGUI while dragging and read on left release.
    /// </summary>
    bool bInRectangle = false;
    NavMeshAgent agent;

    /// <summary>
    /// Current target; the routines overwrite it, and a null or destroyed goal triggers a fresh
    /// search.
    /// </summary>
    public GameObject goal;
    public GameObject MyIconUnderFeet;
    public GameObject MyCharacter;
    /// <summary>
    /// The inspector goal, kept from Start as the place a unit returns to when it has no job.
    /// </summary>
    private GameObject SaveGoal;
    /// <summary>
    /// Position of the last right-clicked resource; searches measure from it so the unit stays near
    /// the area the player chose.
    /// </summary>
    private Vector3 ZoneFarm;

    public Transform UiCitizen;

    /// <summary>
    /// False makes the gathering routine search for a new resource; true means goal is already set.
    /// </summary>
    private bool PosRessource = false;
    public bool Bucheron = false;
    /// <summary>
    /// True while carrying a load to a depot; it takes priority over both gathering routines.
    /// </summary>
    private bool CabanneRessource = false;
    private bool PosCabanne = false;
    public bool Mineur = false;
    /// <summary>
    /// Wood carried by this unit until FonctionCabanne hands it over.
    /// </summary>
    private int bois = 0;
    private int stone = 0;

    // GameObject Stuffs
    private int CompteurObject = 0;
    GameObject[] objectsTree;
    GameObject[] objectsStone;
    GameObject[] objectsCabanne;
    GameObject[] objectsForum;

    // time counting ressource
    private float TimerRecolte = 10;
    /// <summary>
    /// Where to go back to after delivering a load.
    /// </summary>
    private Vector3 SavePosRessource;
    private GameObject SaveRessource;

    // check if a citizen is selected
    public static bool bChosenACitizen = false;

	// Use this for initialization
	void Start () {

        // NavMesh
        agent = GetComponent<NavMeshAgent>();

        PosRessource = false;
        CabanneRessource = false;
        PosCabanne = false;
	     CompteurObject = 0;
      // Starting at 10, above the 5-second threshold, makes the first harvest happen on the first
      // frame in range.
      TimerRecolte = 10;

      SaveGoal = goal;

    }

    /// <summary>
    /// Order each frame: animation, selection icon, mouse input, current job routine, then the
    /// citizen panel.
    /// </summary>
    void LateUpdate()
    {
        // Animations
        if (GetComponent<NavMeshAgent>().velocity.x != 0
            || GetComponent<NavMeshAgent>().velocity.y != 0
                || GetComponent<NavMeshAgent>().velocity.z != 0)
        {
            // Any nonzero velocity component plays Walk; only a fully stopped agent plays Wait.
            MyCharacter.GetComponent<Animation>().Play("Walk");
        }
        else
        {
            MyCharacter.GetComponent<Animation>().Play("Wait");
        }



        // Show icon if selected
        if (bChosen)
            MyIconUnderFeet.SetActive(true);
        else
            MyIconUnderFeet.SetActive(false);
        
		  // SELECTION GESTION
		  if (Input.GetMouseButtonDown(0))
		  {
            // Input.mousePosition counts up from the bottom, so presses in the lowest 160 pixels
            // neither start a drag nor clear selection.
            if (Input.mousePosition.y > 160)
            {
                isSelecting = true;
                mousePosition1 = Input.mousePosition;

                // Every unit runs this on the same click, clearing its own flag and then marking
                // whichever unit the ray hits, which may not be itself.
                bChosen = false;
                bChosenACitizen = false;

                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit) && hit.transform.tag == "Agent")
                {
                    hit.transform.GetComponent<SelectionUnite>().bChosen = true;
                    // bChosenACitizen is static and shared by all units.
                    bChosenACitizen = true;
                }


            }
		  }
		  // Right clicks act on selected units only; each branch first gives back one worker slot
		  // on the previous goal when it carries a StatTree.
		  if (Input.GetMouseButtonDown(1))
		  {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast (ray, out hit)) {
                if (hit.transform.tag == "Tree")
                {
                    if (bChosen)
                    {
                        StatTree aStatTree = goal.transform.GetComponent<StatTree>();
                        if ((aStatTree != null))
                            goal.transform.gameObject.GetComponent<StatTree>().Ouvrier -= 1;

                        // Trees have no slot check; PosRessource true makes FonctionBucheron use
                        // this tree without searching.
                        ZoneFarm = hit.transform.position;

                        goal = hit.transform.gameObject;

                        agent.destination = goal.transform.position;
                        Mineur = false;
                        Bucheron = true;
                        PosRessource = true;
                        CabanneRessource = false;
                    }
                }
                else if (hit.transform.tag == "Rock")
                {
                    if (bChosen)
                    {
                        StatTree aStatTree;
                        // A rock is accepted only while Ouvrier is below MaxOuvrier.
                        if (hit.transform.gameObject.GetComponent<StatTree>().Ouvrier < hit.transform.gameObject.GetComponent<StatTree>().MaxOuvrier)
                        {
                            aStatTree = goal.transform.GetComponent<StatTree>();
                            if ((aStatTree != null))
                                goal.transform.gameObject.GetComponent<StatTree>().Ouvrier -= 1;

                            ZoneFarm = hit.transform.position;

                            goal = hit.transform.gameObject;

                            // Ouvrier is the slot index before the increment: with Ouvrier 1 the
                            // unit goes to ZoneFarm[1] and Ouvrier becomes 2, so ZoneFarm needs at
                            // least MaxOuvrier entries.
                            agent.destination = hit.transform.gameObject.GetComponent<StatTree>().ZoneFarm[hit.transform.gameObject.GetComponent<StatTree>().Ouvrier].position;
                            hit.transform.gameObject.GetComponent<StatTree>().Ouvrier++;

                            Mineur = true;
                            Bucheron = false;
                            PosRessource = true;
                            CabanneRessource = false;
                        }
                        else
                        {
                            // On a full rock the unit gives its slot back and stays a miner with
                            // PosRessource false, so FonctionMineur picks the free rock nearest this
                            // one.
                            aStatTree = goal.transform.GetComponent<StatTree>();
                            if ((aStatTree != null))
                                goal.transform.gameObject.GetComponent<StatTree>().Ouvrier -= 1;

                            ZoneFarm = hit.transform.position;

                            Mineur = true;
                            Bucheron = false;
                            PosRessource = false;
                            CabanneRessource = false;
                        }
                        
                    }
                }
                else
                {
                    // Any other hit drops both jobs and sends the unit back to SaveGoal.
                    if (bChosen)
                    {
                        StatTree aStatTree = goal.transform.GetComponent<StatTree>(); ;
                        if ((aStatTree != null))
                            goal.transform.gameObject.GetComponent<StatTree>().Ouvrier -= 1;

                            mousePosition1 = Input.mousePosition;
                        Bucheron = false;
                        Mineur = false;
                        CabanneRessource = false;
                        goal = SaveGoal;
                        agent.destination = goal.transform.position;
                    }
                }
            }
                
        }

        if (Input.GetMouseButtonUp(0))
		  {
            // bInRectangle comes from the last OnGUI pass, so units inside the dragged rectangle
            // become selected on release.
            if (bInRectangle)
            {
                bChosen = true;
                bChosenACitizen = true;
            }

			 isSelecting = false;
		  }

        // ACTION GESTION
        if (Bucheron == true && CabanneRessource == false)
        {
            FonctionBucheron();
        }

        // Checked after FonctionBucheron, so a load filled there starts FonctionCabanne in this
        // same frame; delivery also runs for a unit with no job left.
        if (Mineur == true && CabanneRessource == false)
        {
            FonctionMineur();
        }
        else if (CabanneRessource == true)
        {
            FonctionCabanne();
        }

        // Gestion interface
        if (bChosenACitizen)
        {
            // Shown while any unit is selected, since the flag is shared.
            UiCitizen.gameObject.SetActive(true);
        }
        else
        {
            UiCitizen.gameObject.SetActive(false);
        }
    }
	 // Like RTS
    public bool IsWithinSelectionBounds(GameObject gameObject)
    {
        if (!isSelecting)
            return false;
        var camera = Camera.main;
        var viewportBounds = Utils.GetViewportBounds(camera, mousePosition1, Input.mousePosition);
        // Compares the unit's viewport position with the bounds Utils builds from the drag start
        // and the current mouse position.
        return viewportBounds.Contains(camera.WorldToViewportPoint(gameObject.transform.position));
    }

    /// <summary>
    /// Runs on each GUI event, keeping bInRectangle current for the release check in LateUpdate.
    /// </summary>
    void OnGUI()
    {
        if (IsWithinSelectionBounds(gameObject))
        {
            bInRectangle = true;
        }
        else
        {
            bInRectangle = false;
        }

        if (isSelecting)
        {
            // Create a rect from both mouse positions
            var rect = Utils.GetScreenRect(mousePosition1, Input.mousePosition);
            Utils.DrawScreenRect(rect, new Color(0.8f, 0.8f, 0.95f, 0.08f));
            Utils.DrawScreenRectBorder(rect, 2, new Color(0.8f, 0.8f, 0.95f));
        }
    }
    
    private void FonctionBucheron()
    {
        // Rescanned every call, so felled trees drop out.
        objectsTree = GameObject.FindGameObjectsWithTag("Tree");

        if (PosRessource == false)
        {
            CompteurObject = 0;

            goal = null;

            // Keeps the tree nearest ZoneFarm: the first is taken and later ones replace it only
            // when closer, so trees at 5, 3 and 4 leave goal on the one at 3.
            foreach (GameObject go in objectsTree)
            {
                if (CompteurObject > 0)
                {
                    float dist = Vector3.Distance(go.transform.position, ZoneFarm);
                    float dist2 = Vector3.Distance(goal.transform.position, ZoneFarm);

                    if (dist < dist2)
                    {
                        goal = go;
                    }
                }
                else
                    goal = go;

                CompteurObject++;
            }
            // No trees left: deliver any wood carried, otherwise go home; the job ends either way.
            if (CompteurObject == 0)
            {

                if (bois > 0)
                {
                    PosCabanne = false;
                    CabanneRessource = true;
                }
                else
                    goal = SaveGoal;
                Bucheron = false;
            }
            PosRessource = true;
        }

        // StatTree destroys a resource at zero LifeRessource, and Unity's null check is true for
        // destroyed objects, so a felled target forces a new search.
        if (goal == null)
            PosRessource = false;

        // GATHER RESSOURCES
        if (goal)
        {
            agent.destination = goal.transform.position;
            if (Vector3.Distance(goal.transform.position, this.gameObject.transform.position) < 1.2f)
            {
                TimerRecolte += Time.deltaTime;
                if (TimerRecolte > 5)
                {
                    // With the default LifeRessource of 10, one harvest fells a tree.
                    goal.GetComponent<StatTree>().LifeRessource -= 10;
                    bois += 10;
                    TimerRecolte = 0;
                    // The first harvest comes at once and the second 5 seconds later, reaching 20.
                    if (bois >= 20)
                    {
                        SaveRessource = goal;
                        SavePosRessource = agent.destination;
                        PosCabanne = false;
                        CabanneRessource = true;
                    }
                }
            }
        }
    }

    private void FonctionCabanne()
    {
        objectsForum = GameObject.FindGameObjectsWithTag("Forum");
        // Both Cabanne and Forum objects count as depots.
        objectsCabanne = GameObject.FindGameObjectsWithTag("Cabanne").Concat(objectsForum).ToArray();

        if (PosCabanne == false)
        {
            CompteurObject = 0;

            goal = null;

            // Picks the depot nearest the unit itself, updating the destination whenever a closer
            // one turns up.
            foreach (GameObject go in objectsCabanne)
            {
                CompteurObject++;
                if (CompteurObject > 1)
                {
                    float dist = Vector3.Distance(go.transform.position, this.transform.position);
                    float dist2 = Vector3.Distance(goal.transform.position, this.transform.position);

                    if (dist < dist2)
                    {
                        goal = go;
                        agent.destination = goal.transform.position;
                    }
                }
                else
                {
                    goal = go;
                    agent.destination = goal.transform.position;
                }
            }
            // Set even when nothing was found, so the search does not repeat every frame.
            PosCabanne = true;
        }

        if (goal == null)
        {
            CompteurObject = 0;
            PosRessource = false;
        }

        
        if (goal)
        {
            // Delivery radius is 1.2 for a Cabanne and 4 for a Forum.
            if ((Vector3.Distance(goal.transform.position, this.gameObject.transform.position) < 1.2f && goal.tag == "Cabanne") || (Vector3.Distance(goal.transform.position, this.gameObject.transform.position) < 4 && goal.tag == "Forum"))
            {
                CabanneRessource = false;
                if (bois > 0)
                {
                    // Loads go to the static totals shared by every unit.
                    GestionRessources.iWood += bois;
                    bois = 0;
                    
                }

                if (stone > 0)
                {
                    GestionRessources.iStone += stone;
                    stone = 0;
                }

                // A unit still holding a job returns to the saved resource without searching; if
                // that resource was destroyed, the null check starts a search.
                if (Bucheron || Mineur)
                {
                    PosRessource = true;
                    agent.destination = SavePosRessource;
                    goal = SaveRessource;
                }
                else
                    goal = SaveGoal;
            }
        }

        

    }

    private void FonctionMineur()
    {
        // Same loop as FonctionBucheron, but only rocks with a free slot count, and each pick
        // holds a slot.
        objectsStone = GameObject.FindGameObjectsWithTag("Rock");

        if (PosRessource == false)
        {
            CompteurObject = 0;

            goal = null;
            foreach (GameObject go in objectsStone)
            {
                if (go.GetComponent<StatTree>().Ouvrier < go.GetComponent<StatTree>().MaxOuvrier)
                {
                    if (CompteurObject > 0)
                    {
                        float dist = Vector3.Distance(go.transform.position, ZoneFarm);
                        float dist2 = Vector3.Distance(goal.transform.position, ZoneFarm);

                        // A closer rock releases the slot on the previous pick and claims one on
                        // the new rock: rock A at 6, then free rock B at 2, leaves A's Ouvrier
                        // back down and B's up by one.
                        if (dist < dist2)
                        {
                            goal.GetComponent<StatTree>().Ouvrier--;

                            goal = go;

                            agent.destination = goal.GetComponent<StatTree>().ZoneFarm[goal.GetComponent<StatTree>().Ouvrier].position;
                            goal.GetComponent<StatTree>().Ouvrier += 1;
                        }
                    }
                    else
                    {
                        goal = go;

                        agent.destination = goal.GetComponent<StatTree>().ZoneFarm[goal.GetComponent<StatTree>().Ouvrier].position;
                        goal.GetComponent<StatTree>().Ouvrier += 1;
                    }

                    CompteurObject++;
                }
            }

            // No free rock: mining stops and carried stone is delivered, otherwise the unit goes
            // home.
            if (CompteurObject == 0)
            {
                Mineur = false;
                

                if (stone > 0)
                {
                    PosCabanne = false;
                    CabanneRessource = true;
                }
                else
                    goal = SaveGoal;
            }
            else
            {
                PosRessource = true;
            }
        }
        
        if (goal == null)
            PosRessource = false;

        if (goal)
        {
            // Distance is measured to the slot destination rather than the rock's centre.
            if (Vector3.Distance(agent.destination, this.gameObject.transform.position) < 1.2f)
            {
                TimerRecolte += Time.deltaTime;
                if (TimerRecolte > 5)
                {
                    goal.GetComponent<StatTree>().LifeRessource -= 10;
                    stone += 10;
                    TimerRecolte = 0;
                    if (stone >= 20)
                    {
                        SaveRessource = goal;
                        SavePosRessource = agent.destination;

                        PosCabanne = false;
                        CabanneRessource = true;
                    }
                }
            }
        }
    }
}
