/*
 * Builds a grid of rooms at startup, m_fHorizontal rows by m_fVertical columns, spaced 70 units
 * apart. The first cell is not instantiated; instead it stores the preset Room1 and RoomBoss in
 * TabRoom slots 0 and 16. Every other cell instantiates a prefab from m_TabMap, parents it to this
 * object, gives its CreateWallMap a sequential number and stores it in TabRoom under that number.
 * With m_bRandMap set, certain numbers get fixed prefabs and the rest random ones; otherwise every
 * pick is random.
 */
using UnityEngine;

public class GenerateurMap : MonoBehaviour {

    [SerializeField]
    private GameObject[] m_TabMap;
    [SerializeField]
    private float m_fHorizontal;
    [SerializeField]
    private float m_fVertical;
    /// <summary>
    /// Running room number, set to 1 in Start and increased after each instantiated room. It
    /// indexes TabRoom and becomes the room's m_iNumRoom.
    /// </summary>
    private int NumRoom;
    [SerializeField]
    private GameObject[] TabRoom;

    [SerializeField]
    private GameObject Room1;
    [SerializeField]
    private GameObject RoomBoss;

    [SerializeField]
    private bool m_bRandMap;

    // Use this for initialization
    void Start ()
    {
        NumRoom = 1;
        CreationMap();
    }

    private void CreationMap()
    {

        for (int i = 0; i < m_fHorizontal; i++)
        {
            for (int j = 0; j < m_fVertical; j++)
            {             
                

                if (i == 0 && j == 0)
                {
                    // Slot 16 requires TabRoom to hold at least 17 entries.
                    TabRoom[0].GetComponent<InfoRoom>().infoRoom = Room1;
                    TabRoom[16].GetComponent<InfoRoom>().infoRoom = RoomBoss;
                }
                else if (m_bRandMap == false)
                {
                    int RandNumMap = Random.Range(0, m_TabMap.Length);
                    // Position example: row i 1 and column j 2 give x = -250 + 140 = -110 and z =
                    // 255 - 70 = 185, at height -20. The same vector is reapplied as localPosition
                    // after parenting, so the room ends up placed relative to this object.
                    GameObject Room = Instantiate(m_TabMap[RandNumMap], new Vector3((-250) + j * 70, -20, 255 - i * 70), m_TabMap[RandNumMap].transform.rotation);

                    Room.transform.parent = gameObject.transform;
                    Room.transform.localPosition = new Vector3((-250) + j * 70, -20, 255 - i * 70);
                    if(Room.GetComponent<CreateWallMap>() != null)
                    {
                        // Rooms without a CreateWallMap still get a number and a TabRoom slot.
                        Room.GetComponent<CreateWallMap>().m_iNumRoom = NumRoom;
                    }

                    TabRoom[NumRoom].GetComponent<InfoRoom>().infoRoom = Room;

                    NumRoom++;
                }
                else if (m_bRandMap == true)
                {
                    int RandNumMap = 0;

                    // Rooms 4, 5, 9, 10, 11 and 15 get fixed prefab indices. Index 7 requires
                    // m_TabMap to hold at least 8 entries.
                    if(NumRoom == 4)
                    {
                        RandNumMap = 1;
                    }
                    else if(NumRoom == 5)
                    {
                        RandNumMap = 4;
                    }
                    else if(NumRoom == 9)
                    {
                        RandNumMap = 0;
                    }
                    else if(NumRoom == 10)
                    {
                        RandNumMap = 3;
                    }
                    else if(NumRoom == 11)
                    {
                        RandNumMap = 7;
                    }
                    else if(NumRoom == 15)
                    {
                        RandNumMap = 5;
                    }
                    else
                    {
                        // Random.Range with int bounds excludes the upper bound, so any valid
                        // m_TabMap index can be picked.
                        RandNumMap = Random.Range(0, m_TabMap.Length);
                    }


                    GameObject Room = Instantiate(m_TabMap[RandNumMap], new Vector3((-250) + j * 70, -20, 255 - i * 70), m_TabMap[RandNumMap].transform.rotation);

                    Room.transform.parent = gameObject.transform;
                    Room.transform.localPosition = new Vector3((-250) + j * 70, -20, 255 - i * 70);
                    if (Room.GetComponent<CreateWallMap>() != null)
                    {
                        Room.GetComponent<CreateWallMap>().m_iNumRoom = NumRoom;
                    }

                    TabRoom[NumRoom].GetComponent<InfoRoom>().infoRoom = Room;

                    NumRoom++;
                }
               
                    

            }
        }
    }



}
