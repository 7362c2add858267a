/*
 * Keeps a limited number of traffic cars alive near the player along a checkpoint path. Each frame
 * it destroys cars 150 or more units away, spawns new ones at free checkpoint slots 50–120 units
 * away, then frees slots that are over 150 units away. Each spawned car receives its own list of
 * path checkpoints in its NavigationScript, normally going forward from its spawn point. If a
 * Charye-tagged checkpoint comes up early, the car gets a short path going backward instead.
 * carCount and the used-index list together keep cars capped and stop two cars sharing one slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class Car_Instantiate : MonoBehaviour
{
    public static Car_Instantiate instance;
    public GameObject[] Car = new GameObject[5];
    public int totalCars = 8;
    public GameObject PathParent;
    public GameObject playerCar;
    public int cpCounter;
    /// <summary>
    /// Checkpoint indices that already have a car. An index is skipped until remove_Car_Index drops
    /// it.
    /// </summary>
    private List<int> Car_Generated_At_Index = new List<int>();
    int totalLength;
    public Transform[] checkPoints;
    public List<GameObject> Instantiated_Cars = new List<GameObject>();
    private int PreviousCar_Index;
    bool firstCarGenerated;
    NavigationScript navScript;
    bool navigationTrueFalse;
    /// <summary>
    /// Compared with totalCars before each spawn.
    /// </summary>
    int carCount ;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        playerCar = GameObject.FindGameObjectWithTag("Player");
        // GetComponentsInChildren includes PathParent's own transform, so checkPoints[0] is the
        // parent itself and the path points follow it in hierarchy order.
        checkPoints = PathParent.GetComponentsInChildren<Transform>();

    }

    // Update is called once per frame
    void Update()
    {
        // Destroying first lets the cars removed this frame free their slots before Generate_Cars
        // checks carCount.
        Destroy_Cars();
        Generate_Cars();
        remove_Car_Index();


    }

    void remove_Car_Index()
    {
        if (Car_Generated_At_Index.Count > 0)
        {
            for (int i = 0; i < Car_Generated_At_Index.Count; i++)
            {
                if (Vector3.Distance(checkPoints[Car_Generated_At_Index[i]].position, playerCar.transform.position) > 150f)
                {
                    Car_Generated_At_Index.RemoveAt(i);
                }
            }
        }
    }


void Destroy_Cars()
    {
        if (Instantiated_Cars.Count > 0)
        {
            for (int i = 0; i < Instantiated_Cars.Count; i++)
            {
                if (Instantiated_Cars[i] != null)
                {
                    if (Vector3.Distance(playerCar.transform.position, Instantiated_Cars[i].transform.position) >= 150f)
                    {
                        Destroy(Instantiated_Cars[i]);
                        // carCount counts live cars; it is decremented on Destroy, while the null
                        // entry is removed from the list on a later frame.
                        carCount--;
                    }
                }
                else
                {
                    Instantiated_Cars.RemoveAt(i);
                }

            }
        }
    }

   

    void Generate_Cars()
    {
            // Skips the first 10 and last 31 checkpoints so that a car's path of up to 31 points
            // forward, and the point after it that the path looks at, stays in range.
            for (int i = 10; i < checkPoints.Length - 31; i++)
            {
                // Every fifth index (10, 15, 20 …) is a spawn slot. It spawns only between 50 and
                // 120 units from the player, below the car cap and if the slot is unused, so
                // several cars can appear in one frame.
                if (i % 5 == 0 && Vector3.Distance(playerCar.transform.position, checkPoints[i].transform.position) > 50f && Vector3.Distance(playerCar.transform.position, checkPoints[i].transform.position) < 120f && carCount < totalCars && !Car_Generated_At_Index.Contains(i) && carCount < totalCars)
                {

                    int carIndex = Random.Range(0, Car.Length);
                    

                    // break ends the whole scan for this frame rather than skipping one slot.
                    if (Car[carIndex].name == "SchoolBus" && checkPoints[i].position.y>1)
                    {
                        break;
                    }
                else if (checkPoints[i].tag == "Charye")
                {
                    break;
                }
                GameObject spawnedCar = Instantiate(Car[carIndex], checkPoints[i].position, checkPoints[i].rotation);
                    
                    // Lifts the car 2 units above its checkpoint, keeping x and z.
                    spawnedCar.transform.position = new Vector3(spawnedCar.transform.position.x, checkPoints[i].transform.position.y+2f, spawnedCar.transform.position.z);
                    Instantiated_Cars.Add(spawnedCar);
                    Car_Generated_At_Index.Add(i);
                    carCount = carCount + 1;
                    navScript = spawnedCar.GetComponent<NavigationScript>();
                    int k = i;
                    if (k + 30 < checkPoints.Length)
                    {
                        // Collects up to 31 checkpoints forward from the spawn index, stopping
                        // early if the next point is tagged Charye.
                        for (int cc = 0; cc <= 30; cc++)
                        {

                            if (checkPoints[k+1].tag != "Charye")
                            {
                                navScript.checkPoints.Add(checkPoints[k]);
                                k = k + 1;
                            }
                            else
                            {
                                // With more than 15 points gathered the forward path is kept; with
                                // fewer it is replaced by up to 11 points walking backward from
                                // the spawn index.
                                if (checkPoints[k + 1].tag == "Charye" && navScript.checkPoints.Count > 15)
                                {
                                    
                                    break;
                                }
                                else if (checkPoints[k + 1].tag == "Charye" && navScript.checkPoints.Count<15)
                                {
                                    
                                    navScript.checkPoints.Clear();
                                    k = i;
                                    for (int hh = 0; hh <= 10; hh++)
                                    {
                                        
                                        // Stops before reaching index 0, which is PathParent
                                        // itself.
                                        if (checkPoints[k-1] == checkPoints[0])
                                        {
                                            break;
                                        }
                                        navScript.checkPoints.Add(checkPoints[k]);
                                        k = k - 1;
                                    }
                                    break;

                                }
                            }
                        }

                    }
                    else if (k + 30 < checkPoints.Length)
                    {
                        for (int dd = 0; dd <= 30; dd++)
                        {
                            navScript.checkPoints.Add(checkPoints[k]);
                            k = k - 1;

                        }
                    }



                }
            }
        

    }
}
